using System;
using System.IO;
using System.Xml.Serialization;

namespace Zallevio.ControlLibrary.Common.Utils
{
    /// <summary>
    /// Serializes an object to an XML string and back.
    /// </summary>
    [Serializable]
    public class XmlSerializeWrapper<T>
    {
        public string ToXmlString(T anObject)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, anObject);
                return writer.ToString();
            }
        }

        public T LoadFromXmlString(string aXml)
        {
            using (var reader = new StringReader(aXml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
