/*
 * Represents an action on one object value that carries a flushing flag. Both are stored in the
 * value_ren and flag fields inherited from IlrAction rather than in fields of its own. Visitors
 * reach it through ExploreStatement.
 */
using System;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Util.Logging;

namespace ILOG.CoreRuleEngine.Factory {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrUpdateAction : IlrAction {

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrUpdateAction(IlrValue obj0)
            : base() {
            value_ren = obj0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrValue GetObject() {
            return value_ren;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetFlushing(bool flag) {
            // Writes the inherited flag field, which IsFlushing reads back unchanged.
            this.flag = flag;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsFlushing() {
            return flag;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Object ExploreStatement(IlrFactoryExplorer explorer) {
            return explorer.ExploreStatement(this);
        }
    }
}
