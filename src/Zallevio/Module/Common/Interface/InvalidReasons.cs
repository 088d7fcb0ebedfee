namespace Zallevio.Module.Common.Interface
{
    public enum InvalidReasons
    {
        Unknown,
        ExplainFailed,
        OnlySystemObjectsExists,
        InValidSQLPlan = ExplainFailed,
        ContainsSysObject = OnlySystemObjectsExists
    }
}
