/*
 * Describes the data behind a navigation node: a key, a caption, a working flag and its
 * connection, with change notification.
 */
using System.ComponentModel;

namespace Zallevio.Infrastructure.Interface
{
    public interface IBaseNavigationNodeData : INotifyPropertyChanged
    {
        #region Properties

        string Key { get; }
        string Caption { get; }
        bool IsWorking { get; }
        IConnectionNode Connection { get; }

        #endregion Properties
    }
}
