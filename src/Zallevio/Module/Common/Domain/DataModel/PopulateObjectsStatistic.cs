/*
 * Holds the state of one populate request for a segment: the script and options fixed at
 * construction, plus size, status and error values that change while it runs. The constructor
 * parses the in-memory compression, priority, distribution and duplication options out of the
 * script once, so they do not change afterwards. Changes to the mutable properties go through the
 * Model base class's SetProperty, which raises change notifications for bound views. ToString
 * names the segment by owner and name and adds the partition when there is one.
 */
namespace Zallevio.Module.Common.Domain.DataModel
{
  using System;
  using EmbeddedResources;
  using Zallevio.Module.Common.Business.DataModel;
  using Zallevio.Module.Common.Business.Interfaces;
  using Zallevio.Common.Business;
  using System.Waf.Foundation;
  [Serializable]
  public class PopulateObjectsStatistic : Model, IPopulateObjectsStatistic
  {
    private long FSegmentSize;
    private long FPopulatedSize;
    private PopulateStatus FStatus;
    private string FErrMessage;
    public PopulateObjectsStatistic(string aScript, BaseSegment aSegment, bool aIgnoreClause = false, bool aIsPopulateData = true)
    {
      this.Script = aScript;
      this.Segment = aSegment;
      this.IsPopulateData = aIsPopulateData;
      this.UseIMOptionsAsFilterWhenCheckIMStatus = aIgnoreClause;
      // Each option starts at its enum default, so if the resolver leaves an option unset, it
      // keeps that default.
      InmemoryCompression compression = default(InmemoryCompression);
      InmemoryPriority priority = default(InmemoryPriority);
      InmemoryDistribute distribute = default(InmemoryDistribute);
      InmemoryDuplicate duplicate = default(InmemoryDuplicate);
      InmemoryOptionResolver.ResolveOptions(this.Script, ref compression, ref priority, ref distribute, ref duplicate);
      this.Compression = compression;
      this.Priority = priority;
      this.Duplicate = duplicate;
      this.Distribute = distribute;
    }
    public string Script { get; }
    public BaseSegment Segment { get; }
    public bool IsPopulateData { get; }
    public bool UseIMOptionsAsFilterWhenCheckIMStatus { get; }
    public InmemoryPriority Priority { get; }
    public InmemoryDistribute Distribute { get; }
    public InmemoryDuplicate Duplicate { get; }
    public InmemoryCompression Compression { get; }
    public long SegmentSize
    {
      get
      {
        return this.FSegmentSize;
      }
      set
      {
        // The property name passed to SetProperty is read from resources, and it must match the
        // property for bindings to refresh.
        this.SetProperty(ref this.FSegmentSize, value, ResourceStrings.ReadEncodedString(0x76));
      }
    }
    public long PopulatedSize
    {
      get
      {
        return this.FPopulatedSize;
      }
      set
      {
        this.SetProperty(ref this.FPopulatedSize, value, ResourceStrings.ReadEncodedString(0x8D));
      }
    }
    public PopulateStatus Status
    {
      get
      {
        return this.FStatus;
      }
      set
      {
        this.SetProperty(ref this.FStatus, value, ResourceStrings.ReadEncodedString(0xA8));
      }
    }
    public string ErrMessage
    {
      get
      {
        return this.FErrMessage;
      }
      set
      {
        this.SetProperty(ref this.FErrMessage, value, ResourceStrings.ReadEncodedString(0xB5));
      }
    }
    public override string ToString()
    {
      // A null or empty partition name selects the two-argument format; Segment must not be null
      // here, or this throws.
      if (string.IsNullOrEmpty(this.Segment.PartitionName))
      {
        return string.Format(ResourceStrings.ReadEncodedString(0xCA), this.Segment.Owner, this.Segment.Name);
      }
      return string.Format(ResourceStrings.ReadEncodedString(0xD9), this.Segment.Owner, this.Segment.Name, this.Segment.PartitionName);
    }
  }
}
