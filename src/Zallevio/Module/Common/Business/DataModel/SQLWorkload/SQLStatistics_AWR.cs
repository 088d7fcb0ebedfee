/*
 * Exposes one statement's workload statistics through ISQLStatistics. Uppercase settable
 * properties hold the raw values, and the interface getters return them, taking executions,
 * elapsed time and physical bytes from the delta properties.
 */
using System;
using PlanAnalysis;
using Zallevio.Module.Common.Interface;

namespace Zallevio.Module.Common.Business.DataModel.SQLWorkload
{
    [Serializable]
    public class SQLStatistics_AWR : ISQLStatistics
    {
        #region Field(s)
        /// <summary>
        /// Backing field for COMMAND_NAME; it keeps the value as set, and any rewriting happens
        /// only on read.
        /// </summary>
        private string FCOMMAND_NAME;
        #endregion

        #region Constructor(s)
        public SQLStatistics_AWR() { }
        #endregion

        #region Property (ies)
        public string SQL_ID { get; set; }

        public string SQL_TEXT { get; set; }

        public string PARSING_SCHEMA_NAME { get; set; }

        public long EXECUTIONS_DELTA { get; set; }

        public double ELAPSED_TIME_DELTA { get; set; }

        public double PHYSICAL_READ_BYTES_DELTA { get; set; }

        public double PHYSICAL_WRITE_BYTES_DELTA { get; set; }

        public string COMMAND_NAME
        {
            get
            {
                if (FCOMMAND_NAME != null)
                {
                    // Upper-cases the stored name and compares it with the member name UPSERT. A
                    // stored "upsert" is read back as that member's Description text, while any
                    // other value, null included, comes back unchanged.
                    if (FCOMMAND_NAME.ToUpper() == Enum.GetName(typeof(SupportCommandTypes), SupportCommandTypes.UPSERT))
                        return EnumParser.GetDescription(SupportCommandTypes.UPSERT);
                }

                return FCOMMAND_NAME;
            }
            set
            {
                FCOMMAND_NAME = value;
            }
        }

        public string SQLID
        {
            get
            {
                return SQL_ID;
            }
        }

        public string SQLText
        {
            get
            {
                return SQL_TEXT;
            }
        }

        public string ParsingSchema
        {
            get
            {
                return PARSING_SCHEMA_NAME;
            }
        }

        public long Executions
        {
            get
            {
                return EXECUTIONS_DELTA;
            }
        }

        public double ElapsedTime
        {
            get
            {
                return ELAPSED_TIME_DELTA;
            }
        }

        public double PhysicalRead_Bytes
        {
            get
            {
                return PHYSICAL_READ_BYTES_DELTA;
            }
        }

        public double PhysicalWrite_Bytes
        {
            get
            {
                return PHYSICAL_WRITE_BYTES_DELTA;
            }
        }

        /// <summary>
        /// Reads through COMMAND_NAME, so the upsert rewrite applies here too.
        /// </summary>
        public string CommandName
        {
            get
            {
                return COMMAND_NAME;
            }
        }

        public string ID
        {
            get
            {
                // Concatenates with no separator, so SQL_ID "abc" with schema "HR" gives "abcHR",
                // and a null part adds nothing.
                return SQL_ID + PARSING_SCHEMA_NAME;
            }
        }
        #endregion
    }
}
