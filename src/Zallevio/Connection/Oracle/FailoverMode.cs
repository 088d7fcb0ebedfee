/*
 * Models the failover_mode clause of an Oracle connect descriptor as a serializable settings
 * object. Each setter passes its value and property name to the inherited SetProperty, and
 * ToString renders the values that are set as "failover_mode=(...)". Retries and Delay are
 * coupled: setting either one fills in a default for the other while that one is null. The
 * Description attributes hold the upper-case keys that OracleDataReaderExtensions matches against
 * column names.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using Zallevio.Connection.Oracle.Resources;

namespace Zallevio.Connection.Oracle
{
    [Serializable]
    public class FailoverMode : ConnectionContentModel
    {
        private string FBackup;

        private FailoverMethod? FMethod;

        /// <summary>
        /// Type starts as SELECT and ToString always writes it, so the rendered parentheses are
        /// never empty.
        /// </summary>
        private FailoverType FType = FailoverType.SELECT;

        private bool FTransaction;

        private int? FRetries;

        private int? FDelay;

        internal FailoverMode()
        {
        }

        [Description("BACKUP")]
        [XmlAttribute("Backup")]
        public string Backup
        {
            get
            {
                return this.FBackup;
            }
            set
            {
                var temp = SetProperty(ref this.FBackup, value, "Backup");
            }
        }

        [XmlAttribute("Type")]
        [Description("TYPE")]
        public FailoverType Type
        {
            get
            {
                return this.FType;
            }
            set
            {
                var temp = SetProperty(ref this.FType, value, "Type");
            }
        }

        [XmlElement("Method")]
        [Description("METHOD")]
        public FailoverMethod? Method
        {
            get
            {
                return this.FMethod;
            }
            set
            {
                var temp = SetProperty(ref this.FMethod, value, "Method");
            }
        }

        [XmlAttribute("Transaction")]
        [Description("TRANSACTION")]
        public bool Transaction
        {
            get
            {
                return this.FTransaction;
            }
            set
            {
                var temp = SetProperty(ref this.FTransaction, value, "Transaction");
            }
        }

        [XmlElement("Retries", IsNullable = true)]
        [Description("RETRIES")]
        public int? Retries
        {
            get
            {
                return this.FRetries;
            }
            set
            {
                var temp = SetProperty(ref this.FRetries, value, "Retries");
                // This runs after the new value is stored, so the coupling sees it. Assigning null
                // here while Delay has a value puts Retries straight back to its default, so
                // neither one can be cleared on its own.
                SetRetriesAndDelay();
            }
        }

        [Description("DELAY")]
        [XmlElement("Delay", IsNullable = true)]
        public int? Delay
        {
            get
            {
                return this.FDelay;
            }
            set
            {
                var call = SetProperty(ref this.FDelay, value, "Delay");
                SetRetriesAndDelay();
            }
        }

        /// <summary>
        /// Writes the fields directly rather than through SetProperty. For example, setting Delay =
        /// 5 on a fresh object makes this set Retries to FailoverModeRetriesDefaultValue.
        /// </summary>
        private void SetRetriesAndDelay()
        {
            if (this.FDelay != null && this.FRetries == null)
            {
                this.FRetries = DefaultValues.FailoverModeRetriesDefaultValue;
            }


            if (this.FRetries != null && this.FDelay == null)
            {
                this.FDelay = DefaultValues.FailoverModeDelayDefaultValue;
            }
        }

        public override string ToString()
        {
            string str = string.Empty;
            if (!string.IsNullOrEmpty(this.FBackup))
            {
                str = str + "backup=" + this.FBackup + " ";
            }

            // With Backup "b1", Type SELECT and Retries 3, the result is "failover_mode=(backup=b1
            // type=SELECT retries=3 delay=N )", where N is the delay default. Every part ends with
            // a space, the last one included.
            str = str + "type=" + this.FType.ToString() + " ";
            if (this.FMethod.HasValue)
            {
                str = str + "method=" + this.FMethod.ToString() + " ";
            }

            // Only true is written, as "transaction=True".
            if (this.FTransaction)
            {
                str = str + "transaction=" + this.FTransaction.ToString() + " ";
            }

            if (this.FRetries.HasValue)
            {
                str = str + "retries=" + this.FRetries.Value.ToString() + " ";
            }

            if (this.FDelay.HasValue)
            {
                str = str + "delay=" + this.FDelay.Value.ToString() + " ";
            }


            return "failover_mode=(" + str + ")";


        }
    }
}
