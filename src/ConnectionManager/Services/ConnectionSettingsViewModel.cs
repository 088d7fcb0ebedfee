/*
 * Presents the Oracle connection settings for binding: the mode and authentication choices come
 * from enum values, the Oracle homes and default home come from OracleHomeProvider, and the TNS
 * names come from the ConnectionService. Changing the default Oracle home saves it and reloads the
 * TNS list. Assigning a ConnectionModel fills in a missing TNS with the first available name. Any
 * later change in that model makes the service refresh its commands. Dispose detaches from the
 * current model so the service stops being called.
 */
using System;
using System.Collections.Generic;


using System.Linq.Expressions;
using System.ComponentModel;
using Zallevio.Common.Business.DataModel;
using Zallevio.Connection.Oracle;
using Zallevio.ConnectionManager.Applications.DataModels;

using Resources = Zallevio.ConnectionManager.Applications.Properties.Resources;



namespace ConnectionManager.Services
{
    internal class ConnectionSettingsViewModel : INotifyPropertyChanged, IDisposable
    {
        #region Variable

        /// <summary>
        /// Shared service that supplies the TNS names and the stale flag, and receives every
        /// RefreshCommands call made here.
        /// </summary>
        readonly ConnectionService FConnectionHelper;
        Array FModeSource;
        Array FAuthenticationSource;
        List<string> FTNSSource;
        List<OracleHome> FOracleHomes;
        OracleHome FDefailOracleHome;

        ConnectionDataModel FConnectionModel;

        #endregion

        #region Construct
        public ConnectionSettingsViewModel(ConnectionService connectionHelper)
        {
            // The Oracle homes are read once here and never reloaded. Initial comes last because
            // it reads FConnectionHelper, which must already be assigned.
            OracleHomes = OracleHomeProvider.GetOracleHomes();
            FConnectionHelper = connectionHelper;
            FModeSource = Enum.GetValues(typeof(ConnectMode));
            FAuthenticationSource = Enum.GetValues(typeof(LoginAuthenticationMode));
            Initial();
        }

        #region Private
        void Initial()
        {
            // Reloads the TNS list from the service. This runs both at construction and after the
            // default Oracle home changes.
            this.TNSSource = FConnectionHelper.TnsDatabaseNames;
        }
        #endregion

        #endregion

        #region Source Properties

        /// <summary>
        /// DataSouce for Conbobox Mode
        /// </summary>
        public Array ModeSource { get { return FModeSource; } }
        /// <summary>
        /// DataSouce for Conbobox Authentication
        /// </summary>
        public Array AuthenticationSource { get { return FAuthenticationSource; } }
        /// <summary>
        /// DataSouce for Conbobox TNS
        /// </summary>
        public List<string> TNSSource
        {
            get { return FTNSSource; }
            private set
            {
                // This is a reference comparison, so PropertyChanged fires only when the service
                // returns a different list instance, not when an existing list is changed in
                // place.
                if (value != FTNSSource)
                {
                    FTNSSource = value;
                    OnNotifyPropertyChange();
                }
            }
        }
        #endregion

        #region AllowChange Properties
        public bool AllowChangeOracleHome { get { return FConnectionHelper.IsStale; } }
        #endregion

        #region Real Properties

        public List<OracleHome> OracleHomes { get { return FOracleHomes; } private set { FOracleHomes = value; } }
        public OracleHome DefaultOracleHome
        {
            get
            {
                // The default home is loaded lazily on first read and cached afterwards.
                if (FDefailOracleHome == null)
                {
                    FDefailOracleHome = OracleHomeProvider.GetDefaultOracleHome();
                }
                return FDefailOracleHome;
            }
            set
            {
                if (value != FDefailOracleHome)
                {
                    // The new home is saved through the provider before it is cached. Initial then
                    // re-reads the TNS names under the new home.
                    OracleHomeProvider.SetDefaultOracleHome(value);
                    FDefailOracleHome = value;
                    Initial();
                }
            }
        }


        #endregion


        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged;


        void OnNotifyPropertyChange([System.Runtime.CompilerServices.CallerMemberName]string StrPropertyName = "")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(StrPropertyName));
            }
        }
        #endregion

        public ConnectionDataModel ConnectionModel
        {
            get { return FConnectionModel; }
            set
            {
                // A null value is ignored, so once a model is set it can be replaced but not
                // cleared through this setter.
                if (value == null) return;
                if (value != FConnectionModel)
                {

                    if (FConnectionModel != null)
                    {
                        // Detaches from the previous model so that its later edits no longer
                        // trigger command refreshes.
                        FConnectionModel.PropertyChanged -= FConnectionModel_PropertyChanged;
                    }
                    FConnectionModel = value;
                    // CheckData runs before the handler is attached. If the TNS it assigns raises
                    // a change event, that event does not cause an extra RefreshCommands.
                    this.CheckData(ref FConnectionModel);
                    OnNotifyPropertyChange();
                    FConnectionModel.PropertyChanged += FConnectionModel_PropertyChanged;
                    FConnectionHelper.RefreshCommands();
                }
            }
        }

        void CheckData(ref ConnectionDataModel value)
        {
            // Only a null TNS is replaced. For example, with TNSSource ["A","B"] a profile without
            // a TNS gets "A", while an empty or null list leaves it unchanged.
            if (value.Connection.Profile.TNS == null && TNSSource != null)
            {
                if (TNSSource.Count > 0)
                {
                    value.Connection.Profile.TNS = TNSSource[0];
                }
            }
        }

        void FConnectionModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            FConnectionHelper.RefreshCommands();
        }

        /// <summary>
        /// Detaches only from the current model. Earlier models were already detached when they
        /// were replaced.
        /// </summary>
        public void Dispose()
        {
            if (FConnectionModel != null)
            {
                FConnectionModel.PropertyChanged -= FConnectionModel_PropertyChanged;
            }
        }
    }
}
