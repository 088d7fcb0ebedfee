namespace App.Resources
{
    /// <summary>
    /// The numbers the privileges report reads by offset (the resource is absent): a plain table of the values its caller needs.
    /// </summary>
    internal static class ResourceReader
    {
        public static int ReadInt32(int offset)
        {
            switch (offset)
            {
                case 0: return 1; // "check privileges when connect" starts checked
                default: throw new System.ArgumentOutOfRangeException(nameof(offset));
            }
        }
    }

    /// <summary>
    /// The texts the support bundle reads by offset (the string table is absent): the file type and the entry names of the zip.
    /// </summary>
    internal static class StringTable
    {
        public static string ReadString(int offset)
        {
            switch (offset)
            {
                case 285: return "Support Bundles";
                case 316: return ".zip";
                case 325: return "Logs/";
                case 336: return "ConnectionInfo.txt";
                case 373: return "EnvironmentInfo.txt";
                case 412: return "EnvironmentVariables.txt";
                case 461: return "RegistryInfo.txt";
                default: throw new System.ArgumentOutOfRangeException(nameof(offset));
            }
        }
    }

    internal static class MessageResources
    {
        internal const string SupportBundleInfoSavedMessage = "The support bundle has been saved.";
    }
}
