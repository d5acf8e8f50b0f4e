/*
 * Adapts an IlrIterator to IIterator. More elements are reported while Peek returns non-null, and
 * each element is taken with Next.
 */
using System;
using ILOG.CoreRuleEngine.Engine.Util;
using System.Collections;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Util
{
	public class IlrEnumerator:IIterator
	{
		public IlrIterator it;
		
		public IlrEnumerator(IlrIterator it)
		{
			this.it = it;
		}
		
		public virtual bool HasMoreElements()
		{
			// Because null means "no more elements", a null stored in the underlying sequence ends
			// iteration early.
			return it.Peek() != null;
		}
		
		public virtual object NextElement()
		{
		    object o = it.Next();
		
			if (o != null)
			    return o; 
			// Reached when Next yields null, that is, when NextElement is called after iteration
			// has ended.
			throw new System.InvalidOperationException("IlrEnumerator");
		}

		#region IEnumerator members

		public bool HasNext()
		{
		    return this.HasMoreElements();
		}

		public object Next()
		{
		    return this.NextElement();
		}

		public void Remove()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion
	}
}
