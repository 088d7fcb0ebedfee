/*
 * Gives access to the connection nodes and the current one, and picks a temporary connection model
 * for a node. It opens the connection manager, optionally for one connection key, and raises
 * events when the node collection or the current connection changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Zallevio.ConnectionManager.Interfaces;

namespace Zallevio.Infrastructure.Interface
{
    public interface IConnectionNodeService
    {
        IReadOnlyList<IConnectionNode> GetConnectionNodes();

        IConnectionNode CurrentConnection { get; }

        IConnectionDataModel PickTempConnection(IConnectionNode node);

        void ShowConnectionManager(string aConnKey = "");

        #region Event
        event NotifyCollectionChangedEventHandler ConnectionNodesCollectionChanged;
        event EventHandler CurrentConnectionChanged;
        #endregion
    }
}
