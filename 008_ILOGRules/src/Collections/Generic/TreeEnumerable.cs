using System;
using System.Collections;
using System.Collections.Generic;

namespace ILOG.Rules.Collections.Generic
{
	/// <summary>
	/// A tree walked depth first, parent before children, from a root node; the children of a
	/// node come from a delegate (null for none).
	/// </summary>
	public class TreeEnumerable<T> : IEnumerable<T>
	{
		private readonly T _root;
		private readonly Func<T, IEnumerable<T>> _getChildren;

		public TreeEnumerable(T root, Func<T, IEnumerable<T>> getChildren)
		{
			_root = root;
			_getChildren = getChildren;
		}

		public IEnumerator<T> GetEnumerator()
		{
			Stack<IEnumerator<T>> stack = new Stack<IEnumerator<T>>();
			yield return _root;
			IEnumerable<T> children = _getChildren(_root);
			if (children != null)
				stack.Push(children.GetEnumerator());
			while (stack.Count > 0)
			{
				if (!stack.Peek().MoveNext())
				{
					stack.Pop().Dispose();
					continue;
				}
				T node = stack.Peek().Current;
				yield return node;
				children = _getChildren(node);
				if (children != null)
					stack.Push(children.GetEnumerator());
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
