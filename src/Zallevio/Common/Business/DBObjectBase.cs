namespace Zallevio.Common.Business;

using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class DBObjectBase
{
    public DBObjectBase()
    { }

    public DBObjectBase(string aOwner, string aName, DBObjectType aType)
        : this()
    {
        this.Owner = aOwner;
        this.Name = aName;
        this.Type = aType;
    }

    public DBObjectBase(string aOwner, string aName, DBObjectType aType, long aSize, bool aIsInmemory, List<Partition> aPartitions)
        : this(aOwner, aName, aType)
    {
        this.Size = aSize;
        this.IsInmemory = aIsInmemory;
        this.Partitions = aPartitions;
    }

    public string Owner { get; set; }

    public string Name { get; set; }

    public bool IsInmemory { get; set; }

    public long Size_M
    {
        get
        {
            return (long)System.Math.Round((decimal)this.Size / 1024 / 1024);
        }
    }

    public long Size { get; set; }

    public DBObjectType Type { get; set; }

    /// <summary>
    /// Property for Detail only to set Partition or Subpartition
    /// for Partition the content will be Partition Name
    /// for Subpartition the content will be Partition Name:SubPartitionName
    /// </summary>
    public string Alias { get; set; }

    public List<Partition> Partitions { get; set; }

    /// <summary>
    /// It is true if type is Table or Index and it does not have partitions
    /// If they have partitions they are not leafs.
    /// </summary>
    public bool IsLeaf
    {
        get
        {
            return
                (this.Type == DBObjectType.Table || this.Type == DBObjectType.Index)
                && (!(this.Partitions != null && this.Partitions.Count > 0));
        }
    }

    public string UniqueIdentifierString
    {
        get
        {
            var aDistinctPartitionName = string.Empty;
            if (this.Partitions != null)
            {
                aDistinctPartitionName = aDistinctPartitionName + string.Join(".", this.Partitions.Select(x => x.Name).OrderBy(x => x));
            }

            return string.Format(@"{0}.{1}-{2}-{3}", this.Owner, this.Name, this.Type, aDistinctPartitionName);
        }
    }

    /// <summary>
    /// Serves a hash value for dictionary indexing
    /// </summary>
    /// <returns>returns unit 20 </returns>
    public override int GetHashCode()
    {
        return 20;
    }

    /// <summary>
    /// Object equality, for dictionaries to see if we are in memory or not
    /// </summary>
    /// <param name="obj">Database Object</param>
    /// <returns>true if key value and name and owner matches</returns>
    public override bool Equals(object obj)
    {
        DBObjectBase o = obj as DBObjectBase;
        if (o == null)
        {
            return false;
        }

        if (this.UniqueIdentifierString == o.UniqueIdentifierString)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
