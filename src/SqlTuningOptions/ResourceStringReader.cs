/*
 * Loads an embedded resource once, whose name is kept as Base64 text, and passes its stream
 * through Licensing.ResourceDecoder to fill a shared byte array. ReadString then decodes
 * length-prefixed UTF-16 strings from that array, so each offset must point at the start of a
 * prefix.
 */
namespace SqlTuningOptions
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;

    /// <summary>
    /// Reads strings stored in the embedded resource of the assembly
    /// </summary>
    internal class ResourceStringReader
    {
        /// <summary>
        /// Set once by the static constructor and read by every ReadString call.
        /// </summary>
        internal static readonly byte[] ResourceBytes;

        static ResourceStringReader()
        {
            if (ResourceBytes == null)
            {
                string resourceName = "VG9zc2thLlNRTFR1bmluZy5BcHBsaWNhdGlvbnMk";
                // The name is decoded from Base64 and then from UTF-8 before the lookup.
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                ResourceBytes = Licensing.ResourceDecoder.ReadResourceSafe(97L, stream);
            }
        }

        /// <summary>
        /// Read the length-prefixed string at the given offset
        /// </summary>
        internal static string ReadString(int offset)
        {
            int length;
            byte first = ResourceBytes[offset];
            // Top bit clear gives a one-byte length from 0 to 127.
            if ((first & 0x80) == 0)
            {
                length = first;
                offset++;
            }
            else if ((first & 0x40) == 0)
            {
                // For example, prefix 0x85 0x10 gives length (0x05 << 8) | 0x10 = 1296 and skips
                // two bytes.
                length = (first & ~0x80) << 8;
                length |= ResourceBytes[offset + 1];
                offset += 2;
            }
            else
            {
                // Both top bits set gives a 30-bit length read from four bytes.
                length = (first & ~0xC0) << 24;
                length |= ResourceBytes[offset + 1] << 16;
                length |= ResourceBytes[offset + 2] << 8;
                length |= ResourceBytes[offset + 3];
                offset += 4;
            }

            if (length < 1)
            {
                return string.Empty;
            }

            // The length counts bytes, so 10 bytes decode to 5 characters.
            string value = Encoding.Unicode.GetString(ResourceBytes, offset, length);
            // Interning makes repeated reads of equal text return the same string instance.
            return string.Intern(value);
        }
    }
}
