using System;
using System.Collections.Generic;

namespace Zallevio.ConnectionManager.Interfaces
{
    /// <summary>
    /// The connection manager: the saved connections, connecting and the connection dialogs.
    /// </summary>
    public interface IConnectionService
    {
        event EventHandler<IConnectionDataModel> Connected;

        event EventHandler<IConnectionDataModel> Disconnected;

        event EventHandler<IConnectionDataModel> Created;

        event EventHandler<IConnectionDataModel> Deleted;

        event EventHandler<IConnectionDataModel> Updated;

        void Connect(IConnectionDataModel con);

        void Disconnect(IConnectionDataModel con);

        void DeleteConnection(IConnectionDataModel con);

        IReadOnlyCollection<IConnectionDataModel> GetConnections();

        IConnectionDataModel PickTempConnection(IConnectionDataModel current);

        void ShowConnectionManagementWindow(string conKey);

        void ShowLoginWindow(IConnectionDataModel con);
    }
}
