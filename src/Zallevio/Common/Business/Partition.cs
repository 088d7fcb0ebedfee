/*
 * Holds a partition's name, type and optional in-memory options; DBObjectBase joins the sorted
 * partition names into its identity string, so renaming a partition changes equality between
 * objects.
 */
namespace Zallevio.Common.Business;

using System;

[Serializable]
public class Partition
{
    InmemoryOptions FIMOptions;

    /// <summary>
    /// Leaves FIMOptions at its default value, which IMOptions returns until set.
    /// </summary>
    public Partition(string aName, PartitionType aType)
    {
        this.Name = aName;
        this.Type = aType;
    }
    public Partition(string aName, PartitionType aType, InmemoryOptions aIMOptions)
    {
        this.Name = aName;
        this.Type = aType;
        this.FIMOptions = aIMOptions;
    }
    public string Name { get; set; }

    public PartitionType Type { get; set; }

    public InmemoryOptions IMOptions
    {
        get
        {
            return this.FIMOptions;
        }
        set
        {
            if (this.FIMOptions != value)
            {
                this.FIMOptions = value;
            }
        }
    }
}
