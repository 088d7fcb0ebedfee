/*
 * Holds one statement's cursor statistics as uppercase settable properties and exposes a subset of
 * them through ISQLStatistics. The interface getters read the raw properties: SQLText comes from
 * SQL_FULLTEXT rather than SQL_TEXT, physical byte counts come from the 11g properties, and
 * COMMAND_NAME rewrites an upsert command name to its description when read. Every property has a
 * public setter and the class has a parameterless constructor, so instances are created empty and
 * filled one property at a time. Properties a source does not fill keep their default values.
 */
using System;
using System.ComponentModel;
using PlanAnalysis;
using Zallevio.Module.Common.Interface;

namespace Zallevio.Module.Common.Business.DataModel.SQLWorkload
{
    [Serializable]
    public class SQLStatistics_SGA : ISQLStatistics
    {
        #region Field(s)
        /// <summary>
        /// Backing field for COMMAND_NAME; it keeps the value exactly as set, null included.
        /// </summary>
        private string FCOMMAND_NAME;
        #endregion

        #region Constructor(s)
        /// <summary>
        /// Leaves every property at its default: null for strings, zero for numbers and
        /// DateTime.MinValue for dates.
        /// </summary>
        public SQLStatistics_SGA() { }
        #endregion

        #region Property (ies)
        #region Common Property(s)
        /// <summary>
        /// Holds the shorter statement text; SQLText ignores it and reads SQL_FULLTEXT instead.
        /// </summary>
        public string SQL_TEXT { get; set; }

        public string SQL_FULLTEXT { get; set; }

        public string SQL_ID { get; set; }

        /// <summary>
        /// Most numeric values here, counts included, are typed double, so comparisons against them
        /// follow floating-point rules.
        /// </summary>
        public double SHARABLE_MEM { get; set; }

        public double PERSISTENT_MEM { get; set; }

        public double RUNTIME_MEM { get; set; }

        public double SORTS { get; set; }

        public double VERSION_COUNT { get; set; }

        public double LOADED_VERSIONS { get; set; }

        public double OPEN_VERSIONS { get; set; }

        public double USERS_OPENING { get; set; }

        public double FETCHES { get; set; }

        /// <summary>
        /// Typed long, unlike most counters here, because the Executions getter returns it directly
        /// as long.
        /// </summary>
        public long EXECUTIONS { get; set; }

        public double PX_SERVERS_EXECUTIONS { get; set; }

        public double END_OF_FETCH_COUNT { get; set; }

        public double USERS_EXECUTING { get; set; }

        public double LOADS { get; set; }

        /// <summary>
        /// FIRST_LOAD_TIME is kept as text, while LAST_LOAD_TIME and LAST_ACTIVE_TIME are DateTime,
        /// so the two load times need different handling.
        /// </summary>
        public string FIRST_LOAD_TIME { get; set; }

        public double INVALIDATIONS { get; set; }

        public double PARSE_CALLS { get; set; }

        public double DISK_READS { get; set; }

        public double DIRECT_WRITES { get; set; }

        public double BUFFER_GETS { get; set; }

        public double APPLICATION_WAIT_TIME { get; set; }

        public double CONCURRENCY_WAIT_TIME { get; set; }

        public double CLUSTER_WAIT_TIME { get; set; }

        public double USER_IO_WAIT_TIME { get; set; }

        public double PLSQL_EXEC_TIME { get; set; }

        public double JAVA_EXEC_TIME { get; set; }

        public double ROWS_PROCESSED { get; set; }

        public double COMMAND_TYPE { get; set; }

        public string COMMAND_NAME
        {
            get
            {
                if (FCOMMAND_NAME != null)
                {
                    // Upper-cases the stored name and compares it with the member name UPSERT, so
                    // "upsert" or "Upsert" reads back as that member's Description text. Other
                    // names, and null, come back as stored.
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

        public string OPTIMIZER_MODE { get; set; }

        public double OPTIMIZER_COST { get; set; }

        public double OPTIMIZER_ENV_HASH_VALUE { get; set; }

        public double PARSING_USER_ID { get; set; }

        public double PARSING_SCHEMA_ID { get; set; }

        /// <summary>
        /// Part of the ID key together with SQL_ID, and the value behind ParsingSchema.
        /// </summary>
        public string PARSING_SCHEMA_NAME { get; set; }

        public double KEPT_VERSIONS { get; set; }

        public double HASH_VALUE { get; set; }

        public double OLD_HASH_VALUE { get; set; }

        public double PLAN_HASH_VALUE {get; set;}

        public double FULL_PLAN_HASH_VALUE { get; set; }

        public string MODULE { get; set; }     

        public double MODULE_HASH { get; set; }

        public string ACTION { get; set; }

        public double ACTION_HASH { get; set; }

        public double SERIALIZABLE_ABORTS { get; set; }

        public string OUTLINE_CATEGORY { get; set; }

        public double CPU_TIME { get; set; }

        /// <summary>
        /// Feeds the ElapsedTime getter; CPU_TIME is not exposed through the interface.
        /// </summary>
        public double ELAPSED_TIME { get; set; }

        public string OUTLINE_SID { get; set; }

        public string REMOTE { get; set; }

        public string OBJECT_STATUS { get; set; }

        public double LITERAL_HASH_VALUE { get; set; }

        /// <summary>
        /// A non-nullable DateTime, so an unset value reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime LAST_LOAD_TIME { get; set; }

        public string IS_OBSOLETE { get; set; }

        public string IS_BIND_SENSITIVE { get; set; }

        public string IS_BIND_AWARE { get; set; }

        public double CHILD_LATCH { get; set; }

        public string SQL_PROFILE { get; set; }

        public string SQL_PATCH { get; set; }

        public string SQL_PLAN_BASELINE { get; set; }

        public double PROGRAM_ID { get; set; }

        /// <summary>
        /// The Description keeps the name with a trailing #, which a C# identifier cannot contain.
        /// Code that reads descriptions sees the full name, while the property name drops the #.
        /// </summary>
        [Description("PROGRAM_LINE#")]
        public double PROGRAM_LINE { get; set; }

        public double EXACT_MATCHING_SIGNATURE { get; set; }

        public double FORCE_MATCHING_SIGNATURE { get; set; }

        public DateTime LAST_ACTIVE_TIME { get; set; }

        public double TYPECHECK_MEM { get; set; }
        #endregion

        #region For 11g
        /// <summary>
        /// In 11g
        /// </summary>
        public double IO_CELL_OFFLOAD_ELIGIBLE_BYTES { get; set; }

        /// <summary>
        /// In 11g
        /// </summary>
        public double IO_INTERCONNECT_BYTES { get; set; }

        /// <summary>
        /// In 11g
        /// </summary>
        public double PHYSICAL_READ_REQUESTS { get; set; }

        /// <summary>
        /// In 11g
        /// </summary>
        public double PHYSICAL_READ_BYTES { get; set; }

        /// <summary>
        /// In 11g
        /// </summary>
        public double PHYSICAL_WRITE_REQUESTS { get; set; }

        /// <summary>
        /// In 11g
        /// </summary>
        public double PHYSICAL_WRITE_BYTES { get; set; }

        /// <summary>
        /// In 11g
        /// </summary>
        public double OPTIMIZED_PHY_READ_REQUESTS { get; set; }

        /// <summary>
        /// In 11g
        /// </summary>
        public double LOCKED_TOTAL { get; set; }

        /// <summary>
        /// In 11g
        /// </summary>
        public double PINNED_TOTAL { get; set; }
        #endregion

        #region For Partitioned Storage (oracle 11.2)
        /// <summary>
        /// For Partitioned Storage
        /// </summary>
        public double IO_CELL_UNCOMPRESSED_BYTES { get; set; }

        /// <summary>
        /// For Partitioned Storage
        /// </summary>
        public double IO_CELL_OFFLOAD_RETURNED_BYTES { get; set; }
        #endregion

        #region For Multitenant Container DB (oracle 12c or higher)
        /// <summary>
        /// For Multitenant Container DB
        /// </summary>
        public double CON_ID { get; set; }
        #endregion

        #region For Adaptive Cursor Sharing (oracle 11 or higher)
        /// <summary>
        /// For Adaptive Cursor Sharing
        /// </summary>
        public string IS_REOPTIMIZABLE { get; set; }
        #endregion

        #region For Adaptive Query Optimization (oracle 12 or higher)
        /// <summary>
        /// For Adaptive Query Optimization
        /// </summary>
        public string IS_RESOLVED_ADAPTIVE_PLAN { get; set; }
        #endregion

        #region ISQLStatistics Property(s)
        /// <summary>
        /// Using only runtime and not be for query
        /// </summary>
        public string SQLID
        {
            // The ISQLStatistics getters from here on have no setters; they read the uppercase
            // properties and never change them.
            get
            {
                return SQL_ID;
            }
        }

        /// <summary>
        /// Using only runtime and not be for query
        /// </summary>
        public string SQLText
        {
            get
            {
                // Returns the full text, unlike SQLStatistics_AWR, whose SQLText reads SQL_TEXT.
                return SQL_FULLTEXT;
            }
        }

        /// <summary>
        /// Using only runtime and not be for query
        /// </summary>
        public string ParsingSchema
        {
            get
            {
                return PARSING_SCHEMA_NAME;
            }
        }

        /// <summary>
        /// Using only runtime and not be for query
        /// </summary>
        public long Executions
        {
            get
            {
                return EXECUTIONS;
            }
        }

        /// <summary>
        /// Using only runtime and not be for query
        /// </summary>
        public double ElapsedTime
        {
            get
            {
                return ELAPSED_TIME;
            }
        }

        /// <summary>
        /// Using only runtime and not be for query
        /// </summary>
        public double PhysicalRead_Bytes
        {
            get
            {
                // Reads PHYSICAL_READ_BYTES from the 11g group rather than DISK_READS, so the
                // value stays 0 when only the common properties are filled.
                return PHYSICAL_READ_BYTES;
            }
        }

        /// <summary>
        /// Using only runtime and not be for query
        /// </summary>
        public double PhysicalWrite_Bytes
        {
            get
            {
                // Likewise reads PHYSICAL_WRITE_BYTES rather than DIRECT_WRITES, so the value is 0
                // unless that property was set.
                return PHYSICAL_WRITE_BYTES;
            }
        }

        /// <summary>
        /// Using only runtime and not be for query
        /// </summary>
        public string CommandName
        {
            get
            {
                // Goes through COMMAND_NAME, so the upsert rewrite applies to interface callers
                // too.
                return COMMAND_NAME;
            }
        }

        /// <summary>
        /// Using only runtime and not be for query
        /// </summary>
        public string ID
        {
            get
            {
                // Joins SQL_ID and PARSING_SCHEMA_NAME with no separator: "abc" and "HR" give
                // "abcHR". A null part contributes nothing, and two nulls give an empty string.
                return SQL_ID + PARSING_SCHEMA_NAME;
            }
        }
        #endregion
        #endregion
    }
}
