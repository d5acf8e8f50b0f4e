using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
	/// <summary>
	/// This class defines an abstract class of loop tree that associates
	/// a (base) type to the loop tree. This type will be used to determine
	/// whether two loops can be unified or not.
	/// The run-time of the implementation of the sequential language will
	/// store partial results in order to be run faster. So a loop tree must
	/// be described as store loop tree in order to be stored.
	/// For example a foreach instruction which are followed by a collect
	/// instruction (these both loops may be used to gather instances) can
	/// be combined into one loop with collector like :
	/// <p>
	/// foreach X in C                   collect max X in C
	/// A                                    B
	/// -----store(X,C)---->--------retrieve(X,C)--------->-----
	/// |                                   |
	/// |                                   |
	/// where A and B contain no loop.
	/// In this order, the collect type is subtype of foreach type, and we can
	/// prove that this implement will work by unifing two loops into one loop
	/// <p>
	/// S1                                    
	/// -----------***this=foreach X in C****------
	/// collect max of foreach X in C
	/// B*         &lt;=&gt;    A
	/// -----------////addMax(X)///////------
	/// where S1 is in <tt>GlobalRules</tt>.
	///@see ILOG.CoreRuleEngine.Engine.Sequential.Tree.IlrSEQTree
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrSEQStoreLoopTree : IlrSEQLoopTree
	{
		/// <summary>
		/// This type decides whether two store loops can be unified; the collect unifier compares
		/// it with AreEquivalent.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflectClass type;
		
		/// <summary>
		/// -1 and null mark an unset loop, which needs an index and a type before it can take part
		/// in unification.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrSEQStoreLoopTree():this(- 1, null, null)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrSEQStoreLoopTree(int index, IlrReflectClass type_0, IlrSEQTree body):base (index, body)
		{
			type = type_0;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectClass GetType()
		{
			return type;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetType(IlrReflectClass type_0)
		{
			this.type = type_0;
		}
	}
}
