using System;
using System.Collections;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>This class is an implementation of <tt>IlrStatement</tt>. It represents the
	/// construction <tt>try { ... } catch(...) {...} finally {...} </tt>. <br>
	/// An instance of this class is created by the <tt>IlrFactory.openTryCatchFinallyStatement</tt>
	/// and <tt>closeBlock</tt> methods. You should never have to use
	/// a constructor of this class directly.<br>
	/// Most of the time, statements in a try, or a catch, or a finally block
	/// are <tt>IlrMethodCall</tt>.<br>
	/// </summary>
	/// <remarks><para>This class is an implementation of <tt>IlrStatement</tt>. It represents the
	/// construction <tt>try { ... } catch(...) {...} finally {...} </tt>. <br>
	/// An instance of this class is created by the <tt>IlrFactory.openTryCatchFinallyStatement</tt>
	/// and <tt>closeBlock</tt> methods. You should never have to use
	/// a constructor of this class directly.<br>
	/// Most of the time, statements in a try, or a catch, or a finally block
	/// are <tt>IlrMethodCall</tt>.<br>
	/// </para>
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrTryCatchFinallyStatement : IlrStatementBlock
	{
		/// <summary>This class is an implementation of <tt>IlrStatementBlock</tt>. It represents the
		/// construction <tt>finally { ... } </tt>. <br>
		/// </summary>
		/// <remarks><para>This class is an implementation of <tt>IlrStatementBlock</tt>. It represents the
		/// construction <tt>finally { ... } </tt>. <br>
		/// </para>
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed class FinallyBlock : IlrStatementBlock
		{
			/// <summary>
			/// Statements are stored by the base block; a finally block carries nothing else.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public FinallyBlock(IlrStatement[] statements):base(statements)
			{
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override object ExploreStatement(IlrFactoryExplorer explorer)
			{
				// The explorer is never visited here, so a visitor sees the finally block only
				// through the enclosing statement.
				return null;
			}
		}
		/// <summary>This class is an implementation of <tt>IlrStatementBlock</tt>. It represents the
		/// construction <tt>catch(...){ ... } </tt>. <br>
		/// </summary>
		/// <remarks><para>This class is an implementation of <tt>IlrStatementBlock</tt>. It represents the
		/// construction <tt>catch(...){ ... } </tt>. <br>
		/// </para>
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed class CatchBlock : IlrStatementBlock
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrVariable variable;
			[EditorBrowsable(EditorBrowsableState.Never)]
			public CatchBlock(IlrVariable variable_0, IlrStatement[] statements):base(statements)
			{
				// The caught variable is stored as given, including null.
				this.variable = variable_0;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override object ExploreStatement(IlrFactoryExplorer explorer)
			{
				// Returns null without visiting, so catch blocks are reached only through the
				// enclosing try statement.
				return null;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			public IlrVariable GetVariable()
			{
				return variable;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private FinallyBlock finallyBlock;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IList catchBlocks;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTryCatchFinallyStatement(IlrStatement[] statements, IList catchBlocks_0, FinallyBlock finallyBlock_1):base(statements)
		{
			// The catch list is kept by reference; a null list means no catch clause.
			this.catchBlocks = catchBlocks_0;
			this.finallyBlock = finallyBlock_1;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public FinallyBlock GetFinallyBlock()
		{
			return finallyBlock;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ArrayList GetCatchBlocks()
		{
			// A missing catch list is reported as null, not as an empty list.
			if (catchBlocks == null)
			{
				return null;
			}
			if (!(catchBlocks is ArrayList))
			{
				// Non-ArrayList lists are copied, so edits to the result change the stored blocks
				// only when the stored list is itself an ArrayList.
				return new ArrayList(catchBlocks);
			}
			return (ArrayList) catchBlocks;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool HasCatchClause()
		{
			// An empty list counts as having no catch clause, same as a null list.
			return catchBlocks != null && catchBlocks.Count != 0;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool HasFinallyClause()
		{
			return finallyBlock != null;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CatchBlock GetCatchBlockAt(int index)
		{
			// An index at or past the end gives null instead of throwing; a negative index is
			// passed to the list unchanged.
			if (catchBlocks != null && index < catchBlocks.Count)
			{
				return (CatchBlock)catchBlocks[index];
			}
			return null;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object ExploreStatement(IlrFactoryExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
