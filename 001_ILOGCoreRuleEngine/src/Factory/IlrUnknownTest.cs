/*
 * Represents a test on a single value together with a boolean unknown flag, both fixed at
 * construction and read through getters. It reports no custom reflect type, and visitors reach it
 * through ExploreTest, which passes the test to the explorer's matching overload.
 */
using System;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Util.Logging;

namespace ILOG.CoreRuleEngine.Factory {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrUnknownTest : IlrBaseTest {

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrValue value_ren;

        /// <summary>
        /// Set only by the constructor; with no setter, the flag cannot change after creation.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool unknown;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrUnknownTest(IlrValue value_ren, bool unknown_0) : base() {
            this.value_ren = value_ren;
            unknown = unknown_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrValue GetValue() {
            return value_ren;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool GetUnknown() {
            return unknown;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Object ExploreTest(IlrFactoryExplorer explorer) {
            return explorer.ExploreTest(this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override IlrReflectClass GetCustomReflectType() {
            // Always null for this test, whatever value it holds.
            return null;
        }
    }
}
