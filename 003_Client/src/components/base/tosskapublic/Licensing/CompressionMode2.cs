namespace Licensing
{
    public enum CompressionMode2
    {
        Default = 0,
        Compact = 1,
        Balanced = 2,
        Maximum = 3,
        Custom = 4
    }
}
