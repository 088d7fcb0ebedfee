using System.Collections.Generic;
using System.Linq;

namespace Zallevio.Common.Business.DataModel
{
    /// <summary>
    /// The Oracle homes of this machine (from the registry) and the one the program uses.
    /// </summary>
    public static class OracleHomeProvider
    {
        private static OracleHome FDefaultOracleHome;

        public static List<OracleHome> GetOracleHomes()
        {
            return Licensing.OracleHomeLocator.GetOracleHomes();
        }

        /// <summary>
        /// The home chosen by the user, else the first valid home found, else the first home.
        /// </summary>
        public static OracleHome GetDefaultOracleHome()
        {
            if (FDefaultOracleHome == null)
            {
                var homes = GetOracleHomes();
                FDefaultOracleHome = homes.FirstOrDefault(h => h.IsValid) ?? homes.FirstOrDefault();
            }
            return FDefaultOracleHome;
        }

        public static void SetDefaultOracleHome(OracleHome aOracleHome)
        {
            FDefaultOracleHome = aOracleHome;
        }
    }
}
