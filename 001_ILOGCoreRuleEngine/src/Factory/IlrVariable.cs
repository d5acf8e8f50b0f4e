/*
 * Models a named, typed variable of the rule engine, optionally bound to an initial value, a
 * package and a modifier. Constructors taking a package keep the short name as given and compute a
 * fully qualified name from the short name and the package name; the others use the given name for
 * both. The type comes from an explicit class, from the bound value's reflect type, or from
 * mapping a System.Type or IlrType through the reflect. A nonzero modifier at construction also
 * marks the variable as a ruleset variable, while SetModifier only ORs bits in.
 */
using System;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Util;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Util.Logging;

namespace ILOG.CoreRuleEngine.Factory {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrVariable : IlrValue, IlrAssignable, IlrVariableElement, IlrRulesetElement {

        /// <summary>
        /// Computed by IlrPackageUtilities.ComputeFQName in the constructors that take a package;
        /// equal to shortName in the others and after Init.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal string name;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal string shortName;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrValue value_ren;

        /// <summary>
        /// Fixed at construction, except that SetValue fills it while it is still null.
        /// GetReflectType returns it directly.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrReflectClass type;

        /// <summary>
        /// Acts as a bit set: SetModifier ORs into it, so bits can be added but never cleared.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal int modifier;

        /// <summary>
        /// True when the variable was constructed with a nonzero modifier or set explicitly; false
        /// otherwise.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal bool rulesetVariable;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrPackageFactory packageFactory;

        /// <summary>
        /// Passes a null reflect to the base, so Init must be called afterwards to set the reflect,
        /// the names and the type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrVariable() : base(null) {
            packageFactory = null;
            rulesetVariable = false;
            modifier = 0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void Init(String definitionName, IlrReflectClass type_0) {
            // Init gives no package qualification: name equals the short name, and packageFactory
            // is left as it was.
            this.reflect = type_0.GetReflect();
            shortName = definitionName;
            name = definitionName;
            value_ren = null;
            type = type_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrVariable(String name_0, IlrReflectClass type_1) : this(name_0, (IlrPackageFactory)null, type_1) {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrVariable(String definitionName, IlrPackageFactory pkg, IlrReflectClass type_0) : base(type_0.GetReflect()) {
            packageFactory = null;
            rulesetVariable = false;
            modifier = 0;
            shortName = definitionName;
            String pkgName = pkg == null ? null : pkg.name;
            // With a null package, pkgName is null and ComputeFQName receives no package name.
            name = IlrPackageUtilities.ComputeFQName(shortName, pkgName);
            value_ren = null;
            type = type_0;
            packageFactory = pkg;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrVariable(String name_0, IlrReflectClass type_1, int modifier_2) : this(name_0, (IlrPackageFactory)null, type_1, modifier_2) {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrVariable(String definitionName, IlrPackageFactory pkg, IlrReflectClass type_0, int modifier_1) : this(definitionName, pkg, type_0) {
            // SetModifier ORs into the zero set by the chained constructor, so the stored modifier
            // equals modifier_1.
            SetModifier(modifier_1);
            if (modifier_1 != 0) {
                rulesetVariable = true;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrVariable(String name_0, IlrValue value_ren) : this(name_0, (IlrPackageFactory)null, value_ren) {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrVariable(String definitionName, IlrPackageFactory pkg, IlrValue value_ren) : base(value_ren.reflect) {
            packageFactory = null;
            rulesetVariable = false;
            modifier = 0;
            shortName = definitionName;
            String pkgName = pkg == null ? null : pkg.name;
            name = IlrPackageUtilities.ComputeFQName(shortName, pkgName);
            this.value_ren = value_ren;
            // The type is read from the value once here; later changes to the value's type are not
            // followed.
            type = value_ren.GetReflectType();
            packageFactory = pkg;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrVariable(String name_0, IlrValue value_ren, int modifier_1) : this(name_0, (IlrPackageFactory)null, value_ren, modifier_1) {
        }

        /// <summary>
        /// Any nonzero modifier marks the variable as a ruleset variable. The package is recorded
        /// whatever the modifier, as in the constructor taking a type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrVariable(String definitionName, IlrPackageFactory pkg, IlrValue value_ren, int modifier_0) : base(value_ren.reflect) {
            packageFactory = null;
            rulesetVariable = false;
            modifier = 0;
            shortName = definitionName;
            String pkgName = pkg == null ? null : pkg.name;
            name = IlrPackageUtilities.ComputeFQName(shortName, pkgName);
            this.value_ren = value_ren;
            type = value_ren.GetReflectType();
            modifier = modifier_0;
            packageFactory = pkg;
            if (modifier_0 != 0) {
                rulesetVariable = true;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrVariable(ILOG.CoreRuleEngine.Factory.IlrReflect reflect, String definitionName, System.Type type_0)
            : base(reflect) {
            packageFactory = null;
            rulesetVariable = false;
            modifier = 0;
            shortName = definitionName;
            name = definitionName;
            value_ren = null;
            // The type comes from mapping the System.Type through the given reflect, and no
            // package is recorded.
            type = reflect.MapClass(type_0);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrVariable(String definitionName, IlrType type_0)
            : base((IlrReflect)type_0.GetObjectModel()) {
            packageFactory = null;
            rulesetVariable = false;
            modifier = 0;
            shortName = definitionName;
            name = definitionName;
            value_ren = null;
            type = reflect.MapClass(type_0);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.String GetName() {
            return name;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.String GetShortName() {
            return shortName;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetName(System.String name_0) {
            // Only the full name changes; the short name keeps its constructed value.
            name = name_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetModifier(int modifier_0) {
            // For example, a modifier of 1 followed by SetModifier(2) gives 3. Unlike the
            // constructors, this does not set rulesetVariable.
            modifier |= modifier_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetModifier() {
            return modifier;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsRulesetVariable() {
            return rulesetVariable;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetRulesetVariable(bool value_ren) {
            // Sets the flag directly, whatever the modifier, so a nonzero modifier can coexist
            // with false.
            rulesetVariable = value_ren;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrValue GetValue() {
            return value_ren;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetValue(IlrValue value_ren) {
            this.value_ren = value_ren;
            // An existing type is kept. Only a variable still without a type takes the new value's
            // reflect type, and in that case a null value throws NullReferenceException.
            if (type == null) {
                type = value_ren.GetReflectType();
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override IlrReflectClass GetReflectType() {
            return type;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsAssignableFrom(IlrValue value_ren) {
            // Delegates to the inherited IsAssignable check.
            return IsAssignable(value_ren);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override bool IsEventCondition() {
            // A variable with no bound value is never an event condition.
            return value_ren != null && value_ren.IsEventCondition();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Object ExploreValue(IlrFactoryExplorer explorer) {
            return explorer.ExploreValue(this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Object ExploreAssignable(IlrFactoryExplorer explorer) {
            return explorer.ExploreAssignable(this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetPackage(IlrPackageFactory pck) {
            packageFactory = pck;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrPackageFactory GetPackage() {
            return packageFactory;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrPackageElement GetPackageElement() {
            // Returns the same package factory as GetPackage, typed as a package element.
            // IlrVariableElementValue overrides this to read from its element instead.
            return packageFactory;
        }
    }
}
