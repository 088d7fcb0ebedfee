namespace Zallevio.Connection.Oracle.Resources
{
    /// <summary>
    /// FAILOVER_MODE 的默认值：只给出 DELAY 时 RETRIES 为 5，只给出 RETRIES 时 DELAY 为 1 秒
    /// </summary>
    internal static class DefaultValues
    {
        internal const int FailoverModeRetriesDefaultValue = 5;

        internal const int FailoverModeDelayDefaultValue = 1;
    }
}
