using System.Linq;
using SqlTuningOptions;
using Zallevio.Connection.Oracle;
using Zallevio.ConnectionManager.Business;
using Zallevio.ConnectionManager.Interfaces;
using Xunit;

namespace Zallevio.Tests.ConnectionManager
{
    [Collection("ConnectionManager")]
    public class ConnectionServiceTests
    {
        [Fact]
        public void ConnectDisconnectAndReconnectCheckTheServerVersionAgainstTheModuleMinimum()
        {
            using (var bed = new ConnectionTestBed(new SqlTuningDatabaseVersionSupportLimitation()))
            {
                var conn = bed.Saved("Dev ", savePassword: false);
                var changes = new System.Collections.Generic.List<PropertyChangeWithValueEventArgs<ConnectionStatus>>();
                conn.StatusChanged += (s, e) => changes.Add(e);
                conn.Connection.Password = ConnectionTestBed.Password;

                bed.Service.Connect(conn);
                Assert.Equal(ConnectionStatus.Connected, conn.Status);
                Assert.True(conn.Connection.IsSupportedVersion);
                Assert.True(new DatabaseVersion(conn.Connection.DBVersion).CompareTo(new DatabaseVersion("10")) >= 0);
                Assert.Equal(ConnectionStatus.Disconnected, changes.Single().OldValue);

                bed.Service.Disconnect(conn);
                Assert.Equal(ConnectionStatus.Disconnected, conn.Status);
                Assert.Equal(string.Empty, conn.Connection.Password); // not saved: forgotten on disconnect

                conn.Connection.Password = ConnectionTestBed.Password;
                bed.Service.ReconnectCommand.Execute(conn);
                Assert.Equal(ConnectionStatus.Connected, conn.Status);
                Assert.Empty(bed.Messages.Errors);
            }
        }

        [Fact]
        public void ServerOlderThanTheModuleMinimumIsRefused()
        {
            using (var bed = new ConnectionTestBed(new SqlTuningDatabaseVersionSupportLimitation()))
            {
                var conn = bed.Saved("Old ", savePassword: true);
                using (var session = new DatabaseSession(conn.Connection))
                {
                    session.ExecuteNonQuery("UPDATE V$VERSION SET BANNER = 'Oracle9i Enterprise Edition Release 9.2.0.1.0 - Production'");
                }

                bed.Service.Connect(conn);

                Assert.Equal(ConnectionStatus.Disconnected, conn.Status);
                Assert.False(conn.Connection.IsSupportedVersion);
                Assert.Contains("10", bed.Messages.Messages.Single());
            }
        }

        [Fact]
        public void WrongPasswordIsReportedAndLeavesTheConnectionDown()
        {
            using (var bed = new ConnectionTestBed(null))
            {
                var conn = bed.Saved("Bad ", savePassword: false);
                conn.Connection.Password = "wrong";

                bed.Service.Connect(conn);
                Assert.Equal(ConnectionStatus.Disconnected, conn.Status);
                Assert.Contains("ORA-01017", bed.Messages.Errors.Single());
                Assert.Equal(string.Empty, conn.Connection.Password);

                conn.Connection.Password = "wrong";
                bed.Service.ReconnectCommand.Execute(conn);
                Assert.Equal(ConnectionStatus.Error, conn.Status);
            }
        }

        [Fact]
        public void RenamingAProfileToAnothersNameMergesThemAfterAsking()
        {
            using (var bed = new ConnectionTestBed(null))
            {
                var first = bed.Saved("First ", savePassword: true);
                var second = bed.Saved("Second ", savePassword: true);
                string secondKey = second.Connection.Key;

                second.Connection.Name = first.Connection.Name;
                bed.Service.SaveCommand.Execute(second);

                Assert.Empty(bed.Messages.Errors);
                Assert.Single(bed.Messages.Questions);
                Assert.Equal(secondKey, bed.Service.Connections.Single(c => c.Connection.Name == first.Connection.Name).Connection.Key);
                Assert.Single(ConnectionProfileManager.GetAllConnntions(), p => p.Name == first.Connection.Name);
            }
        }
    }
}
