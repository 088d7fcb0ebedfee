namespace Zallevio.Module.Common.Applications
{
    /// <summary>
    /// The texts of the module pages and dialogs.
    /// </summary>
    internal static class LocalizedStrings
    {
        internal const string Navigation_Caption_Rename_Empty_Warning = "The session name cannot be empty.";

        internal const string TimeStampLogFormatString = "yyyyMMddHHmmssfff";

        internal const string ConfigurationPageViewModel_RestartDatabaseTips = "The script was executed. Restart the database for the changes to take effect.";

        internal const string ErrMessage = "Error";
    }
}

namespace Zallevio.Module.Common.Applications.Resources
{
    internal static class Messages
    {
        internal const string ERROR_CREATE_PLAN_TABLE = "The plan table {0}.{1} could not be created.";
    }
}
