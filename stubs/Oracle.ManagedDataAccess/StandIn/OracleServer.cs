// Stand-in for the Oracle server: one SQLite database file per service name (or SID) in the folder that the environment
// variable ZALLEVIO_ORACLE_STANDIN_DIR names (default: zallevio-oracle-standin under the temp folder). Whatever host and
// port a connection string names, no network is used. A new database is seeded from StandIn/Seed.sql: the dictionary the
// program reads and the users with their passwords (an unknown user or a wrong password gets ORA-01017).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Oracle.ManagedDataAccess.Client;

namespace Oracle.ManagedDataAccess.StandIn
{
    internal static class OracleServer
    {
        internal const string FolderVariable = "ZALLEVIO_ORACLE_STANDIN_DIR";

        private static readonly object SeedLock = new object();

        internal static string Folder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable(FolderVariable);
                return string.IsNullOrEmpty(folder) ? Path.Combine(Path.GetTempPath(), "zallevio-oracle-standin") : folder;
            }
        }

        /// <summary>Opens a session for the user, password and service that the connection string names.</summary>
        internal static OracleSession Logon(string connectionString)
        {
            Dictionary<string, string> settings = Parse(connectionString, out string address);
            settings.TryGetValue("USERID", out string user);
            settings.TryGetValue("PASSWORD", out string password);
            string service = ServiceOf(address);
            string path = Path.Combine(Folder, Regex.Replace(service.ToUpperInvariant(), @"[^A-Z0-9_.\-]", "_") + ".db");
            if (!File.Exists(path))
            {
                Create(path);
            }
            var session = new OracleSession(Open(path), service, Name(user));
            if (!session.CheckPassword(SqlText.Unquote((password ?? string.Empty).Trim())))
            {
                session.Dispose();
                throw new OracleException(1017, "invalid username/password; logon denied");
            }
            return session;
        }

        private static SqliteConnection Open(string path)
        {
            var database = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
            database.Open();
            OracleSession.RegisterFunctions(database, null);
            return database;
        }

        private static void Create(string path)
        {
            lock (SeedLock)
            {
                if (File.Exists(path))
                {
                    return;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                string seeding = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
                using (SqliteConnection database = Open(seeding))
                using (SqliteCommand command = database.CreateCommand())
                using (var reader = new StreamReader(typeof(OracleServer).Assembly.GetManifestResourceStream("Oracle.ManagedDataAccess.StandIn.Seed.sql"), Encoding.UTF8))
                {
                    command.CommandText = reader.ReadToEnd();
                    command.ExecuteNonQuery();
                }
                try
                {
                    File.Move(seeding, path);
                }
                catch (IOException) when (File.Exists(path))
                {
                    File.Delete(seeding);
                }
            }
        }

        /// <summary>User names without quotes are in capitals, as Oracle keeps them.</summary>
        private static string Name(string name)
        {
            name = (name ?? string.Empty).Trim();
            return name.StartsWith("\"", StringComparison.Ordinal) ? SqlText.Unquote(name) : name.ToUpperInvariant();
        }

        /// <summary>The settings of the connection string; the descriptor (Data Source, or a bare "(DESCRIPTION=…)") in <paramref name="address"/>.</summary>
        private static Dictionary<string, string> Parse(string connectionString, out string address)
        {
            var settings = new Dictionary<string, string>();
            var descriptors = new List<string>();
            var part = new StringBuilder();
            int depth = 0;
            foreach (char c in (connectionString ?? string.Empty) + ";")
            {
                depth += c == '(' ? 1 : c == ')' ? -1 : 0;
                if (c != ';' || depth > 0)
                {
                    part.Append(c);
                    continue;
                }
                string text = part.ToString().Trim();
                part.Clear();
                int equals = text.IndexOf('=');
                if (text.StartsWith("(", StringComparison.Ordinal) || equals < 0)
                {
                    descriptors.Add(text);
                    continue;
                }
                string key = text.Substring(0, equals).Replace(" ", string.Empty).ToUpperInvariant();
                string value = text.Substring(equals + 1).Trim();
                if (key == "DATASOURCE" || key == "SERVICE_NAME" || key == "SID")
                {
                    descriptors.Insert(0, key == "DATASOURCE" ? value : "(" + key + "=" + value + ")");
                }
                settings[key == "USER" || key == "UID" ? "USERID" : key == "PWD" ? "PASSWORD" : key] = value;
            }
            address = string.Join(" ", descriptors.Where(d => d.Length > 0));
            return settings;
        }

        /// <summary>The service name or SID of a descriptor; of an easy-connect string the part after the slash; else the TNS alias.</summary>
        private static string ServiceOf(string address)
        {
            foreach (string key in new[] { "SERVICE_NAME", "SID" })
            {
                Match match = Regex.Match(address, @"\b" + key + @"\s*=\s*([^()\s;]+)", RegexOptions.IgnoreCase);
                if (match.Success)
                {
                    return match.Groups[1].Value;
                }
            }
            if (address.Length == 0 || address.Contains("("))
            {
                throw new OracleException(12154, "TNS:could not resolve the connect identifier specified");
            }
            string easy = address.StartsWith("//", StringComparison.Ordinal) ? address.Substring(2) : address;
            int slash = easy.IndexOf('/');
            return slash < 0 ? easy : easy.Substring(slash + 1).Split(':', '/')[0];
        }
    }
}
