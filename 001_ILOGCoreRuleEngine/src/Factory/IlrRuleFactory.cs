/*
 * Builds one rule definition in memory: a short name and the package-qualified name derived from
 * it, an optional priority value, a property list, and ordered lists of conditions,
 * then-statements and else-statements. Callers fill the lists with the Add, Remove or Set methods
 * and read them back as fresh arrays or live iterators. GetClasses(IlrClassCollector) and
 * GetUsedObjects visit the same parts in the same order, handing their collector to each part's
 * Explore method. The package link can be changed later, but the qualified name is fixed at
 * construction.
 */
namespace ILOG.CoreRuleEngine.Factory {
    using System;
    using System.Collections;
    using System.ComponentModel;

    using PropertyList = ILOG.Rules.PropertyList;
    using PropertyListEntry = ILOG.Rules.PropertyListEntry;
    using IIterator = ILOG.J2CsMapping.Collections.IIterator;

    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrRuleFactory : IlrRuleElement, IlrRulesetElement {
        /// <summary>
        /// Package-qualified name, computed once in the constructor from shortName and the package
        /// name; SetPackage leaves it unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string name;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string shortName;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string packetName;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string formalComment;

        /// <summary>
        /// Optional; when null it is skipped by both class exploration and used-object exploration.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ILOG.CoreRuleEngine.Factory.IlrValue priority;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrReflect reflect;

        /// <summary>
        /// Conditions in insertion order; Add does not check for duplicates, so the same condition
        /// can appear more than once.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList conditions;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList statements;

        /// <summary>
        /// Only stored and returned here; else-statements can be added while it is false, and
        /// exploration visits them either way.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool useElse;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList elseStatements;

        /// <summary>
        /// Values may be of any type, but only those that are IlrValue take part in exploration.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private PropertyList properties;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrPackageFactory packageFactory;

        /// <summary>
        /// Builds a rule with no package, so ComputeFQName receives a null package name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRuleFactory(IlrReflect reflect_0, string definitionName) : this(reflect_0, (ILOG.CoreRuleEngine.Factory.IlrPackageFactory)null, definitionName) {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRuleFactory(IlrReflect reflect_0, ILOG.CoreRuleEngine.Factory.IlrPackageFactory pkg, string name_1) {
            // The three lists start with room for five entries and grow as needed.
            this.properties = new ILOG.Rules.PropertyList();
            this.elseStatements = new System.Collections.ArrayList(5);
            this.useElse = false;
            this.statements = new System.Collections.ArrayList(5);
            this.conditions = new System.Collections.ArrayList(5);
            this.reflect = reflect_0;
            this.shortName = name_1;
            this.packageFactory = pkg;
            // A null package yields a null package name, which is passed on to ComputeFQName.
            string text = pkg == null ? null : pkg.name;
            this.name = ILOG.CoreRuleEngine.Util.IlrPackageUtilities.ComputeFQName(this.shortName, text);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PropertyList GetProperties() {
            return this.properties;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetPropertyValue(string name_0) {
            return this.properties.Get(name_0, (object)null);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddCondition(IlrCondition cond) {
            this.conditions.Add((object)cond);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveCondition(IlrCondition cond) {
            ILOG.J2CsMapping.Collections.Collections.Remove((System.Collections.IList)this.conditions, (object)cond);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetConditionCount() {
            return this.conditions.Count;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrCondition[] GetConditions() {
            int num = this.conditions.Count;
            // Copies into a new array sized to the current count, so changes to the returned array
            // do not affect the rule.
            return (IlrCondition[])(object[])ILOG.J2CsMapping.Collections.Collections.ToArray((System.Collections.ICollection)this.conditions, (object[])new IlrCondition[num]);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetConditions(IlrCondition[] conditions_0) {
            // Clears before appending, so the call replaces the conditions rather than adding to
            // them; the array's order is kept.
            ILOG.J2CsMapping.Collections.Collections.Clear((System.Collections.ICollection)this.conditions);
            ILOG.J2CsMapping.Collections.Collections.AddAll((System.Collections.ICollection)ILOG.J2CsMapping.Collections.Arrays.AsList((object[])conditions_0), (System.Collections.IList)this.conditions);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IIterator EnumerateConditions() {
            // Wraps the list's own enumerator, so adding or removing conditions while iterating
            // invalidates it and ArrayList's enumerator then throws InvalidOperationException.
            return new ILOG.J2CsMapping.Collections.IteratorAdapter(this.conditions.GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddStatement(IlrStatement statement) {
            this.statements.Add((object)statement);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveStatement(IlrStatement statement) {
            ILOG.J2CsMapping.Collections.Collections.Remove((System.Collections.IList)this.statements, (object)statement);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetStatementCount() {
            return this.statements.Count;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrStatement[] GetStatements() {
            int num = this.statements.Count;
            return (IlrStatement[])(object[])ILOG.J2CsMapping.Collections.Collections.ToArray((System.Collections.ICollection)this.statements, (object[])new IlrStatement[num]);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IIterator EnumerateStatements() {
            return new ILOG.J2CsMapping.Collections.IteratorAdapter(this.statements.GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetStatements(IlrStatement[] statements_0) {
            // Same replace-not-append behaviour as SetConditions.
            ILOG.J2CsMapping.Collections.Collections.Clear((System.Collections.ICollection)this.statements);
            ILOG.J2CsMapping.Collections.Collections.AddAll((System.Collections.ICollection)ILOG.J2CsMapping.Collections.Arrays.AsList((object[])statements_0), (System.Collections.IList)this.statements);
        }

        /// <summary>
        /// Setter overload; the getter below has the same name and no parameter.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UseElse(bool flag) {
            this.useElse = flag;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool UseElse() {
            return this.useElse;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddElseStatement(IlrStatement statement) {
            this.elseStatements.Add((object)statement);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveElseStatement(IlrStatement statement) {
            ILOG.J2CsMapping.Collections.Collections.Remove((System.Collections.IList)this.elseStatements, (object)statement);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetElseStatementCount() {
            return this.elseStatements.Count;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrStatement[] GetElseStatements() {
            int num = this.elseStatements.Count;
            return (IlrStatement[])(object[])ILOG.J2CsMapping.Collections.Collections.ToArray((System.Collections.ICollection)this.elseStatements, (object[])new IlrStatement[num]);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IIterator EnumerateElseStatements() {
            return new ILOG.J2CsMapping.Collections.IteratorAdapter(this.elseStatements.GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetElseStatements(IlrStatement[] statements_0) {
            ILOG.J2CsMapping.Collections.Collections.Clear((System.Collections.ICollection)this.elseStatements);
            ILOG.J2CsMapping.Collections.Collections.AddAll((System.Collections.ICollection)ILOG.J2CsMapping.Collections.Arrays.AsList((object[])statements_0), (System.Collections.IList)this.elseStatements);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList GetClasses() {
            // Only non-dynamic classes are kept, each cast to IlrType for its native class, so the
            // result can be shorter than the reflect list; e.g. three collected classes with one
            // dynamic yield two entries. A non-dynamic class that is not an IlrType makes the cast
            // throw.
            System.Collections.IList reflectClasses = this.GetReflectClasses();
            int num = reflectClasses.Count;
            ArrayList arrayList = new System.Collections.ArrayList(num);
            for (int i = 0; i < num; i++) {
                IlrReflectClass ilrReflectClass = (IlrReflectClass)reflectClasses[i];
                if (!ilrReflectClass.IsDynamic()) {
                    arrayList.Add((object)((ILOG.CoreRuleEngine.Bom.IlrType)ilrReflectClass).GetNativeClass());
                }
            }

            return arrayList;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Collections.IList GetReflectClasses() {
            // A new collector on each call, so classes found by earlier calls are not carried
            // over.
            IlrClassCollector ilrClassCollector = new IlrClassCollector();
            this.GetClasses(ilrClassCollector);
            return ilrClassCollector.classes;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void GetClasses(IlrClassCollector collect) {
            // Visit order is priority, properties, conditions, statements, else-statements;
            // GetUsedObjects repeats this walk, so a new rule part must be added to both.
            if (this.priority != null) {
                this.priority.ExploreValue(collect);
            }

            IIterator iIterator = this.properties.Elements();
            while (iIterator.HasNext()) {
                PropertyListEntry propertyListEntry = (PropertyListEntry)iIterator.Next();
                object value_ren = propertyListEntry.Value;
                // Property values that are not IlrValue are skipped.
                if (value_ren is IlrValue) {
                    ((IlrValue)value_ren).ExploreValue(collect);
                }
            }

            iIterator = this.EnumerateConditions();
            while (iIterator.HasNext()) {
                ((IlrCondition)iIterator.Next()).ExploreCondition(collect);
            }

            iIterator = this.EnumerateStatements();
            while (iIterator.HasNext()) {
                ((IlrStatement)iIterator.Next()).ExploreStatement(collect);
            }

            // Else-statements are explored regardless of the useElse flag.
            iIterator = this.EnumerateElseStatements();
            while (iIterator.HasNext()) {
                ((IlrStatement)iIterator.Next()).ExploreStatement(collect);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetPackage(IlrPackageFactory pck) {
            this.packageFactory = pck;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ILOG.CoreRuleEngine.Factory.IlrPackageFactory GetPackage() {
            return this.packageFactory;
        }

        /// <summary>
        /// Returns the same package factory as GetPackage, typed as IlrPackageElement.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrPackageElement GetPackageElement() {
            return this.packageFactory;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string GetShortName() {
            return this.shortName;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void GetUsedObjects(IlrPackageObjectCollector collect) {
            if (this.priority != null) {
                this.priority.ExploreValue(collect);
            }

            IIterator iIterator = this.properties.Elements();
            while (iIterator.HasNext()) {
                PropertyListEntry propertyListEntry = (PropertyListEntry)iIterator.Next();
                object value_ren = propertyListEntry.Value;
                if (value_ren is IlrValue) {
                    ((IlrValue)value_ren).ExploreValue(collect);
                }
            }

            iIterator = this.EnumerateConditions();
            while (iIterator.HasNext()) {
                ((IlrCondition)iIterator.Next()).ExploreCondition(collect);
            }

            iIterator = this.EnumerateStatements();
            while (iIterator.HasNext()) {
                ((IlrStatement)iIterator.Next()).ExploreStatement(collect);
            }

            iIterator = this.EnumerateElseStatements();
            while (iIterator.HasNext()) {
                ((IlrStatement)iIterator.Next()).ExploreStatement(collect);
            }
        }
    }
}
