/*
 * Partition kinds; Main and Sub alias Partition and Subpartition.
 */
namespace Zallevio.Common.Business
{
    public enum PartitionType
    {
        Partition,
        Subpartition,
        User,
        System,
        Main = Partition,
        Sub = Subpartition
    }
}
