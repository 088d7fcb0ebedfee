/*
 * Compression modes 0 to 4, with licence key type names declared as aliases that share those same
 * five values.
 */
namespace Licensing
{
    public enum CompressionMode2
    {
        Default = 0,
        Compact = 1,
        Balanced = 2,
        Maximum = 3,
        Custom = 4,
        // the licence key types (LicenseNative)
        Trial10 = Default, Trial30 = Compact, CommercialNormal1 = Balanced, CommercialNormal2 = Maximum, None = Custom
    }
}
