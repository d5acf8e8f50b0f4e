/*
 * Keeps seven lookup tables (actions, names, methods, fields, types, functions and rule names)
 * that map a value to a small integer and back again. In building mode, set up by the
 * parameterless constructor, each Add*Index call gives an unseen value the next free number
 * through a Hashtable. Commit then inverts every Hashtable into an array, so that Get* can turn a
 * number back into its value. In loading mode, the constructor that takes a pool fills the arrays
 * straight from the pool's entries and leaves the Hashtables null. The arrays stay null until
 * Commit or the pool constructor runs, so counts and lookups by position need one of those first.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential {
    using System;
    using System.ComponentModel;
    using System.Collections;
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.J2CsMapping.Collections;
    using ILOG.Rules;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrJitterDebuggerMap {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrJitterDebuggerMap() {
            this.actionMap = new Hashtable();
            this.actionIndex = 0;
            this.actions = null;
            this.nameMap = new Hashtable();
            this.nameIndex = 0;
            this.names = null;
            this.methodMap = new Hashtable();
            this.methodIndex = 0;
            this.methods = null;
            this.fieldMap = new Hashtable();
            this.fieldIndex = 0;
            this.fields = null;
            this.typeMap = new Hashtable();
            this.typeIndex = 0;
            this.types = null;
            this.functionMap = new Hashtable();
            this.functionIndex = 0;
            this.functions = null;
            this.ruleNameMap = new Hashtable();
            this.ruleNameIndex = 0;
            this.ruleNames = null;                
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrJitterDebuggerMap(IlrJitterDebuggerMapPool pool, RuleSetBase ruleset) {
            this.actionMap = null;
            this.actionIndex = 0;
            this.actions = null;
            this.nameMap = null;
            this.nameIndex = 0;
            this.names = null;
            this.methodMap = null;
            this.methodIndex = 0;
            this.methods = null;
            this.fieldMap = null;
            this.fieldIndex = 0;
            this.fields = null;
            this.typeMap = null;
            this.typeIndex = 0;
            this.types = null;
            this.functionMap = null;
            this.functionIndex = 0;
            this.functions = null;
            this.ruleNameMap = null;
            this.ruleNameIndex = 0;
            this.ruleNames = null;
            this.AddActions(pool);
            this.AddNames(pool);
            this.AddMethods(pool);
            this.AddFields(pool);
            this.AddTypes(pool);
            this.AddFunctions(pool, ruleset);
            this.AddRuleNames(pool);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddActions(IlrJitterDebuggerMapPool pool) {
            int count = pool.GetActionStringDataCount();
            this.actions = new string[count];
            for (int i = 0; i < count; i++) {
                IlrReflectPool.StringData data = pool.GetActionStringData(i);
                this.actions[i] = data.value_ren;
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddNames(IlrJitterDebuggerMapPool pool) {
            int count = pool.GetNameStringDataCount();
            this.names = new string[count];
            for (int i = 0; i < count; i++) {
                IlrReflectPool.StringData data = pool.GetNameStringData(i);
                this.names[i] = data.value_ren;
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddMethods(IlrJitterDebuggerMapPool pool) {
            int count = pool.GetMethodMethodDataCount();
            this.methods = new IlrReflectMethod[count];
            for (int i = 0; i < count; i++) {
                IlrReflectPool.MethodData data = pool.GetMethodMethodData(i);
                IlrReflectMethod value;
                value = data.GetReflectMethod();
                this.methods[i] = value;
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddFields(IlrJitterDebuggerMapPool pool) {
            int count = pool.GetFieldFieldDataCount();
            this.fields = new IlrReflectField[count];
            for (int i = 0; i < count; i++) {
                IlrReflectPool.FieldData data = pool.GetFieldFieldData(i);
                IlrReflectField value;
                value = data.GetReflectField();
                this.fields[i] = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddTypes(IlrJitterDebuggerMapPool pool) {
            int count = pool.GetTypeClassDataCount();
            this.types = new IlrReflectClass[count];
            for (int i = 0; i < count; i++) {
                IlrReflectPool.ClassData data = pool.GetTypeClassData(i);
                IlrReflectClass value;
                value = data.GetReflectClass();
                this.types[i] = value;
            }            
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddFunctions(IlrJitterDebuggerMapPool pool, RuleSetBase ruleset) {
            int count = pool.GetFunctionFunctionSignatureCount();
            this.functions = new IlrFunction[count];
            for (int i = 0; i < count; i++) {
                IlrJitterDebuggerMapPool.FunctionSignature data = pool.GetFunctionFunctionSignature(i);
                IlrFunction value;
                value = data.GetFunction(ruleset);
                this.functions[i] = value;
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddRuleNames(IlrJitterDebuggerMapPool pool) {
            int count = pool.GetRuleNameStringDataCount();
            this.ruleNames = new string[count];
            for (int i = 0; i < count; i++) {
                IlrReflectPool.StringData data = pool.GetRuleNameStringData(i);
                this.ruleNames[i] = data.value_ren;
            }
        }        

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Commit() {
            this.CommitActions();
            this.CommitNames();
            this.CommitMethods();
            this.CommitFields();
            this.CommitTypes();
            this.CommitFunctions();
            this.CommitRuleNames();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetActionIndex(string action) {
            System.Object value = Collections.Get(actionMap, action);
            int? index = value == null ? -1 : (int?)value;
            return index.Value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int AddActionIndex(string action) {
            int index = this.GetActionIndex(action);
            if (index == -1) {
                // Post-increment: the counter's current value becomes the new index, and the
                // counter moves on to the next one.
                index = this.actionIndex++;
                int? value = index;
                Collections.Put(this.actionMap, action, value);
            }
            return index;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetActionCount() {
            // Counts the array built by Commit or the pool constructor, not actionMap, so in
            // building mode any actions added since the last Commit are not counted.
            return this.actions.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetAction(int index) {
            // The index must lie in 0..GetActionCount()-1; outside that range the array access
            // throws IndexOutOfRangeException.
            return this.actions[index];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetNameIndex(string name) {
            System.Object value = Collections.Get(nameMap, name);
            int? index = value == null ? -1 : (int?)value;
            return index.Value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int AddNameIndex(string name) {
            int index = this.GetNameIndex(name);
            if (index == -1) {
                index = this.nameIndex++;
                int? value = index;
                Collections.Put(this.nameMap, name, value);
            }
            return index;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetNameCount() {
            return this.names.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetName(int index) {
            return this.names[index];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetMethodIndex(IlrReflectMethod method) {
            System.Object value = Collections.Get(methodMap, method);
            int? index = value == null ? -1 : (int?)value;
            return index.Value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int AddMethodIndex(IlrReflectMethod method) {
            int index = this.GetMethodIndex(method);
            if (index == -1) {
                index = this.methodIndex++;
                int? value = index;
                Collections.Put(this.methodMap, method, value);
            }
            return index;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetMethodCount() {
            return this.methods.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectMethod GetMethod(int index) {
            return this.methods[index];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetFieldIndex(IlrReflectField field) {
            System.Object value = Collections.Get(fieldMap, field);
            int? index = value == null ? -1 : (int?)value;
            return index.Value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int AddFieldIndex(IlrReflectField field) {
            int index = this.GetFieldIndex(field);
            if (index == -1) {
                index = this.fieldIndex++;
                int? value = index;
                Collections.Put(this.fieldMap, field, value);
            }
            return index;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetFieldCount() {
            return this.fields.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectField GetField(int index) {
            return this.fields[index];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetTypeIndex(IlrReflectClass type) {
            System.Object value = Collections.Get(this.typeMap, type);
            int? index = value == null ? -1 : (int?)value;
            return index.Value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int AddTypeIndex(IlrReflectClass type) {
            int index = this.GetTypeIndex(type);
            if (index == -1) {
                index = this.typeIndex++;
                int? value = index;
                Collections.Put(this.typeMap, type, value);
            }
            return index;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetTypeCount() {
            return this.types.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetType(int index) {
            return this.types[index];
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetFunctionIndex(IlrFunction function) {
            System.Object value = Collections.Get(this.functionMap, function);
            int? index = value == null ? -1 : (int?)value;
            return index.Value;            
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int AddFunctionIndex(IlrFunction function) {
            int index = this.GetFunctionIndex(function);
            if (index == -1) {
                index = this.functionIndex++;
                int? value = index;
                Collections.Put(this.functionMap, function, value);
            }
            return index;        
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetFunctionCount() {
            return this.functions.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFunction GetFunction(int index) {
            return this.functions[index];
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetRuleNameIndex(string ruleName) {
            System.Object value = Collections.Get(ruleNameMap, ruleName);
            int? index = value == null ? -1 : (int?)value;
            return index.Value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int AddRuleNameIndex(string ruleName) {
            int index = this.GetRuleNameIndex(ruleName);
            if (index == -1) {
                index = this.ruleNameIndex++;
                int? value = index;
                Collections.Put(this.ruleNameMap, ruleName, value);
            }
            return index;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetRuleNameCount() {
            return this.ruleNames.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetRuleName(int index) {
            return this.ruleNames[index];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CommitActions() {
            int count = this.actionMap.Count;
            string[] table = new string[count];
            foreach (string key in this.actionMap.Keys) {
                System.Object value = this.actionMap[key];
                // The value is the boxed int stored by AddActionIndex, and Convert.ToInt32 unboxes
                // it.
                int index = Convert.ToInt32(value);
                table[index] = key;
            }

            // The array is replaced as a whole. A repeated Commit therefore rebuilds the same
            // table from the same map, plus any actions added since.
            this.actions = table;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CommitNames() {
            // Same inversion as CommitActions, applied to nameMap.
            int count = this.nameMap.Count;
            string[] table = new string[count];
            foreach (string key in this.nameMap.Keys) {
                System.Object value = this.nameMap[key];
                int index = Convert.ToInt32(value);
                table[index] = key;
            }

            this.names = table;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CommitMethods() {
            // Same inversion for methods; the table length equals the number of distinct methods
            // added.
            int count = this.methodMap.Count;
            IlrReflectMethod[] table = new IlrReflectMethod[count];
            foreach (IlrReflectMethod key in this.methodMap.Keys) {
                System.Object value = this.methodMap[key];
                int index = Convert.ToInt32(value);
                table[index] = key;
            }

            this.methods = table;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CommitFields() {
            // Same inversion for fields.
            int count = this.fieldMap.Count;
            IlrReflectField[] table = new IlrReflectField[count];
            foreach (IlrReflectField key in this.fieldMap.Keys) {
                System.Object value = this.fieldMap[key];
                int index = Convert.ToInt32(value);
                table[index] = key;
            }

            this.fields = table;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CommitTypes() {
            // Same inversion for types.
            int count = this.typeMap.Count;
            IlrReflectClass[] table = new IlrReflectClass[count];
            foreach (IlrReflectClass key in this.typeMap.Keys) {
                System.Object value = this.typeMap[key];
                int index = Convert.ToInt32(value);
                table[index] = key;
            }

            this.types = table;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CommitFunctions() {
            // Same inversion for functions.
            int count = this.functionMap.Count;
            IlrFunction[] table = new IlrFunction[count];
            foreach (IlrFunction key in this.functionMap.Keys) {
                System.Object value = this.functionMap[key];
                int index = Convert.ToInt32(value);
                table[index] = key;
            }

            this.functions = table;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CommitRuleNames() {
            // Same inversion for rule names; with no names added, the result is an empty array.
            int count = this.ruleNameMap.Count;
            string[] table = new string[count];
            foreach (string key in this.ruleNameMap.Keys) {
                System.Object value = this.ruleNameMap[key];
                int index = Convert.ToInt32(value);
                table[index] = key;
            }
            
            this.ruleNames = table;
        }

        /// <summary>
        /// Value-to-index table for actions, written by AddActionIndex; it is null in loading mode.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Hashtable actionMap;
        /// <summary>
        /// The next index AddActionIndex will hand out. It equals actionMap.Count, because
        /// AddActionIndex is the only writer to the map.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int actionIndex;
        /// <summary>
        /// Index-to-value table read by GetAction, built either by CommitActions or by AddActions.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string[] actions;
        /// <summary>
        /// The name, method, field, type, function and rule-name groups below follow the same
        /// pattern of map, counter and table as the action group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Hashtable nameMap;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int nameIndex;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string[] names;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Hashtable methodMap;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int methodIndex;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrReflectMethod[] methods;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Hashtable fieldMap;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int fieldIndex;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrReflectField[] fields;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Hashtable typeMap;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int typeIndex;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrReflectClass[] types;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Hashtable functionMap;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int functionIndex;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrFunction[] functions;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Hashtable ruleNameMap;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int ruleNameIndex;
        /// <summary>
        /// Rule-name table read by GetRuleName and GetRuleNameCount, filled by CommitRuleNames or
        /// AddRuleNames.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string[] ruleNames;
    }
}
