using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Waf.Applications.Services;
using ConnectionManager.Services;
using Zallevio.Connection.Oracle;
using Zallevio.ConnectionManager.Applications.DataModels;
using Zallevio.ConnectionManager.Business;
using Zallevio.ConnectionManager.Interfaces;
using Zallevio.Tests.Options;
using Xunit;

namespace Zallevio.Tests.ConnectionManager
{
    [CollectionDefinition("ConnectionManager", DisableParallelization = true)]
    public class ConnectionManagerCollection
    {
    }

    /// <summary>
    /// A connection service over the Oracle stand-in: a database of its own under a temporary folder,
    /// and the profiles it saves removed afterwards.
    /// </summary>
    internal class ConnectionTestBed : IDisposable
    {
        public const string User = "SYSTEM";
        public const string Password = "manager";

        public readonly RecordingMessages Messages = new RecordingMessages();
        public readonly string Database = "ZT" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
        public readonly ConnectionService Service;

        public ConnectionTestBed(IDatabaseVersionSupportLimitation limitation)
        {
            var container = new CompositionContainer();
            if (limitation != null)
            {
                container.ComposeExportedValue(limitation);
            }
            Service = new ConnectionService(Messages, new Lazy<CompositionContainer>(() => container));
        }

        /// <summary>A profile of the stand-in database, filled in as in the manage-connections dialog.</summary>
        public ConnectionDataModel NewConnection(string name, bool savePassword)
        {
            var model = new ConnectionDataModel(ConnectionProfile.GetDefaultEntity(name + Database));
            model.Connection.User = User;
            model.Connection.SavePassword = savePassword;
            model.Connection.Password = savePassword ? Password : string.Empty;
            model.Connection.Profile.Description.Address.Host = "localhost";
            model.Connection.Profile.Description.Address.Port = 1521;
            model.Connection.Profile.Description.Data.SID = Database;
            return model;
        }

        /// <summary>Saves a new connection through the service and returns the one it lists.</summary>
        public ConnectionDataModel Saved(string name, bool savePassword)
        {
            var model = NewConnection(name, savePassword);
            Service.SaveCommand.Execute(model);
            return Find(model.Connection.Name);
        }

        public ConnectionDataModel Find(string name)
        {
            foreach (var c in Service.Connections)
            {
                if (c.Connection.Name == name) return c;
            }
            return null;
        }

        public void Dispose()
        {
            foreach (var profile in ConnectionProfileManager.GetAllConnntions())
            {
                if (profile.Name != null && profile.Name.EndsWith(Database))
                {
                    ConnectionProfileManager.DeleteConnectionProfle(profile.FileName);
                }
            }
        }
    }
}
