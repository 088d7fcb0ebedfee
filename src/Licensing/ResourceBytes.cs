/*
 * Decodes one named embedded resource of the executing assembly once, in the static constructor,
 * then serves values from the resulting byte array by byte offset. Numbers are read with
 * BitConverter in the machine's byte order. Blocks are copied after a variable-width length
 * prefix. Every member reads Payload, so the first use of any of them runs the decode through
 * ResourceDecoder.
 */
namespace Licensing
{
    using System;
    using System.Reflection;
    using System.Text;

    internal class ResourceBytes
    {
        internal static readonly byte[] Payload;
        internal readonly int Reserved;

        static ResourceBytes()
        {
            if (Payload == null)
            {
                // The resource name is stored as Base64 and turned back into UTF-8 text before the
                // lookup.
                var name = "VG9zc2thLkNvbW1vbi5CdXNpbmVzcyU=";
                var nameBytes = Convert.FromBase64String(name);
                name = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                // If no resource has this name, the stream is null and the decode throws. The
                // first use of the class then fails with a TypeInitializationException.
                var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
                Payload = ResourceDecoder.ReadResourceSafe(97L, stream);
            }
        }

        /// <summary>
        /// BitConverter throws when fewer than four bytes remain from aOffset.
        /// </summary>
        internal static int ReadInt32(int aOffset)
        {
            return BitConverter.ToInt32(Payload, aOffset);
        }

        internal static long ReadInt64(int aOffset)
        {
            return BitConverter.ToInt64(Payload, aOffset);
        }

        internal static float ReadSingle(int aOffset)
        {
            return BitConverter.ToSingle(Payload, aOffset);
        }

        internal static double ReadDouble(int aOffset)
        {
            return BitConverter.ToDouble(Payload, aOffset);
        }

        /// <summary>
        /// The lead byte sets the prefix width: top bit clear gives a 1-byte length (0–127), bits
        /// 10 give 14 bits over two bytes, and bits 11 give 30 bits over four. For example, lead
        /// 0x81 then 0x02 gives 0x102 = 258 bytes, with the data starting at aOffset+2.
        /// </summary>
        internal static void CopyPrefixedBlock(Array aTarget, int aOffset)
        {
            int length;
            var lead = Payload[aOffset];
            if ((lead & 0x80) == 0)
            {
                length = lead;
                aOffset++;
            }
            else if ((lead & 0x40) == 0)
            {
                length = ((lead & 0x7F) << 8) | Payload[aOffset + 1];
                aOffset += 2;
            }
            else
            {
                length = ((lead & 0x3F) << 24)
                         | (Payload[aOffset + 1] << 16)
                         | (Payload[aOffset + 2] << 8)
                         | Payload[aOffset + 3];
                aOffset += 4;
            }

            // A zero length leaves aTarget untouched.
            if (length < 1)
            {
                return;
            }

            // The length counts bytes, not elements, and the copy starts at index 0. BlockCopy
            // needs a primitive-typed aTarget large enough for it.
            Buffer.BlockCopy(Payload, aOffset, aTarget, 0, length);
        }
    }
}
