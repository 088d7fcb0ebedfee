using System.Collections;
using Licensing;

namespace Zallevio.Common.Business.Security
{
    public static class CommonMethod
    {
        /// <summary>True when the collection is null or has no item.</summary>
        public static bool IsCollectionEmpty(IEnumerable aCollection)
        {
            return aCollection.IsNullOrEmpty();
        }
    }
}
