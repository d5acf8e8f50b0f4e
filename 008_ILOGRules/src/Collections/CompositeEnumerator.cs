using System;
using System.Collections;

namespace ILOG.Rules.Collections
{
	/// <summary>
	/// Enumerates several enumerators one after the other.
	/// </summary>
	public class CompositeEnumerator : IEnumerator
	{
		private readonly IEnumerator[] _enumerators;
		private int _index;

		public CompositeEnumerator(params IEnumerator[] enumerators)
		{
			_enumerators = enumerators;
		}

		public object Current
		{
			get { return _enumerators[_index].Current; }
		}

		public bool MoveNext()
		{
			// Null entries are passed over, and so is each enumerator once it is exhausted.
			while (_index < _enumerators.Length)
			{
				if (_enumerators[_index] != null && _enumerators[_index].MoveNext())
				{
					return true;
				}
				_index++;
			}
			// Parks the index on the last enumerator so that Current does not read past the end of
			// the array.
			_index = _enumerators.Length - 1;
			return false;
		}

		public void Reset()
		{
			foreach (IEnumerator e in _enumerators)
			{
				if (e != null)
				{
					e.Reset();
				}
			}
			_index = 0;
		}
	}
}
