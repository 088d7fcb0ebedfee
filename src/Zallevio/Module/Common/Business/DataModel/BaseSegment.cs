/*
 * Holds a segment's owner, name, type and partition, set once in the constructor with no later
 * setters; GetKey joins them into one dot-separated string.
 */
using System;

namespace Zallevio.Module.Common.Business.DataModel
{
    /// <summary>
    /// 基础节点
    /// </summary>
    [Serializable]
    public class BaseSegment : System.Waf.Foundation.Model
    {
        /// <summary>
        /// Arguments are stored as given, without checks, so null values are kept.
        /// </summary>
        public BaseSegment(string aOwner, string aName, string aType, string aPartitionName)
        {
            this.Owner = aOwner;
            this.Name = aName;
            this.Type = aType;
            this.PartitionName = aPartitionName;
        }

        #region Properties

        public string Owner { get; }
        public string Name { get; }
        public string Type { get; }
        public string PartitionName { get; }
        #endregion

        public string GetKey()
        {
            // Order is type, owner, name, partition: ("TABLE", "HR", "EMP", "P1") gives
            // "TABLE.HR.EMP.P1"; a null partition formats as empty, giving "TABLE.HR.EMP.".
            return string.Format("{0}.{1}.{2}.{3}",
                                  this.Type,
                                  this.Owner,
                                  this.Name,
                                  this.PartitionName
                                  );
        }
    }
}
