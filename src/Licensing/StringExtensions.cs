/*
 * Inserts rule into a stored format string to build a regular expression and tests str against it,
 * using stored options when ignoreCase is true.
 */
using System.Text.RegularExpressions;

namespace Licensing
{
    public static class StringExtensions
    {
        public static bool MatchesPattern(this string str, string rule, bool ignoreCase = true)
        {
            string pattern = string.Format(ResourceStrings.ReadString(955), rule);
            if (ignoreCase)
            {
                return Regex.IsMatch(str, pattern, (RegexOptions)ResourceBytes.ReadInt32(640));
            }
            return Regex.IsMatch(str, pattern);
        }
    }
}
