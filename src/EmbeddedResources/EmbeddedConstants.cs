using System.Collections.Generic;

namespace EmbeddedResources
{
    /// <summary>The strings of the module's domain by offset: file and folder names, property names, formats.</summary>
    internal static class ResourceStrings
    {
        private static readonly Dictionary<int, string> Strings = new Dictionary<int, string>
        {
            { 0x1, "*" },
            { 0x4, ".sqlplan" },                     // plan files
            { 0x15, "ComparePlanViewerSettings" },   // settings file of the plan compare viewer
            { 0x48, "PlanViewerSettings" },          // settings folder, and the in-memory expert's settings file
            { 0x6D, ".dat" },  // binary serialized text
            { 0x76, "SegmentSize" },
            { 0x8D, "PopulatedSize" },
            { 0xA8, "Status" },
            { 0xB5, "ErrMessage" },
            { 0xCA, "{0}.{1}" },
            { 0xD9, "{0}.{1}.{2}" },
        };

        public static string ReadEncodedString(int offset)
        {
            return Strings[offset];
        }
    }

    internal static class ResourceReader
    {
        private static readonly Dictionary<int, int> Values = new Dictionary<int, int>
        {
            { 0, 1 },    // DeleteFile: deleted
            { 4, 0 },    // DeleteFile: failed
            { 8, 0 },    // SearchOption.TopDirectoryOnly
            { 12, 0 },   // first file
            { 16, 1 },   // overwrite the copies
            { 20, 1 },   // next file
        };

        public static int ReadInt32(int offset)
        {
            return Values[offset];
        }
    }
}
