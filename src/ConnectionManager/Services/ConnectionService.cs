/*
 * Keeps an observable list of database connection models and carries out connect, disconnect,
 * reconnect, save and delete for them, each exposed as a lazily created DelegateCommand. Each
 * operation calls the profile or connection helpers and then raises one of the class's own events.
 * The constructor subscribes the class's own handlers to those events, so status changes, password
 * clearing, list insertion and removal all happen in those handlers. A successful connect or
 * reconnect also checks the server version against an optional exported minimum and shows a
 * warning when it is too old. Saving picks one of three paths: create a new profile, update an
 * existing one, or merge it over another profile.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Waf.Applications;
using System.Waf.Applications.Services;
using Zallevio.ConnectionManager.Applications.DataModels;
using Zallevio.ConnectionManager.Business;
using Zallevio.ConnectionManager.Interfaces;
using Zallevio.Connection.Oracle;
using Zallevio.Connection.Oracle.Utils;
using Zallevio.Common.Business;

namespace ConnectionManager.Services
{
    /// <summary>
    /// Defines a class that control ConnectionDataModel view with business logic.
    /// </summary>
    [Export] // MEF attribute of project. It is required.
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IConnectionService))]
    internal class ConnectionService : IConnectionService
    {
        #region Fields
        /// <summary>
        /// Used for every warning, error and yes/no prompt, including the delete confirmation that
        /// force-delete mode skips.
        /// </summary>
        private IMessageService messageService;
        /// <summary>
        /// Resolved only on the first database version check, which looks up an optional
        /// IDatabaseVersionSupportLimitation export.
        /// </summary>
        private readonly Lazy<CompositionContainer> container;
        private ObservableCollection<ConnectionDataModel> connections;
        /// <summary>
        /// Starts true and is cleared by OnProfilesLoaded on the first connect or reconnect that
        /// finds its model. Nothing in this class sets it back to true.
        /// </summary>
        private bool isStale = true;
        private DelegateCommand connectCommand;
        private DelegateCommand disconnectCommand;
        private DelegateCommand connectAndSaveCommand;
        private DelegateCommand deleteCommand;
        /// <summary>
        /// True only while the merge branch of Add is running, so the delete of the replaced
        /// connection skips the yes/no confirmation. The finally block there resets it even when
        /// the overwrite throws.
        /// </summary>
        private bool isForceDelete;
        private DelegateCommand saveCommand;
        private DelegateCommand reconnectCommand;
        #endregion

        #region Constructors
        /// <summary>
        /// MEF supplies both arguments. The container is lazy, so nothing is resolved from it while
        /// the service is being built.
        /// </summary>
        [ImportingConstructor]
        public ConnectionService(IMessageService messageService, Lazy<CompositionContainer> container)
        {
            this.messageService = messageService;
            this.container = container;
            Connections = new ObservableCollection<ConnectionDataModel>();

            // The class subscribes to its own events first. Multicast delegates run in
            // subscription order, so outside subscribers added later see the status, password and
            // list changes these handlers have already made.
            Connected += OnConnected;
            Disconnected += OnDisconnected;
            Created += OnCreated;
            Updated += OnUpdated;
            Deleted += OnDeleted;
            ErrorOccurred += OperationError;
            ConnectFailed += OnConnectFailed;
            Reconnected += OnReconnected;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Every lookup in this class matches against this collection, either by Connection.Equals
        /// or by Connection.Key. A model that is not in it cannot be found by those handlers.
        /// </summary>
        public ObservableCollection<ConnectionDataModel> Connections
        {
            get { return connections; }

            private set
            {
                connections = value;
            }
        }

        /// <summary>
        /// Rebuilt through ConnectionProfileManager on every read, so each access returns a new
        /// list rather than a cached one.
        /// </summary>
        public List<string> TnsDatabaseNames { get { return GetAllDataBaseFromTNS(); } }

        public bool IsStale
        {
            get { return isStale; }

            private set { isStale = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Only the first successful connect or reconnect lookup changes anything; later calls find
        /// IsStale already false.
        /// </summary>
        private void OnProfilesLoaded()
        {
            if (IsStale)
            {
                IsStale = false;
            }
        }

        /// <summary>
        /// Handles Connected, which Connect raises with the model it connected. That model may be a
        /// clone from Edit, so the listed entry is found by Connection.Equals and not by reference.
        /// </summary>
        private void OnConnected(object sender, IConnectionDataModel conDataModel)
        {
            ConnectionDataModel actConnection = Connections.SingleOrDefault(c => c.Connection.Equals(conDataModel.Connection));
            if (actConnection != null)
            {
                OnProfilesLoaded();

                // When the password is not saved, the listed profile holds no password until
                // connect time. Here it gets the password of the model that connected, and it is
                // cleared again on disconnect, error or an unsupported version.
                if (actConnection.Connection.SavePassword == false)
                {
                    actConnection.Connection.Password = conDataModel.Connection.Password;
                }

                // On an unsupported version the status stays as it was, so the tile does not show
                // as connected, and the password copied in above is removed again.
                if (DecideDbVersion(actConnection) == false)
                {
                    if (actConnection.Connection.SavePassword == false)
                    {
                        actConnection.Connection.Password = string.Empty;
                    }
                    return;
                }

                actConnection.Status = ConnectionStatus.Connected;
            }
        }

        public event EventHandler<DatabaseVersion> DatabaseVersionDetected;
        /// <summary>
        /// Returns false when the server version is below the required minimum. In that case it
        /// also raises DatabaseVersionDetected, with the model as sender and the minimum as
        /// argument. Both results record the detected version on the profile. Both callers here use
        /// the default, so nothing is written to file from this path.
        /// </summary>
        private bool DecideDbVersion(ConnectionDataModel connection, bool isWriteSupportInfoToFile = false)
        {
            DatabaseVersion actDbVersion;
            DatabaseVersion supportedMinDbVersion;

            if (DbVersionChecking(connection.Connection, out actDbVersion, out supportedMinDbVersion) == false)
            {
                // The profile is marked unsupported before listeners of DatabaseVersionDetected
                // run, so they see the updated flags.
                SetDatabaseVersionInfoToConnectionProfile(connection.Connection, actDbVersion,
                    false, isWriteSupportInfoToFile == true);
                DatabaseVersionDetected?.Invoke(connection, supportedMinDbVersion);

                return false;
            }
            else
            {
                SetDatabaseVersionInfoToConnectionProfile(connection.Connection, actDbVersion,
                    true, isWriteSupportInfoToFile == true);
            }

            return true;
        }

        /// <summary>
        /// Stores the detected version as text plus the supported flag on the profile itself, so
        /// the list item that holds this profile shows them.
        /// </summary>
        private void SetDatabaseVersionInfoToConnectionProfile(ConnectionProfile profile,
            DatabaseVersion actDbVersion, bool isVersionSupported, bool isWriteToFile = true)
        {
            profile.DBVersion = actDbVersion.ToString();
            profile.IsSupportedVersion = isVersionSupported;

            if (isWriteToFile == true)
            {
                // The password is captured before SaveConnectionProfile and written back after it.
                // Whatever the save does to profile.Password, the in-memory value is left as it
                // was.
                string passWord = profile.Password;
                SaveConnectionProfile(profile);
                profile.Password = passWord;
            }
        }

        /// <summary>
        /// The minimum comes from an optional MEF export and is DatabaseVersion.NaN when none is
        /// exported. The actual version is read through ModuleDataHeper using the given profile.
        /// The check fails only when the minimum compares greater than the actual version.
        /// </summary>
        private bool DbVersionChecking(ConnectionProfile profile, out DatabaseVersion actDbVersion, out DatabaseVersion supportedMinDbVersion)
        {
            IDatabaseVersionSupportLimitation supportedLimitation = container.Value.GetExportedValueOrDefault<IDatabaseVersionSupportLimitation>();
            if (supportedLimitation != null)
            {
                supportedMinDbVersion = supportedLimitation.SupportedMinimumDatabaseVersion;
            }
            else
            {
                supportedMinDbVersion = DatabaseVersion.NaN;
            }

            string getVersionString = ModuleDataHeper.GetDatabaseVersionString(profile);
            actDbVersion = new DatabaseVersion(getVersionString);

            if (supportedMinDbVersion.CompareTo(actDbVersion) > 0)
            {
                // The warning is shown here, before DecideDbVersion raises
                // DatabaseVersionDetected, so the user sees it whether or not that event has
                // subscribers.
                messageService.ShowWarning(string.Format(PickerResources.DataBaseVersion_NotSupported, supportedMinDbVersion));
                return false;
            }

            return true;
        }

        private void OnDisconnected(object sender, IConnectionDataModel conDataModel)
        {
            // Disconnected is raised with a ConnectionDataModel, and this cast relies on that.
            // Another IConnectionDataModel implementation would throw InvalidCastException here.
            ConnectionDataModel actConnection = Connections.SingleOrDefault(c => c.Connection.Equals(((ConnectionDataModel)conDataModel).Connection));
            if (actConnection != null)
            {
                actConnection.Status = ConnectionStatus.Disconnected;

                if (actConnection.Connection.SavePassword == false)
                {
                    actConnection.Connection.Password = string.Empty;
                }
            }
        }

        private void OnUpdated(object sender, IConnectionDataModel conDataModel)
        {
            // Runs after a save that was not a plain new connection. It copies the saved values
            // into the list entry whose Connection equals the saved one.
            UpdateExsitedConnectionProfile(conDataModel.Connection);
        }

        /// <summary>
        /// Overwrites the fields of the instance already held in Connections rather than replacing
        /// it, so anything holding that instance sees the new values. Single throws unless exactly
        /// one listed profile equals conProfile. The nested copies expect the target's Profile,
        /// Description, Address, Data and Mode to be non-null wherever the source's are.
        /// </summary>
        private void UpdateExsitedConnectionProfile(ConnectionProfile conProfile)
        {
            ConnectionProfile prfile = Connections.Single(c => c.Connection.Equals(conProfile)).Connection;

            prfile.Name = conProfile.Name;
            prfile.User = conProfile.User;
            prfile.Password = conProfile.Password;
            prfile.SavePassword = conProfile.SavePassword;
            prfile.Authentication = conProfile.Authentication;
            prfile.FileName = conProfile.FileName;
            prfile.IsSupportedVersion = conProfile.IsSupportedVersion;
            // A null source Profile clears the target's Profile. A null Description, Address, Data
            // or Mode on the source only skips that part and leaves the target's values untouched.
            if (conProfile.Profile != null)
            {
                prfile.Profile.Mode = conProfile.Profile.Mode;
                prfile.Profile.TNS = conProfile.Profile.TNS;

                if(conProfile.Profile.Description != null)
                {
                    if(conProfile.Profile.Description.Address != null)
                    {
                        prfile.Profile.Description.Address.Host = conProfile.Profile.Description.Address.Host;
                        prfile.Profile.Description.Address.Port = conProfile.Profile.Description.Address.Port;
                        prfile.Profile.Description.Address.Protocol = conProfile.Profile.Description.Address.Protocol;
                    }

                    if(conProfile.Profile.Description.Data != null)
                    {
                        prfile.Profile.Description.Data.ServiceName = conProfile.Profile.Description.Data.ServiceName;
                        prfile.Profile.Description.Data.Service = conProfile.Profile.Description.Data.Service;
                        prfile.Profile.Description.Data.IsUsingService = conProfile.Profile.Description.Data.IsUsingService;

                        prfile.Profile.Description.Data.SID = conProfile.Profile.Description.Data.SID;
                        prfile.Profile.Description.Data.IsUsingSID = conProfile.Profile.Description.Data.IsUsingSID;

                        prfile.Profile.Description.Data.GlobalName = conProfile.Profile.Description.Data.GlobalName;
                        prfile.Profile.Description.Data.HS = conProfile.Profile.Description.Data.HS;
                        prfile.Profile.Description.Data.InstanceName = conProfile.Profile.Description.Data.InstanceName;
                        prfile.Profile.Description.Data.RDBDatabase = conProfile.Profile.Description.Data.RDBDatabase;

                        if(conProfile.Profile.Description.Data.Mode != null)
                        {
                            prfile.Profile.Description.Data.Mode.Backup = conProfile.Profile.Description.Data.Mode.Backup;
                            prfile.Profile.Description.Data.Mode.Delay = conProfile.Profile.Description.Data.Mode.Delay;
                            prfile.Profile.Description.Data.Mode.Method = conProfile.Profile.Description.Data.Mode.Method;
                            prfile.Profile.Description.Data.Mode.Retries = conProfile.Profile.Description.Data.Mode.Retries;
                            prfile.Profile.Description.Data.Mode.Transaction = conProfile.Profile.Description.Data.Mode.Transaction;
                            prfile.Profile.Description.Data.Mode.Type = conProfile.Profile.Description.Data.Mode.Type;
                        }
                    }
                }
            }
            else
            {
                prfile.Profile = null;
            }
        }

        private void OnCreated(object sender, IConnectionDataModel conDataModel)
        {
            // Created is raised by CreateNewConnectionProfile with a deep clone, so the list
            // receives a separate instance from the one the editor saved.
            AddConnectionModel((ConnectionDataModel)conDataModel);
        }

        private void OnDeleted(object sender, IConnectionDataModel conDataModel)
        {
            // Matches on the model itself through Equals rather than on its Connection. Single
            // throws when the deleted model is not in the list exactly once.
            bool result = this.Connections.Remove(Connections.Single(c => c.Equals((ConnectionDataModel)conDataModel)));
        }

        /// <summary>
        /// Every ErrorOccurred raise in this class passes the affected model as sender, which this
        /// cast and lookup depend on. The matching tile is reset to Disconnected, an unsaved
        /// password is wiped, and the exception message is shown.
        /// </summary>
        private void OperationError(object sender, Exception ex)
        {
            ConnectionDataModel connection = Connections.SingleOrDefault(c => c.Connection.Equals(((IConnectionDataModel)sender).Connection));
            if (connection != null)
            {
                connection.Status = ConnectionStatus.Disconnected;
                if (connection.Connection.SavePassword == false)
                    connection.Connection.Password = string.Empty;
            }

            messageService.ShowError(ex.Message);
        }

        private ObservableCollection<ConnectionProfile> SetConnectionsFromModels()
        {
            return ConnectionProfileManager.GetAllConnntions();
        }

        private void AddConnectionModel(ConnectionDataModel conn)
        {
            Connections.Add(conn);
        }

        private List<string> GetAllDataBaseFromTNS()
        {
            return ConnectionProfileManager.GetAllDataBaseFromTNS();
        }

        /// <summary>
        /// Adds one model per stored profile without clearing or de-duplicating first. Calling it
        /// twice without ClearConnections lists each profile twice, and the Single lookups
        /// elsewhere will then throw.
        /// </summary>
        public void LoadConnections()
        {
            foreach (ConnectionProfile profile in SetConnectionsFromModels())
            {
                AddConnectionModel(new ConnectionDataModel(profile));
            }
        }

        /// <summary>
        /// Clean Up resources of service.
        /// </summary>
        public void ClearConnections()
        {
            Connections.Clear();
        }

        /// <summary>
        /// The status is not changed here. A success reaches OnConnected through the Connected
        /// event, and a failure reaches OperationError through ErrorOccurred. The failure is also
        /// logged under the connection's name.
        /// </summary>
        private void Connect(ConnectionDataModel conn)
        {
            try
            {
                ConnectionManagerHelper.ConnectToDatabase(conn.Connection);

                Connected?.Invoke(this, conn);
            }
            catch (Exception ex)
            {
                Diagnostics2.Logger.LogError(ex, ErrorCategory.Error, conn.Connection.Name);
                ErrorOccurred?.Invoke(conn, ex);
            }
        }

        internal void SaveConnectionProfile(ConnectionProfile profile)
        {
            ConnectionProfileManager.UpdateExsitedConnectionProfile(profile);
        }

        /// <summary>
        /// Requires a fully filled profile and Disconnected status, so a tile in Error status
        /// cannot use this command and must go through ReconnectCommand instead.
        /// </summary>
        private bool CanConnect(ConnectionDataModel conn)
        {
            return conn != null && conn.Connection.IsFullFilled() && conn.Status == ConnectionStatus.Disconnected;
        }

        public DelegateCommand ConnectCommand
        {
            get
            {
                // The command is created on first access and cached. Its parameter is cast
                // directly, so a null parameter makes CanExecute return false, while a parameter
                // of another type throws.
                if (connectCommand == null)
                    connectCommand = new DelegateCommand(cc => Connect((ConnectionDataModel)cc), cc => CanConnect((ConnectionDataModel)cc));
                return connectCommand;
            }
        }

        /// <summary>
        /// As with Connect, a success reaches OnDisconnected through the event, and a failure
        /// reaches OperationError, which also sets Disconnected and clears an unsaved password.
        /// </summary>
        private void Disconnect(ConnectionDataModel conn)
        {
            try
            {
                ConnectionManagerHelper.DisconnectToDataBase(conn.Connection);

                Disconnected?.Invoke(this, conn);
            }
            catch (Exception ex)
            {
                ErrorOccurred?.Invoke(conn, ex);
            }
        }

        private bool CanDisconnect(ConnectionDataModel con)
        {
            return con != null && con.Status == ConnectionStatus.Connected;
        }

        public DelegateCommand DisconnectCommand
        {
            get
            {
                if (disconnectCommand == null)
                    disconnectCommand = new DelegateCommand(dc => Disconnect((ConnectionDataModel)dc), dc => CanDisconnect((ConnectionDataModel)dc));
                return disconnectCommand;
            }
        }

        /// <summary>
        /// Saves conn through SaveCommand, then connects a clone taken before the save. Copying the
        /// key afterwards gives the clone any new key that CreateNewConnectionProfile assigned to
        /// conn during the save. The connect runs only when conn no longer reports IsChanged. The
        /// connected status then lands on the list entry matched by Connection.Equals.
        /// </summary>
        private void Edit(ConnectionDataModel conn)
        {
            ConnectionDataModel cloned = Licensing.ObjectCloner.DeepClone<ConnectionDataModel>(conn);

            if (SaveCommand.CanExecute(conn))
                SaveCommand.Execute(conn);
            cloned.Connection.Key = conn.Connection.Key;

            if (conn.IsChanged == false)
            {
                if (ConnectCommand.CanExecute(cloned))
                    ConnectCommand.Execute(cloned);
            }
        }

        /// <summary>
        /// Uses the connect rule, not the save rule, so the combined command is enabled only for a
        /// fully filled, Disconnected model.
        /// </summary>
        private bool CanEdit(ConnectionDataModel conn)
        {
            return ConnectCommand.CanExecute(conn);
        }

        public DelegateCommand ConnectAndSaveCommand
        {
            get
            {
                if (connectAndSaveCommand == null)
                    connectAndSaveCommand = new DelegateCommand(cc => Edit((ConnectionDataModel)cc), cc => CanEdit((ConnectionDataModel)cc));
                return connectAndSaveCommand;
            }
        }

        /// <summary>
        /// Removes the profile file named by the connection, then raises Deleted, and OnDeleted
        /// takes the model out of the list. Declining the confirmation returns before anything is
        /// deleted. On failure the model is set to Disconnected and reported through ErrorOccurred.
        /// </summary>
        private void Delete(ConnectionDataModel conn)
        {
            try
            {
                if (isForceDelete == false)
                {
                    if (messageService.ShowYesNoQuestion(string.Format(PickerResources.WarningText_DeleteConnection, new object[] { conn.Connection.Name })) == false)
                        return;
                }

                ConnectionProfileManager.DeleteConnectionProfle(conn.Connection.FileName);
                Deleted?.Invoke(this, conn);
            }
            catch (Exception ex)
            {
                Diagnostics2.Logger.LogError(ex, ErrorCategory.Error, conn.Connection.Name);
                conn.Status = ConnectionStatus.Disconnected;
                ErrorOccurred?.Invoke(conn, ex);
            }
        }

        private bool CanDelete(ConnectionDataModel conn)
        {
            // Any status other than Connected allows a delete, including Error, and
            // OverwriteConnection relies on this check to refuse replacing a connected profile.
            return conn != null && conn.Status != ConnectionStatus.Connected;
        }

        private void EnableForceDelete()
        {
            isForceDelete = true;
        }

        private void DisableForceDelete()
        {
            isForceDelete = false;
        }

        public DelegateCommand DeleteCommand
        {
            get
            {
                if (deleteCommand == null)
                    deleteCommand = new DelegateCommand(dc => Delete((ConnectionDataModel)dc), dc => CanDelete((ConnectionDataModel)dc));
                return deleteCommand;
            }
        }

        /// <summary>
        /// A listed connection that equals this one and is neither Disconnected nor in Error blocks
        /// the save with a warning. Otherwise DecideConnectionAdding picks the path. Every path
        /// except a new connection first clears the supported-version flag and afterwards raises
        /// Updated. AcceptChanges runs only when no exception was thrown and the merge prompt was
        /// not declined.
        /// </summary>
        private void Add(ConnectionDataModel conn)
        {
            if (HasSameDBWithOtherConnection(conn))
            {
                messageService.ShowWarning(string.Format(PickerResources.ConnectionManagerUpdateWarningText, conn.Connection.Name));
                return;
            }

            try
            {
                string saveTargetFileName;

                SaveResolution conStatus = DecideConnectionAdding(conn, out saveTargetFileName);

                if(conStatus != SaveResolution.NewConnection)
                    CleanDbVersion(conn.Connection);

                switch (conStatus)
                {
                    case SaveResolution.NewConnection:
                        CreateNewConnectionProfile(conn, saveTargetFileName);
                        break;
                    case SaveResolution.UpdateConnection:
                        UpdateConnectionProfile(conn);
                        break;
                    case SaveResolution.MergeExisting:
                        // Declining the merge returns before Updated and AcceptChanges, so the
                        // model keeps its pending changes.
                        if(messageService.ShowYesNoQuestion(string.Format(PickerResources.ConnectionManagerMergeConfirmText, conn.Connection.Name))==false)
                        {
                            return;
                        }

                        EnableForceDelete();
                        try
                        {
                            // A new profile replaces the listed connection that equals it. An
                            // existing profile replaces another listed connection that has the
                            // same name but a different key.
                            IConnectionDataModel otherSame = conn.Connection.IsNew
                                ? this.Connections.FirstOrDefault(cc => cc.Connection.Equals(conn.Connection))
                                : this.Connections.FirstOrDefault(cc => cc.Connection.Name == conn.Connection.Name && cc.Connection.Key != conn.Connection.Key);
                            OverwriteConnection(conn, saveTargetFileName, otherSame);
                        }
                        finally
                        {
                            DisableForceDelete();
                        }
                        break;
                }
                
                if(conStatus != SaveResolution.NewConnection)
                {
                    Updated?.Invoke(this, conn);
                }

                conn.AcceptChanges();
            }
            catch (Exception ex)
            {
                conn.Status = ConnectionStatus.Disconnected;
                ErrorOccurred?.Invoke(conn, ex);
            }
        }

        private enum SaveResolution
        {
            NewConnection, UpdateConnection, MergeExisting
        }

        /// <summary>
        /// For a new profile the target file name is its name followed by the current UTC file
        /// time, for example "Prod" at file time 133000000000000000 gives "Prod133000000000000000".
        /// It merges when an equal connection is already listed. An existing profile merges when
        /// another listed profile shares its name under a different key, and otherwise keeps its
        /// own file name.
        /// </summary>
        private SaveResolution DecideConnectionAdding(ConnectionDataModel conn, out string saveTargetFileName)
        {
            if (conn.Connection.IsNew)
            {
                bool sameDbExt = this.Connections.Any(cc => cc.Connection.Equals(conn.Connection));

                saveTargetFileName = conn.Connection.Name + DateTime.Now.ToFileTimeUtc();
                if (sameDbExt)
                {
                    return SaveResolution.MergeExisting;
                }
                else
                {
                    return SaveResolution.NewConnection;
                }
            }
            else
            {
                if (this.Connections.Any(cc => cc.Connection.Name == conn.Connection.Name &&
                cc.Connection.Key != conn.Connection.Key))
                {
                    // In this branch the target file is taken from the listed entry equal to conn,
                    // and Single throws unless exactly one entry matches.
                    saveTargetFileName = this.Connections.Single(cc => cc.Connection.Equals(conn.Connection)).Connection.FileName;
                    return SaveResolution.MergeExisting;
                }

                saveTargetFileName = conn.Connection.FileName;
                return SaveResolution.UpdateConnection;
            }
        }

        /// <summary>
        /// Despite the name, this returns true only for a listed equal connection whose status is
        /// neither Disconnected nor Error, for example one that is Connected.
        /// </summary>
        private bool HasSameDBWithOtherConnection(ConnectionDataModel cc)
        {
            ConnectionDataModel actCondition = this.Connections.SingleOrDefault(c => c.Connection.Equals(cc.Connection));
            if (actCondition == null)
                return false;

            if (actCondition.Status == ConnectionStatus.Disconnected || actCondition.Status == ConnectionStatus.Error)
                return false;

            return true;
        }

        private void CleanDbVersion(ConnectionProfile profile)
        {
            profile.IsSupportedVersion = false;
        }

        /// <summary>
        /// First deletes the other profile, with its file and list entry, through DeleteCommand,
        /// with the confirmation already suppressed by Add. Then it deletes conn's current file and
        /// saves conn under the target file name. When the other model is null or Connected,
        /// CanDelete fails, and only a warning is shown.
        /// </summary>
        private void OverwriteConnection(ConnectionDataModel conn, string saveTargetFileName, IConnectionDataModel other)
        {
            if (DeleteCommand.CanExecute(other) == false)
            {
                messageService.ShowWarning(string.Format(PickerResources.ConnectionManagerUpdateWarningText, conn.Connection.Name));
                return;
            }

            DeleteCommand.Execute(other);

            ConnectionProfileManager.DeleteConnectionProfle(conn.Connection.FileName);

            // save the target connection profile name with new saving file name
            conn.Connection.FileName = saveTargetFileName;

            if (conn.Connection.IsNew)
            {
                CreateNewConnectionProfile(conn, saveTargetFileName);
            }
            else
            {
                UpdateConnectionProfile(conn);
            }

            return;
        }

        private void UpdateConnectionProfile(ConnectionDataModel conn)
        {
            ConnectionProfileManager.UpdateExsitedConnectionProfile(conn.Connection);
        }

        private void CreateNewConnectionProfile(ConnectionDataModel conn, string saveTargetFileName)
        {
            // The key is the current local time in the module's date format. Edit copies it onto
            // its clone afterwards.
            conn.Connection.Key = DateTime.Now.ToString(ModuleStaticDefinition.DateTimeFormatText);
            // save the target connection profile name with new saving file name
            conn.Connection.FileName = saveTargetFileName;

            // save the connection profile
            ConnectionProfileManager.UpdateExsitedConnectionProfile(conn.Connection);

            // to add new connection tile into connection panel
            if (Created != null)
            {
                // The clone is initialised and handed to Created, and the constructor's OnCreated
                // subscription adds it to the list. The conn being edited is therefore never
                // placed in Connections itself.
                ConnectionDataModel newCreated = Licensing.ObjectCloner.DeepClone<ConnectionDataModel>(conn);
                newCreated.InitializeConnection();

                Created.Invoke(this, newCreated);
            }
        }

        /// <summary>
        /// Saving needs a non-null profile, unsaved changes, a status other than Connected, and a
        /// fully filled profile.
        /// </summary>
        private bool CanAdd(ConnectionDataModel con)
        {
            if (con == null || con.Connection == null)
                return false;

            if (!con.IsChanged)
                return false;
            if (con.Status == ConnectionStatus.Connected)
                return false;

            return con.Connection.IsFullFilled();
        }

        public DelegateCommand SaveCommand
        {
            get
            {
                if (saveCommand == null)
                    saveCommand = new DelegateCommand(ac => Add((ConnectionDataModel)ac), ac => CanAdd((ConnectionDataModel)ac));
                return saveCommand;
            }
        }

        public event EventHandler<Exception> ConnectFailed;

        public event EventHandler Reconnected;

        public DelegateCommand ReconnectCommand
        {
            get
            {
                if (reconnectCommand == null)
                    reconnectCommand = new DelegateCommand(m => Reconnect((ConnectionDataModel)m), m => CanReconnect((ConnectionDataModel)m));
                return reconnectCommand;
            }
        }

        /// <summary>
        /// Unlike CanConnect, this ignores the status, so a tile in Error or Connected status can
        /// also be reconnected.
        /// </summary>
        private bool CanReconnect(ConnectionDataModel cc)
        {
            return cc != null && cc.Connection.IsFullFilled();
        }

        /// <summary>
        /// Reconnected is raised with the model as sender and null arguments, and OnReconnected
        /// casts the sender back to ConnectionDataModel. A failure goes to ConnectFailed, not
        /// ErrorOccurred, so the tile is marked Error and its password is left untouched.
        /// </summary>
        private void Reconnect(ConnectionDataModel conn)
        {
            try
            {
                ConnectionManagerHelper.ConnectToDatabase(conn.Connection);
                Reconnected?.Invoke(conn, null);
            }
            catch (Exception ex)
            {
                Diagnostics2.Logger.LogError(ex, ErrorCategory.Error, conn.Connection.Name);
                ConnectFailed?.Invoke(conn, ex);
            }
        }

        /// <summary>
        /// Unlike OnConnected, the sender is used directly without a list lookup and no password is
        /// copied. An unsupported version leaves the status unchanged.
        /// </summary>
        private void OnReconnected(object sender, EventArgs e)
        {
            ConnectionDataModel conn = (ConnectionDataModel)sender;
            OnProfilesLoaded();

            if (DecideDbVersion(conn) == false)
                return;

            conn.Status = ConnectionStatus.Connected;
        }

        private void OnConnectFailed(object sender, Exception ex)
        {
            ((ConnectionDataModel)sender).Status = ConnectionStatus.Error;
            messageService.ShowError(ex.Message);
        }

        /// <summary>
        /// Raises CanExecuteChanged on the commands whose enablement depends on status or pending
        /// changes. Each property access here also creates the command if it does not exist yet.
        /// </summary>
        public void RefreshCommands()
        {
            ConnectCommand.RaiseCanExecuteChanged();
            DisconnectCommand.RaiseCanExecuteChanged();
            SaveCommand.RaiseCanExecuteChanged();
            DeleteCommand.RaiseCanExecuteChanged();
            ConnectAndSaveCommand.RaiseCanExecuteChanged();
        }

        public void Connect(IConnectionDataModel con)
        {
            // Single throws when no listed connection has this key, or when more than one does.
            ConnectionDataModel conn = Connections.Single(c => c.Connection.Key == con.Connection.Key);
            Connect(conn);
        }

        public void Disconnect(IConnectionDataModel con)
        {
            ConnectionDataModel conn = Connections.Single(c => c.Connection.Key == con.Connection.Key);
            Disconnect(conn);
        }

        public void DeleteConnection(IConnectionDataModel con)
        {
            // Unlike Connect and Disconnect, an unknown key is ignored quietly here.
            ConnectionDataModel actCon = Connections.SingleOrDefault(c => c.Connection.Key == con.Connection.Key);
            if(actCon != null)
                Delete(actCon);
        }

        public IReadOnlyCollection<IConnectionDataModel> GetConnections()
        {
            // Returns the live ObservableCollection behind a read-only interface, so callers see
            // later additions and removals.
            return Connections;
        }

        public event EventHandler<IConnectionDataModel> Connected;

        public event EventHandler<IConnectionDataModel> Disconnected;

        public event EventHandler<IConnectionDataModel> Created;

        public event EventHandler<IConnectionDataModel> Deleted;

        public event EventHandler<IConnectionDataModel> Updated;

        public Func<ConnectionDataModel, IConnectionDataModel> ShowPickTempConnectionWindow { get; set; }

        public IConnectionDataModel PickTempConnection(IConnectionDataModel current)
        {
            // Returns null when no window delegate has been assigned. The cast throws for an
            // IConnectionDataModel that is not a ConnectionDataModel.
            var result = ShowPickTempConnectionWindow?.Invoke((ConnectionDataModel)current);
            return result;
        }

        public Action<string> ShowManagement { get; set; }

        public void ShowConnectionManagementWindow(string conKey)
        {
            if (ShowManagement != null)
            {
                ShowManagement.Invoke((string)conKey);
            }
        }

        public Action<ConnectionDataModel> ShowLogin { get; set; }


        public void ShowLoginWindow(IConnectionDataModel con)
        {
            
            // SingleOrDefault gives null for an unknown key, and that null is passed on to
            // ShowLogin unchanged.
            ConnectionDataModel conn = Connections.SingleOrDefault(c => c.Connection.Key == con.Connection.Key);
            if (ShowLogin != null)
            {
                ShowLogin((ConnectionDataModel)conn);
            }
        }

        public event EventHandler<Exception> ErrorOccurred;
        #endregion
    }
}
