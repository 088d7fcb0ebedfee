/*
 * Finds Oracle home installations by listing the subkeys of SOFTWARE\Oracle under
 * HKEY_LOCAL_MACHINE and turning each one that has both an install location and a home name into
 * an OracleHome. On a 64-bit OS both the 32-bit and 64-bit registry views are read through
 * RegistryStore and their lists appended, 32-bit first, with no merging of duplicates. Each home
 * is marked valid only when its install folder contains client.ora.
 */
namespace Licensing
{
    using System;

    using Microsoft.Win32;
    using System.Collections.Generic;
    using System.IO;
    using Zallevio.Common.Business.DataModel;

    public static class OracleHomeLocator
    {
        private static readonly string OracleRootKeyPath = @"Software\Oracle";
        private static readonly string OracleHomesKeyPath = @"SOFTWARE\Oracle";

        private static readonly string KeyInstallPathName = @"Inst_Loc";
        private static readonly string KeyHomeNamePathName = @"ORACLE_HOME_NAME";
        private static readonly string KeyGroupName = @"";

        public static List<OracleHome> GetOracleHomes()
        {
            var oracleRootKey = OracleHomesKeyPath;

            if (Environment.Is64BitOperatingSystem)
            {
                var oracleHomes = new List<OracleHome>();

                IRegistryStore lm32Registry = new RegistryStore(Microsoft.Win32.RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32));
                oracleHomes.AddRange(lm32Registry.OracleGetHomes(oracleRootKey));

                IRegistryStore lm64Registry = new RegistryStore(Microsoft.Win32.RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64));
                oracleHomes.AddRange(lm64Registry.OracleGetHomes(oracleRootKey));

                return oracleHomes;
            }

            IRegistryStore registry = new RegistryStore(Microsoft.Win32.Registry.LocalMachine);

            return registry.OracleGetHomes(oracleRootKey);
        }

        private static List<OracleHome> OracleGetHomes(this IRegistryStore registry, string oracleKeyPath)
        {
            var result = new List<OracleHome>();

            string[] homes = registry.GetSubKeyNames(oracleKeyPath);
            if (homes == null)
            {
                return result;
            }

            foreach (var home in homes)
            {
                // Path.Combine joins with a backslash on Windows, giving registry paths of the
                // form SOFTWARE\Oracle\subkey.
                var subkeyPath = Path.Combine(oracleKeyPath, home);

                // Subkeys without both entries are skipped entirely, so they never appear even as
                // invalid homes.
                if (!registry.HasSubKey(subkeyPath, KeyInstallPathName) ||
                    !registry.HasSubKey(subkeyPath, KeyHomeNamePathName))
                {
                    continue;
                }

                var installationPath = registry.GetValue(subkeyPath, KeyInstallPathName);
                // An invalid home is still added with IsValid false, so callers receive it and
                // must check the flag.
                var isValid = IsValidOracleDirectory(installationPath);

                var oracleHomeName = registry.GetValue(subkeyPath, KeyHomeNamePathName);
                var group = registry.GetValue(subkeyPath, KeyGroupName);

                result.Add(new OracleHome
                {
                    Name = oracleHomeName,
                    Path = installationPath,
                    Group = group,
                    IsValid = isValid
                });
            }

            return result;
        }

        /// <summary>
        /// Checks only for client.ora directly inside the install folder; the folder existing on
        /// its own is not enough.
        /// </summary>
        private static bool IsValidOracleDirectory(string oracleHomeInstallPath)
        {
            return File.Exists(Path.Combine(oracleHomeInstallPath, "client.ora"));
        }
    }
}
