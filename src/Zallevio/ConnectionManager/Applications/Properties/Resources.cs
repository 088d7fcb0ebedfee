namespace Zallevio.ConnectionManager.Applications.Properties
{
    /// <summary>
    /// The connection manager's names: the property names its data model raises, and the new connection's name.
    /// </summary>
    internal static class Resources
    {
        internal const string COL_CONNECTION = "connection";

        internal const string PROP_IS_CHANGED = "IsChanged";

        internal const string PROP_STATUS = "Status";

        internal const string COL_HAS_ERR = "HasErr";

        internal const string PROP_RESULT_MESSAGE = "ResultMessage";

        internal const string ConnectionEditorViewModelConnectionPrefix = "New Connection ";

        internal const string UnionConnectionNames = "{0}{1}";
    }
}
