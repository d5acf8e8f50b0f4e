/*
 * Represents a while loop: a test paired with a block of statements. The statements go to the
 * IlrStatementBlock base, while the test is kept here and fixed at construction. Visitors reach it
 * through ExploreStatement, which passes the loop to the explorer's matching overload.
 */
using System;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Util.Logging;

namespace ILOG.CoreRuleEngine.Factory {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class IlrWhileStatement : IlrStatementBlock {

        /// <summary>
        /// Read through GetTest; there is no setter.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrTest test;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrWhileStatement(IlrTest test_0, IlrStatement[] statements)
            : base(statements) {
            test = test_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrTest GetTest() {
            return test;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Object ExploreStatement(IlrFactoryExplorer explorer) {
            return explorer.ExploreStatement(this);
        }
    }
}
