using System;
using System.Collections;
using System.Collections.Generic;

namespace ILOG.Rules.Collections.Generic
{
	/// <summary>
	/// Bridges between non-generic enumerators and LINQ.
	/// </summary>
	public static class EnumerableExtensions
	{
		/// <summary>
		/// Returns an enumerable that calls <paramref name="selector"/> on <paramref name="source"/>
		/// each time it is enumerated.
		/// </summary>
		public static IEnumerable<TResult> AsEnumerable<TSource, TResult>(this TSource source, Func<TSource, IEnumerable<TResult>> selector)
		{
			foreach (TResult item in selector(source))
			{
				yield return item;
			}
		}

		/// <summary>
		/// Returns the rest of an enumerator as an enumerable of <typeparamref name="T"/>.
		/// </summary>
		public static IEnumerable<T> Cast<T>(this IEnumerator enumerator)
		{
			while (enumerator.MoveNext())
			{
				yield return (T)enumerator.Current;
			}
		}
	}
}
