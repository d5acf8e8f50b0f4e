/*
 * Wraps an XmlNodeList as a read-only IList<T> of a chosen XmlNode subtype, so the nodes can be
 * used through generic collection interfaces. Reads go straight to the wrapped list on each call
 * and cast each node to T. Every member that would change the list throws NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using ILOG.Rules.Collections.Generic;

namespace ILOG.Rules.Dtx
{
	/// <summary>
	/// Adapts a <see cref="XmlNodeList"/> to give it a .NET generic interface to allow
	/// LINQ queries on the node list.
    /// </summary>
    public class XmlNodeListAdapter<T> : IList<T>, ICollection<T> where T : XmlNode
    {
        readonly XmlNodeList _nodeList;

        public XmlNodeListAdapter(XmlNodeList nodeList)
        {
            _nodeList = nodeList;
        }

        #region IList<T> Members

        /// <summary>
        /// This is a linear scan that compares by reference identity rather than Equals. It returns
        /// the zero-based position, or -1 when the node is absent, and Contains relies on that -1.
        /// </summary>
        public int IndexOf(T item)
        {
            int i = 0;
            foreach (var node in _nodeList)
            {
                if (ReferenceEquals(node, item))
                {
                    return i;
                }
                i++;
            }
            return -1;
        }

        public void Insert(int index, T item)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public T this[int index]
        {
            get
            {
                // The cast throws InvalidCastException if the node at this position is not a T.
                return (T)_nodeList[index];
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        #region ICollection<T> Members

        public void Add(T item)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public bool Contains(T item)
        {
            return IndexOf(item) != -1;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            foreach (XmlNode node in _nodeList)
            {
                // Nodes are written in list order starting at arrayIndex. For example, three nodes
                // with arrayIndex 2 fill slots 2, 3 and 4.
                array[arrayIndex++] = (T)node;
            }
        }

        public int Count
        {
            get { return _nodeList.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool Remove(T item)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IEnumerable<T> Members

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            // The generic enumerator is built from the non-generic one by the Cast helper. In
            // contrast, the public GetEnumerator below returns the wrapped list's own enumerator,
            // which yields untyped nodes.
            return Extensions.Cast<T>(_nodeList.GetEnumerator());
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return _nodeList.GetEnumerator();
        }

        #endregion
    }
}
