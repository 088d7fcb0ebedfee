/*
 * Holds one record of name, value, string flag and numeric columns. Code in the same assembly
 * fills it through internal setters, and other assemblies can only read it. Unlike BaselineModel,
 * the setters assign fields directly and never call SetProperty, so even though the class derives
 * from Model, no PropertyChanged is raised and bindings do not see values changed after they first
 * read them.
 */
using System.Waf.Foundation;
namespace Zallevio.DatabaseFeatureWrapper.Oracle.Models
{
    public class OracleParameterModel : Model
    {
        /// <summary>
        /// NUM and HASH are non-nullable decimals, so an unset value reads 0 and cannot be told
        /// apart from a real 0.
        /// </summary>
        private decimal num;
        private string name;
        private string parameterValue;
        private string displayValue;
        /// <summary>
        /// The IS* flags stay strings, so callers compare text instead of testing a bool; null
        /// means the flag was never set.
        /// </summary>
        private string isDefault;
        private string isSesModifiable;
        private string isSysModifiable;
        private string isInstanceModifiable;
        private string isModified;
        private string isAdjusted;
        private string isDeprecated;
        private string isBasic;
        private string description;
        private string updateComment;
        private decimal hash;

        public OracleParameterModel()
        {
        }

        public decimal NUM
        {
            get { return num; }
            internal set { num = value; }
        }

        public string NAME
        {
            get { return name; }
            internal set { name = value; }
        }

        /// <summary>
        /// VALUE and DISPLAY_VALUE are stored independently; nothing here derives one from the
        /// other or keeps them consistent.
        /// </summary>
        public string VALUE
        {
            get { return parameterValue; }
            internal set { parameterValue = value; }
        }

        public string DISPLAY_VALUE
        {
            get { return displayValue; }
            internal set { displayValue = value; }
        }

        public string ISDEFAULT
        {
            get { return isDefault; }
            internal set { isDefault = value; }
        }

        public string ISSES_MODIFIABLE
        {
            get { return isSesModifiable; }
            internal set { isSesModifiable = value; }
        }

        public string ISSYS_MODIFIABLE
        {
            get { return isSysModifiable; }
            internal set { isSysModifiable = value; }
        }

        public string ISINSTANCE_MODIFIABLE
        {
            get { return isInstanceModifiable; }
            internal set { isInstanceModifiable = value; }
        }

        public string ISMODIFIED
        {
            get { return isModified; }
            internal set { isModified = value; }
        }

        public string ISADJUSTED
        {
            get { return isAdjusted; }
            internal set { isAdjusted = value; }
        }

        public string ISDEPRECATED
        {
            get { return isDeprecated; }
            internal set { isDeprecated = value; }
        }

        public string ISBASIC
        {
            get { return isBasic; }
            internal set { isBasic = value; }
        }

        public string DESCRIPTION
        {
            get { return description; }
            internal set { description = value; }
        }

        public string UPDATE_COMMENT
        {
            get { return updateComment; }
            internal set { updateComment = value; }
        }

        /// <summary>
        /// Stored exactly as given; nothing here computes it or checks it against the other fields.
        /// </summary>
        public decimal HASH
        {
            get { return hash; }
            internal set { hash = value; }
        }
    }
}
