using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace ILOG.Rules.Xml
{
	/// <summary>
	/// A read-only list view of some child elements of an element, walked through
	/// <see cref="GetNextElement"/> so that it always shows the current state of the tree.
	/// </summary>
	public abstract class XmlElementListBase<T> : IList<T> where T : XmlElement
	{
		private readonly XmlElement _parentElement;

		protected XmlElementListBase(XmlElement parentElement)
		{
			_parentElement = parentElement;
		}

		public XmlElement ParentElement
		{
			get { return _parentElement; }
		}

		/// <summary>
		/// The element count steps after (count &gt; 0) or before (count &lt; 0) currentElement;
		/// from null, the count-th element of the list (from 1). Null past either end.
		/// </summary>
		protected abstract T GetNextElement(XmlElement currentElement, int count);

		public int Count
		{
			get
			{
				int count = 0;
				for (T e = GetNextElement(null, 1); e != null; e = GetNextElement(e, 1))
				{
					count++;
				}
				return count;
			}
		}

		public T this[int index]
		{
			get
			{
				T e = index < 0 ? null : GetNextElement(null, index + 1);
				if (e == null)
				{
					throw new ArgumentOutOfRangeException("index");
				}
				return e;
			}
			set { throw new NotSupportedException(); }
		}

		public bool IsReadOnly
		{
			get { return true; }
		}

		public int IndexOf(T item)
		{
			int index = 0;
			for (T e = GetNextElement(null, 1); e != null; e = GetNextElement(e, 1))
			{
				if (e == item)
				{
					return index;
				}
				index++;
			}
			return -1;
		}

		public bool Contains(T item)
		{
			return IndexOf(item) != -1;
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			foreach (T e in this)
			{
				array[arrayIndex++] = e;
			}
		}

		public IEnumerator<T> GetEnumerator()
		{
			for (T e = GetNextElement(null, 1); e != null; e = GetNextElement(e, 1))
			{
				yield return e;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void Insert(int index, T item)
		{
			throw new NotSupportedException();
		}

		public void RemoveAt(int index)
		{
			throw new NotSupportedException();
		}

		public void Add(T item)
		{
			throw new NotSupportedException();
		}

		public void Clear()
		{
			throw new NotSupportedException();
		}

		public bool Remove(T item)
		{
			throw new NotSupportedException();
		}
	}
}
