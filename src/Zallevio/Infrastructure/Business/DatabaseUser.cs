/*
 * Holds a database user's name, numeric ID and maintained flag, and treats two users as equal by
 * ID alone.
 */
using System;

namespace Zallevio.Infrastructure.Business{
    [Serializable]
    public class DatabaseUser
    {
        public DatabaseUser()
        {
        }

        private static readonly string ORACLE_MAINTAINED_Y = "Y";
        public string UserName { get; set; }
        public int UserID { get; set; }
        public string ORACLE_MAINTAINED { get; set; }
        /// <summary>
        /// True only for an exact "Y", so null, "y" or "N" all give false.
        /// </summary>
        public bool IsOracleMaintained { get { return ORACLE_MAINTAINED == ORACLE_MAINTAINED_Y; } }
        /// <summary>
        /// Users with the same UserID are equal even if their UserName differs; null or
        /// non-DatabaseUser arguments return false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is DatabaseUser))
            {
                return false;
            }
            DatabaseUser user = obj as DatabaseUser;
            if (user == null)
            {
                return false;
            }
            return this.UserID == user.UserID;
        }

        public override int GetHashCode()
        {
            // Every instance hashes to 0, which keeps equal IDs hashing alike.
            return 0;
        }
    }
}
