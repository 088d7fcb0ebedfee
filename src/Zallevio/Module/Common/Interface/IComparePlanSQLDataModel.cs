namespace Zallevio.Module.Common.Interface
{
    /// <summary>
    /// An item of a plan comparison, found again by its key.
    /// </summary>
    public interface IComparePlanSQLDataModel
    {
        object CompareItemKey { get; }
    }
}
