using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory {
    /// <summary>Represents a 'for' statement in the factory.</summary>
    /// <seealso cref="IlrForeachStatement">'foreach' statement</seealso>
    /// <since>3.0</since>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class IlrForStatement : IlrStatementBlock {
        /// <summary>Represents a block inside a for statement.</summary>
        /// <version>4.5</version>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class ForBlock : IlrStatementBlock {
            /// <summary>Creates this for block.</summary>
            /// <param name="statements">The block statements</param>
            /// <since>3.6</since>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public ForBlock(IlrStatement[] statements)
                : base(statements) {
            }

            /// <summary>
            /// A ForBlock is not dispatched to the explorer on its own. Explorers reach it through
            /// GetInitBlock or GetStepBlock of the enclosing for statement.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override object ExploreStatement(IlrFactoryExplorer explorer) {
                return null;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrForStatement.ForBlock initBlock;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrTest continueTest;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrForStatement.ForBlock stepBlock;

        /// <summary>Constructs this for statement</summary>
        /// <param name="initStmts">The 'init' statement block</param>
        /// <param name="continueTest">The continue test, may not be <code> null</code></param>
        /// <param name="stepStmts">The 'step' statement block</param>
        /// <param name="statements">The enclosed statements</param>
        /// <since>3.6</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrForStatement(IlrStatement[] initStmts, IlrTest continueTest, IlrStatement[] stepStmts, IlrStatement[] statements)
            : base(statements) {
            // Each array is wrapped in its own ForBlock, so init and step statements are kept
            // apart from the loop body held by the base class.
            initBlock = new IlrForStatement.ForBlock(initStmts);
            // The test is stored as given. HasContinueTest reports whether it is null, so callers
            // must check before using it.
            this.continueTest = continueTest;
            stepBlock = new IlrForStatement.ForBlock(stepStmts);
        }

        /// <summary>Constructs this for statement</summary>
        /// <param name="initStmt">The 'init' statement, may be <code>null</code></param>
        /// <param name="continueTest">The continue test, may be <code>null</code></param>
        /// <param name="stepStmt">The 'step' statement, may be <code>null</code></param>
        /// <param name="statements">The statement should not be <code>null</code></param>
        /// <since>3.6</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrForStatement(IlrStatement initStmt, IlrTest continueTest, IlrStatement stepStmt, IlrStatement[] statements)
            : base(statements) {
            // The block starts empty and the single statement is added afterwards. A null init
            // statement is handed to AddStatement as is; whether it is stored is up to
            // IlrStatementBlock.
            initBlock = new IlrForStatement.ForBlock(null);
            initBlock.AddStatement(initStmt);
            this.continueTest = continueTest;
            // This follows the same pattern as the init block, so both blocks are always non-null
            // whichever constructor is used.
            stepBlock = new IlrForStatement.ForBlock(null);
            stepBlock.AddStatement(stepStmt);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object ExploreStatement(IlrFactoryExplorer explorer) {
            return explorer.ExploreStatement(this);
        }

        /// <summary>Returns the continue test.</summary>
        /// <since>3.6</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrTest GetContinueTest() {
            return continueTest;
        }

        /// <summary>Returns true if there is a continue test in this for statement.</summary>
        /// <since>3.6</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool HasContinueTest() {
            // A missing test is allowed by the single-statement constructor. Code generating the
            // loop must handle it, for example as a loop with no exit condition.
            return (continueTest != null);
        }

        /// <summary>Returns the init block</summary>
        /// <since>3.6</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrForStatement.ForBlock GetInitBlock() {
            return initBlock;
        }

        /// <summary>Returns the step block</summary>
        /// <since>3.6</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrForStatement.ForBlock GetStepBlock() {
            return stepBlock;
        }
    }
}
