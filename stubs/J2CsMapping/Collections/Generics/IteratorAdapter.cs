// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;
using System.Collections.Generic;

namespace ILOG.J2CsMapping.Collections.Generics
{
	/// <summary>
	/// Java-style typed iterator over a .NET enumerator. HasNext reads one element ahead; an
	/// enumerator does not know its collection, so Remove is not supported.
	/// </summary>
	public class IteratorAdapter<T> : IIterator<T>
	{
		private readonly IEnumerator<T> enumerator;
		private bool movedAhead;
		private bool hasNext;

		public IteratorAdapter(IEnumerator<T> enumerator)
		{
			this.enumerator = enumerator;
		}

		public bool HasNext()
		{
			if (!movedAhead)
			{
				hasNext = enumerator.MoveNext();
				movedAhead = true;
			}
			return hasNext;
		}

		public T Next()
		{
			if (!HasNext())
				throw new InvalidOperationException("No more elements");
			movedAhead = false;
			return enumerator.Current;
		}

		public void Remove()
		{
			throw new NotSupportedException("An iterator over an enumerator cannot remove elements");
		}
	}
}
