/*
 * Holds the parts that identify an Oracle connection target (SID or service details, failover
 * mode, HS flag) as XML-serializable properties, each stored through the base class's SetProperty.
 * The constructor selects the SID form. The IsUsingSID and IsUsingService flags decide which
 * values ToString emits, which key HasIdentifier requires, and which key ToDisplayString returns.
 * The Mode setter moves the sub-property hookup from the old failover object to the new one.
 */
using System;
using System.Xml.Serialization;
using System.Reflection;
using System.ComponentModel;
using Zallevio.Connection;
using System.Linq.Expressions;
using Support;

namespace Zallevio.Connection.Oracle
{
    [Serializable]
    public class ConnectData : ConnectionContentModel
    {
        #region Fields

        #region IsUsingSID
        /// <summary>
        /// The false initializer is overridden by the constructor. Nothing here keeps this flag and
        /// IsUsingService exclusive, so both or neither may be set.
        /// </summary>
        private bool FIsUsingSID=false;
        [System.Xml.Serialization.XmlAttribute("IsUsingSID")]
        public bool IsUsingSID
        {
            get { return FIsUsingSID; }
            set { SetProperty(ref FIsUsingSID, value); }
        }
        #endregion

        #region SID
        private string FSID;
        [System.Xml.Serialization.XmlAttribute("SID")]
        [Description("SID")]
        public string SID
        {
            get { return FSID; }
            set { SetProperty(ref FSID, value); }
        }
        #endregion

        #region IsUsingService
        private bool FIsUsingService;
        [System.Xml.Serialization.XmlAttribute("IsUsingService")]
        public bool IsUsingService
        {
            get { return FIsUsingService; }
            set { SetProperty(ref FIsUsingService, value); }
        }
        #endregion

        //SERVICE
        private string FService;
        [Description("SERVICE")]
        [System.Xml.Serialization.XmlAttribute("Service")]
        public string Service
        {
            get
            {
                return FService;
            }
            set
            {
                SetProperty(ref FService, value);
            }
        }

        //SERVICE_NAME
        private string FServiceName;
        [System.Xml.Serialization.XmlAttribute("ServiceName")]
        [Description("SERVICE_NAME")]
        public string ServiceName
        {
            get { return FServiceName; }
            set { SetProperty(ref FServiceName, value); }
        }

        //INSTANCE_NAME
        private string FInstanceName;
        [Description("INSTANCE_NAME")]
        [System.Xml.Serialization.XmlAttribute("InstanceName")]
        public string InstanceName
        {
            get { return FInstanceName; }
            set { SetProperty(ref FInstanceName, value); }
        }

        //FAILOVER_MODE
        private FailoverMode FMode;
        [System.Xml.Serialization.XmlElement("FailoverMode")]
        [Description("FAILOVER_MODE")]
        public FailoverMode Mode
        {
            get { return FMode; }
            set
            {
                // Detaching before the swap and attaching after it keeps the hookup on whichever
                // object is currently held; reversing the order would leave the old object
                // attached.
                DetachSubPropertyChanged(FMode);
                SetProperty(ref FMode, value);
                AttachSubPropertyChanged(FMode);
            }
        }

        //GLOBAL_NAME
        private string FGlobalName;
        [Description("GLOBAL_NAME")]
        [System.Xml.Serialization.XmlAttribute("GlobalName")]
        public string GlobalName
        {
            get
            {
                return FGlobalName;
            }
            set
            {
                SetProperty(ref FGlobalName, value);
            }
        }

        //RDB_DATABASE
        private string FRDBDatabase;
        [Description("RDB_DATABASE")]
        [System.Xml.Serialization.XmlAttribute("RDB_Database")]
        public string RDBDatabase
        {
            get
            {
                return FRDBDatabase;
            }
            set
            {
                SetProperty(ref FRDBDatabase, value);
            }
        }

        //HS
        private bool FHS;
        [Description("HS")]
        [System.Xml.Serialization.XmlAttribute("HS")]
        public bool HS
        {
            get
            {
                return FHS;
            }
            set
            {
                SetProperty(ref FHS, value);
            }
        }
        #endregion

        #region Constructor
        public ConnectData()
        {
            // XmlSerializer builds instances through this parameterless constructor, so a
            // deserialized object uses the SID form unless its IsUsingSID attribute says false.
            IsUsingSID = true;
        }
        #endregion

        #region Override
        /// <summary>
        /// Returns ServiceName whenever IsUsingSID is false, even if IsUsingService is also false.
        /// The result can be null.
        /// </summary>
        public  string  ToDisplayString()
        {
            if (IsUsingSID)
            {
                return SID;
            }
            else
            {
                return ServiceName;
            }
        }

        /// <summary>
        /// Concatenates entries in a fixed order and skips empty values. When IsUsingSID is set,
        /// the service fields are ignored even if IsUsingService is true. Mode is appended in every
        /// case. For example, with IsUsingSID true, SID "ORCL", HS false and Mode null, only the
        /// SID entry is produced. With neither flag set and Mode null, the result is an empty
        /// string.
        /// </summary>
        public override string ToString()
        {
            string value = string.Empty;
            if (IsUsingSID)
            {
                if (!string.IsNullOrEmpty(FSID))
                {
                    value += ExpressionHelper.FormatEntry(() => SID);
                }
                if (FHS)
                {
                    // HS is written only when true, passing the member itself with ":" instead of
                    // the value lambda used by the other entries.
                    value += ExpressionHelper.FormatEntry(ExpressionHelper.GetMember(() => HS), ":");
                }
            }
            else if (IsUsingService)
            {
                if (!string.IsNullOrEmpty(FService))
                {
                    value += ExpressionHelper.FormatEntry(() => Service);
                }
                if (!string.IsNullOrEmpty(FServiceName))
                {
                    value += ExpressionHelper.FormatEntry(() => ServiceName);
                }
                if (!string.IsNullOrEmpty(FInstanceName))
                {
                    value += ExpressionHelper.FormatEntry(() => InstanceName);
                }
                if (!string.IsNullOrEmpty(FGlobalName))
                {
                    value += ExpressionHelper.FormatEntry(() => GlobalName);
                }
                if (!string.IsNullOrEmpty(FRDBDatabase))
                {
                    value += ExpressionHelper.FormatEntry(() => RDBDatabase);
                }
            }
            // The failover entry does not depend on which identifier form is active.
            if (FMode != null)
            {
                value += ExpressionHelper.FormatEntry(() => Mode);
            }
            return value;
        }
        #endregion

        /// <summary>
        /// Checks ServiceName, not Service, for the service form. With both flags true, both SID
        /// and ServiceName must be non-empty. With neither flag set, it returns true.
        /// </summary>
        internal bool HasIdentifier()
        {
            if (IsUsingSID)
            {
                if (string.IsNullOrEmpty(this.SID)) return false;
            }
            if (this.IsUsingService)
            {
                if (string.IsNullOrEmpty(this.ServiceName)) return false;
            }
            return true;
        }
    }
}
