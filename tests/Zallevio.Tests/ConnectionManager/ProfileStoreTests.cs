using System.IO;
using System.Linq;
using Zallevio.Common.Business.DataIsolate;
using Zallevio.Connection.Oracle;
using Zallevio.ConnectionManager.Business;
using Xunit;

namespace Zallevio.Tests.ConnectionManager
{
    [Collection("ConnectionManager")]
    public class ProfileStoreTests
    {
        private static ConnectionProfile Profile(string fileName, bool savePassword)
        {
            var profile = ConnectionProfile.GetDefaultEntity(fileName);
            profile.Key = fileName;
            profile.FileName = fileName;
            profile.User = "SYSTEM";
            profile.Password = "manager";
            profile.SavePassword = savePassword;
            profile.Authentication = LoginAuthenticationMode.SYSDBA;
            profile.Profile.Description.Address.Host = "dbhost";
            profile.Profile.Description.Address.Port = 1522;
            profile.Profile.Description.Data.SID = "orcl";
            return profile;
        }

        [Fact]
        public void ProfileIsReadBackWithItsPasswordEncryptedOnDiskOnlyWhenSaved()
        {
            string folder = Path.Combine(Licensing.AppPaths.AppDataFolder, "Connection");
            var kept = Profile("ZTKept" + System.Guid.NewGuid().ToString("N"), savePassword: true);
            var dropped = Profile("ZTDropped" + System.Guid.NewGuid().ToString("N"), savePassword: false);
            try
            {
                ConnectionProfileManager.UpdateExsitedConnectionProfile(kept);
                ConnectionProfileManager.UpdateExsitedConnectionProfile(dropped);
                Assert.Equal("manager", dropped.Password);

                string onDisk = FileIsolator.Load<ConnectionProfile>(Path.Combine(folder, kept.FileName + ".profile")).Password;
                Assert.False(string.IsNullOrEmpty(onDisk));
                Assert.NotEqual("manager", onDisk);
                Assert.Equal("", FileIsolator.Load<ConnectionProfile>(Path.Combine(folder, dropped.FileName + ".profile")).Password);

                var all = ConnectionProfileManager.GetAllConnntions();
                var keptBack = all.Single(p => p.FileName == kept.FileName);
                Assert.Equal("manager", keptBack.Password);
                Assert.Equal(LoginAuthenticationMode.SYSDBA, keptBack.Authentication);
                Assert.Equal(kept.Profile.ToFormatString(), keptBack.Profile.ToFormatString());
                Assert.Equal("", all.Single(p => p.FileName == dropped.FileName).Password);

                // a file that holds another type is refused before that type is made
                string other = Path.GetTempFileName();
                Licensing.FileSerializer<object>.SaveBinary(new System.Version(1, 2), other, true);
                var refused = Assert.Throws<System.Runtime.Serialization.SerializationException>(() => FileIsolator.Load<ConnectionProfile>(other));
                Assert.Contains("System.Version", refused.Message);
                File.Delete(other);
            }
            finally
            {
                ConnectionProfileManager.DeleteConnectionProfle(kept.FileName);
                ConnectionProfileManager.DeleteConnectionProfle(dropped.FileName);
            }
        }
    }
}
