using System;
using System.Collections;
using System.Collections.Generic;

namespace ILOG.Rules.Collections.Generic
{
	/// <summary>
	/// Bridges between non-generic enumerators and LINQ, and tree walks.
	/// </summary>
	public static class Extensions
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
		/// The rest of an enumerator, typed: usable as an enumerator or, once, as an enumerable.
		/// </summary>
		public static TypedEnumerator<T> Cast<T>(this IEnumerator enumerator)
		{
			return new TypedEnumerator<T>(enumerator);
		}

		/// <summary>
		/// The descendants of a node, depth first: its children, each followed by its own
		/// descendants. A null child collection ends a branch.
		/// </summary>
		public static IEnumerable<T> Descendants<T>(this T root, Func<T, IEnumerable<T>> children)
		{
			IEnumerable<T> direct = children(root);
			if (direct == null)
			{
				yield break;
			}
			foreach (T child in direct)
			{
				yield return child;
				foreach (T descendant in Descendants(child, children))
				{
					yield return descendant;
				}
			}
		}

		/// <summary>
		/// A non-generic enumerator seen as a typed one.
		/// </summary>
		public sealed class TypedEnumerator<T> : IEnumerator<T>, IEnumerable<T>
		{
			private readonly IEnumerator _inner;

			internal TypedEnumerator(IEnumerator inner)
			{
				_inner = inner;
			}

			public T Current
			{
				get { return (T)_inner.Current; }
			}

			object IEnumerator.Current
			{
				get { return _inner.Current; }
			}

			public bool MoveNext()
			{
				return _inner.MoveNext();
			}

			public void Reset()
			{
				_inner.Reset();
			}

			public void Dispose()
			{
				IDisposable disposable = _inner as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}

			public IEnumerator<T> GetEnumerator()
			{
				return this;
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return this;
			}
		}
	}
}
