/*
 * Manages connection settings through a shared, MEF-exported view model that sits on top of a
 * ConnectionService. It exposes the service's connect, delete and disconnect commands and adds two
 * local commands that open the connection editor and the login dialog over the shell view.
 * Initialize must run before the command properties are read. It loads the connections, copies the
 * service's commands and installs callbacks, so the service can ask this class to show the login,
 * editor or picker dialogs. Shutdown clears the service's connections.
 */
using Zallevio.Interfaces;
using Zallevio.ConnectionManager.Applications.DataModels;
using System.Waf.Applications;
using System.Windows.Input;
using Zallevio.ConnectionManager.Interfaces;
using System;
using System.ComponentModel.Composition;
using System.Waf.Applications.Services;
using System.Linq;

namespace ConnectionManager.Services
{
	/// <summary>
	/// Lớp ViewModel quản lý cấu hình kết nối của Zallevio.ConnectionManager.
	/// </summary>
	[Export]
	[Export(typeof(IConnectionManagementViewModel))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	internal class ConnectionManagementViewModel : IConnectionManagementViewModel
	{
		#region Variables
		
		private readonly IShellService shellService;
        private readonly IMessageService messageService;
        /// <summary>
        /// Each factory call creates a fresh dialog view model, so every window shown gets its own
        /// instance.
        /// </summary>
        private readonly ExportFactory<ConnectionEditorViewModel> connectionEditorFactory;
		private readonly ExportFactory<LoginViewModel> loginWindowFactory;
        private ExportFactory<ConnectionPickerViewModel> connectionPickerFactory;
        private readonly ConnectionService connectionService;
        /// <summary>
        /// These stay null until Initialize assigns them, so the properties below return null
        /// before then.
        /// </summary>
        private ICommand connectCommand;
        private ICommand deleteCommand;
        private ICommand disconnectCommand;
        private ICommand showManagementCommand;
        private ICommand showLoginCommand;

        #endregion Variables

        #region Constants

        #endregion Constants

        #region Constructors

        /// <summary>
        /// MEF supplies every dependency through this constructor, which only stores them and does
        /// no other work.
        /// </summary>
        [ImportingConstructor]
		public ConnectionManagementViewModel(IShellService shellService,
            ExportFactory<ConnectionEditorViewModel> connectionEditorFactory,
            ExportFactory<LoginViewModel> loginWindowFactory,
            ExportFactory<ConnectionPickerViewModel> connectionPickerFactory,
            ConnectionService connectionService,
            IMessageService messageService)
		{
            this.shellService = shellService;
            this.messageService = messageService;
            this.connectionEditorFactory = connectionEditorFactory;
            this.loginWindowFactory = loginWindowFactory;
            this.connectionPickerFactory = connectionPickerFactory;
            this.connectionService = connectionService;
        }

		#endregion Constructors
		
		#region Initialize

		public void Initialize() {
            connectionService.LoadConnections();

            connectCommand = connectionService.ConnectCommand;
            deleteCommand = connectionService.DeleteCommand;
            disconnectCommand = connectionService.DisconnectCommand;

            // The service calls these delegates when it needs a dialog, and they route to this
            // class's private window methods, all parented to the shell view.
            connectionService.ShowLogin = (connection) => {
                ShowLoginWindow(connection);
            };
            connectionService.ShowManagement = (connectionString) => {
                ShowManagementWindow(connectionString);
            };
            connectionService.ShowPickTempConnectionWindow = PickTempConnection; 

            // The parameter is cast directly, so a non-null parameter of another type throws
            // InvalidCastException when the command executes, while a null parameter passes
            // through as null.
            showManagementCommand = new DelegateCommand((parameter) => ShowManagementWindow((string)parameter));
            showLoginCommand = new DelegateCommand((parameter) => ShowLoginWindow((ConnectionDataModel)parameter));

        }

        #endregion Initialize

        #region Properties

        public ICommand ConnectCommand {
            get { return connectCommand; }
        }

        public ICommand DeleteCommand {
            get { return deleteCommand; }
        }

        public ICommand DisconnectCommand {
            get { return disconnectCommand; }
        }

        public ICommand ShowManagementCommand {
            get { return showManagementCommand; }
        }

        public ICommand ShowLoginCommand {
            get { return showLoginCommand; }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// All setup happens in Initialize, so this has nothing to do.
        /// </summary>
        public void Run() {
        }

        public void Shutdown() {
            connectionService.ClearConnections();
        }

        /// <summary>
        /// Offers every loaded connection except the one passed in, compared with Equals. For
        /// example, with connections A, B and C loaded and A passed in, the picker lists B and C.
        /// The picker's result is returned unchanged.
        /// </summary>
        public IConnectionDataModel GetConnectionDataModel(IConnectionDataModel connectionDataModel) {
            var viewModel = this.connectionPickerFactory.CreateExport().Value;
            var listOld = this.connectionService.Connections.Where(x => !x.Equals(connectionDataModel)).ToList();
            return viewModel.PickConnection(this.shellService.ShellView, listOld);
        }

        #endregion Public Methods

        #region Private Methods
        private void ShowManagementWindow(string connectionString) {
            var viewModel = this.connectionEditorFactory.CreateExport().Value;

            // Returns null when no connection has this key and throws InvalidOperationException
            // when more than one does. A null result is still handed to the editor.
            var connection = this.connectionService.Connections.SingleOrDefault(x => x.Connection.Key == connectionString);
            viewModel.EditConnection(this.shellService.ShellView, connection);
        }

        private void ShowLoginWindow(ConnectionDataModel connection) {
            var viewModel = this.loginWindowFactory.CreateExport().Value;
            // The login dialog can open the editor by handing back a name, which
            // ShowManagementWindow then matches against connection keys.
            viewModel.ShowConnectionManagerWindow = (connectionName) => {
                this.ShowManagementWindow(connectionName);
            };
            viewModel.ShowLogin(this.shellService.ShellView, connection);
        }

        /// <summary>
        /// Matches the delegate signature the service expects and forwards the selected connection
        /// so the picker leaves it out.
        /// </summary>
        private IConnectionDataModel PickTempConnection(ConnectionDataModel selectedConnection) {
            return GetConnectionDataModel(selectedConnection);
        }

        #endregion Private Methods

        #region Events

        public event EventHandler<ItemChangedEventArgs<IConnectionDataModel>> Connect;

        public event EventHandler<ItemChangedEventArgs<IConnectionDataModel>> Disconnect;

        #endregion Events

    }
}
