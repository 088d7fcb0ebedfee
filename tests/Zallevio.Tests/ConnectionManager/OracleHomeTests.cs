using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Zallevio.Common.Business.DataModel;
using Zallevio.ConnectionManager.Business;
using Xunit;

namespace Zallevio.Tests.ConnectionManager
{
    /// <summary>Oracle homes registered under HKLM\SOFTWARE\Oracle (Mono keeps the registry in files).</summary>
    public class OracleHomeTests : IDisposable
    {
        private readonly string keyName = "KEY_ZallevioTest" + Guid.NewGuid().ToString("N");
        private readonly string home = Path.Combine(Path.GetTempPath(), "zallevio-orahome-" + Guid.NewGuid().ToString("N"));

        public OracleHomeTests()
        {
            Directory.CreateDirectory(Path.Combine(home, @"NETWORK\ADMIN"));
            File.WriteAllText(Path.Combine(home, "client.ora"), "");
            File.WriteAllText(Path.Combine(home, @"NETWORK\ADMIN", "tnsnames.ora"),
                "# test aliases\n" +
                "ORCL =\n  (DESCRIPTION =\n    (ADDRESS = (PROTOCOL = TCP)(HOST = dbhost)(PORT = 1521))\n" +
                "    (CONNECT_DATA = (SERVICE_NAME = orcl))\n  )\n\n" +
                "XE, XE.WORLD = (DESCRIPTION = (ADDRESS = (PROTOCOL = TCP)(HOST = localhost)(PORT = 1521))(CONNECT_DATA = (SID = XE)))\n");
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Oracle\" + keyName))
            {
                key.SetValue("Inst_Loc", home);
                key.SetValue("ORACLE_HOME_NAME", keyName);
            }
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Oracle\" + keyName + "_NoClient"))
            {
                key.SetValue("Inst_Loc", Path.Combine(home, "missing"));
                key.SetValue("ORACLE_HOME_NAME", keyName + "_NoClient");
            }
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Oracle\" + keyName);
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Oracle\" + keyName + "_NoClient");
            OracleHomeProvider.SetDefaultOracleHome(null);
            Directory.Delete(home, true);
        }

        [Fact]
        public void HomesAreFoundInTheRegistryAndOnlyOnesWithClientOraAreValid()
        {
            var homes = OracleHomeProvider.GetOracleHomes();

            Assert.Contains(homes, h => h.Name == keyName && h.Path == home && h.IsValid);
            Assert.Contains(homes, h => h.Name == keyName + "_NoClient" && !h.IsValid);
        }

        [Fact]
        public void TnsAliasesAreReadFromTheTnsnamesOfTheChosenHome()
        {
            OracleHomeProvider.SetDefaultOracleHome(OracleHomeProvider.GetOracleHomes().First(h => h.Name == keyName));

            Assert.Equal(new[] { "ORCL", "XE", "XE.WORLD" }, ConnectionProfileManager.GetAllDataBaseFromTNS());
        }
    }
}
