using System;
using System.Windows.Input;

namespace Zallevio.ConnectionManager.Interfaces
{
    public interface IConnectionManagementViewModel
    {
        void Initialize();

        void Run();

        void Shutdown();

        ICommand ConnectCommand { get; }

        ICommand DeleteCommand { get; }

        ICommand DisconnectCommand { get; }

        ICommand ShowManagementCommand { get; }

        ICommand ShowLoginCommand { get; }

        IConnectionDataModel GetConnectionDataModel(IConnectionDataModel connectionDataModel);

        event EventHandler<ItemChangedEventArgs<IConnectionDataModel>> Connect;

        event EventHandler<ItemChangedEventArgs<IConnectionDataModel>> Disconnect;
    }
}
