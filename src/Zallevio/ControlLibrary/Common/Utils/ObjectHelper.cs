/*
 * Deep-copies an object by writing it with BinaryFormatter to a memory stream and reading it back.
 * The whole object graph must be serializable or Serialize throws, and a null input passes through
 * as null.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Zallevio.ControlLibrary.Common.Utils
{
    public static class ObjectHelper
    {
        private static byte[] Serialize(object anObject)
        {
            if (anObject == null) return null;
            MemoryStream memoryStream = new MemoryStream();
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(memoryStream, anObject);
            // Rewinds to the start so the bytes just written can be read back into an array of the
            // stream's length.
            memoryStream.Position = 0;
            var read = new byte[memoryStream.Length];
            var n = memoryStream.Read(read, 0, read.Length);
            memoryStream.Close();
            return read;
        }

        private static object Deserialize(byte[] anUnObject)
        {
            object theObject = null;
            if (anUnObject == null)
                return theObject;
            MemoryStream memoryStream = new MemoryStream(anUnObject);
            memoryStream.Position = 0;
            BinaryFormatter bin = new BinaryFormatter();
            theObject = bin.Deserialize(memoryStream);
            memoryStream.Close();
            return theObject;
        }

        public static T DeepCopy<T>(this T aOriginalObj)
        {
            // A null original gives null bytes, Deserialize returns null for them, and the cast
            // yields null.
            return (T) Deserialize(Serialize(aOriginalObj));
        }
    }
}
