namespace App
{
    using System.Collections.Generic;

    /// <summary>
    /// The strings the shell reads by offset, as a plain table.
    /// </summary>
    internal static class StringResourceData
    {
        private static readonly Dictionary<int, string> Values = new Dictionary<int, string>
        {
            { 470, "GARREVIA" },                 // LicenseController: the product name the licence key is issued for
            { 503, "GARREVIA.SQLTuning" },       // LicenseController: the licence profile file
            { 1352, "Height" },                  // Settings: the setting names are the property names
            { 1365, "IsMaximized" },
            { 1388, "IsUpgradeNeeded" },
            { 1419, "Left" },
            { 1428, "Top" },
            { 1435, "Width" },
        };

        internal static string GetString(int offset)
        {
            return Values[offset];
        }
    }
}
