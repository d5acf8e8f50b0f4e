using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
	/// <summary>
	/// Subclass of <tt>IlrSEQStoreLoopTree>tt> which is associated with
	/// collectors.
	/// More precisely, the first l instructions are the l collectors
	/// who are dropped by using rows at the index j (<tt>getIndex()<tt>
	/// who are the same for all collectors associated to a store collect instruction
	/// and by testing that the type belongs to <tt>type</tt>
	///@see ILOG.CoreRuleEngine.Engine.Sequential.Tree.IlrSEQTree
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQStoreCollect : IlrSEQStoreLoopTree
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList collectors;
		
		/// <summary>
		/// An index of -1 with no type and no body marks an empty node; it needs those set before
		/// it can be unified.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQStoreCollect():this(- 1, null, null)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQStoreCollect(int index, IlrReflectClass type, IlrSEQTree body):base (index, type, body)
		{
			// Every instance starts with its own empty list, so collectors added to a merged loop
			// never alias the lists of its sources.
			collectors = new ArrayList();
		}
		
		/// <summary>Answer the number of collectors</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetCollectorCount()
		{
			return collectors.Count;
		}
		
		/// <summary>Answer the index-th collector</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQCollector GetCollector(int index)
		{
			// Throws ArgumentOutOfRangeException unless index is between 0 and count minus 1.
			return (IlrSEQCollector) collectors[index];
		}
		
		/// <summary>Answer the array of collectors</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQCollector[] GetCollectors()
		{
			int size = collectors.Count;
			IlrSEQCollector[] array = new IlrSEQCollector[size];
			// The array is created with the exact size, so ToArray can fill it in place; the cast
			// to object[] suits the helper's signature.
			IlrSEQCollector[] aux = (IlrSEQCollector[]) (object[]) ILOG.J2CsMapping.Collections.Collections.ToArray(collectors, (object[]) array);
			return aux;
		}
		
		/// <summary>Add a collector</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddCollector(IlrSEQCollector collector)
		{
			// Insertion order is kept, and this matters because the unifier appends the collectors
			// of the first loop before those of the second.
			ILOG.J2CsMapping.Collections.Collections.Add(collectors, collector);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Accept(IlrSEQTreeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
