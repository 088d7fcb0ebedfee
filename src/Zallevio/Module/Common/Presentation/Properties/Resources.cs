namespace Zallevio.Module.Common.Presentation.Properties
{
    /// <summary>
    /// The texts of the module's presentation: why an extracted SQL is invalid, and the layout messages.
    /// </summary>
    internal static class Resources
    {
        internal const string SQLInvalidReason_ExplainFailed = "The execution plan of the SQL could not be explained.";

        internal const string SQLInvalidReason_OnlySystemObjectsExists = "The SQL uses only system objects.";

        internal const string SQLInvalidReason_Unknown = "The SQL is invalid for an unknown reason.";

        internal const string EMAutoLayoutControlNotFindError = "The default layout file {0} was not found.";
    }
}
