/*
 * Saves and loads objects of type T either as XML through XmlSerializer or as BinaryFormatter
 * output. SaveBinary gets the bytes from Serialize and writes them raw or, when encrypted is set,
 * writes them as Base64 text from ToCharArray in UTF-8. LoadBinary must be given the same flag,
 * since it either deserializes the stream directly or first decodes it through ReadBytes. The XML
 * and binary methods cannot read each other's files.
 */
namespace Licensing
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;

    public static class FileSerializer<T>
    {
        /// <summary>
        /// Overwrites any existing file at path, since append is false, and serializes with the
        /// object's runtime type, so a derived instance is written with its own members.
        /// </summary>
        public static void SaveXml(T obj, string path)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            using (
                TextWriter sw = new StreamWriter(path, false)
                )
            {
                XmlSerializer serializer = new XmlSerializer(obj.GetType());
                serializer.Serialize(sw, obj);
                sw.Close();
            }
        }

        /// <summary>
        /// Unlike SaveXml, a null object is ignored, and no file is created or truncated; otherwise
        /// FileMode.Create replaces an existing file.
        /// </summary>
        public static void SaveBinary(T obj, string filePath, bool encrypted = false)
        {
            if (obj == null)
            {
                return;
            }

            byte[] serialized = Serialize(obj);

            using (
                var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite))
            {
                fileStream.Seek(0, SeekOrigin.Begin);

                if (encrypted)
                {
                    // The encrypted form is the Base64 text of the serialized bytes, which is what
                    // ReadBytes decodes on load.
                    char[] bytes = ToCharArray(serialized);

                    using (var writer = new StreamWriter(fileStream, System.Text.Encoding.UTF8))
                    {
                        writer.Write(bytes);
                        writer.Close();
                        return;
                    }
                }

                fileStream.Write(serialized, 0, serialized.Length);
                fileStream.Flush();
            }
        }

        /// <summary>
        /// The buffer starts at two chars per input byte; Convert.ToBase64CharArray returns how
        /// many chars it wrote, and the array is trimmed to that count, e.g. 6 bytes give a 12-char
        /// buffer, 8 Base64 chars and a result of length 8.
        /// </summary>
        private static char[] ToCharArray(byte[] bytes)
        {
            long size = sizeof(char) * bytes.Length;

            if (size % sizeof(char) != 0)
            {
                size += sizeof(char) - (size % sizeof(char));
            }

            var result = new char[size];

            Array.Resize(ref result, Convert.ToBase64CharArray(bytes, 0, bytes.Length, result, 0));

            return result;
        }

        private static byte[] Serialize(T a)
        {
            var memStream = new MemoryStream();

            try
            {
                var binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(memStream, a);

                memStream.Position = 0L;
                var bytes = new byte[memStream.Length];
                int result = memStream.Read(bytes, 0, bytes.Length);

                memStream.Close();
                return bytes;
            }
            finally
            {
                if (memStream != null)
                {
                    memStream.Dispose();
                }
            }
        }

        public static T LoadXml(string path)
        {
            var xmlSerializer = new XmlSerializer(typeof(T));
            var fileStream = new FileStream(path, System.IO.FileMode.Open);

            try
            {
                return (T)xmlSerializer.Deserialize(fileStream);
            }
            finally
            {
                fileStream.Close();
            }
        }

        /// <summary>
        /// An empty file yields default(T) rather than an exception; a supplied binder replaces the
        /// formatter's type resolution, and with null the default lookup is used.
        /// </summary>
        public static T LoadBinary(string path, SerializationBinder serializationBinder = null, bool encrypted = false)
        {
            T result;

            using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                fs.Position = 0L;

                if (fs.Length == 0L)
                {
                    result = default(T);
                }
                else
                {
                    var binaryFormatter = new BinaryFormatter();

                    if (serializationBinder != null)
                    {
                        binaryFormatter.Binder = serializationBinder;
                    }

                    if (encrypted)
                    {
                        using (var ms = new MemoryStream(ReadBytes(fs)))
                        {
                            T obj = (T)binaryFormatter.Deserialize(ms);
                            ms.Flush();
                            result = obj;
                        }
                    }
                    else
                    {
                        result = (T)binaryFormatter.Deserialize(fs);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Allocates one char per file byte, which is enough because Base64 text is ASCII and each
        /// char takes one UTF-8 byte; only the count actually read is decoded.
        /// </summary>
        private static byte[] ReadBytes(FileStream fs)
        {
            byte[] result;

            using (var reader = new StreamReader(fs, System.Text.Encoding.UTF8))
            {
                var bytes = new char[fs.Length];

                var length = reader.Read(bytes, 0, bytes.Length);
                result = Convert.FromBase64CharArray(bytes, 0, length);

                reader.Close();
            }

            return result;
        }
    }
}
