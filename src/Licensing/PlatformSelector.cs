/*
 * Chooses a RankOrder value from the operating system's and the process's bitness. Each candidate
 * is read as a 32-bit integer from the ResourceBytes payload.
 */
namespace Licensing
{
    using System;

    public static class PlatformSelector
    {
        public static RankOrder SelectForPlatform()
        {
            if (Environment.Is64BitOperatingSystem)
            {
                if (Environment.Is64BitProcess)
                {
                    return (RankOrder) ResourceBytes.ReadInt32(108);
                }
            }

            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                return (RankOrder) ResourceBytes.ReadInt32(112);
            }

            // Only a 32-bit operating system reaches this read, because both earlier branches need
            // a 64-bit one.
            return (RankOrder) ResourceBytes.ReadInt32(116);
        }
    }
}
