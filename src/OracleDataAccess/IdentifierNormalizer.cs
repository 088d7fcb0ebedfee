/*
 * Normalizes an identifier: null or empty input comes back unchanged, text wrapped in double
 * quotes loses the quotes and keeps its case, and anything else is uppercased.
 */
using System;


namespace OracleDataAccess
{
    public class IdentifierNormalizer
    {
        #region Public Static Methods
        public static string NormalizeIdentifier(string aIdentifier)
        {
            if (string.IsNullOrEmpty(aIdentifier))
                return aIdentifier;

            if (aIdentifier.StartsWith("\""))
            {
                if (aIdentifier.EndsWith("\""))
                {
                    return aIdentifier.Substring(1, aIdentifier.Length - 2);
                }
            }

            return aIdentifier.ToUpper();
        }
        #endregion
    }
}
