/*
 * Plain data holder for an installation entry's name, path, group and validity flag. The public
 * parameterless constructor and public read-write properties let serializers such as XmlSerializer
 * fill it in.
 */
using System.Xml.Serialization;

namespace Zallevio.Common.Business.DataModel
{
    public class OracleHome
    {
        /// <summary>
        /// A new instance starts with null strings and IsValid false.
        /// </summary>
        private string FName = null;
        private string FPath;
        private string FGroup;
        private bool FIsValid;

        public OracleHome() { }

        public string Name
        {
            get { return FName; }
            set { FName = value; }
        }
        public string Path
        {
            get { return FPath; }
            set { FPath = value; }
        }
        public string Group
        {
            get { return FGroup; }
            set { FGroup = value; }
        }
        public bool IsValid
        {
            get { return FIsValid; }
            set { FIsValid = value; }
        }
    }
}
