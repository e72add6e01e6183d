/*
 * Random selection helpers that share one static Random.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Words.Extensions
{ 
	public static class IEnumerableExtensions
	{
		public static System.Random _random = new System.Random();
		
		/// <summary>
		/// An empty collection throws from ElementAt.
		/// </summary>
		public static T RandomItem<T>(this IEnumerable<T> collection)
		{
			var index = _random.Next(0, collection.Count());
			return collection.ElementAt(index);
		}

		/// <summary>
		/// Yields each position exactly once in random order by drawing indices and skipping
		/// repeats. Equal values at different positions are all yielded, and an empty collection
		/// yields nothing.
		/// </summary>
		public static IEnumerable<T> RandomIterate<T>(this IEnumerable<T> collection)
		{
			List<int> indices = new List<int>();
			while(indices.Count() < collection.Count())
			{
				var rndIndex = _random.Next(0, collection.Count());
				if (indices.Contains(rndIndex) == false)
				{
					indices.Add(rndIndex);
					yield return collection.ElementAt(rndIndex);
				}
				
			}
		}
	}
}
