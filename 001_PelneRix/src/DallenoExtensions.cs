/*
 * List copy and resize helpers, plus localized string lookup by key through the shared resource
 * manager, where an enum value's key is its name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelneRix
{
	internal static class DallenoExtensions
	{
		public static List<T> GetClone<T>(this List<T> source) => source.GetRange(0, source.Count);

		public static void Resize<T>(this List<T> list, int size, T element = default(T))
		{
			int cur = list.Count;
			// E.g. resizing 5 items to 3 drops the last two; resizing to 7 appends two copies of
			// element.
			if (size < cur)
				list.RemoveRange(size, cur - size);
			else if (size > cur)
			{
				if (size > list.Capacity)
					list.Capacity = size;
				list.AddRange(Enumerable.Repeat(element, size - cur));
			}
		}

		public static string Str(this Enum enumValue)
		{
			return ResourceStr(enumValue.ToString());
		}
	
		public static string ResourceStr(string Key)
		{
			return mg.resourceManager.GetString(Key);
		}
	}
}
