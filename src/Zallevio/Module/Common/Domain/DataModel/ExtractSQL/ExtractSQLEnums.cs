namespace Zallevio.Module.Common.Domain.DataModel.ExtractSQL
{
    /// <summary>Sort direction of an ORDER BY column of the extracted SQL list.</summary>
    public enum ColumnOrderType
    {
        ASC,
        DESC
    }

    /// <summary>How many extracted statements are kept: all, the top N, or the top N percent.</summary>
    public enum RowLimitType
    {
        NoLimit,
        LimitRow,
        LimitPercentage,
        RowCount = LimitRow
    }
}
