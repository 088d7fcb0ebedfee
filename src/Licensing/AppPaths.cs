/*
 * Resolves and caches the application's folder paths: a special folder joined with company and
 * product names, the entry assembly's directory, and data and log folders built from that first
 * folder. Each property fills its static field on first read and returns the cached string after
 * that. The data and log properties read AppDataFolder first, so the base folder exists before
 * either child is built. Missing directories are created on demand.
 */
using System.IO;
using System.Reflection;

namespace Licensing
{
    public static class AppPaths
    {
        /// <summary>
        /// These cache fields stay null until the matching property is first read. A null or empty
        /// value counts as unset and triggers the lookup again.
        /// </summary>
        private static string appDataFolder;
        private static string baseDirectory;
        private static string dataDirectory;
        private static string logDirectory;

        private static string CreateAppDataFolder()
        {
            // The special folder is chosen by casting a stored integer to
            // Environment.SpecialFolder. The company and product names become two nested levels
            // under it.
            string folder = Path.Combine(System.Environment.GetFolderPath((System.Environment.SpecialFolder)ResourceBytes.ReadInt32(636)),
                                         ProductInfo.CompanyName,
                                         ProductInfo.ProductName);
            if (!System.IO.Directory.Exists(folder))
            {
                // CreateDirectory also builds any missing parent levels, so this one call creates
                // both the company and product folders.
                System.IO.Directory.CreateDirectory(folder);
            }
            return folder;
        }

        public static string AppDataFolder
        {
            get
            {
                if (string.IsNullOrEmpty(AppPaths.appDataFolder))
                {
                    AppPaths.appDataFolder = CreateAppDataFolder();
                }
                return AppPaths.appDataFolder;
            }
        }

        public static string BaseDirectory
        {
            get
            {
                if (string.IsNullOrEmpty(AppPaths.baseDirectory))
                {
                    // Uses the location of the entry assembly, so the result is the folder of the
                    // started executable rather than the folder of this library.
                    AppPaths.baseDirectory = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                }
                return AppPaths.baseDirectory;
            }
        }

        public static string DataDirectory
        {
            get
            {
                if (string.IsNullOrEmpty(AppPaths.dataDirectory))
                {
                    // Uses plain concatenation, not Path.Combine, so the stored suffix must
                    // include its own separator. Without it, the suffix would extend the folder
                    // name instead of naming a subfolder.
                    AppPaths.dataDirectory = AppPaths.AppDataFolder + ResourceStrings.ReadString(927);
                    if (!System.IO.Directory.Exists(AppPaths.dataDirectory))
                    {
                        System.IO.Directory.CreateDirectory(AppPaths.dataDirectory);
                    }
                }
                return AppPaths.dataDirectory;
            }
        }

        public static string LogDirectory
        {
            get
            {
                if (string.IsNullOrEmpty(AppPaths.logDirectory))
                {
                    // Built the same way as DataDirectory: the stored suffix is appended by
                    // concatenation, and the folder is created only if it is missing.
                    AppPaths.logDirectory = AppPaths.AppDataFolder + ResourceStrings.ReadString(938);
                    if (!System.IO.Directory.Exists(AppPaths.logDirectory))
                    {
                        DirectoryInfo directoryInfo = System.IO.Directory.CreateDirectory(AppPaths.logDirectory);
                    }
                }
                return AppPaths.logDirectory;
            }
        }
    }
}
