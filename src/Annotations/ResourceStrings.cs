namespace Annotations
{
    using System.Collections.Generic;

    /// <summary>
    /// The strings of the SQL-tuning domain (property and option key names), by their offset in the former string pool.
    /// </summary>
    internal static class ResourceStrings
    {
        private static readonly Dictionary<int, string> Values = new Dictionary<int, string>
        {
            { 195, "TEST_RUN_ORDER" },
            { 1770, "Message" },
            { 1785, "Step" },
            { 1794, "AbortType" },
            { 1813, "TotalRunTimes" },
            { 1840, "RunTimes" },
            { 1857, "IsCompleted" },
            { 1880, "Termination" },
            { 1903, "CriteriaMode" },
            { 1928, "TimeSpan" },
            { 1945, "Mode" },
        };

        internal static string ReadInternedString(int aOffset)
        {
            return string.Intern(Values[aOffset]);
        }
    }
}
