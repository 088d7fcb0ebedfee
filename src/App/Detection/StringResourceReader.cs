using System.Collections.Generic;

namespace App.Detection
{
    /// <summary>
    /// The strings the presentation reads by offset, as a plain table.
    /// </summary>
    internal static class StringResourceReader
    {
        private static readonly Dictionary<int, string> Values = new Dictionary<int, string>
        {
            { 474, "GARREVIA.Infrastructure.Presentation.Properties.Resources" },   // Resources: the .resx base name
        };

        internal static string ReadPackedString(int offset)
        {
            return Values[offset];
        }
    }
}
