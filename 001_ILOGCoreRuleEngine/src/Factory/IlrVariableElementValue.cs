/*
 * Wraps another variable element as a variable, taking its short name and type at construction
 * with no package. The wrapped element remains the source of the type and the package element at
 * read time. SetElement copies its flags, modifier and package when the element is itself an
 * IlrVariable.
 */
using System;
using ILOG.CoreRuleEngine.Util;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Util.Logging;

namespace ILOG.CoreRuleEngine.Factory {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class IlrVariableElementValue : IlrVariable {

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrVariableElement element;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrVariableElementValue(IlrVariableElement elt)
            : base(elt.GetShortName(), (IlrPackageFactory)null, elt.GetReflectType()) {
            // Runs after the base constructor so that the element's package and modifier override
            // the defaults and the name is requalified.
            SetElement(elt);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override IlrReflectClass GetReflectType() {
            // Read from the element on each call, ignoring the type field stored at construction.
            return element.GetReflectType();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override IlrPackageElement GetPackageElement() {
            // Unlike GetPackage, which returns the copied package factory, this follows the
            // element on each call.
            return element.GetPackageElement();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrVariableElement GetElement() {
            return element;
        }

        /// <summary>
        /// When the element is an IlrVariable, its flags, modifier and package replace those held, and
        /// the name is requalified with that package. Any other element is treated as a ruleset
        /// variable.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetElement(IlrVariableElement elt) {
            element = elt;
            if (elt is IlrVariable) {
                IlrVariable val = (IlrVariable)elt;
                rulesetVariable = val.IsRulesetVariable();
                modifier = val.GetModifier();
                IlrPackageFactory pkgFactory = val.GetPackage();
                SetPackage(pkgFactory);
                String pkgName = pkgFactory == null ? null : pkgFactory.name;
                name = IlrPackageUtilities.ComputeFQName(shortName, pkgName);
            }
            else {
                rulesetVariable = true;
            }
        }
    }
}
