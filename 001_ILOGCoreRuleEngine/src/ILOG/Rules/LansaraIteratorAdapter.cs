using System;
using System.Collections;
using ILOG.CoreRuleEngine.Engine.Util;
namespace ILOG.Rules
{
	/// <summary>
	/// Summary description for LansaraIteratorAdapter.
	/// </summary>
	internal class LansaraIteratorAdapter : IEnumerator
	{
		private IlrIterator adaptee;
		private object current;
		private	bool moveNextCalled;
		
		/// <summary>
		/// Adapts the Peek/Next iterator style to IEnumerator by advancing lazily.
		/// </summary>
		public LansaraIteratorAdapter(IlrIterator adaptee)
		{
			this.adaptee = adaptee;
		}

		public void Reset()
		{
		}

		public object Current 
		{
			get
			{
				// Only the first Current read after MoveNext advances the adaptee, so repeated
				// reads return the same item.
				if (moveNextCalled)
				{
					// Lazy evol of the MoveNext
					// the adaptee moves at the moment
					// the current object is retrieve and not when
					// is moved to the next object
					current = adaptee.Next();
					moveNextCalled = false;
				}
				return (current == null)?null:current;
			}
		}
		public bool MoveNext()
		{
			moveNextCalled = true;
			// Peek does not consume, so two MoveNext calls without reading Current do not skip an
			// item.
			return (adaptee.Peek() != null);
		}
	}
}
