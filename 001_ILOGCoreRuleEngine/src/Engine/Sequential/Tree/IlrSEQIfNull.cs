using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
	
	/// <summary>
	/// 'If null' node.
	/// <p>The 'then' branch will be taken when the value at 'index' position in variable frame stock is <code>null</code>, the 'else' branch in the other case.</p>
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQIfNull : IlrSEQConditionalTree
	{
		/// <summary>
		/// Position in the variable frame stock that is tested for null; -1 stands for a global
		/// variable.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private int index;
		
		/// <summary>Constructs an IfNull tree with no sons and index set to -1.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQIfNull():this(- 1)
		{
		}
		
		/// <summary>Constructs an IfNull tree with the specified index and no sons.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQIfNull(int index_0):this(index_0, null, null)
		{
		}
		
		/// <summary>Constructs an IfNull tree with the specified index</summary>
		/// <param name="index_0">index in the stock frame or -1 for a global variable</param>
		/// <param name="trueTree">tree which will be executed when the value at 'index' position is <code>null</code>.</param>
		/// <param name="falseTree">tree which will be executed when the value at 'index' position is NOT <code>null</code>.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQIfNull(int index_0, IlrSEQTree trueTree, IlrSEQTree falseTree):base(trueTree, falseTree)
		{
			// The index is not range-checked here; -1 and any other value are stored as given.
			this.index = index_0;
		}
		
		/// <summary>Gets the index of the variable in the frame stock (or -1 for a global variable).</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetIndex()
		{
			// The unifier compares this value directly, so two nodes with equal indices are
			// treated as testing the same variable.
			return index;
		}
		
		/// <summary>Sets the index of the variable in the frame stock (or -1 for a global variable).</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetIndex(int index_0)
		{
			this.index = index_0;
		}
		
        /// <summary>This will call <code>visit</code> method of specified IlrSEQTreeVisitor object  with <i>this</i> IlrSEQTree as argument.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Accept(IlrSEQTreeVisitor visitor)
		{
			// Sends the visitor to its IlrSEQIfNull overload, which is how the unifiers pick the
			// merge rule for this node.
			visitor.Visit(this);
		}
	}
}
