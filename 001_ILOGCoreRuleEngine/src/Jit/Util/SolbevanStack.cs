/*
 * A last-in, first-out stack built on ArrayList, with the top at the last index. Push appends,
 * Peek and Pop work at the end, and Search measures depth from the end, so the stack's order is
 * plain list order.
 */
using System.Collections;
using ILOG.J2CsMapping;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util.Logging;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Jit.Util
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanStack : ArrayList
	{
		public SolbevanStack()
		{
		}

		public SolbevanStack(int capacity) : base(capacity)
		{
		}

		public SolbevanStack(ICollection collection) : base(collection)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public  object Push(object obj)
		{
			// Returns obj when Collections.Add reports success and null otherwise.
			if (Collections.Add(this, obj))
            { return obj;}
            else
            { return null;}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public  object Peek()
		{
			int len = Count;
			// An empty stack throws System.Exception with the message "EmptyStack" rather than
			// returning null.
			if (len == 0)
            {
                throw new System.Exception("EmptyStack");
            }
            return this[len - 1];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public  object Pop()
		{
			int len = Count;
			if (len == 0)
            {
                throw new System.Exception("EmptyStack");
            }
            // Removes the last element, and whatever Collections.RemoveAt returns is passed back
            // as the popped item.
            return Collections.RemoveAt(this, len - 1);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public  bool Empty()
		{
            return Count == 0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public  int Search(object obj)
		{
			// Gives the 1-based depth of the topmost match. For [a, b, c], Search(c) is 1 and
			// Search(a) is 3, and a missing item gives -1.
			int i = LastIndexOf(obj);
			if (i >= 0)
            { return Count - i ;}
            else
            { return - 1;}
		}
	}
}
