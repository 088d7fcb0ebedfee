/*
 * A connection shown in the navigation. It can connect and disconnect, exposes its data model and
 * selection state, and hosts a content view. It can show or close that view and answer whether the
 * current page may be closed.
 */
using Zallevio.ConnectionManager.Interfaces;

namespace Zallevio.Infrastructure.Interface
{
    public interface IConnectionNode
    {
        #region Methods

        void Connect();

        void Disconnect();

        #endregion Methods

        #region Properties

        IConnectionDataModel Model { get; }
        bool IsSelected { get; }

        #endregion Properties

        #region Content

        void ShowContent(object aView);

        void CloseContent();

        bool CanCloseCurrentPage();

        #endregion Content
    }

    /// <summary>
    /// The handler receives both the previous and the new connection node, so a listener can
    /// compare or unhook the old one.
    /// </summary>
    public delegate void ConnectionChangedEventHandler(IConnectionNode oldConnectionNode, IConnectionNode newConnectionNode);
}
