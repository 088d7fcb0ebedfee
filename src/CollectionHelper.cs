using System.Collections;
using Licensing;

/// <summary>Whether a collection holds nothing (Licensing.CollectionHelpers under the name the parts call).</summary>
public static class CollectionHelper
{
    public static bool IsNullOrEmpty(IEnumerable collection) => CollectionHelpers.IsNullOrEmpty(collection);

    public static bool IsEmpty(IEnumerable collection) => CollectionHelpers.IsNullOrEmpty(collection);
}
