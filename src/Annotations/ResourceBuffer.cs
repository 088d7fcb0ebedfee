namespace Annotations
{
    using System.Collections.Generic;

    /// <summary>
    /// The numbers of the SQL-tuning domain (option stores, flags, defaults), by their offset in the former data pool.
    /// </summary>
    internal static class ResourceBuffer
    {
        private static readonly Dictionary<int, int> Values = new Dictionary<int, int>
        {
            { 24, 0 },   // StorageProvider.Registry: read the selected-run options
            { 28, 0 },   // read the run-all options
            { 124, 0 },  // write the run-all options
            { 128, 0 },  // write the selected-run options
            { 172, 0 },  // read the single-run options
            { 176, 1 },  // create the value when missing
            { 180, 1 },
            { 184, 1 },
            { 188, 0 },  // write the single-run options
            { 192, 0 },  // TestRunExecuteMode.Static
            { 196, 0 },  // SingleRetrievalMethod.RunOnce
            { 200, 3 },  // run times of the single run (its minimum)
        };

        internal static int ReadInt32(int aOffset)
        {
            return Values[aOffset];
        }
    }
}
