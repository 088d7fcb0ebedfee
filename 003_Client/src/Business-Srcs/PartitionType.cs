namespace Zallevio.Common.Business
{
    public enum PartitionType
    {
        Partition,
        Subpartition
    }
}
