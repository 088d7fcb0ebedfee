/*
 * Turns an embedded resource stream into plain bytes. It skips a short header and reads a flags
 * byte, then may DES-decrypt and may inflate the rest before returning it as an array.
 * ReadResourceSafe is the entry point used by ResourceBytes and ResourceStrings. It decodes under
 * SyncRoot and repeats the decode without the lock if that call throws HostProtectionException.
 * The lock matters because decrypted and inflated data are staged in two static MemoryStreams that
 * every decode reuses.
 */
namespace Licensing
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Reflection;
    using System.Security;
    using System.Security.Cryptography;

    internal class ResourceDecoder
    {
        private static readonly object SyncRoot = new object();
        /// <summary>
        /// These buffers are shared by all decodes, so concurrent decodes are serialized through
        /// SyncRoot in ReadLocked.
        /// </summary>
        private static readonly MemoryStream DecryptBuffer = new MemoryStream(0);
        private static readonly MemoryStream InflateBuffer = new MemoryStream(0);

        /// <summary>
        /// Takes the 8-byte token from the assembly's display name. It returns null when there is
        /// no token, when the token is written as null (an unsigned assembly), or when parsing
        /// fails. The 16 hex digits are parsed as a long. On a little-endian machine the reverse
        /// restores their written order, so 0011223344556677 becomes bytes 00 11 … 77.
        /// </summary>
        private static byte[] GetPublicKeyToken(Assembly aAssembly)
        {
            try
            {
                var fullName = aAssembly.FullName;
                var index = fullName.IndexOf("PublicKeyToken=");
                if (index < 0)
                {
                    index = fullName.IndexOf("publickeytoken=");
                }

                if (index < 0)
                {
                    return null;
                }

                // 15 is the length of the marker text, so index now points at the first token
                // character.
                index += 15;
                if (fullName[index] == 'n' || fullName[index] == 'N')
                {
                    return null;
                }

                var token = long.Parse(fullName.Substring(index, 16), NumberStyles.HexNumber);
                var tokenBytes = BitConverter.GetBytes(token);
                Array.Reverse(tokenBytes);
                return tokenBytes;
            }
            catch
            {
            }

            return null;
        }

        internal static byte[] ReadLocked(Stream aStream)
        {
            lock (SyncRoot)
            {
                return DecodeResource(97L, aStream);
            }
        }

        internal static byte[] ReadResourceSafe(long aReserved, Stream aStream)
        {
            try
            {
                return ReadLocked(aStream);
            }
            catch (HostProtectionException)
            {
                return DecodeResource(97L, aStream);
            }
        }

        internal static byte[] DecodeResource(long aReserved, Stream aStream)
        {
            Stream source = aStream;
            MemoryStream result = null;

            // Three header bytes are skipped. The fourth, bitwise inverted, holds the flags: value
            // 2 requests decryption and value 8 requests inflation. Raw 0xF5 inverts to a value
            // with both set. At end of stream, ReadByte's -1 inverts to 0, so no flags are set.
            for (var i = 1; i < 4; i++)
            {
                aStream.ReadByte();
            }

            var flags = (ushort) ~(ushort) aStream.ReadByte();

            if ((flags & 2) != 0)
            {
                // An 8-byte IV and then an 8-byte key follow the flags byte.
                var des = new DESCryptoServiceProvider();
                var iv = new byte[8];
                aStream.Read(iv, 0, 8);
                des.IV = iv;

                var key = new byte[8];
                aStream.Read(key, 0, 8);
                var keyIsEmpty = true;
                foreach (var b in key)
                {
                    if (b != 0)
                    {
                        keyIsEmpty = false;
                        break;
                    }
                }

                // When every key byte is zero, the assembly's public key token is used as the key
                // instead.
                if (keyIsEmpty)
                {
                    key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }

                des.Key = key;

                DecryptBuffer.Position = 0L;
                var decryptor = des.CreateDecryptor();
                var inputBlockSize = decryptor.InputBlockSize;
                var outputBlock = new byte[decryptor.OutputBlockSize];
                var inputBlock = new byte[decryptor.InputBlockSize];
                var position = (int) aStream.Position;
                // Full blocks are transformed while more than one block's worth remains, leaving
                // the last block for TransformFinalBlock, which strips padding. With 8-byte blocks
                // and 40 bytes left, the loop handles 32 and the final call handles 8.
                while (position + inputBlockSize < aStream.Length)
                {
                    aStream.Read(inputBlock, 0, inputBlockSize);
                    var written = decryptor.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
                    DecryptBuffer.Write(outputBlock, 0, written);
                    position += inputBlockSize;
                }

                var remaining = (int) (aStream.Length - position);
                aStream.Read(inputBlock, 0, remaining);
                var finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, remaining);
                DecryptBuffer.Write(finalBlock, 0, finalBlock.Length);
                // With both flags set, inflation below reads the decrypted bytes, not the original
                // stream.
                source = DecryptBuffer;
                source.Position = 0L;
                result = DecryptBuffer;
            }

            if ((flags & 8) != 0)
            {
                InflateBuffer.Position = 0L;
                // Without decryption, source is still the original stream, so inflation starts
                // right after the flags byte.
                var inflater = new DeflateStream(source, CompressionMode.Decompress);
                var buffer = new byte[1000];
                int read;
                do
                {
                    read = inflater.Read(buffer, 0, buffer.Length);
                    if (read > 0)
                    {
                        InflateBuffer.Write(buffer, 0, read);
                    }
                } while (read > 0);

                result = InflateBuffer;
            }

            // result is null only when neither flag is set. The remaining bytes are then returned
            // as stored.
            if (result != null)
            {
                return result.ToArray();
            }

            var raw = new byte[aStream.Length - aStream.Position];
            aStream.Read(raw, 0, raw.Length);
            return raw;
        }
    }
}
