/*
 * Declares ExecutionPhase with contiguous values from Unknown at 0 to IndexJoin at 14.
 */
namespace App.Content
{
    public enum ExecutionPhase
    {
        /// <summary>
        /// Zero is the enum default, so an unassigned field reads as Unknown.
        /// </summary>
        Unknown = 0,
        Initial = 1,
        Parsed = 2,
        Planned = 3,
        Executed = 4,
        Measured = 5,
        Reported = 6,
        Finished = 7,
        FullTable = 8,
        Partition = 9,
        IndexFastFullScan = 10,
        Index = 11,
        IndexKeySkipScan = 12,
        IndexCombine = 13,
        IndexJoin = 14
    }
}
