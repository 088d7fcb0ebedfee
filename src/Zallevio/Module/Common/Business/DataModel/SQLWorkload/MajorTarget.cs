/*
 * Four target kinds; Cost has value 0 and is the default.
 */
namespace Zallevio.Module.Common.Business.DataModel.SQLWorkload
{
    [System.Serializable]
    public enum MajorTarget
    {
        Cost,

        CPUCost,

        IOCost,

        EstimatedElapsedTime,
    }
}
