using System.Collections;

namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <summary>
	/// Runs statements; an exception is handled by the first catch block whose variable type
	/// fits it, and the finally block runs in every case.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrRhsTryCatchFinally : IlrRtBaseStatement
	{
		/// <summary>
		/// One catch clause: the exception variable and the statements that handle it.
		/// </summary>
		public class RhsCatchBlock
		{
			public IlrVariableBinding exceptionDeclaration;
			public IlrRtStatement[] statements;
			public RhsCatchBlock(IlrVariableBinding variable, IlrRtStatement[] statements)
			{
				exceptionDeclaration = variable;
				this.statements = statements;
			}
			public IlrVariableBinding GetVariable()
			{
				return exceptionDeclaration;
			}
		}
		public class RhsFinallyBlock
		{
			public IlrRtStatement[] statements;
			public RhsFinallyBlock(IlrRtStatement[] statements)
			{
				this.statements = statements;
			}
		}
		public IlrRtStatement[] statements;
		/// <summary>
		/// The RhsCatchBlock list in source order; null when there is no catch clause.
		/// </summary>
		public IList catchBlocks;
		public RhsFinallyBlock finallyBlock;
		public IlrRhsTryCatchFinally(IlrRtStatement[] statements, IList catchBlocks, RhsFinallyBlock finallyBlock)
		{
			this.statements = statements;
			this.catchBlocks = catchBlocks;
			this.finallyBlock = finallyBlock;
		}
		public bool HasCatchClause()
		{
			return catchBlocks != null && catchBlocks.Count > 0;
		}
		public IList GetCatchBlocks()
		{
			return catchBlocks;
		}
		public RhsCatchBlock GetCatchBlockAt(int index)
		{
			return (RhsCatchBlock)catchBlocks[index];
		}
		public bool HasFinallyClause()
		{
			return finallyBlock != null;
		}
		public RhsFinallyBlock GetFinallyBlock()
		{
			return finallyBlock;
		}
		public override object ExploreStatement(IlrActionExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
