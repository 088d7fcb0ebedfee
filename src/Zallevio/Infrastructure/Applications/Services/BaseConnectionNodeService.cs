/*
 * Mirrors the connections of an IConnectionService as an observable list of nodes built by the
 * subclass through CreateConnectionNode. Initialize seeds the list; afterwards the service's
 * Created, Deleted and Updated events add, remove or refresh nodes, while Connected and
 * Disconnected are forwarded as node events, and adds and removes are reported through
 * ConnectionNodesCollectionChanged. Subclasses react to deletions and node property changes
 * through the two virtual hooks. The class also tracks a current node, which changes only when the
 * current one allows its page to close. Shutdown detaches every service handler and drops the
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Waf.Applications;
using System.Waf.Foundation;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Specialized;

using Zallevio.ConnectionManager.Interfaces;
using Zallevio.Infrastructure.Applications.DataModel;
using Zallevio.Infrastructure.Interface;

namespace Zallevio.Infrastructure.Applications.Services
{
    public abstract class BaseConnectionNodeService<TConnNode> : Model, IConnectionNodeService where TConnNode : BaseConnectionNode
    {
        #region Field
        /// <summary>
        /// Protected so subclasses can read it; it is set to null by Shutdown.
        /// </summary>
        protected ObservableCollection<TConnNode> FConnectionNodes;
        private readonly IConnectionService FConnectionService;
        /// <summary>
        /// Set once in the constructor so every node created receives the same two delegates, which
        /// call back into ConnectConnection and DisconnectConnection.
        /// </summary>
        private readonly Action<IConnectionDataModel> FConnect;
        private readonly Action<IConnectionDataModel> FDisconnect;
        #endregion

        #region Create Method
        protected abstract TConnNode CreateConnectionNode(Action<IConnectionDataModel> aConnect, Action<IConnectionDataModel> aDisconnect, IConnectionDataModel aConn);
        #endregion

        #region Public Events
        public event NotifyCollectionChangedEventHandler ConnectionNodesCollectionChanged;

        public event EventHandler<TConnNode> Disonnected;
        private void FConnectionService_Disconnected(object sender, IConnectionDataModel e)
        {
            // Nodes are matched to connection events by Connection.Key; SingleOrDefault throws if
            // two nodes share a key, and events for keys without a node are ignored.
            TConnNode checkConNode = FConnectionNodes.SingleOrDefault(connNode => connNode.Model.Connection.Key == e.Connection.Key);
            if (checkConNode != null)
            {
                Disonnected?.Invoke(this, checkConNode);
            }
        }

        public event EventHandler<TConnNode> Connected;
        private void conService_Connected(object sender, IConnectionDataModel e)
        {
            TConnNode checkConNode = FConnectionNodes.SingleOrDefault(connNode => connNode.Model.Connection.Key == e.Connection.Key);
            if (checkConNode != null)
            {
                Connected?.Invoke(this, checkConNode);
            }
        }

        private void FConnectionService_Updated(object sender, IConnectionDataModel e)
        {
            TConnNode checkConNode = FConnectionNodes.SingleOrDefault(connNode => connNode.Model.Connection.Key == e.Connection.Key);
            if (checkConNode != null)
            {
                // Swaps in the updated data model on the existing node instead of recreating it,
                // so selection and subscriptions on that node stay intact.
                checkConNode.Model = e;
            }
        }

        public event EventHandler CurrentConnectionChanged;
        #endregion

        #region Constructor
        public BaseConnectionNodeService(IConnectionService aConnectionService)
        {
            FConnectionService = aConnectionService;
            FConnect = ConnectConnection;
            FDisconnect = DisconnectConnection;

            FConnectionNodes = new ObservableCollection<TConnNode>();
            FConnectionService.Created += FConnectionService_Created;
            FConnectionService.Deleted += FConnectionService_Deleted;
            FConnectionService.Updated += FConnectionService_Updated;
            FConnectionService.Connected += conService_Connected;
            FConnectionService.Disconnected += FConnectionService_Disconnected;
        }
        #endregion

        #region Method

        private void FConnectionService_Deleted(object sender, IConnectionDataModel e)
        {
            TConnNode connNode = FConnectionNodes.SingleOrDefault(cn => cn.Model.Connection.Key == e.Connection.Key);

            if (connNode != null)
            {
                // Unsubscribed before removal so a deleted node no longer reaches
                // OnConnectioNodeChanged.
                connNode.PropertyChanged -= ConnNode_PropertyChanged;
                FConnectionNodes.Remove(connNode);

                OnConnectionNodeDeleted(connNode);
            }
            // Raised whether or not a node matched; with no match the event carries a null item.
            RaiseChanged(NotifyCollectionChangedAction.Remove, connNode);
        }

        protected virtual void OnConnectionNodeDeleted(TConnNode aConnNodeDeleted)
        {

        }

        private void FConnectionService_Created(object sender, IConnectionDataModel e)
        {
            AddConnectionNode(CreateConnectionNode(Connect, Disconnect, e));
        }

        public IReadOnlyList<TConnNode> GetConnectionNodes()
        {
            return FConnectionNodes;
        }

        private Action<IConnectionDataModel> Connect
        {
            get { return FConnect; }
        }

        private Action<IConnectionDataModel> Disconnect
        {
            get { return FDisconnect; }
        }

        public void ShowConnectionManager(string conKey = "")
        {
            FConnectionService.ShowConnectionManagementWindow(conKey);
        }

        public void Login(TConnNode con)
        {
            FConnectionService.ShowLoginWindow(con.Model);
        }

        public void DeleteConnectionNode(TConnNode node)
        {
            FConnectionService.DeleteConnection(node.Model);
        }

        public virtual void Initialize()
        {
            // Seeds nodes from the connections already known to the service; later ones arrive
            // through the Created handler subscribed in the constructor.
            foreach (IConnectionDataModel conn in FConnectionService.GetConnections())
            {
                AddConnectionNode(CreateConnectionNode(Connect, Disconnect, conn));
            }
        }

        private void AddConnectionNode(TConnNode aConnNode)
        {
            aConnNode.PropertyChanged += ConnNode_PropertyChanged;
            FConnectionNodes.Add(aConnNode);

            RaiseChanged(NotifyCollectionChangedAction.Add, aConnNode);
        }

        private void RaiseChanged(NotifyCollectionChangedAction action, TConnNode aConnNode)
        {
            // Each notification carries a single node with Add or Remove.
            if (ConnectionNodesCollectionChanged != null)
                ConnectionNodesCollectionChanged(this, new NotifyCollectionChangedEventArgs(action, aConnNode));
        }

        private void ConnNode_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cast holds because this handler is attached only in AddConnectionNode, to nodes
            // of type TConnNode.
            TConnNode changedNode = (TConnNode)sender;
            OnConnectioNodeChanged(e.PropertyName, changedNode);
        }

        protected virtual void OnConnectioNodeChanged(String aPropertyName, TConnNode aConnNodeChanged) { }
         
        public TConnNode CurrentConnection
        {
            get { return m_CurrentConnection; }
            private set
            {
                // CurrentConnectionChanged is raised on every assignment with null args, even when
                // SetProperty found the value unchanged.
                SetProperty(ref m_CurrentConnection, value);
                if (CurrentConnectionChanged != null)
                    CurrentConnectionChanged(this, null);
            }
        }
        private TConnNode m_CurrentConnection;

        IConnectionNode IConnectionNodeService.CurrentConnection { get { return CurrentConnection; } }

        /// <summary>
        /// Returns whether the switch happened: with no current node it always switches; otherwise
        /// the current node may veto through CanCloseCurrentPage, leaving the selection as it was
        /// and returning false.
        /// </summary>
        public bool ConnectionNodeChanging(TConnNode aConnectionNode)
        {
            if (CurrentConnection == null)
            {
                ChangeConnenctionNode(aConnectionNode);
                return true;
            }

            if (!CurrentConnection.CanCloseCurrentPage())
                return false;

            ChangeConnenctionNode(aConnectionNode);
            return true;
        }

        private void ChangeConnenctionNode(TConnNode aConnectionNode)
        {
            // The outgoing node is deselected and its content closed before the new node becomes
            // current; passing the node already current still does both to it.
            if (CurrentConnection != null)
            {
                CurrentConnection.IsSelected = false;
                CurrentConnection.CloseContent();
            }
            CurrentConnection = aConnectionNode;
        }

        public virtual void Shutdown()
        {
            FConnectionService.Created -= FConnectionService_Created;
            FConnectionService.Deleted -= FConnectionService_Deleted;
            FConnectionService.Updated -= FConnectionService_Updated;
            FConnectionService.Connected -= conService_Connected;
            FConnectionService.Disconnected -= FConnectionService_Disconnected;

            // Clearing does not raise ConnectionNodesCollectionChanged, and after this the list is
            // null, so members that read it cannot be used.
            FConnectionNodes.Clear();
            FConnectionNodes = null;
            
        }

        public IConnectionDataModel PickTempConnection(IConnectionNode node)
        {
            return FConnectionService.PickTempConnection(node.Model);
        }

        /// <summary>
        /// Returns the same live collection, converted through IReadOnlyList covariance.
        /// </summary>
        IReadOnlyList<IConnectionNode> IConnectionNodeService.GetConnectionNodes()
        {
            return GetConnectionNodes();
        }

        private void ConnectConnection(IConnectionDataModel aConn)
        {
            // Connects directly only when the password is saved; if Status is still not CONNECT
            // afterwards, including when no attempt was made, the login window is shown instead.
            if (aConn.Connection.SavePassword)
                FConnectionService.Connect(aConn);

            if (aConn.Status != ConnectionStatus.CONNECT)
                FConnectionService.ShowLoginWindow(aConn);
        }

        private void DisconnectConnection(IConnectionDataModel aConn)
        {
            FConnectionService.Disconnect(aConn);
        }
        #endregion
    }
}
