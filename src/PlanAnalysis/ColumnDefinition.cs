/*
 * Holds the description of one result column as a plain set of settable values: type code and type
 * name, maximum length, name, schema name, precision, scale and the two character-set values.
 * Nothing is computed or checked here, so whatever fills the object decides what each number
 * means, and readers get back exactly what was stored.
 */
namespace PlanAnalysis
{
    /// <summary>
    /// Every property passes straight through to its backing field, so a new instance reports 0 for
    /// each number and null for each string until it is set.
    /// </summary>
    internal class ColumnDefinition
    {
        private int FColType;
        private int FColMaxLen;
        private string FColName;
        /// <summary>
        /// Stored apart from the name itself: setting Col_Name does not update this length, and
        /// setting the length does not change the name, so callers that rely on both must set both.
        /// </summary>
        private int FColNameLen;
        private string FColSchemaName;
        /// <summary>
        /// Like the name length, this is kept apart from Col_Schema_Name, and nothing here ties the
        /// two together.
        /// </summary>
        private int FColSchemaNameLen;
        private int FColPrecision;
        private int FColScale;
        private int FColCharsetid;
        private int FColCharsetform;
        private string FColTypeName;
        /// <summary>
        /// This is independent of Col_Type_Name in the same way as the other length fields.
        /// </summary>
        private int FColTypeNameLen;
        public ColumnDefinition()
        {
        }
        public int Col_Type
        {
            get
            {
                return FColType;
            }
            set
            {
                FColType = value;
            }
        }
        public int Col_Max_len
        {
            get
            {
                return FColMaxLen;
            }
            set
            {
                FColMaxLen = value;
            }
        }
        public string Col_Name
        {
            get
            {
                return FColName;
            }
            set
            {
                FColName = value;
            }
        }
        public int Col_Name_Len
        {
            get
            {
                return FColNameLen;
            }
            set
            {
                FColNameLen = value;
            }
        }
        public string Col_Schema_Name
        {
            get
            {
                return FColSchemaName;
            }
            set
            {
                FColSchemaName = value;
            }
        }
        public int Col_Schema_Name_Len
        {
            get
            {
                return FColSchemaNameLen;
            }
            set
            {
                FColSchemaNameLen = value;
            }
        }
        public int Col_Precision
        {
            get
            {
                return FColPrecision;
            }
            set
            {
                FColPrecision = value;
            }
        }
        public int Col_Scale
        {
            get
            {
                return FColScale;
            }
            set
            {
                FColScale = value;
            }
        }
        public int Col_Charsetid
        {
            get
            {
                return FColCharsetid;
            }
            set
            {
                FColCharsetid = value;
            }
        }
        public int Col_Charsetform
        {
            get
            {
                return FColCharsetform;
            }
            set
            {
                FColCharsetform = value;
            }
        }
        public string Col_Type_Name
        {
            get
            {
                return FColTypeName;
            }
            set
            {
                FColTypeName = value;
            }
        }
        public int Col_Type_Name_Len
        {
            get
            {
                return FColTypeNameLen;
            }
            set
            {
                FColTypeNameLen = value;
            }
        }
    }
}
