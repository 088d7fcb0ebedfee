/*
 * Wraps a ConnectionProfile as a bindable model that tracks unsaved edits and the connection's
 * status. Any property change on the profile is raised again as a change of Connection and sets
 * IsChanged until AcceptChanges clears it. Status, HasErr and ResultMessage raise property
 * notifications through SetProperty. Status also raises StatusChanged, which carries the old and
 * new values. Two instances are equal when their profiles are equal.
 */
using System;

using System.Linq.Expressions;
using System.Waf.Foundation;
using System.ComponentModel;

using Zallevio.Interfaces;
using Licensing;

using Zallevio.Connection.Oracle;
using Zallevio.ConnectionManager.Interfaces;
using ConnectionManager.Services;

using Resources = Zallevio.ConnectionManager.Applications.Properties.Resources;


namespace Zallevio.ConnectionManager.Applications.DataModels
{
    [Serializable]
    internal class ConnectionDataModel : Model, IChangeTracking, IConnectionDataModel
    {
        #region Variable
        private readonly ConnectionProfile FConnection;
        /// <summary>
        /// Dirty flag. It is read and written under a lock on FConnection.
        /// </summary>
        private bool FIsChnaged;

        /// <summary>
        /// Marked NonSerialized so that subscribers are left out when the model is serialized.
        /// </summary>
        [NonSerialized]
        private EventHandler<PropertyChangeWithValueEventArgs<ConnectionStatus>> FStatusChanged;

        private ConnectionStatus FStatus;

        private bool FHasErr;

        private string FResultMessage;
        #endregion

        #region Construct
        public ConnectionDataModel(ConnectionProfile connection)
        {
            if (connection == null)
            {
                // The profile is required because every member reads FConnection.
                throw new ArgumentNullException(Resources.COL_CONNECTION);
            }

            FConnection = connection;
            this.InitializeConnection();
        }

        public void InitializeConnection()
        {
            this.FConnection.Initialize();
            // The handler is attached after Initialize, so changes made during Initialize do not
            // mark the model as changed.
            this.FConnection.PropertyChanged += FConnection_PropertyChanged;
        }

        #region Private
        private void FConnection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any profile property change is reported as a change of the whole Connection
            // property.
            base.RaisePropertyChanged(PropertyExpressions.CreatePropertyExpression(() => Connection));
            this.IsChanged = true;
        }
        #endregion
        #endregion

        #region Interface Implement

        #region IChangeTracking
        public ConnectionProfile Connection { get { return this.FConnection; } }

        public bool IsChanged
        {
            get
            {
                lock (this.FConnection)
                {
                    return this.FIsChnaged;
                }
            }
            private set
            {
                lock (this.FConnection)
                {
                    // The check inside the lock means PropertyChanged fires only on a real
                    // transition, for example false to true on the first profile edit.
                    if (this.FIsChnaged != value)
                    {
                        var A = this.SetProperty(ref this.FIsChnaged, value, Resources.PROP_IS_CHANGED);
                    }
                }
            }
        }

        public void AcceptChanges()
        {
            this.IsChanged = false;
        }
        #endregion

        #region IManageConnectionStatus
        public event EventHandler<PropertyChangeWithValueEventArgs<ConnectionStatus>> StatusChanged
        {
            add { FStatusChanged += value; }
            remove { FStatusChanged -= value; }
        }

        public ConnectionStatus Status
        {
            get { return this.FStatus; }
            set
            {
                var old = this.FStatus;
                var A = this.SetProperty(ref this.FStatus, value, Resources.PROP_STATUS);
                // SetProperty returns true only when the value actually changed, so StatusChanged
                // never fires for an unchanged status. The old value is captured before that call.
                if (A && FStatusChanged != null)
                {
                    FStatusChanged(this, new PropertyChangeWithValueEventArgs<ConnectionStatus>(Resources.PROP_STATUS, old, value));
                }
            }
        }

        public bool HasErr
        {
            get { return this.FHasErr; }
            set
            {
                var A = this.SetProperty(ref this.FHasErr, value, Resources.COL_HAS_ERR);
            }
        }

        public string ResultMessage
        {
            get { return this.FResultMessage; }
            set
            {
                var A = this.SetProperty(ref this.FResultMessage, value, Resources.PROP_RESULT_MESSAGE);
            }
        }
        #endregion
        #endregion

        #region Override
        public override int GetHashCode()
        {
            // Every instance returns the same hash, so hashed collections separate instances only
            // through Equals.
            return 0x53495841;
        }

        public override bool Equals(object obj)
        {
            // DependencyProperty.UnsetValue, which WPF bindings can pass, is treated as unequal.
            if (obj == null || obj == System.Windows.DependencyProperty.UnsetValue)
                return false;
            if (!(obj is ConnectionDataModel))
                return false;
            return ((ConnectionDataModel)obj).Connection.Equals(this.Connection);
        }
        #endregion
        #region Destruct
        ~ConnectionDataModel()
        {
            // The finalizer detaches this model's handler from the profile's PropertyChanged
            // event.
            this.FConnection.PropertyChanged -= FConnection_PropertyChanged;
        }
        #endregion
    }
}
