namespace App.StrongName
{
    /// <summary>
    /// The numbers the options read by offset (their packed data is absent): a plain table of the values their callers need.
    /// </summary>
    internal static class PackedData
    {
        public static int ReadInt(int offset)
        {
            switch (offset)
            {
                case 384: return 0;   // options are kept per user (HKEY_CURRENT_USER), not per machine
                case 420: return 10;  // number of log files
                default: throw new System.ArgumentOutOfRangeException(nameof(offset));
            }
        }

        public static double ReadDouble(int offset)
        {
            switch (offset)
            {
                case 412: return 10d; // the total log size is shared by the log files
                default: throw new System.ArgumentOutOfRangeException(nameof(offset));
            }
        }
    }
}
