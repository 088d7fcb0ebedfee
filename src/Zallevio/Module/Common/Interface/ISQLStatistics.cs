namespace Zallevio.Module.Common.Interface
{
    /// <summary>
    /// One extracted SQL statement with its run statistics (SGA or AWR).
    /// </summary>
    public interface ISQLStatistics
    {
        string ID { get; }
        string SQLID { get; }
        string SQLText { get; }
        string ParsingSchema { get; }
        string CommandName { get; }
        long Executions { get; }
        double ElapsedTime { get; }
        double PhysicalRead_Bytes { get; }
        double PhysicalWrite_Bytes { get; }
    }
}
