namespace Zallevio.Module.Common.Interface
{
    public interface ISQLItem
    {
        int ID { get; }
        ISQLStatistics Statistics { get; }
        bool IsValid { get; }
        InvalidReasons InvalidReason { get; }
        string InvalidMessage { get; }
    }
}
