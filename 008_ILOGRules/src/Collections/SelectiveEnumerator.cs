using System;
using System.Collections;

namespace ILOG.Rules.Collections
{
	/// <summary>
	/// Enumerates the items of another enumerator that a filter accepts.
	/// </summary>
	public class SelectiveEnumerator : IEnumerator
	{
		/// <summary>
		/// Tells whether an item is kept; arg is the value given to the enumerator.
		/// </summary>
		public delegate bool Filter(object item, object arg);

		private readonly IEnumerator _enumerator;
		private readonly Filter _filter;
		private readonly object _arg;

		public SelectiveEnumerator(IEnumerator enumerator, Filter filter)
			: this(enumerator, filter, null)
		{
		}

		public SelectiveEnumerator(IEnumerator enumerator, Filter filter, object arg)
		{
			_enumerator = enumerator;
			_filter = filter;
			_arg = arg;
		}

		public object Current
		{
			get { return _enumerator.Current; }
		}

		public bool MoveNext()
		{
			while (_enumerator.MoveNext())
			{
				if (_filter(_enumerator.Current, _arg))
				{
					return true;
				}
			}
			return false;
		}

		public void Reset()
		{
			_enumerator.Reset();
		}
	}
}
