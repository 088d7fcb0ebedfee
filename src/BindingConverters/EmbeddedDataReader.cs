namespace BindingConverters
{
    /// <summary>
    /// The numbers the size-to-slider converter reads by offset (the embedded data is absent): a plain table of the values it needs.
    /// The slider reaches one GB: 1024 in MB, 1 in GB.
    /// </summary>
    internal static class EmbeddedDataReader
    {
        public static int ReadInt32(int offset)
        {
            switch (offset)
            {
                case 496: return 0;    // no size: the slider stands at 0
                case 500: return 0;    // values[0]: the size
                case 504: return 1;    // values[1]: the unit shown
                case 508:
                case 512:
                case 520: return 3;    // SizeUnit.M
                case 516: return 1;    // HeadSpace is in bytes (SizeUnit.B)
                case 524: return 1024; // one GB in MB
                case 528: return 128;  // large change in MB
                case 532: return 1;    // large change in GB
                case 640: return 1;    // an unset value counts as missing
                default: throw new System.ArgumentOutOfRangeException(nameof(offset));
            }
        }
    }
}
