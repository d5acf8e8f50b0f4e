using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
	
	/// <summary>
	/// 'If' node.
	/// <p>The 'then' branch will be taken when the value in register 'reg' verifies the rtTest 'test'.</p>
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQIfTest : IlrSEQConditionalTree
	{
		/// <summary>
		/// The runtime test deciding the branch; it stays null when the parameterless constructor
		/// is used until SetTest is called.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRtTest test;
		
		/// <summary>Constructs an If tree with no test and no sons.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQIfTest()
		{
		}
		
		/// <summary>Constructs an If tree with which predicate is considered truth by <code>test()</code> method for specified value type, with no sons.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQIfTest(IlrRtTest test_0):this(test_0, null, null)
		{
		}
		
		/// <summary>Constructs an If tree with which predicate is considered truth by <code>test()</code> method, with the specified sons.</summary>
		/// <param name="trueTree">tree which will be executed when test is true.</param>
		/// <param name="falseTree">tree which will be executed when test is false.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQIfTest(IlrRtTest test_0, IlrSEQTree trueTree, IlrSEQTree falseTree):base(trueTree, falseTree)
		{
			// Stored as given, without a null check, so a test can be supplied later through
			// SetTest.
			this.test = test_0;
		}
		
		/// <summary>Gets the test contained in this object.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtTest GetTest()
		{
			// May return null if no test was ever set.
			return test;
		}
		
		/// <summary>Sets the test.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetTest(IlrRtTest test_0)
		{
			// Replaces the test in place; every holder of this node sees the change.
			this.test = test_0;
		}
		
        /// <summary>This will call <code>visit</code> method of specified IlrSEQTreeVisitor object  with <i>this</i> IlrSEQTree as argument.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void  Accept(IlrSEQTreeVisitor visitor)
		{
			// Routes the visitor to its IlrSEQIfTest overload; the unifiers rely on this to choose
			// how the node is merged.
			visitor.Visit(this);
		}
	}
}
