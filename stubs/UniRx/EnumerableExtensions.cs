// Stand-in for UniRx: the one sequence helper the game takes from it, Buffer over an IEnumerable.
using System;
using System.Collections.Generic;

namespace UniRx
{
	public static class EnumerableExtensions
	{
		/// <summary>Cuts the sequence into lists of count items (the last one may be shorter).</summary>
		public static IEnumerable<IList<T>> Buffer<T>(this IEnumerable<T> source, int count)
		{
			if (count <= 0) throw new ArgumentOutOfRangeException("count");
			var list = new List<T>(count);
			foreach (var item in source)
			{
				list.Add(item);
				if (list.Count == count)
				{
					yield return list;
					list = new List<T>(count);
				}
			}
			if (list.Count > 0) yield return list;
		}
	}
}
