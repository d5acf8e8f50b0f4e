/*
 * Represents an if statement in the factory's statement tree: a test, the then-branch statements
 * kept by the base block, and an optional else block. Both classes hook into IlrFactoryExplorer
 * through ExploreStatement.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrIfStatement : IlrStatementBlock
    {
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTest test;
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrIfStatement.ElseBlock elseBlock;

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrIfStatement(IlrTest test, IlrStatement[] statements) : base (statements)
		{
			this.test = test;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrIfStatement(IlrTest test, IlrStatement[] statements, IlrIfStatement.ElseBlock elseBlock)
            : base(statements)
		{
			this.test = test;
			this.elseBlock = elseBlock;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTest GetTest()
		{
			return test;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrIfStatement.ElseBlock GetElseBlock()
		{
			return elseBlock;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object ExploreStatement(IlrFactoryExplorer explorer)
		{
			// Passes this to the explorer overload for IlrIfStatement.
			return explorer.ExploreStatement(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString()
		{
			// Returns only the keyword, not the test or the statements.
			return "if";
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed class ElseBlock : IlrStatementBlock
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			public ElseBlock(IlrStatement[] statements)
                : base(statements)
			{
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public override object ExploreStatement(IlrFactoryExplorer explorer)
			{
				// Returns null without calling the explorer.
				return null;
			}
		}
	}
}
