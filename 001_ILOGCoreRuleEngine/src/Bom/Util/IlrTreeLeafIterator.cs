/*
 * Flattens a tree of iterators into one iterator over its leaves, depth first. Each item taken
 * from the current iterator goes to GetSubIterator: a non-null result is descended into while the
 * parent waits on the stack, and a null result makes the item the next leaf. HasNext does the
 * walking and caches that leaf in nextObj, which Next hands out and clears.
 */
using System;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Bom.Util
{
	/// <summary>
	/// A miscellaneous utility class for visiting nodes of trees and
	/// returning remaining objects. Also a common superclass for visitors
	/// dealing with BOM trees.
	/// See the corresponding Java documentation for more details 
	/// about this class.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrTreeLeafIterator : IIterator
	{	
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Collections.Stack stack;
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IIterator topIter;
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Object nextObj;
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract IIterator GetSubIterator(System.Object item);
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrTreeLeafIterator(IIterator root)
		{
            nextObj = null;
            topIter = null;
            stack = new System.Collections.Stack(); 
            topIter = root;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual bool HasNext()
		{
			// A null leaf item leaves nextObj null, so the loop goes on and null leaves are
			// skipped rather than returned.
			while ((nextObj == null) && ((topIter != null) || (stack.Count != 0)))
			{
				if ((topIter != null) && topIter.HasNext())
				{
					System.Object next = topIter.Next();
					IIterator iter = GetSubIterator(next);
					if (iter != null)
					{
						// The parent is pushed so its remaining items resume once the subtree is
						// used up.
						stack.Push(topIter);
						topIter = iter;
					}
					else
					{
						nextObj = next;
					}
				}
				else
				{
					// The current iterator is used up; popping resumes its parent, and an empty
					// stack ends the walk.
					if (stack.Count > 0)
					{
						topIter = (IIterator) stack.Pop();
					}
					else
					{
						topIter = null;
					}
				}
			}
			return !(nextObj == null);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object Next()
		{
			if ((nextObj != null) || HasNext())
			{
				System.Object res = nextObj;
				nextObj = null;
				return res;
			}
			// Once the tree is used up, Next returns null rather than throwing.
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void  Remove()
		{
			throw new NotSupportedException();
		}
	}
}
