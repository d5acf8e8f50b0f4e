/*
 * Represents a test built on one value argument, with an extended value that is created only on
 * demand. Visitors reach it through ExploreTest, which hands the test back to the explorer's
 * matching overload.
 */
using System;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Util.Logging;

namespace ILOG.CoreRuleEngine.Factory {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrUnaryTest : IlrBaseTest {

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrValue argument;

        /// <summary>
        /// Stays null until GetOrCreateExtendedValue or SetExtendedValue assigns it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrExtendedValue extendedValue;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrUnaryTest(IlrValue argument_0) : base() {
            argument = argument_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrValue GetArgument() {
            return argument;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override System.Object ExploreTest(IlrFactoryExplorer explorer) {
            return explorer.ExploreTest(this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExtendedValue GetOrCreateExtendedValue() {
            // Created lazily on the first call; later calls return the same instance until
            // SetExtendedValue replaces it.
            if (extendedValue == null) {
                extendedValue = new IlrExtendedValue();
            }
            return extendedValue;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExtendedValue GetExtendedValue() {
            // Unlike GetOrCreateExtendedValue, this returns null when no extended value has been
            // made yet.
            return extendedValue;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetExtendedValue(IlrExtendedValue extendedValue_0) {
            extendedValue = extendedValue_0;
        }
    }
}
