/*
 * Manages an ordered list of class factories in which the last entry is the current class that
 * receives new fields and methods. When splitting is on and the current class has reached the
 * member limit, AddMethod and AddField chain a new subclass onto it. The full class is renamed and
 * its modifiers change, while the new subclass takes over its original name and modifiers.
 * SetInitialClass must seed the list before GetCurrentClass, AddMethod, AddField or
 * SplitCurrentClass are called. PushCurrentClass and PopCurrentClass temporarily switch to another
 * class and turn splitting off, handing back the previous flag so it can be restored.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential {

    using ILOG.CoreRuleEngine.Jit;
    using ILOG.J2CsMapping.Collections;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrClassFactoryManager {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITReflect jitReflect;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.ArrayList classes;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int membersPerClass;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int methodCallsPerClass;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int methodCallsPerMethod;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool classSplitting;

        /// <summary>
        /// Prevents a default instance of the <see cref="IlrClassFactoryManager"/> class from being created.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrClassFactoryManager() {
            // This constructor leaves classes null, so only the internal constructor gives an
            // instance whose list-based members can run.
            jitReflect = null;
            classes = null;
            membersPerClass = 0;
            methodCallsPerClass = 0;
            methodCallsPerMethod = 0;
            classSplitting = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IlrClassFactoryManager"/> class.
        /// </summary>
        /// <param name="jitReflect_0">
        /// The jit reflect_0.
        /// </param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrClassFactoryManager(ILOG.CoreRuleEngine.Jit.SolbevanJITReflect jitReflect_0) {
            jitReflect = jitReflect_0;

            // The list starts empty; SetInitialClass must supply entry 0 before GetCurrentClass is
            // used, otherwise GetClass(-1) throws.
            classes = new System.Collections.ArrayList();
            // These defaults equal the values SetCodeDensity(1.0) would compute.
            membersPerClass = 2000;
            methodCallsPerClass = 10000;
            methodCallsPerMethod = 1000;
            classSplitting = true;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void Clear() {
            // Empties the list and re-enables splitting but keeps the three limits that are
            // currently set.
            Collections.Clear(this.classes);
            classSplitting = true;
        }

        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal int GetMembersPerClass() {
            return membersPerClass;
        }

        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal int GetMethodCallsPerClass() {
            return methodCallsPerClass;
        }

        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal int GetMethodCallsPerMethod() {
            return methodCallsPerMethod;
        }

        /// <param name="density">
        /// The density.
        /// </param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void SetCodeDensity(double density) {
            // Clamps density to the range 0.1 to 2.0. For example, 5.0 becomes 2.0, giving limits
            // of 4000, 20000 and 2000, and 0.01 becomes 0.1, giving 200, 1000 and 100.
            if (density < 0.1) {
                density = 0.1;
            } else if (density > 2.0) {
                density = 2.0;
            }
            // The casts truncate toward zero; density 0.5 gives 1000 members, 5000 calls per class
            // and 500 calls per method.
            membersPerClass = (int)(2000 * density);
            methodCallsPerClass = (int)(10000 * density);
            methodCallsPerMethod = (int)(1000 * density);
        }

        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool IsClassSplittingActivated() {
            return classSplitting;
        }

        /// <param name="classSplitting_0">
        /// The class splitting_0.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool ActivateClassSplitting(bool classSplitting_0) {
            // Returns the previous flag so the caller can restore it later, as PushCurrentClass
            // and PopCurrentClass do.
            bool res = classSplitting;
            classSplitting = classSplitting_0;
            return res;
        }

        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal int GetClassCount() {
            return classes.Count;
        }

        /// <param name="index">
        /// The index.
        /// </param>
        /// <returns>
        /// The <see cref="SolbevanJITClassFactory"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.SolbevanJITClassFactory GetClass(int index) {
            // An index outside the list throws ArgumentOutOfRangeException from the ArrayList
            // indexer.
            return (ILOG.CoreRuleEngine.Jit.SolbevanJITClassFactory)classes[index];
        }

        /// <returns>
        /// The <see cref="SolbevanJITClassFactory"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.SolbevanJITClassFactory GetInitialClass() {
            // After a split this is the root of the chain, and it carries the renamed name rather
            // than the original one.
            return GetClass(0);
        }

        /// <param name="clazz">
        /// The clazz.
        /// </param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void SetInitialClass(ILOG.CoreRuleEngine.Jit.SolbevanJITClassFactory clazz) {
            // Replaces the whole list with a single entry, discarding every pushed or split class.
            Collections.Clear(this.classes);
            Collections.Add(this.classes, clazz);
        }

        /// <returns>
        /// The <see cref="SolbevanJITClassFactory"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.SolbevanJITClassFactory GetCurrentClass() {
            // Reads the last entry; on an empty list the index is -1 and GetClass throws.
            int len = GetClassCount();
            return GetClass(len - 1);
        }

        /// <param name="clazz">
        /// The clazz.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool PushCurrentClass(ILOG.CoreRuleEngine.Jit.SolbevanJITClassFactory clazz) {
            // Appends the class and disables splitting. The returned previous flag is meant to be
            // passed to the matching PopCurrentClass.
            Collections.Add(this.classes, clazz);
            return ActivateClassSplitting(false);
        }

        /// <param name="classSplitting_0">
        /// The class splitting_0.
        /// </param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void PopCurrentClass(bool classSplitting_0) {
            // Removes whatever entry is last. It undoes the matching push only if nothing else was
            // appended in between; SplitCurrentClass, for example, ignores the flag.
            int len = GetClassCount();
            Collections.RemoveAt(this.classes, len - 1);
            ActivateClassSplitting(classSplitting_0);
        }

        /// <param name="clazz">
        /// The clazz.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal int GetMemberCount(ILOG.CoreRuleEngine.Jit.SolbevanJITClassFactory clazz) {
            // Fields and methods both count toward membersPerClass.
            int cntField = clazz.GetFieldCount();
            int cntMethod = clazz.GetMethodCount();
            int cnt = cntField + cntMethod;
            return cnt;
        }

        /// <returns>
        /// The <see cref="SolbevanJITMethodFactory"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.SolbevanJITMethodFactory AddMethod() {
            ILOG.CoreRuleEngine.Jit.SolbevanJITClassFactory @class = this.GetCurrentClass();
            // The check runs before adding. With the default limit of 2000, a class holding 1999
            // members still accepts one more, but at 2000 a subclass is created and appended, and
            // the member goes into that subclass instead.
            if (this.classSplitting && !this.AcceptsNewMember(@class)) {
                @class = this.NewSubClass(@class);
                Collections.Add(this.classes, @class);
            }
            return @class.AddMethod();
        }

        /// <returns>
        /// The <see cref="SolbevanJITFieldFactory"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.SolbevanJITFieldFactory AddField() {
            ILOG.CoreRuleEngine.Jit.SolbevanJITClassFactory @class = this.GetCurrentClass();
            // Follows the same split rule as AddMethod, so fields and methods share one member
            // budget per class.
            if (this.classSplitting && !this.AcceptsNewMember(@class)) {
                @class = this.NewSubClass(@class);
                Collections.Add(this.classes, @class);
            }
            return @class.AddField();
        }

        /// <returns>
        /// The <see cref="SolbevanJITClassFactory"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.SolbevanJITClassFactory SplitCurrentClass() {
            // Splits unconditionally, ignoring both classSplitting and the member count.
            ILOG.CoreRuleEngine.Jit.SolbevanJITClassFactory currentClass = this.GetCurrentClass();
            currentClass = this.NewSubClass(currentClass);
            Collections.Add(this.classes, currentClass);
            return currentClass;
        }

        /// <param name="clazz">
        /// The clazz.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool AcceptsNewMember(ILOG.CoreRuleEngine.Jit.SolbevanJITClassFactory clazz) {
            // The strict comparison means a class can reach exactly membersPerClass members before
            // AcceptsNewMember refuses more.
            int count = this.GetMemberCount(clazz);
            return count < this.membersPerClass;
        }

        /// <param name="superClass">
        /// The super class.
        /// </param>
        /// <returns>
        /// The <see cref="SolbevanJITClassFactory"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Jit.SolbevanJITClassFactory NewSubClass(ILOG.CoreRuleEngine.Jit.SolbevanJITClassFactory superClass) {
            ILOG.CoreRuleEngine.Jit.SolbevanJITClassFactory subClass = new ILOG.CoreRuleEngine.Jit.SolbevanJITClassFactory(jitReflect);

            // The original name and modifiers are read before the superclass is altered, because
            // the subclass must take them over.
            int modifiers = superClass.GetModifiers();
            string name = superClass.GetFullName();

            // Only the superclass gets the changed modifiers and the new name; the subclass keeps
            // the original identity and extends the renamed class.
            int superModifiers = GetSuperModifiers(modifiers);
            string superName = GetSuperName(name);

            superClass.SetModifiers(superModifiers);
            superClass.SetFullName(superName);

            subClass.SetModifiers(modifiers);
            subClass.SetFullName(name);
            subClass.SetSuperClass(superClass);

            return subClass;
        }

        /// <param name="modifiers">
        /// The modifiers.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int GetSuperModifiers(int modifiers) {
            // Adjusts the modifier bits through SolbevanJITModifier; the result is applied only to
            // the class being superseded, never to the new subclass.
            int newModifiers = ILOG.CoreRuleEngine.Jit.SolbevanJITModifier.RemoveModifiers(modifiers, 22);
            
            newModifiers = ILOG.CoreRuleEngine.Jit.SolbevanJITModifier.AddModifiers(newModifiers, 40);

            return newModifiers;
        }

        /// <param name="name">
        /// The name.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private string GetSuperName(string name) {
            int classCount = this.GetClassCount();
            // The suffix is the list size before the subclass is appended. For example, splitting
            // "Rules" with one entry in the list yields "Rules_1". The next split renames the
            // then-current "Rules" with two entries present, giving "Rules_2".
            return name + '_' + classCount;
        }
    }
}
