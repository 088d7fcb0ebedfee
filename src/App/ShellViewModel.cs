/*
 * Runs the main shell window. It restores and saves window placement through Settings, and keeps
 * two views of the same sessions in step: the open tabs in ContentSource, and a tree in
 * ConnectionFileNavigations that groups navigation nodes by connection. Changes reach this class
 * as events from the connection node service's navigationNodes, from each tab's navigation data,
 * and from bound commands. OnPropertyChanged keeps CurrentConnection and the selected tab's
 * connection matched. The constructor only restores placement and subscribes to connection
 * changes. Initialize must then run to create the about and support bundle commands, build the
 * tree, request a first session and show the window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Waf.Applications;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using Zallevio.Infrastructure.Applications.DataModel;
using Zallevio.Infrastructure.Applications.Views;
using Zallevio.Interfaces;
using Zallevio.Infrastructure.Interface;
using System.Waf.Foundation;
using GARREVIA.Infrastructure.Applications.ViewModels;
using GARREVIA.Infrastructure.Applications.DataModels;
using GARREVIA.Infrastructure.Applications.Properties;


namespace App
{
    /// <summary>
    /// Exported both as its own type and as IShellService with a shared creation policy, so every
    /// importer of either contract gets the same instance.
    /// </summary>
    [Export, PartCreationPolicy(CreationPolicy.Shared), Export(typeof(IShellService))]
    internal class ShellViewModel : ViewModel<IMainView>, IShellService
    {
        /// <summary>
        /// Resolved only when first needed, to pull the about dialog, connection service, session
        /// provider and module content provider.
        /// </summary>
        private readonly Lazy<CompositionContainer> container;

        /// <summary>
        /// Holds the navigation nodes and connection nodes. This class handles its
        /// ConnectionNodesCollectionChanged event and the CollectionChanged event of its
        /// navigationNodes.
        /// </summary>
        private readonly NavigationConnectionNodeService m_ConnectionNodeService;

        private readonly Lazy<System.Waf.Applications.Services.IMessageService> messageService;
         private Lazy<ISupportBundleService> m_SupportBundleService;

        private ICommand showOptionsCommand;
        private ICommand showLicenseCommand;
        private ICommand showAboutDialogCommand;
        private ICommand showSupportBundleCommand;
        private object contentView;
        /// <summary>
        /// True only while OnPropertyChanged copies the selected tab's connection into
        /// CurrentConnection. During that time ConnectionChangingConfirm accepts the switch without
        /// asking the tab to change connection.
        /// </summary>
        private bool isModelChanging;
        private Func<object, bool> connectionChangingConfirm;
        private DelegateCommand showConnectionManagerCommand;
        private ICommand selectedChangedCommand;
        private bool showNavigation;
        private SQLTuningTabDataModel selectedContent;
        private Func<object, bool> tabChangingConfirm;
        private ICommand newSessionCommand;

        /// <summary>
        /// Backing store for ContentSource. Each item is one open session tab; handlers on its
        /// navigation data are attached and detached by OnContentSourceCollectionChanged.
        /// </summary>
        public ObservableCollection<SQLTuningTabDataModel> contentSource = new ObservableCollection<SQLTuningTabDataModel>();

        [ImportingConstructor]
        protected ShellViewModel(IMainView view, Lazy<CompositionContainer> container, NavigationConnectionNodeService connectionNodeService,
            Lazy<IApplicationService> applicationService, Lazy<System.Waf.Applications.Services.IMessageService> _messageService, 
            Lazy<ISupportBundleService> supportBundleService )
            : base(view)
        {
            this.ViewCore.Closed += new EventHandler(ViewCore_Closed);
            this.ViewCore.Closing += new System.ComponentModel.CancelEventHandler(ViewCore_Closing);
            this.container = container;
            this.messageService = _messageService;
            this.m_ConnectionNodeService = connectionNodeService;
            this.m_SupportBundleService = supportBundleService;
            // Init restores placement and subscribes to connection changes, but commands, the tree
            // and the window are set up only by Initialize.
            Init();
        }

        void Init( ) {
            // Saved placement is used only when all four values are valid. For example, Left 100,
            // Top 50, Width 0 fails the check and the XAML defaults stay.
            if ( Settings.Default.Left < 0 || Settings.Default.Top < 0 || Settings.Default.Width <= 0 || Settings.Default.Height <= 0 ) {
                // Do nothing, use the default values defined in XAML.
            } else {
                this.ViewCore.Left = Settings.Default.Left;
                this.ViewCore.Top = Settings.Default.Top;
                this.ViewCore.Height = Settings.Default.Height;
                this.ViewCore.Width = Settings.Default.Width;
                if ( Settings.Default.IsMaximized ) {
                    this.ViewCore.IsWindowStartupCenterScreen = true;
                } else {
                    this.ViewCore.IsWindowStartupCenterScreen = false;
                }
            }
            // The maximized state is applied even when the saved placement was rejected.
            this.ViewCore.IsMaximized = Settings.Default.IsMaximized;
            m_ConnectionNodeService.ConnectionNodesCollectionChanged += new NotifyCollectionChangedEventHandler(ConnectionNodeService_ConnectionNodesCollectionChanged);
        }

        /// <summary>
        /// Closing is cancelled if the selected tab is busy, which shows a warning. Otherwise each
        /// tab whose navigation data has changed and whose view model implements INotifyClosePage
        /// is asked CanClose, and the first refusal cancels the close. ToList takes a snapshot
        /// before these calls are made.
        /// </summary>
        void ViewCore_Closing( object sender, System.ComponentModel.CancelEventArgs e ) {
            if (!ConfirmTabChanging(SelectedContent) ) {
                e.Cancel = true;
                return;
            }
            foreach ( SQLTuningTabDataModel tab in ContentSource.Where( x => x.NavigationNode.NavigationData.HasChanged ).ToList() ) {
                IView contentView = tab.ContentView;
                if ( contentView != null ) {
                    ViewModel contentViewModel = (ViewModel)ViewHelper.GetViewModel(contentView);
                    if ( contentViewModel != null && contentViewModel is INotifyClosePage ) {
                        if ( !( contentViewModel as INotifyClosePage ).CanClose() ) {
                            e.Cancel = true;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raises AllConnections first so bindings read a fresh copy. Only index 0 of NewItems or
        /// OldItems is looked at. An added connection becomes current only when none is set.
        /// Removing the current one falls back to the first remaining connection, or null when none
        /// are left, because AllConnections returns null for an empty list.
        /// </summary>
        void ConnectionNodeService_ConnectionNodesCollectionChanged( object sender, NotifyCollectionChangedEventArgs e ) {
            this.RaisePropertyChanged(Licensing.PropertyExpressions.GetPropertyName(() => this.AllConnections));
            if ( e.Action == NotifyCollectionChangedAction.Add ) {
                if(CurrentConnection == null) CurrentConnection = e.NewItems[0] as BaseConnectionNode;
            } else if ( e.Action == NotifyCollectionChangedAction.Remove ) {
                if ( CurrentConnection != null ) {
                    if ( CurrentConnection.Equals( e.OldItems[0] as BaseConnectionNode )) {
                        CurrentConnection = AllConnections?.FirstOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribing with a new delegate works because delegates with the same target and
        /// method compare equal. Placement is saved after the window has closed, then the whole
        /// application shuts down.
        /// </summary>
        void ViewCore_Closed( object sender, EventArgs e ) {
            m_ConnectionNodeService.navigationNodes.CollectionChanged -= new NotifyCollectionChangedEventHandler(ConnectionFileNodes_CollectionChanged);
            Settings.Default.Left = this.ViewCore.Left;
            Settings.Default.Top = this.ViewCore.Top;
            Settings.Default.Height = this.ViewCore.Height;
            Settings.Default.Width = this.ViewCore.Width;
            Settings.Default.IsMaximized = this.ViewCore.IsMaximized;
            Settings.Default.Save();
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Must be called once after construction. ShowAboutDialogCommand and
        /// ShowSupportBundleCommand stay null until it runs.
        /// </summary>
        public void Initialize() {


            showSupportBundleCommand = new DelegateCommand(ShowSupportBundle);
            showAboutDialogCommand = new DelegateCommand(ShowAboutDialog);

            // Subscribed before any tab is added, so the first session tab also gets its
            // navigation data handlers.
            contentSource.CollectionChanged += new NotifyCollectionChangedEventHandler(this.OnContentSourceCollectionChanged);

            this.connectionFileNavigations = new ObservableCollection<ConnectionFileNavigation>();
            // Builds one ConnectionFileNavigation per distinct Connection, in order of first
            // appearance, because GroupBy keeps source order. Each node gets the rename, edit and
            // close callbacks.
            foreach (var navigation in m_ConnectionNodeService.navigationNodes.GroupBy(x => x.Connection))
            {
                var para = new ConnectionFileNavigation(navigation.Key);
                foreach (var item in navigation.ToList())
                {
                    var node = new NavigationNode(item, NavigationNodeRename, NavigationNodeEdit, NavigationNodeCreated);
                    para.NavigationNodeSource.Add(node);
                }
                this.connectionFileNavigations.Add(para);
            }
            // Subscribed only after the tree is built, so nodes that already exist do not open
            // tabs; nodes added later do.
            m_ConnectionNodeService.navigationNodes.CollectionChanged += new NotifyCollectionChangedEventHandler(ConnectionFileNodes_CollectionChanged);

            // Asks the service for a new node for CurrentConnection. A node added to
            // navigationNodes reaches ConnectionFileNodes_CollectionChanged, which opens and
            // selects its tab.
            this.ShowNewConnection();

            // Queued at Background priority, so the check for an empty connection list and the
            // opening of the connection manager run after the window is shown and higher-priority
            // dispatcher work is done.
            System.Windows.Threading.DispatcherOperation dispatcherOperation =  System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
                DispatcherPriority.Background, new Action(() => this.ConnectionNodeService_AllConnections()));
            this.ViewCore.Show();
        }

        /// <summary>
        /// Per-tab subscriptions follow the tab's lifetime, so a closed tab no longer reacts to
        /// CommandType or connection changes.
        /// </summary>
        void OnContentSourceCollectionChanged( object sender, NotifyCollectionChangedEventArgs e ) {
            if ( e.Action == NotifyCollectionChangedAction.Add ) {
                foreach ( SQLTuningTabDataModel item in e.NewItems ) {
                    (item.NavigationNode.NavigationData as BaseNavigationNodeData).PropertyChanged += OnNavigationNodeDataPropertyChanged;
                    item.NavigationNode.NavigationData.ConnectionChanged += item_ConnectionChanged;
                }
            } else if ( e.Action == NotifyCollectionChangedAction.Remove ) {
                foreach ( SQLTuningTabDataModel item in e.OldItems ) {
                    (item.NavigationNode.NavigationData as BaseNavigationNodeData).PropertyChanged -= OnNavigationNodeDataPropertyChanged;
                    item.NavigationNode.NavigationData.ConnectionChanged -= item_ConnectionChanged;
                }
            }
        }


        /// <summary>
        /// On Add, only NewItems[0] is wrapped, opened as a tab and selected. On Remove, each item
        /// is removed without the yes/no question, but the last-tab guard in NavigationNodeDelete
        /// still applies.
        /// </summary>
        void ConnectionFileNodes_CollectionChanged( object sender, NotifyCollectionChangedEventArgs e ) {
            if ( e.Action == NotifyCollectionChangedAction.Add ) {
                NavigationNode item = new NavigationNode( e.NewItems[0] as BaseNavigationNodeData, NavigationNodeRename, NavigationNodeEdit, NavigationNodeCreated );
                var tab = this.GenerateSessionDataModel(item);
                this.ContentSource.Add( tab);
                this.SelectedContent = tab;
            } else if ( e.Action == NotifyCollectionChangedAction.Remove ) {
                foreach ( object item in e.OldItems ) {
                    NavigationNodeDelete( item as ISubNavigationNodeData, false );
                }
            }
        }



        /// <summary>
        /// Reacts only to CommandType changes. Create puts the tab's node into the group for the
        /// data's connection, creating the group if needed and skipping a key that is already
        /// there. Delete removes the node from the tree only; the tab stays open.
        /// </summary>
        void OnNavigationNodeDataPropertyChanged( object sender, PropertyChangedEventArgs e ) {
            ISubNavigationNodeData subNavigationNodeData = sender as ISubNavigationNodeData;
            if ( e.PropertyName == Licensing.PropertyExpressions.GetPropertyName(() => subNavigationNodeData.CommandType)) {
                if ( subNavigationNodeData.CommandType == NavigationNodeCommandType.Create ) {
                    // Single throws unless exactly one open tab has this key.
                    var tab = ContentSource.Single(x => x.NavigationNode.NavigationData.Key == subNavigationNodeData.Key).NavigationNode;
                    var fileNavigation = ConnectionFileNavigations.SingleOrDefault(x => x.ConnectionNode==subNavigationNodeData.Connection);
                    if ( fileNavigation == null ) {
                        fileNavigation = new ConnectionFileNavigation(subNavigationNodeData.Connection);
                        ConnectionFileNavigations.Add( fileNavigation);
                    }
                    if ( !fileNavigation.NavigationNodeSource.Any( ( x ) => x.NavigationData.Key == tab.NavigationData.Key ) )
                        fileNavigation.NavigationNodeSource.Add( tab );
                } else if ( subNavigationNodeData.CommandType == NavigationNodeCommandType.Delete ) {
                    var tab = ContentSource.Where( x => x.NavigationNode.NavigationData.Key == subNavigationNodeData.Key ).SingleOrDefault();
                    // A Delete for data with no open tab is ignored here.
                    if ( tab?.NavigationNode == null ) return;
                    NavigationNodeDelete( subNavigationNodeData );
                }
            }
        }
        
 

        /// <summary>
        /// Nothing in this class assigns this command or ShowLicenseCommand, so both are null until
        /// set from outside.
        /// </summary>
        public ICommand ShowOptionsCommand
        {
            get { return showOptionsCommand; }
            set { SetProperty(ref showOptionsCommand, value); }
        }

        public ICommand ShowLicenseCommand
        {
            get { return showLicenseCommand; }
            set { SetProperty(ref showLicenseCommand, value); }
        }


        public ICommand ShowAboutDialogCommand
        {
            get { return showAboutDialogCommand; }
            private set { SetProperty(ref showAboutDialogCommand, value); }
        }

         /// <summary>
         /// A fresh AboutViewModel is resolved from the container each time and shown modally with
         /// the shell view as owner.
         /// </summary>
         void ShowAboutDialog( )
        {
            container.Value.GetExportedValue<AboutViewModel>().ShowDialog(this.ShellView);
        }


        public ICommand ShowSupportBundleCommand {
            get => showSupportBundleCommand;
            private set => SetProperty( ref showSupportBundleCommand, value );
        }

        public Object ShellView {
            get { return View; }
        }

        /// <summary>
        /// Set in OnPropertyChanged whenever SelectedContent changes, and null when no tab is
        /// selected.
        /// </summary>
        public Object ContentView
        {
            get { return contentView; }
            private set { SetProperty(ref contentView, value); }
        }

        

        /// <summary>
        /// Runs deferred from Initialize. With no connections it opens the connection manager, then
        /// raises AllConnections so the list is read again.
        /// </summary>
        void ConnectionNodeService_AllConnections( ) {
            if (!m_ConnectionNodeService.GetConnectionNodes().Any() )
                m_ConnectionNodeService.ShowConnectionManager("");
            this.RaisePropertyChanged(Licensing.PropertyExpressions.GetPropertyName(() => this.AllConnections));
        }

        /// <summary>
        /// Each read builds a new collection, or returns null when there are no connections, so
        /// bindings pick up a fresh snapshot on every change notification.
        /// </summary>
        public ObservableCollection<BaseConnectionNode> AllConnections
        {
            get
            {
                IReadOnlyList<BaseConnectionNode> source = m_ConnectionNodeService.GetConnectionNodes();
                if (!source.Any())
                    return null;
                return new ObservableCollection<BaseConnectionNode>(source);
            }
        }

        /// <summary>
        /// Each change also goes through OnPropertyChanged, which notifies the service and may give
        /// the selected tab this connection.
        /// </summary>
        public BaseConnectionNode CurrentConnection {
            get { return currentConnection; }
            set { SetProperty(ref currentConnection, value); }
        }

        private BaseConnectionNode currentConnection;

        /// <summary>
        /// Built on first read and handed to the view. It returns true during a change the model
        /// itself makes. Otherwise it returns whether the selected tab's data accepted
        /// ChangeConnection, and false when no tab is selected.
        /// </summary>
        public Func<object, bool> ConnectionChangingConfirm
        {
            get
            {
                if (connectionChangingConfirm == null) 
         connectionChangingConfirm = new Func<object, bool>( (x) => { if ( isModelChanging ) return true; return SelectedContent?.NavigationNode.NavigationData.ChangeConnection((IConnectionNode)x) ?? false; });
            return connectionChangingConfirm;
            }
        }

        /// <summary>
        /// Uses the selected tab's key rather than the sender's. The old node is replaced by a copy
        /// with the old connection and CommandType ChangeConnection. Inserting before removing
        /// keeps its place: an old node at index 2 gets the copy at 2, moves to 3, and is then
        /// removed. A first connection, where oldConnection is null, changes nothing.
        /// </summary>
        private void item_ConnectionChanged(IConnectionNode oldConnection, IConnectionNode newConnection )
        {
            if (oldConnection == null) return;
            ConnectionFileNavigation oldFileNavigation = GetConnectionFileNavigation(oldConnection);
            if (oldFileNavigation != null)
            {
                var oldNode = oldFileNavigation.NavigationNodeSource.Where(x => x.NavigationData.Key == SelectedContent.NavigationNode.NavigationData.Key).SingleOrDefault();
                if (oldNode == null) return;
                var node = new NavigationNode(new BaseNavigationNodeData(oldNode.NavigationData.CreateTime, oldNode.NavigationData.Key,
                    oldNode.NavigationData.Caption, oldNode.NavigationData.Value, oldConnection) { CommandType = NavigationNodeCommandType.ChangeConnection }, 
     NavigationNodeRename , NavigationNodeEdit, NavigationNodeCreated);
                var oldPostion = oldFileNavigation.NavigationNodeSource.IndexOf(oldNode);
                oldFileNavigation.NavigationNodeSource.Insert(oldPostion, node);
                oldFileNavigation.NavigationNodeSource.Remove(oldNode);
            }
        }

        /// <summary>
        /// The base call runs first, so bound views are notified before these follow-up changes. A
        /// new CurrentConnection is reported to the service and given to the selected tab only if
        /// that tab has no connection yet. A new SelectedContent swaps the shown view and pulls its
        /// connection into CurrentConnection.
        /// </summary>
        protected override void OnPropertyChanged( PropertyChangedEventArgs e ) {
            base.OnPropertyChanged( e );
            if ( e.PropertyName == Licensing.PropertyExpressions.GetPropertyName( ( ) => this.CurrentConnection ) ) {
                var connectionChange = m_ConnectionNodeService.ConnectionNodeChanging(CurrentConnection);
                if ( CurrentConnection != null && SelectedContent?.NavigationNode.NavigationData.Connection == null)
                    SelectedContent?.NavigationNode.NavigationData.ChangeConnection( CurrentConnection);
            } else if ( e.PropertyName == Licensing.PropertyExpressions.GetPropertyName( () => this.SelectedContent ) ) {
                this.ContentView = SelectedContent?.ContentView;
                if ( SelectedContent != null && CurrentConnection != SelectedContent.NavigationNode.NavigationData.Connection ) {
                    // The finally block clears the flag even if the assignment throws, so later
                    // user-driven connection switches are confirmed again.
                    this.isModelChanging = true;
                    try {
                        // This re-enters OnPropertyChanged for CurrentConnection. Because the tab
                        // already holds this connection, the tab is not reassigned.
                        CurrentConnection = (BaseConnectionNode)SelectedContent.NavigationNode.NavigationData.Connection;
                    } finally {
                        this.isModelChanging = false;
                    }
                }
            }
        }

        /// <summary>
        /// Created on first read and then reused.
        /// </summary>
        public DelegateCommand ShowConnectionManagerCommand {
            get {
                if ( showConnectionManagerCommand == null ) showConnectionManagerCommand = new DelegateCommand( ShowConnectionManager );
                return showConnectionManagerCommand;
            }
        }

        /// <summary>
        /// Resolves the connection service from the container on each call instead of using
        /// m_ConnectionNodeService.
        /// </summary>
        private void ShowConnectionManager( ) {
            container.Value.GetExportedValue<IConnectionNodeService>().ShowConnectionManager(string.Empty);
        }

        public ObservableCollection<ConnectionFileNavigation> ConnectionFileNavigations
        {
            get { return connectionFileNavigations; }
        }
         

        public ICommand SelectedChangedCommand {
            get { if ( selectedChangedCommand == null ) selectedChangedCommand = new DelegateCommand( SelectedChanged ); return selectedChangedCommand; }
        }

        /// <summary>
        /// Ignores arguments that are not a NavigationNode and clicks on the node that is already
        /// selected. The switch is blocked while the current tab is busy. An open tab with the same
        /// key is reused; otherwise a new tab is built, added and selected.
        /// </summary>
        private void SelectedChanged( object obj ) {
            NavigationNode navigationDataModel = null;
            if ( !( obj is NavigationNode ) ) return;
            navigationDataModel = obj as NavigationNode;
            if ( SelectedContent.NavigationNode.NavigationData.Key == navigationDataModel.NavigationData.Key ) return; 
            if (!ConfirmTabChanging(SelectedContent) ) return;
            if ( ContentSource.Any( x => x.NavigationNode.NavigationData.Key == navigationDataModel.NavigationData.Key ) ) {
                SelectedContent = ContentSource.Single( x => x.NavigationNode.NavigationData.Key == navigationDataModel.NavigationData.Key );
            } else {
                var neww = GenerateSessionDataModel(navigationDataModel);
                ContentSource.Add(neww);
                SelectedContent = neww;
            }
        }

        private ObservableCollection<ConnectionFileNavigation> connectionFileNavigations;

        public bool ShowNavigation
        {
            get { return showNavigation; }
            set { SetProperty(ref showNavigation, value); }
        }

        public ObservableCollection<SQLTuningTabDataModel> ContentSource
        { 
            get { return contentSource; }
        }

        public SQLTuningTabDataModel SelectedContent
        {
            get { return selectedContent; }
            set { SetProperty(ref selectedContent, value); }
        }

        /// <summary>
        /// Created on first read. Anything that is not a SQLTuningTabDataModel becomes null, which
        /// ConfirmTabChanging accepts.
        /// </summary>
        public Func<object, bool> TabChangingConfirm {
            get {
                if ( tabChangingConfirm == null )
                  tabChangingConfirm = ( x ) => { return ConfirmTabChanging(x as SQLTuningTabDataModel); };
                return tabChangingConfirm;
            }
        }

        /// <summary>
        /// Null is allowed and returns true. Only a tab whose navigation data IsWorking is refused,
        /// with a warning.
        /// </summary>
        private bool ConfirmTabChanging( SQLTuningTabDataModel arg ) {
            if ( arg != null && arg.NavigationNode.NavigationData.IsWorking ) {
                messageService.Value.ShowWarning( this, Resources2.NavigationNode_IsBusyness_Warning );
                return false;
            }
            return true;
        }

        public ICommand NewSessionCommand
        {
            get { if ( newSessionCommand == null ) newSessionCommand = new DelegateCommand( ShowNewConnection ); return newSessionCommand; }
        }

        void ShowNewConnection( )
        {
            if (!ConfirmTabChanging(SelectedContent)) return;
            this.m_ConnectionNodeService.AddNavigationNode(CurrentConnection);
        }

        /// <summary>
        /// Closes the tab for arg. It refuses with a warning whenever exactly one tab is open,
        /// whatever its key. A tab with a connection whose view model implements INotifyClosePage
        /// can veto through CanClose, and is otherwise told to Close. Removing the tab detaches its
        /// handlers through OnContentSourceCollectionChanged.
        /// </summary>
        private void NavigationNodeCreated(ISubNavigationNodeData arg )
        {
            if (this.ContentSource.Count == 1 )
            {
                messageService.Value.ShowWarning(Resources2.NavigationNode_LastTab_Close_Confirm);
                return;
            }

            var data = this.ContentSource.SingleOrDefault(x => x.NavigationNode.NavigationData.Key == arg.Key);
            if (data == null) return;
            if (arg.Connection != null)
            {
                ViewModel contentViewModel = (ViewModel)ViewHelper.GetViewModel(data.ContentView);
                if (contentViewModel != null && contentViewModel is INotifyClosePage)
                {
                    if (!(contentViewModel as INotifyClosePage).CanClose()) return;
                    (contentViewModel as INotifyClosePage).Close();
                }
            }
            bool b  = this.ContentSource.Remove(data);
        }
        /// <summary>
        /// Edit goes through the same delete path with the yes/no question.
        /// </summary>
        private void NavigationNodeEdit(ISubNavigationNodeData arg )
        {
            this.NavigationNodeDelete(arg, true);
        }       
        /// <summary>
        /// The last-tab guard here fires only when the single open tab belongs to arg.
        /// IgnoreChanged is set before the tab closes. After that, the session delete handler runs
        /// and the tree node is removed.
        /// </summary>
        private void NavigationNodeDelete(ISubNavigationNodeData arg, bool confirm = true)
        {
            if ( this.ContentSource.Count == 1 && this.ContentSource.Any( x => x.NavigationNode.NavigationData.Key == arg.Key ) ) {
                messageService.Value.ShowWarning( Resources2.NavigationNode_LastTab_Close_Confirm );
                return;
            }
            if (confirm)
            {
                if (!messageService.Value.ShowYesNoQuestion(this, String.Format(Resources2.NavigationNode_Delete_Confirm, arg.Caption))) return;
            }
            arg.IgnoreChanged = true;
            if (this.ContentSource.Any(x => x.NavigationNode.NavigationData.Key == arg.Key))
                NavigationNodeCreated(arg);
            ConnectionSessionDelete(arg);
            // With one argument, overload resolution picks the one-parameter method over this one
            // with its optional parameter, so this is not recursion.
            NavigationNodeDelete( arg );
        }

        /// <summary>
        /// Removes arg's node from its connection's group and drops the group once it is empty.
        /// Data without a connection, or a node not found, changes nothing.
        /// </summary>
        private void NavigationNodeDelete(ISubNavigationNodeData arg)
        {
            if ( arg.Connection == null )return;
            ConnectionFileNavigation connectionFileNavigation = GetConnectionFileNavigation( arg.Connection );
            if ( connectionFileNavigation != null ) {
                var node = connectionFileNavigation.NavigationNodeSource.Where( x => x.NavigationData.Key == arg.Key ).SingleOrDefault();
                if ( node == null ) return;
                var delete = connectionFileNavigation.NavigationNodeSource.Remove(node);
                if ( connectionFileNavigation.NavigationNodeSource.Count == 0 ) {
                    var _da= ConnectionFileNavigations.Remove( connectionFileNavigation );
                }
            }

        }

        /// <summary>
        /// Returns the first group whose ConnectionNode == connectionNode, or null for null input
        /// or no match.
        /// </summary>
        private ConnectionFileNavigation GetConnectionFileNavigation(IConnectionNode connectionNode) {
            if ( connectionNode == null ) return null;
            ConnectionFileNavigation connectionFileNavigation = null;
            foreach ( ConnectionFileNavigation _connectionFileNavigation in ConnectionFileNavigations )
                if ( _connectionFileNavigation.ConnectionNode == connectionNode ) {
                    connectionFileNavigation = _connectionFileNavigation;
                    break;
                }
            return connectionFileNavigation;
        }

        private void ConnectionSessionDelete( ISubNavigationNodeData arg )
        {
            var r=  this.container.Value.GetExportedValue<IMultipleSessionModuleContentProvider>().SessionDeleteHandler.Invoke(arg, arg.Connection);
        }

        /// <summary>
        /// Rejects a duplicate caption by throwing before anything changes. Only then is the
        /// caption set and the provider's rename handler invoked.
        /// </summary>
        private void NavigationNodeRename(ISubNavigationNodeData arg, string newText )
        {
            if ( TextDuplicated(newText, arg)) throw new Exception( string.Format( Resources2.Navigation_Duplicated,newText ));
            ((BaseNavigationNodeData)arg).Caption = newText;
            this.container.Value.GetExportedValue<IMultipleSessionModuleContentProvider>().SessionRenameHandler.Invoke(arg, arg.Connection);
        }

        /// <summary>
        /// The check ignores case, looks across every group, and skips arg's own key. Renaming key
        /// A to "query" while key B has "Query" returns true; renaming A to its own caption returns
        /// false.
        /// </summary>
        private bool TextDuplicated(string newText, ISubNavigationNodeData arg) {
            foreach (var x in ConnectionFileNavigations )
            {
                if(x.NavigationNodeSource.Any(val => val.NavigationData.Caption.Equals( newText , StringComparison.OrdinalIgnoreCase ) && arg.Key != val.NavigationData.Key )) return true;  
            }
            return false;
        }

        /// <summary>
        /// The module provider builds the view for the node's data. Toolbar commands come from its
        /// view model, and all three are wrapped into one tab model.
        /// </summary>
        SQLTuningTabDataModel GenerateSessionDataModel(NavigationNode nodeData) {
            IView iview = container.Value.GetExport<IMultipleSessionModuleContentProvider>().Value.InitializeView(nodeData.NavigationData);
            var commands = this.GetToolBarCommands(iview);
            return new SQLTuningTabDataModel( iview, commands, nodeData);
        }

        /// <summary>
        /// Returns null when there is no view or its view model does not implement
        /// IToolBarPageView.
        /// </summary>
        private IReadOnlyList<ToolBarCommand> GetToolBarCommands(IView moduleView) {
            if ( moduleView == null ) return null;
            ViewModel contentViewModel = (ViewModel)ViewHelper.GetViewModel(moduleView);
            if ( contentViewModel != null ) {
                if ( contentViewModel is IToolBarPageView ) {
                    return ( contentViewModel as IToolBarPageView ).ToolBarCommands;
                }
            }
            return null;
        }
 
        /// <summary>
        /// The support bundle service is resolved on first use and given the shell view.
        /// </summary>
        void ShowSupportBundle( ) {
            this.m_SupportBundleService.Value.ShowSupportBundle( this.View );
        }


    }
}
