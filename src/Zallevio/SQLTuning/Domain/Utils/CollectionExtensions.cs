using System.Collections;

namespace Zallevio.SQLTuning.Domain.Utils
{
    public static class CollectionExtensions
    {
        /// <summary>True for a null or empty collection.</summary>
        public static bool IsEmpty(this IEnumerable collection) => Licensing.CollectionHelpers.IsNullOrEmpty(collection);
    }
}
