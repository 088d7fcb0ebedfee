/*
 * Makes deep copies by serializing an object to bytes with BinaryFormatter and deserializing those
 * bytes into a new graph, so every object reached must be serializable by BinaryFormatter.
 */
namespace Licensing
{
    using System;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;

    public static class ObjectCloner
    {
        private static byte[] ObjectToByteArray(Object obj)
        {
            if (obj == null) return null;

            MemoryStream ms = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(ms, obj);
            // Rewinds before copying so the array holds the stream from its first byte.
            ms.Position = 0L;
            byte[] numArray = new byte[ms.Length];
            ms.Read(numArray, 0, numArray.Length);
            ms.Close();
            return numArray;
        }

        private static Object ByteArrayToObject(byte[] arrBytes)
        {
            Object obj = null;
            if (arrBytes == null)
            {
                return obj;
            }

            MemoryStream memoryStream = new MemoryStream(arrBytes);
            memoryStream.Position = 0L;
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            obj = binaryFormatter.Deserialize(memoryStream);
            memoryStream.Close();

            return obj;
        }

        /// <summary>
        /// Works as an extension on any value; a null input gives null bytes and then a null
        /// object, so the clone of null is null.
        /// </summary>
        public static T DeepClone<T>(this T t)
        {
            return (T)ByteArrayToObject(ObjectToByteArray(t));
        }
    }
}
