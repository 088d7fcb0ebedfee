namespace Licensing {
    using System.Collections.Generic;

    /// <summary>
    /// The constants LicenseViewModel reads by offset, as a plain table.
    /// </summary>
    internal static class ConstantTable {
        private static readonly Dictionary<int, int> Values = new Dictionary<int, int> {
            { 0, 1 },   // more than one day left: the "expires in N days" warning
            { 4, 0 },   // the licence agreement opened in the user's language
            { 8, 0 },   // the same on Apply
            { 12, 1 },  // applied: licensed
            { 16, 0 },  // applied: editing ends
            { 20, 0 },  // not licensed: not a genuine key
            { 24, 0 },  // cancelled: editing ends
            { 28, 1 },  // change: editing starts
            { 32, 1 },  // change: cancel enabled
            { 36, 0 },  // nothing stored to restore
            { 40, 1 },  // restored
            { 44, 1 },  // confirm on close until ShowLicense says otherwise
            { 48, 0 },  // editing when not licensed
        };

        internal static int GetValue(int offset) {
            return Values[offset];
        }
    }
}
