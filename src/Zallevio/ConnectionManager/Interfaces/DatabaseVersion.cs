using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Zallevio.ConnectionManager.Interfaces
{
    /// <summary>
    /// An Oracle database version ("19", "11.2.0.4.0" ...), compared number by number.
    /// NaN (no number) is lower than every version.
    /// </summary>
    [Serializable]
    public class DatabaseVersion : IComparable<DatabaseVersion>
    {
        public static readonly DatabaseVersion NaN = new DatabaseVersion(null);

        private readonly int[] parts;

        public DatabaseVersion(string version)
        {
            Match match = Regex.Match(version ?? string.Empty, @"\d+(\.\d+)*");
            parts = match.Success ? match.Value.Split('.').Select(int.Parse).ToArray() : new int[0];
        }

        public int Major => parts.Length > 0 ? parts[0] : 0;

        public int Minor => parts.Length > 1 ? parts[1] : 0;

        public int CompareTo(DatabaseVersion other)
        {
            if (other == null || other.parts.Length == 0) return parts.Length == 0 ? 0 : 1;
            if (parts.Length == 0) return -1;
            for (int i = 0; i < Math.Max(parts.Length, other.parts.Length); i++)
            {
                int left = i < parts.Length ? parts[i] : 0;
                int right = i < other.parts.Length ? other.parts[i] : 0;
                if (left != right) return left.CompareTo(right);
            }
            return 0;
        }

        public override string ToString()
        {
            return string.Join(".", parts);
        }
    }

    /// <summary>
    /// The lowest database version a module supports; a connection to an older server is refused.
    /// </summary>
    public interface IDatabaseVersionSupportLimitation
    {
        DatabaseVersion SupportedMinimumDatabaseVersion { get; }
    }
}
