using System;

namespace Zallevio.Infrastructure.Interface
{
    public interface ISubNavigationNodeData : IBaseNavigationNodeData
    {
        #region Events

        event ConnectionChangingEventHandler ConnectionChanging;
        event ConnectionChangedEventHandler ConnectionChanged;

        #endregion Events

        #region Properties

        DateTime CreateTime { get; }
        string Value { get; }
        bool IgnoreChanged { get; set; }
        bool HasChanged { get; }
        NavigationNodeCommandType CommandType { get; set; }

        #endregion Properties
    }

    public delegate bool ConnectionChangingEventHandler(IConnectionNode newConnectionNode);


    public enum NavigationNodeCommandType
    {
        Null,
        New,
        Rename,
        Delete,
        Updated,
        Saved,
        // the names the other parts use: the same commands, and the states of a session's node (a session saved
        // for the first time is created in the navigation tree)
        None = Null, Create = New, Removal = Delete, UPDATE = Updated,
        SelfCommand = UNCHANGE + 1, Analysis = Saved + 1, CommandAnalyzed, NewOpenExplicitly, ChangeConnection, ConnectionChanged = ChangeConnection, RED, UNCHANGE,
        NewOpenImplicitly = Create
    }
}
