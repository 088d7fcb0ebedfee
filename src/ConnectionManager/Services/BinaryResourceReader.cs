namespace ConnectionManager.Services
{
    /// <summary>
    /// The constants the connection manager reads by offset, as a plain table.
    /// </summary>
    internal static class BinaryResourceReader
    {
        internal static int ReadInt32(int offset)
        {
            switch (offset)
            {
                case 48: return 1;      // ConnectionEditorViewModel.EditConnection: the dialog was shown
                case 52: return 1;      // NewName: first number tried after the prefix
                case 56: return 1;      // NewName: step
                case 60: return 999;    // NewName: last number tried
                default: throw new System.ArgumentOutOfRangeException(nameof(offset));
            }
        }
    }
}
