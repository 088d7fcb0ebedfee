/*
 * Runs a modal dialog that lets the user either choose one of a supplied set of connections or
 * fill in a new one, optionally test it, and get the chosen connection back. PickConnection copies
 * the given connections into ExistedConnections, selects the first, subscribes to the service's
 * Reconnected event and shows the view. Closing the view removes that subscription.
 * PickedConnection is derived from IsCreateNewTemp and the current selection, and property-change
 * handlers keep it and IsPickedConnectionAvaliable up to date. Testing goes through the service's
 * ReconnectCommand, asking for a password first when an existing connection does not save one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Waf.Applications;
using System.Waf.Applications.Services;
using DevExpress.Mvvm;
using Zallevio.Connection.Oracle;
using Zallevio.ConnectionManager.Applications.DataModels;
using Zallevio.ConnectionManager.Applications.Views;

using Zallevio.ConnectionManager.Interfaces;
using Licensing;

namespace ConnectionManager.Services
{
    /// <summary>
    /// NonShared gives every importer its own picker, so selections and subscriptions are not
    /// shared between dialogs.
    /// </summary>
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    internal class ConnectionPickerViewModel : ViewModel<IConnectionPickerView>
    {
        private readonly Lazy<IMessageService> messageService;
        private readonly ConnectionService connectionPickerService;

        private readonly ExportFactory<PasswordInputterViewModel> factory;

        private bool isPickedConnectionAvaliable;
        private ConnectionSettingsViewModel connectionDetails;
        private IConnectionDataModel exsitedConnection;
        private bool isCreateNewTemp;
        private readonly ObservableCollection<IConnectionDataModel> existedConnections = new ObservableCollection<IConnectionDataModel>();

        [ImportingConstructor]
        public ConnectionPickerViewModel(IConnectionPickerView view,
                                         ConnectionService connectionPickerService,
                                         Lazy<IMessageService> messageService,
                                         ExportFactory<PasswordInputterViewModel> factoryArg)
            : base(view)
        {
            ConnectionDetails = new ConnectionSettingsViewModel(connectionPickerService);

            this.messageService = messageService;
            this.connectionPickerService = connectionPickerService;

            // The new-connection model starts from the default profile; its PropertyChanged
            // handler lets edits to its fields refresh PickedConnection and the test command's
            // state.
            ConnectionDetails.ConnectionModel = new ConnectionDataModel(ConnectionProfile.GetDefaultEntity("Local Dev Database"));

            ConnectionDetails.ConnectionModel.PropertyChanged += cd_ConnectionPropertyChanged;

            this.PropertyChanged += ConnectionPicker_PropertyChanged;
            // The Reconnected subscription made in PickConnection is undone here, so the service
            // stops calling back into a closed picker.
            ViewCore.Closed += ViewCore_Closed;

            this.factory = factoryArg;
        }



        private void ViewCore_Closed(object sender, EventArgs e)
        {
            this.connectionPickerService.Reconnected -= db_OnConnectionAvailable;
        }

        private void ConnectionPicker_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Changes to either input of PickedConnection are re-raised as a PickedConnection
            // change, which comes back through this same handler into the else branch and
            // recomputes IsPickedConnectionAvaliable.
            if (e.PropertyName == PropertyExpressions.CreatePropertyExpression(() => IsCreateNewTemp) ||
                e.PropertyName == PropertyExpressions.CreatePropertyExpression(() => ExsitedConnection))
            {
                RaisePropertyChanged(PropertyExpressions.CreatePropertyExpression(() => PickedConnection));
            }
            else if (e.PropertyName == PropertyExpressions.CreatePropertyExpression(() => PickedConnection))
            {
                IsPickedConnectionAvaliable = (this.PickedConnection == null) ? false : true;
            }
        }

        public bool IsPickedConnectionAvaliable
        {
            get => isPickedConnectionAvaliable;
            private set => SetProperty(ref isPickedConnectionAvaliable, value,
                                       nameof(IsPickedConnectionAvaliable));
        }


        private void cd_ConnectionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(PropertyExpressions.CreatePropertyExpression(() => PickedConnection));

        }
        /// <summary>
        /// Computed with no backing field, so views only learn of changes through the handlers that
        /// raise this name.
        /// </summary>
        public IConnectionDataModel PickedConnection
        {
            get => IsCreateNewTemp ? ConnectionDetails.ConnectionModel : this.ExsitedConnection;
        }
        public ConnectionSettingsViewModel ConnectionDetails
        {
            get { return connectionDetails; }
            set { SetProperty(ref connectionDetails, value, nameof(ConnectionDetails)); }
        }


        public ObservableCollection<IConnectionDataModel> ExistedConnections
        {
            get => existedConnections; 
            // Contents are replaced in place so the collection instance the view is bound to never
            // changes; a null value just empties it.
            private set
            {
                existedConnections.Clear();

                if (value != null)
                {
                    foreach (var item in value)
                    {
                        existedConnections.Add(item);
                    }
                }

                RaisePropertyChanged("ExistedConnections");
            }
        }

        public IConnectionDataModel ExsitedConnection
        {
            get { return exsitedConnection; }
            set { SetProperty(ref exsitedConnection, value, nameof(ExsitedConnection)); }
        }

        public bool IsCreateNewTemp
        {
            get => isCreateNewTemp;
            set => SetProperty(ref isCreateNewTemp, value, nameof(IsCreateNewTemp));
        }

        DelegateCommand<IConnectionDataModel> connectionCommand;
        public DelegateCommand<IConnectionDataModel> TestConnectionCommand
        {
            get
            {
                return connectionCommand ?? (connectionCommand = new DelegateCommand<IConnectionDataModel>(
                    executeConnection =>
                    {
                        // Refuses to run when the service's reconnect command cannot accept this
                        // connection model.
                        if (!this.connectionPickerService.ReconnectCommand.CanExecute(executeConnection))
                        {
                            throw new Exception("There is no connection to try.");
                        }

                        // Only an existing connection without a saved password prompts; if the
                        // password dialog is not confirmed the test is dropped without calling the
                        // service.
                        if (!IsCreateNewTemp && !executeConnection.Connection.SavePassword)
                        {
                            string pass;
                            if (!factory.CreateExport().Value.ShowPasswordDialog(base.ViewCore, executeConnection.Connection.User, out pass).Value)
                                return;

                            executeConnection.Connection.Password = pass;
                        }

                        this.connectionPickerService.ReconnectCommand.Execute(executeConnection);
                    },
                    canExecuteConnecton =>
                    {
                        return CanTestConnection(canExecuteConnecton);
                    }));
            }
        }

        /// <summary>
        /// False when the new connection is not fully filled in, when no existing connection is
        /// selected in pick mode, or when the service's reconnect command refuses the argument.
        /// </summary>
        bool CanTestConnection(IConnectionDataModel canExecuteConnecton)
        {

            if ((IsCreateNewTemp && !ConnectionDetails.ConnectionModel.Connection.IsFullFilled())
                || (!IsCreateNewTemp && ExsitedConnection == null)
                || !connectionPickerService.ReconnectCommand.CanExecute(canExecuteConnecton))
                return false;

            return true;
        }



        public IConnectionDataModel PickConnection(object owner, IEnumerable<IConnectionDataModel> connections)
        {
            // Subscribed on each call and removed only when the view closes.
            this.connectionPickerService.Reconnected += db_OnConnectionAvailable;

            // With no connections supplied, the list and the current selection are left as they
            // were.
            if (connections.Any())
            {
                // Going through the setter with an empty collection only clears the bound list;
                // the loop then fills that same instance.
                ExistedConnections = new ObservableCollection<IConnectionDataModel>();
                foreach (var item in connections)
                {

                    // The result of ObjectCloner.DeepClone, not the caller's item, is what gets
                    // listed, selected and possibly given a password.
                    ExistedConnections.Add(Licensing.ObjectCloner.DeepClone(item));
                }

                // Selecting the first item raises ExsitedConnection, which flows on to
                // PickedConnection and its availability flag.
                this.ExsitedConnection = ExistedConnections.First();
            }

            // Only a true dialog result returns the pick; any other result gives null.
            return ViewCore.ShowDialog(owner).Value ? this.PickedConnection : null;
        }

        /// <summary>
        /// After a reconnect the availability flag is recomputed from the current pick.
        /// </summary>
        void db_OnConnectionAvailable(object sender, EventArgs e)
        {
            this.IsPickedConnectionAvaliable = this.PickedConnection == null ? false : true;
        }
    }
}
