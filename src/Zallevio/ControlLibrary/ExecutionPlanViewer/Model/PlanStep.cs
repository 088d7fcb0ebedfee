namespace Zallevio.ControlLibrary.ExecutionPlanViewer.Model
{
    #region Using Defines

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;

    using Zallevio.ControlLibrary.Common;
    using Zallevio.ControlLibrary.Common.Attributes;
    using Zallevio.ControlLibrary.ExecutionPlanViewer.Model.Settings;

    #endregion

    /// <summary>
    /// Binding content of an Operation Item.
    /// </summary>
    [Serializable]
    public class PlanStep : BaseNotifyPropertyChanged, IEquatable<PlanStep>
    {
        #region Field Defines

        /// <summary>
        /// Indicate the step has been highlight or not.
        /// </summary>
        private bool FIsHighlight;

        /// <summary>
        /// A list of child steps.
        /// </summary>
        private IList<PlanStep> FChildren = new List<PlanStep>();

        #endregion

        #region Property Defines

        /// <summary>
        /// Gets or sets the STATEMENT_ID
        /// </summary>
        [Description("STATEMENT_ID")]
        public string STATEMENT_ID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the PLAN_ID
        /// </summary>
        [Description("PLAN_ID")]
        public int PLAN_ID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the TIMESTAMP
        /// </summary>
        [Description("TIMESTAMP")]
        public DateTime TIMESTAMP
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the REMARKS
        /// </summary>
        [Description("REMARKS")]
        public string Remarks
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the OPERATION
        /// </summary>
        [Description("Operation")]
        public string Operation
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the OPTIONS
        /// </summary>
        [Description("OPTIONS")]
        public string Options
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the OBJECT_NODE
        /// </summary>
        [Description("OBJECT_NODE")]
        public string OBJECT_NODE
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the OBJECT_OWNER
        /// </summary>
        [Description("OBJECT_OWNER")]
        public string ObjectOwner
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the OBJECT_NAME
        /// </summary>
        [Description("OBJECT_NAME")]
        public string ObjectName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the OBJECT_ALIAS
        /// </summary>
        [Description("OBJECT_ALIAS")]
        public string OBJECT_ALIAS
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the OBJECT_INSTANCE
        /// </summary>
        [Description("OBJECT_INSTANCE")]
        public decimal OBJECT_INSTANCE
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the OBJECT_TYPE
        /// </summary>
        [Description("OBJECT_TYPE")]
        public string ObjectType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the OPTIMIZER
        /// </summary>
        [Description("OPTIMIZER")]
        public string OPTIMIZER
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the SEARCH_COLUMNS
        /// </summary>
        [Description("SEARCH_COLUMNS")]
        public int SEARCH_COLUMNS
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ID
        /// </summary>
        [Description("ID")]
        public decimal ID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the PARENT_ID
        /// </summary>
        [Description("PARENT_ID")]
        public decimal ParentID
        {
            // IsRoot is true when ParentID equals ID, so a root step carries its own ID as parent.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DEPTH
        /// </summary>
        [Description("DEPTH")]
        public decimal Deption
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the POSITION
        /// </summary>
        [Description("POSITION")]
        public decimal Position
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the COST
        /// </summary>
        [SupportVisibilitySetting(typeof(StatisticsSettings), "IsCostVisible")]
        [Description("Cost")]
        public decimal Cost
        {
            // HasCost is false only when Cost, Bytes and Cardinality are all zero or negative. A
            // positive value in any one makes it true.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the CARDINALITY
        /// </summary>
        [Description("Cardinality")]
        [SupportVisibilitySetting(typeof(StatisticsSettings), "IsCardilityVisible")]
        public decimal Cardinality
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the BYTES
        /// </summary>
        [Description("Bytes")]
        [SupportVisibilitySetting(typeof(StatisticsSettings), "IsBytesVisible")]
        public decimal Bytes
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the OTHER_TAG
        /// </summary>
        [Description("OTHER_TAG")]
        public string OTHER_TAG
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the PARTITION_START
        /// </summary>
        [Description("PARTITION_START")]
        public string PARTITION_START
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the PARTITION_STOP
        /// </summary>
        [Description("PARTITION_STOP")]
        public string PARTITION_STOP
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the PARTITION_ID
        /// </summary>
        [Description("PARTITION_ID")]
        public decimal PARTITION_ID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the OTHER
        /// </summary>
        [Description("OTHER")]
        public string OTHER
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the OTHER_XML
        /// </summary>
        [Description("OTHER_XML")]
        public string OTHER_XML
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DISTRIBUTION
        /// </summary>
        [Description("DISTRIBUTION")]
        public string DISTRIBUTION
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the CPU_COST
        /// </summary>
        [Description("CPU cost")]
        [SupportVisibilitySetting(typeof(StatisticsSettings), "IsCpuCostVisible")]
        public decimal CPU_COST
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the IO_COST
        /// </summary>
        [SupportVisibilitySetting(typeof(StatisticsSettings), "IsIOCostVisible")]
        [Description("I/O cost")]
        public decimal IO_COST
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the TEMP_SPACE
        /// </summary>
        [Description("Temp space")]
        [SupportVisibilitySetting(typeof(StatisticsSettings), "IsTempSpaceVisible")]
        public decimal TEMP_SPACE
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ACCESS_PREDICATES
        /// </summary>
        [Description("ACCESS_PREDICATES")]
        public string ACCESS_PREDICATES
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the FILTER_PREDICATES
        /// </summary>
        [Description("FILTER_PREDICATES")]
        public string FILTER_PREDICATES
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the PROJECTION
        /// </summary>
        [Description("PROJECTION")]
        public string PROJECTION
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the TIME
        /// </summary>
        [Description("Time")]
        [SupportVisibilitySetting(typeof(StatisticsSettings), "IsTimeVisible")]
        public decimal Time_s
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the QBLOCK_NAME
        /// </summary>
        [Description("QBLOCK_NAME")]
        public string QBLOCK_NAME
        {
            get;
            set;
        }

        /// <summary>
        /// Indicate the step has children.
        /// </summary>
        public bool IsExpand => Children.Count <= 0 ? false : true;

        /// <summary>
        /// Indicate that whether the cost data of step is valid.
        /// </summary>
        public bool HasCost => Cost <= 0 && Bytes <= 0 && Cardinality <= 0 ? false : true;
        /// <summary>
        /// False only when ObjectType, ObjectOwner and ObjectName are all null or empty. Any one of
        /// them being set is enough.
        /// </summary>
        public bool HasObject => string.IsNullOrEmpty(ObjectType) && string.IsNullOrEmpty(ObjectOwner) && string.IsNullOrEmpty(ObjectName) ? false : true;

        /// <summary>
        /// Indicate the current step is a root node.
        /// </summary>
        public bool IsRoot => ID == ParentID;

        /// <summary>
        /// Gets or sets the order that from parent step to its child steps.
        /// </summary>
        public int StepOrder
        {
            get;
            set;
        }

        /// <summary>
        /// Indicate the step is an in-memory step.
        /// </summary>
        public bool IsInmemoryStep => (!string.IsNullOrEmpty(this.Options)) && (this.Options.ToUpper().Equals("INMEMORY")) ? true : false;

        /// <summary>
        /// Indicate the step is a full table scan step.
        /// </summary>
        public bool IsFullTableScanStep => (!string.IsNullOrEmpty(this.Options) && this.Options.Trim().ToUpper().Equals("FULL")) && (!string.IsNullOrEmpty(this.Operation) && this.Operation.ToUpper().Equals("TABLE ACCESS")) ? true : false;

        /// <summary>
        /// Indicate the step is a cartesian join step.
        /// </summary>
        public bool IsCartesianJoinStep => (!string.IsNullOrEmpty(this.Options)) && (this.Options.Trim().ToUpper().Equals("CARTESIAN")) ? true : false;

        /// <summary>
        /// Gets the children of the current step.
        /// </summary>
        public IList<PlanStep> Children
        {
            get { return FChildren; }
            private set { FChildren = value; }
        }

        #endregion

        #region Method Defines

        /// <summary>
        /// Add a child for the current step.
        /// </summary>
        /// <param name="aChild">The child the need to be added.</param>
        public void AddChild(PlanStep aChild)
        {
            // The field initializer already supplies a list. This guard only matters if the
            // backing list was set to null through the private setter.
            if (Children == null)
                Children = new List<PlanStep>();

            // Neither null nor duplicate children are rejected, and the same step can be added
            // twice. Children keep insertion order.
            Children.Add(aChild);
        }

        /// <summary>
        /// Add the children for the current step.
        /// </summary>
        /// <param name="aChildren">The children the need to be added.</param>
        public void AddChildren(IEnumerable<PlanStep> aChildren)
        {
            if (Children == null)
                Children = new List<PlanStep>();

            // A null aChildren throws NullReferenceException here. Each child goes through
            // AddChild, so order is preserved.
            foreach (var child in aChildren)
            {
                AddChild(child);
            }
        }

        #endregion

        #region IsHighlight

        /// <summary>
        /// Gets or sets a value indicating whether highlight
        /// </summary>
        public bool IsHighlight
        {
            get { return FIsHighlight; }
            // Raises PropertyChanged on every set, even when the value is unchanged.
            set { FIsHighlight = value; NotifyPropertyChanged("IsHighlight"); }
        }

        #endregion
        #region Method Defines

        /// <summary>
        /// Looser than Equals: only Operation, Options, OBJECT_NODE and the object fields are
        /// compared, so IDs, depth, partitions and all statistics are ignored. String fields use
        /// ordinal, case-sensitive ==. A null aStep throws NullReferenceException.
        /// </summary>
        public bool SimilarTo(PlanStep aStep)
        {
            return
                   Operation == aStep.Operation
                && Options == aStep.Options
                && OBJECT_NODE == aStep.OBJECT_NODE
                && AreEqual(aStep.ObjectOwner, aStep.ObjectType, aStep.ObjectName, aStep.PROJECTION);


        }
        #endregion

        #region Method Defines
        #region EqualsStep

        /// <summary>
        /// Indicate the current step is equals to another.
        /// </summary>
        /// <param name="aOther"></param>
        /// <returns>Return TRUE is equals. And FALSE return not equals.</returns>
        public bool Equals(PlanStep aOther)
        {
            // Only identity and structure fields are compared, so the same plan with different
            // Cost, Cardinality, Bytes, times or predicates still counts as equal. A null aOther
            // throws NullReferenceException.
            if (this.Operation != aOther.Operation)
                return false;

            if (this.Options != aOther.Options)
                return false;

            if (this.OBJECT_NODE != aOther.OBJECT_NODE)
                return false;

            if (this.OBJECT_INSTANCE != aOther.OBJECT_INSTANCE)
                return false;

            if (this.SEARCH_COLUMNS != aOther.SEARCH_COLUMNS)
                return false;

            if (this.ID != aOther.ID)
                return false;

            if (this.ParentID != aOther.ParentID)
                return false;

            if (this.Deption != aOther.Deption)
                return false;

            if (this.PARTITION_START != aOther.PARTITION_START)
                return false;

            if (this.PARTITION_STOP != aOther.PARTITION_STOP)
                return false;

            if (this.PARTITION_ID != aOther.PARTITION_ID)
                return false;

            // Object fields and PROJECTION are checked last through AreEqual, which can accept two
            // different SYS views as equal.
            if (!AreEqual(aOther.ObjectOwner, aOther.ObjectType, aOther.ObjectName, aOther.PROJECTION))
                return false;

            return true;
        }

        /// <summary>
        /// Compares this step's object fields with the given ones. If both sides pass
        /// ContainSpecialProject, they count as equal even when ObjectName and PROJECTION differ.
        /// Otherwise owner, type, name and projection must all match exactly, with null equal only
        /// to null.
        /// </summary>
        private bool AreEqual(string aOwner, string aObjType, string aobjectName, string aProjection)
        {

            // The special case must run before the exact match; reversing the order changes
            // nothing for SYS views that also match exactly, but dropping it makes differently
            // named SYS views unequal.
            if (ContainSpecialProject(ObjectOwner, ObjectType, ObjectName))
            {
                if (ContainSpecialProject(aOwner, aObjType, aobjectName))
                {
                    return true;
                }
            }

            if (ObjectOwner == aOwner && ObjectType == aObjType && ObjectName == aobjectName && PROJECTION == aProjection)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only for a consistent SYS view reference. A name requires both owner and type, and
        /// no name requires both to be empty. Owner "SYS" and type "VIEW" are then checked ignoring
        /// case. Example: ("sys", "View", "X") gives true, ("SYS", null, "X") gives false. Without
        /// a name the owner cannot be SYS, so that path always ends false.
        /// </summary>
        private bool ContainSpecialProject(string aOwner, string aObjType, string aobjectName)
        {
            if (!string.IsNullOrEmpty(aobjectName))
            {
                if (string.IsNullOrEmpty(aOwner) || string.IsNullOrEmpty(aObjType))
                {
                    return false;
                }
            }
            else if (string.IsNullOrEmpty(aobjectName))
            {
                // A name-less reference with any owner or type is treated as inconsistent.
                if (!string.IsNullOrEmpty(aOwner) || !string.IsNullOrEmpty(aObjType))
                {
                    return false;
                }
            }

            // Case-insensitive, unlike the == comparisons used everywhere else in this class.
            if (string.Equals(aOwner, "SYS", StringComparison.OrdinalIgnoreCase))
            {
                if (string.Equals(aObjType, "VIEW", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
        #endregion
    }
}
