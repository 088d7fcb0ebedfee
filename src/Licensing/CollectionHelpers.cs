/*
 * Extension helpers: an emptiness test for any sequence and an order-insensitive comparison of two
 * lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Licensing
{
	public static class CollectionHelpers
	{
		public static bool IsNullOrEmpty(this IEnumerable self)
		{
			if (self == null)
				return true;

			return !self.GetEnumerator().MoveNext();
		}

		public static bool ContentEquals<T>(this IList<T> self, IList<T> other)
		{
			if(self == null && other == null)
				return true;

			if(self == null && other != null ||
			   self != null && other == null)
				return false;

			if(self.Count != other.Count)
				return false;

			// Only membership is checked, so duplicates aren't counted: [a, a, b] and [a, b, b]
			// have equal counts and every item is found, giving true.
			foreach(var item in self)
			{
				if(!other.Contains(item))
					return false;
			}

			return true;
		}
	}
}
