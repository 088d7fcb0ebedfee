/*
 * Holds one record of mostly nullable text, date, count and cost values plus five flags as
 * bindable properties. Every setter goes through Model.SetProperty, which stores the value and
 * raises PropertyChanged only when the value differs, so bindings refresh as a record is filled or
 * edited. The property name sent with each notification is read from an embedded string table. Key
 * joins SQL_HANDLE and PLAN_NAME into one composite string.
 */
using OracleDataAccess;

using System;
using System.Waf.Foundation;
namespace Zallevio.DatabaseFeatureWrapper.Oracle.Models
{
    public class BaselineModel : Model
    {
        /// <summary>
        /// Nullable numbers and dates keep null distinct from zero, so a value that was never
        /// supplied stays visible as absent and does not read as 0.
        /// </summary>
        private decimal? signature;
        private string sqlHandle;
        private string sqlText;
        private string planName;
        private string creator;
        private string origin;
        private string parsingSchemaName;
        private string description;
        private string version;
        private DateTime? created;
        private DateTime? lastModified;
        private DateTime? lastExecuted;
        private DateTime? lastVerified;
        /// <summary>
        /// Flags are plain bool, so an unset flag reads false and cannot be told apart from a real
        /// false.
        /// </summary>
        private bool enabled;
        private bool accepted;
        private bool isFixed;
        private bool autoPurge;
        private bool adaptive;
        private decimal? optimizerCost;
        private string module;
        private string action;
        private decimal? executions;
        private decimal? elapsedTime;
        private decimal? cpuTime;
        private decimal? bufferGets;
        private decimal? diskReads;
        private decimal? directWrites;
        private decimal? rowsProcessed;
        private decimal? fetches;
        private decimal? endOfFetchCount;
        /// <summary>
        /// Separate from parsingSchemaName: the two properties are never synchronised, so a value
        /// set on one is not seen through the other.
        /// </summary>
        private string panrsingSchemaName;

        /// <summary>
        /// Leaves every field at its default. Values arrive through the setters, and each setter
        /// raises a notification only when the new value differs from that default.
        /// </summary>
        public BaselineModel()
        {
        }

        /// <summary>
        /// SetProperty compares against the current value, so assigning the same signature twice
        /// raises one event at most, on the first assignment.
        /// </summary>
        public decimal? SIGNATURE
        {
            get { return signature; }
            set { SetProperty(ref signature, value, (EmbeddedStringReader.ReadInternedString(74))); }
        }

        public string SQL_HANDLE
        {
            get { return sqlHandle; }
            set { SetProperty(ref sqlHandle, value, (EmbeddedStringReader.ReadInternedString(93))); }
        }

        public string SQL_TEXT
        {
            get { return sqlText; }
            set { SetProperty(ref sqlText, value, (EmbeddedStringReader.ReadInternedString(114))); }
        }

        public string PLAN_NAME
        {
            get { return planName; }
            set { SetProperty(ref planName, value, (EmbeddedStringReader.ReadInternedString(131))); }
        }

        public string CREATOR
        {
            get { return creator; }
            set { SetProperty(ref creator, value, (EmbeddedStringReader.ReadInternedString(150))); }
        }

        public string ORIGIN
        {
            get { return origin; }
            set { SetProperty(ref origin, value, (EmbeddedStringReader.ReadInternedString(165))); }
        }

        public string PARSING_SCHEMA_NAME
        {
            get { return parsingSchemaName; }
            set { SetProperty(ref parsingSchemaName, value, (EmbeddedStringReader.ReadInternedString(178))); }
        }

        public string DESCRIPTION
        {
            get { return description; }
            set { SetProperty(ref description, value, (EmbeddedStringReader.ReadInternedString(217))); }
        }

        public string VERSION
        {
            get { return version; }
            set { SetProperty(ref version, value, (EmbeddedStringReader.ReadInternedString(240))); }
        }

        public DateTime? CREATED
        {
            get { return created; }
            set { SetProperty(ref created, value, (EmbeddedStringReader.ReadInternedString(255))); }
        }

        public DateTime? LAST_MODIFIED
        {
            get { return lastModified; }
            set { SetProperty(ref lastModified, value, (EmbeddedStringReader.ReadInternedString(270))); }
        }

        public DateTime? LAST_EXECUTED
        {
            get { return lastExecuted; }
            set
            {
                SetProperty(ref lastExecuted, value, (EmbeddedStringReader.ReadInternedString(297)));
            }
        }

        public DateTime? LAST_VERIFIED
        {
            get { return lastVerified; }
            set { SetProperty(ref lastVerified, value, (EmbeddedStringReader.ReadInternedString(324))); }
        }

        /// <summary>
        /// On a new instance, setting ENABLED to false raises nothing because false is already the
        /// field's value; setting it to true raises one notification.
        /// </summary>
        public bool ENABLED
        {
            get { return enabled; }
            set { SetProperty(ref enabled, value, (EmbeddedStringReader.ReadInternedString(351))); }
        }

        public bool ACCEPTED
        {
            get { return accepted; }
            set
            {
                SetProperty(ref accepted, value, (EmbeddedStringReader.ReadInternedString(373)));
            }
        }

        public bool FIXED
        {
            get { return isFixed; }
            set { SetProperty(ref isFixed, value, (EmbeddedStringReader.ReadInternedString(390))); }
        }

        public bool AUTOPURGE
        {
            get { return autoPurge; }
            set { SetProperty(ref autoPurge, value, (EmbeddedStringReader.ReadInternedString(401))); }
        }

        public bool ADAPTIVE
        {
            get { return adaptive; }
            set { SetProperty(ref adaptive, value, (EmbeddedStringReader.ReadInternedString(420))); }
        }

        /// <summary>
        /// Uses decimal? like the counters below, so null means no cost was supplied and a real
        /// cost of 0 can still be told apart from it.
        /// </summary>
        public decimal? OPTIMIZER_COST
        {
            get { return optimizerCost; }
            set { SetProperty(ref optimizerCost, value, (EmbeddedStringReader.ReadInternedString(437))); }
        }

        public string MODULE
        {
            get { return module; }
            set { SetProperty(ref module, value, (EmbeddedStringReader.ReadInternedString(466))); }
        }

        public string ACTION
        {
            get { return action; }
            set { SetProperty(ref action, value, (EmbeddedStringReader.ReadInternedString(479))); }
        }

        /// <summary>
        /// Counters are decimal? rather than int, so large totals fit and a missing count stays
        /// null.
        /// </summary>
        public decimal? EXECUTIONS
        {
            get { return executions; }
            set
            {
                SetProperty(ref executions, value, (EmbeddedStringReader.ReadInternedString(492)));
            }
        }

        public decimal? ELAPSED_TIME
        {
            get { return elapsedTime; }
            set { SetProperty(ref elapsedTime, value, (EmbeddedStringReader.ReadInternedString(513))); }
        }

        public decimal? CPU_TIME
        {
            get { return cpuTime; }
            set
            {
                SetProperty(ref cpuTime, value, (EmbeddedStringReader.ReadInternedString(538)));
            }
        }

        public decimal? BUFFER_GETS
        {
            get { return bufferGets; }
            set
            {
                SetProperty(ref bufferGets, value, (EmbeddedStringReader.ReadInternedString(555)));
            }
        }

        public decimal? DISK_READS
        {
            get { return diskReads; }
            set { SetProperty(ref diskReads, value, (EmbeddedStringReader.ReadInternedString(578))); }
        }

        public decimal? DIRECT_WRITES
        {
            get { return directWrites; }
            set
            {
                SetProperty(ref directWrites, value, (EmbeddedStringReader.ReadInternedString(599)));
            }
        }

        public decimal? ROWS_PROCESSED
        {
            get { return rowsProcessed; }
            set
            {
                SetProperty(ref rowsProcessed, value, (EmbeddedStringReader.ReadInternedString(626)));
            }
        }

        public decimal? FETCHES
        {
            get { return fetches; }
            set
            {
                SetProperty(ref fetches, value, (EmbeddedStringReader.ReadInternedString(655)));
            }
        }

        public decimal? END_OF_FETCH_COUNT
        {
            get { return endOfFetchCount; }
            set { SetProperty(ref endOfFetchCount, value, (EmbeddedStringReader.ReadInternedString(670))); }
        }

        /// <summary>
        /// Its notification name comes from its own embedded index, apart from the rising run of
        /// indices used by the properties above.
        /// </summary>
        public string PANRSING_SCHEMA_NAME
        {
            get { return panrsingSchemaName; }
            set { SetProperty(ref panrsingSchemaName, value, (EmbeddedStringReader.ReadInternedString(6042))); }
        }

        /// <summary>
        /// Recomputed on every read through an embedded format template. Key raises no change
        /// notification of its own, so a binding to Key does not refresh when SQL_HANDLE or
        /// PLAN_NAME changes. A null part formats as empty text, so a record with no handle and no
        /// plan name still yields a string.
        /// </summary>
        public string Key => string.Format((EmbeddedStringReader.ReadInternedString(6083)), SQL_HANDLE, PLAN_NAME);
    }
}
