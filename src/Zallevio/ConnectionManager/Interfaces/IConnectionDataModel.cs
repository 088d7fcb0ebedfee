using System;
using Zallevio.Connection.Oracle;

namespace Zallevio.ConnectionManager.Interfaces
{
    /// <summary>
    /// A connection profile with its connection state.
    /// </summary>
    public interface IConnectionDataModel
    {
        ConnectionProfile Connection { get; }

        ConnectionStatus Status { get; set; }

        event EventHandler<PropertyChangeWithValueEventArgs<ConnectionStatus>> StatusChanged;

        bool HasErr { get; set; }

        string ResultMessage { get; set; }
    }
}
