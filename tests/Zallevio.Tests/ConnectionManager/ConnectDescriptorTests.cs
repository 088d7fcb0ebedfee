using Zallevio.Connection.Oracle;
using Xunit;

namespace Zallevio.Tests.ConnectionManager
{
    public class ConnectDescriptorTests
    {
        [Fact]
        public void DescriptorModeBuildsTheOracleDescriptorAndTnsModeTheAlias()
        {
            var profile = ConnectionProfile.GetDefaultEntity("dev");
            profile.Profile.Description.Address.Host = "dbhost";
            profile.Profile.Description.Address.Port = 1521;
            profile.Profile.Description.Data.SID = "orcl";

            Assert.False(profile.IsFullFilled()); // no user yet
            profile.User = "scott";
            Assert.True(profile.IsFullFilled());
            Assert.Equal("(DESCRIPTION=(ADDRESS=(PORT=1521)(HOST=dbhost)(PROTOCOL=TCP))(CONNECT_DATA=(SID=orcl)(failover_mode=(type=SELECT ))))",
                profile.Profile.ToFormatString());

            profile.Profile.Description.Data.IsUsingSID = false;
            profile.Profile.Description.Data.IsUsingService = true;
            Assert.False(profile.IsFullFilled()); // service name missing
            profile.Profile.Description.Data.ServiceName = "pdb1";
            Assert.Equal("(DESCRIPTION=(ADDRESS=(PORT=1521)(HOST=dbhost)(PROTOCOL=TCP))(CONNECT_DATA=(SERVICE_NAME=pdb1)(failover_mode=(type=SELECT ))))",
                profile.Profile.ToFormatString());

            profile.Profile.Mode = ConnectMode.Tns;
            profile.Profile.TNS = "ORCL";
            Assert.Equal("ORCL", profile.Profile.ToFormatString());
        }
    }
}
