namespace App.Content
{
    using System.Collections.Generic;

    /// <summary>
    /// The numbers of the alternative search (the execution phase of each hint, flags), by their offset in the former data pool.
    /// </summary>
    internal static class Limits
    {
        private static readonly Dictionary<int, int> Values = new Dictionary<int, int>
        {
            { 384, 1 },
            { 580, (int)ExecutionPhase.Unknown },
            { 584, (int)ExecutionPhase.Unknown },
            { 588, (int)ExecutionPhase.Unknown },
            { 592, (int)ExecutionPhase.Unknown },
            { 596, (int)ExecutionPhase.Unknown },
            { 600, (int)ExecutionPhase.Unknown },
            { 604, (int)ExecutionPhase.Unknown },
            { 608, (int)ExecutionPhase.Unknown },
            { 612, (int)ExecutionPhase.Unknown },
            { 616, (int)ExecutionPhase.Unknown },
            { 620, (int)ExecutionPhase.Unknown },
            { 624, (int)ExecutionPhase.Unknown },
            { 628, (int)ExecutionPhase.Unknown },
            { 632, (int)ExecutionPhase.Unknown },
            { 636, (int)ExecutionPhase.Unknown },
            { 640, (int)ExecutionPhase.Unknown },
            { 644, (int)ExecutionPhase.Unknown },
            { 648, (int)ExecutionPhase.Unknown },
            { 652, (int)ExecutionPhase.Unknown },
            { 656, (int)ExecutionPhase.Unknown },
            { 660, (int)ExecutionPhase.Unknown },
            { 664, (int)ExecutionPhase.Unknown },
            { 668, (int)ExecutionPhase.Unknown },
            { 672, (int)ExecutionPhase.Unknown },
            { 676, (int)ExecutionPhase.Unknown },
            { 680, (int)ExecutionPhase.Unknown },
            { 684, (int)ExecutionPhase.Unknown },
            { 688, (int)ExecutionPhase.Unknown },
            { 692, (int)ExecutionPhase.Unknown },
            { 696, (int)ExecutionPhase.Unknown },
            { 700, (int)ExecutionPhase.Unknown },
            { 704, (int)ExecutionPhase.Unknown },
            { 708, (int)ExecutionPhase.Unknown },
            { 712, (int)ExecutionPhase.Unknown },
            { 716, (int)ExecutionPhase.Unknown },
            { 720, (int)ExecutionPhase.Unknown },
            { 724, (int)ExecutionPhase.Unknown },
            { 728, (int)ExecutionPhase.Unknown },
            { 732, (int)ExecutionPhase.Unknown },
            { 736, (int)ExecutionPhase.Unknown },
            { 740, (int)ExecutionPhase.Unknown },
            { 744, (int)ExecutionPhase.Unknown },
            { 748, (int)ExecutionPhase.Unknown },
            { 752, (int)ExecutionPhase.FullTable },
            { 756, (int)ExecutionPhase.FullTable },
            { 760, (int)ExecutionPhase.FullTable },
            { 764, (int)ExecutionPhase.Index },
            { 768, (int)ExecutionPhase.Index },
            { 772, (int)ExecutionPhase.Index },
            { 776, (int)ExecutionPhase.Index },
            { 780, (int)ExecutionPhase.IndexCombine },
            { 784, (int)ExecutionPhase.IndexJoin },
            { 788, (int)ExecutionPhase.IndexFastFullScan },
            { 792, (int)ExecutionPhase.IndexKeySkipScan },
            { 796, (int)ExecutionPhase.IndexKeySkipScan },
            { 800, (int)ExecutionPhase.IndexKeySkipScan },
            { 804, (int)ExecutionPhase.IndexFastFullScan },
            { 808, (int)ExecutionPhase.IndexKeySkipScan },
            { 812, (int)ExecutionPhase.Index },
            { 816, (int)ExecutionPhase.Index },
            { 820, (int)ExecutionPhase.Index },
            { 824, (int)ExecutionPhase.Index },
            { 828, (int)ExecutionPhase.FullTable },
            { 832, (int)ExecutionPhase.FullTable },
            { 836, (int)ExecutionPhase.FullTable },
            { 840, (int)ExecutionPhase.FullTable },
            { 844, (int)ExecutionPhase.FullTable },
            { 848, (int)ExecutionPhase.FullTable },
            { 852, (int)ExecutionPhase.Index },
            { 856, (int)ExecutionPhase.FullTable },
            { 860, (int)ExecutionPhase.FullTable },
            { 864, (int)ExecutionPhase.FullTable },
            { 868, (int)ExecutionPhase.FullTable },
            { 872, (int)ExecutionPhase.FullTable },
            { 876, (int)ExecutionPhase.FullTable },
            { 880, (int)ExecutionPhase.FullTable },
            { 884, (int)ExecutionPhase.FullTable },
            { 888, (int)ExecutionPhase.FullTable },
            { 892, (int)ExecutionPhase.FullTable },
            { 896, (int)ExecutionPhase.FullTable },
            { 900, (int)ExecutionPhase.FullTable },
            { 904, (int)ExecutionPhase.FullTable },
            { 908, (int)ExecutionPhase.FullTable },
            { 912, (int)ExecutionPhase.FullTable },
            { 916, (int)ExecutionPhase.FullTable },
            { 920, (int)ExecutionPhase.FullTable },
            { 924, (int)ExecutionPhase.FullTable },
            { 928, (int)ExecutionPhase.FullTable },
            { 932, (int)ExecutionPhase.FullTable },
            { 936, (int)ExecutionPhase.Index },
            { 940, (int)ExecutionPhase.Index },
            { 944, (int)ExecutionPhase.FullTable },
            { 948, (int)ExecutionPhase.FullTable },
        };

        internal static int GetInt32(int offset)
        {
            return Values[offset];
        }

        internal static int GetValue(int offset)
        {
            return Values[offset];
        }
    }
}
