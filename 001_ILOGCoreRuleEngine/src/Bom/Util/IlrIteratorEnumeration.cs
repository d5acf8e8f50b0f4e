using System;
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using Collections = ILOG.J2CsMapping.Collections.Collections;
using EditorBrowsableState = System.ComponentModel.EditorBrowsableState;
using EditorBrowsableAttribute = System.ComponentModel.EditorBrowsableAttribute;
using IEnumerator = System.Collections.IEnumerator;
namespace ILOG.CoreRuleEngine.Bom.Util
{
	/// <summary>
	/// An implementation of the <c>java.util.IEnumeration</c>, based on the <c>IIterator</c>.
	/// <para>
	/// It permits to use IIterator in methods which expects <c>java.util.IEnumeration</c>s.
	/// </para>
	/// </summary>
	public class IlrIteratorEnumeration:IIterator
	{
		/// <summary>
		/// Constructor given the iterator.
		/// </summary>
		public IlrIteratorEnumeration(IIterator iter)
		{
			// Every call is forwarded to this iterator, so reading through the wrapper advances it
			// too.
			this.iter = iter;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public   bool HasNext()
		{
			return iter.HasNext();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public   System.Object Next()
		{
			return iter.Next();
		}
		
		/// <summary>
		/// Does nothing: removing elements is not supported.
		/// </summary>
		public  void Remove()
		{
		}

		/// <summary>
		/// Shared with whoever else holds the iterator; removal is never forwarded to it.
		/// </summary>
		private IIterator iter;
	}
}
