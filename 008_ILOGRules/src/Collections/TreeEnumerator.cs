using System;
using System.Collections;
using System.Collections.Generic;

namespace ILOG.Rules.Collections
{
	/// <summary>
	/// Walks a tree depth first, parent before children, from a root node. Subclasses give the
	/// children of a node through <see cref="GetChildren"/> (null for none). With leafOnly, only
	/// the nodes without children are returned.
	/// </summary>
	public abstract class TreeEnumerator : IEnumerator, IEnumerable<object>
	{
		private readonly object _root;
		private readonly bool _leafOnly;
		private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		private object _current;
		private bool _started;

		protected TreeEnumerator(object root)
			: this(root, false)
		{
		}

		protected TreeEnumerator(object root, bool leafOnly)
		{
			_root = root;
			_leafOnly = leafOnly;
		}

		/// <summary>
		/// Returns the children of a node, or null if it has none.
		/// </summary>
		protected abstract IEnumerator GetChildren(object parent);

		public object Current
		{
			get { return _current; }
		}

		public bool MoveNext()
		{
			if (!_started)
			{
				_started = true;
				_stack.Push(new object[] { _root }.GetEnumerator());
			}
			while (_stack.Count > 0)
			{
				IEnumerator top = _stack.Peek();
				if (!top.MoveNext())
				{
					_stack.Pop();
					continue;
				}
				object node = top.Current;
				if (node == null)
				{
					continue;
				}
				IEnumerator children = GetChildren(node);
				bool hasChildren = false;
				if (children != null)
				{
					// A child enumerator that yields nothing leaves the node a leaf.
					List<object> list = new List<object>();
					while (children.MoveNext())
					{
						list.Add(children.Current);
					}
					if (list.Count > 0)
					{
						hasChildren = true;
						_stack.Push(list.GetEnumerator());
					}
				}
				if (!_leafOnly || !hasChildren)
				{
					_current = node;
					return true;
				}
			}
			_current = null;
			return false;
		}

		public void Reset()
		{
			_stack.Clear();
			_started = false;
			_current = null;
		}

		IEnumerator<object> IEnumerable<object>.GetEnumerator()
		{
			Reset();
			while (MoveNext())
			{
				yield return Current;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable<object>)this).GetEnumerator();
		}
	}
}
