using System.Collections;

namespace Zallevio.Infrastructure.Business
{
    public static class SQLDetail
    {
        /// <summary>SELECT {expression} FROM {table}.</summary>
        public const string LS_STR_SQLQUERY_SELECT = "SELECT {0} FROM {1}";
    }

    public static class CollectionChecker
    {
        public static bool IsNullOrEmpty(IEnumerable collection) => Licensing.CollectionHelpers.IsNullOrEmpty(collection);

        /// <summary>True when a lookup gave nothing to work with.</summary>
        public static bool IsFailed(IEnumerable collection) => IsNullOrEmpty(collection);
    }
}
