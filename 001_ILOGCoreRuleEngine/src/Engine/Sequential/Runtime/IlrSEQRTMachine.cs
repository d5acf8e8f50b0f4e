/*
 * Interprets a program of integer instructions against a set of typed operand stacks and a fixed
 * array of bound objects (the tuple). Run reads opcodes and their operands one int at a time
 * through the program counter, and dispatches each opcode in one large switch. Branches read from
 * the tuple, the driver's tests or jump tables indexed by the value on top of a typed stack.
 * Iteration opcodes bind successive elements of collections into tuple slots, with their loop
 * state kept on the object and int stacks. Type lookups and instance collections are cached per
 * type name id, and rule actions can be deferred to an agenda. The driver and program must be set
 * before Run is called. Run's finally block runs the deferred actions, drops the instance cache
 * and nulls the tuple slots the run bound, so one machine can be reused for later runs.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Util.Logging;
using ILOG.CoreRuleEngine.Factory;
using ILOG.Rules;
using System;
using System.Collections;
using System.ComponentModel;



//--------------------------------------------------------------
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime {

    /// <summary>
    /// All execution state lives in instance fields, so Run, the public stack getters and the
    /// helper methods all read and change the same PC, stacks, tuple and caches; Clear resets most
    /// of that state for reuse.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTMachine : IlrSEQRTCode {
        /// <summary>
        /// Fixed capacity of both the tuple and the per-slot single-mode lists. Every slot index
        /// taken from the program must be below 32, or the array access throws
        /// IndexOutOfRangeException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private const int TUPLE_SIZE = 32;
        /// <summary>
        /// Index of the next int to read from the program. NextProgramInt reads at this index and
        /// then advances it, and the jump, branch, invoke and return opcodes overwrite it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int PC;
        /// <summary>
        /// Object operand stack. Besides values pushed from the driver, it holds instance
        /// collections, arrays and iterators used by the loop opcodes, and the tuple values saved
        /// by PushTupleMapping.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTObjectStack objectStack;
        /// <summary>
        /// Serves as both the int operand stack and the return-address stack for
        /// CST_INVOKE/CST_RETURN, and also holds the element counters of array and list loops. A
        /// subroutine must therefore leave it balanced before it returns.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTIntStack intStack;
        /// <summary>
        /// Like the other typed stacks below, this one is filled by its CST_DRIVER_PUSH_* opcode
        /// and read, without popping, by its jump-table opcodes. Only the matching CST_POP_* opcode
        /// removes the value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTLongStack longStack;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTFloatStack floatStack;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTDoubleStack doubleStack;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTUIntStack uintStack;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTULongStack ulongStack;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTDecimalStack decimalStack;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTDateStack dateStack;
        /// <summary>
        /// Stack of bit sets, one per active search; the search opcodes always work on the set on
        /// top.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTObjectStack searchStack;
        /// <summary>
        /// Blocks of local slots pushed as nulls by CST_BRANCH_PUSH_LOCAL. They are addressed
        /// through Top(index), so an index is taken relative to the current top of this stack.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTObjectStack localObjectStack;
        /// <summary>
        /// Blocks of memory slots, pushed as nulls like the locals. CST_STORE_MEMORY gives a slot
        /// its ArrayList on first use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTObjectStack memoryStack;
        /// <summary>
        /// Instance collections cached by type name id. The array is null until first use and grows
        /// to exactly id + 1. It is dropped at the end of each Run and by Clear, so the instances
        /// are fetched again on every run.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ICollection[] typeInstances;
        /// <summary>
        /// Resolved classes cached by type name id. Unlike typeInstances, this cache survives Clear
        /// and Run, and it is dropped only when SetProgram receives a different program object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrReflectClass[] types;
        /// <summary>
        /// Slots holding the objects bound for the current match. Loop, load and driver-binding
        /// opcodes write them, and branch and store opcodes read them by slot number.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private System.Object[] tuple;
        /// <summary>
        /// Holds rule instances whose actions are deferred until ExecuteDelayedActions runs, which
        /// Run does in its finally block.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTAgenda agenda;
        /// <summary>
        /// When true, CST_INSTANCES pushes a one-element list holding the object already bound in
        /// the tuple, instead of all instances of a type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Boolean singleMode;
        /// <summary>
        /// One reusable one-element list per tuple slot for single mode. Each list is created
        /// lazily by GetTupleObjectList and dropped by Clear.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList[] singleLists;
        /// <summary>
        /// Source of test results, pushed values, actions and the base context. Every method that
        /// calls it throws NullReferenceException while it is null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTDriver driver;
        /// <summary>
        /// Supplies the instruction stream through GetInt and the data tables (type names, jump
        /// tables, tuple mappings) that the opcodes index into.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTProgram program;
        /// <summary>
        /// Only stored by the constructor and SetProgram and returned by GetProgramRuleCount;
        /// nothing in this class uses it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int ruleCount;

        /// <summary>
        /// Leaves the driver and program null and the rule count at 0. SetDriver or SetProgram must
        /// supply them before Run or any driver-backed query is called.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrSEQRTMachine() : this((IlrSEQRTDriver) null) {
        }

        /// <summary>
        /// Starts with no program and a rule count of 0; SetProgram supplies both later.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTMachine(IlrSEQRTDriver driver_0) : this(driver_0, (IlrSEQRTProgram) null, 0) {
        }

        /// <summary>
        /// Creates fresh, empty stacks and a 32-slot tuple, and hands the agenda a reference to
        /// this machine. Both type caches start null and are filled lazily.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTMachine(IlrSEQRTDriver driver_0, IlrSEQRTProgram program_1, int ruleCount_2) {
            PC = 0;
            objectStack = new IlrSEQRTObjectStack();
            intStack = new IlrSEQRTIntStack();
            longStack = new IlrSEQRTLongStack();
            floatStack = new IlrSEQRTFloatStack();
            doubleStack = new IlrSEQRTDoubleStack();
            uintStack = new IlrSEQRTUIntStack();
            ulongStack = new IlrSEQRTULongStack();
            decimalStack = new IlrSEQRTDecimalStack();
            dateStack = new IlrSEQRTDateStack();
            searchStack = new IlrSEQRTObjectStack();
            localObjectStack = new IlrSEQRTObjectStack();
            memoryStack = new IlrSEQRTObjectStack();
            typeInstances = null;
            types = null;
            tuple = new System.Object[TUPLE_SIZE];
            // The agenda is given this machine at construction.
            agenda = new IlrSEQRTAgenda(this);
            singleMode = false;
            singleLists = new ArrayList[TUPLE_SIZE];
            driver = driver_0;
            program = program_1;
            ruleCount = ruleCount_2;
        }

        /// <summary>
        /// Resets the PC, every stack, the agenda, single mode, the instance cache, the whole tuple
        /// and the single-mode lists. The driver, the program, the rule count and the resolved-type
        /// cache are kept, so a cleared machine can run the same program again without resolving
        /// its types a second time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Clear()
        {
            PC = 0;
            objectStack.Clear();
            intStack.Clear();
            longStack.Clear();
            floatStack.Clear();
            doubleStack.Clear();
            uintStack.Clear();
            ulongStack.Clear();
            decimalStack.Clear();
            dateStack.Clear();
            searchStack.Clear();
            localObjectStack.Clear();
            memoryStack.Clear();
            agenda.Clear();
            SetSingleMode(false);
            // Only the instance cache is dropped; the types array stays valid as long as the
            // program does not change.
            ClearTypeInstances();
            ClearTuple();
            // Dropping the lists means the next single-mode CST_INSTANCES allocates a fresh list
            // for each slot.
            ClearTupleObjectLists();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsSingleMode() {
            return singleMode;
        }

        /// <summary>
        /// The mode should not change between a CST_INSTANCES and its matching CST_POP_INSTANCES.
        /// The pop casts the top to ArrayList only when the mode is on, while the non-single push
        /// may have left a collection of another type there.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetSingleMode(bool on) {
            singleMode = on;
        }

        /// <summary>
        /// Defined as the negation of the driver's flag, so exactly one of IsMatchingRule and
        /// IsMatchingAll is true for a given driver.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsMatchingRule() {
            return (!(IsMatchingAll()));
        }

        /// <summary>
        /// This and the two getters below forward to the driver without caching, so each call
        /// reflects the driver's current state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsMatchingAll() {
            return driver.IsMatchingAll();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetFiringLimit() {
            return driver.GetFiringLimit();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetFiringCount() {
            return driver.GetFiringCount();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetPC() {
            return PC;
        }

        /// <summary>
        /// Run(int) uses this to choose the entry point. Setting the PC between runs changes where
        /// the next parameterless Run starts.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetPC(int PC_0) {
            PC = PC_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTDriver GetDriver() {
            return driver;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetDriver(IlrSEQRTDriver driver_0) {
            driver = driver_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTProgram GetProgram() {
            return program;
        }

        /// <summary>
        /// The comparison is by reference. Passing the same program object keeps the resolved
        /// types, while a different object drops them; the instance cache is not touched here in
        /// either case.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetProgram(IlrSEQRTProgram program_0, int ruleCount_1) {
            if ((object) program_0 != (object) program) {
                //
                // Clear the cached types for the previous ruleset.
                //
                program = program_0;
                // Cached entries are indexed by ids into the old program's typeNames, so keeping
                // them would map the new program's ids to the wrong classes.
                types = null;
            }
            // The rule count is updated even when the program object is unchanged.
            ruleCount = ruleCount_1;
        }

        /// <summary>
        /// The driver is set before the program, so both are in place together once the call
        /// returns.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetProgram(IlrSEQRTDriver driver_0, IlrSEQRTProgram program_1, 
                                                    int ruleCount_2) {
            SetDriver(driver_0);
            SetProgram(program_1, ruleCount_2);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetProgramRuleCount() {
            return ruleCount;
        }

        /// <summary>
        /// This getter and the ones below return the live stacks, so anything a caller pushes or
        /// pops is seen by the next instruction Run executes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTObjectStack GetObjectStack() {
            return objectStack;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTIntStack GetIntStack() {
            return intStack;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTLongStack GetLongStack() {
            return longStack;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTFloatStack GetFloatStack() {
            return floatStack;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTDoubleStack GetDoubleStack() {
            return doubleStack;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTUIntStack GetUIntStack() {
            return uintStack;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTULongStack GetULongStack() {
            return ulongStack;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTDecimalStack GetDecimalStack() {
            return decimalStack;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTDateStack GetDateStack() {
            return dateStack;
        }

        /// <summary>
        /// Resolves the name through the ruleset's reflect object, taken from the driver's base
        /// context, on every call; GetCachedType adds the caching.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetTypeByName(IlrSEQRTTypeName typeName) {
            RuleEngineBase @base = driver.GetBaseContext();
            RuleSetBase rs = @base.GetRuleset();
            IlrReflect reflect = rs.GetReflect();
            IlrReflectClass res = typeName.GetType(reflect);
            return res;
        }

        /// <summary>
        /// The id indexes program.data.typeNames directly, so an id outside that array throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetTypeByNameID(int type_name_id) {
            IlrSEQRTTypeName typeName = program.data.typeNames[type_name_id];
            IlrReflectClass res = GetTypeByName(typeName);
            return res;
        }

        /// <summary>
        /// Each call asks the base context for a fresh list of instances; GetCachedTypeInstances is
        /// the caching variant.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ICollection GetTypeInstances(IlrReflectClass type) {
            RuleEngineBase @base = driver.GetBaseContext();
            ArrayList res = @base.GetInstancesOfClass(type);
            return res;
        }

        /// <summary>
        /// The class comes from the types cache, but the instances are queried again on every call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ICollection GetTypeInstances(int type_name_id) {
            IlrReflectClass type = GetCachedType(type_name_id);
            return GetTypeInstances(type);
        }

        /// <summary>
        /// Lazily fills the per-id instance cache. For example, with no cache and id 3, it queries,
        /// allocates a 4-entry array and stores the result at index 3. A later call with id 6
        /// copies those 4 entries into a new 7-entry array before querying. A null result is stored
        /// as null, so that id is queried again on the next call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ICollection GetCachedTypeInstances(int type_name_id) {
            ICollection res;
            if (typeInstances == null) {
                res = GetTypeInstances(type_name_id);
                typeInstances = new ICollection[type_name_id + 1];
                typeInstances[type_name_id] = res;
                return res;
            }
            int m = typeInstances.Length;
            // The array grows only to exactly id + 1, so ids met in increasing order reallocate it
            // each time.
            if (type_name_id >= m) {
                ICollection[] newTypeInstances = new ICollection[type_name_id + 1];
                Array.Copy(typeInstances, 0, newTypeInstances, 0, m);
                typeInstances = newTypeInstances;
            }
            res = typeInstances[type_name_id];
            if (res == null) {
                res = GetTypeInstances(type_name_id);
                typeInstances[type_name_id] = res;
            }
            return res;
        }

        /// <summary>
        /// Uses the same lazy grow-and-fill scheme as GetCachedTypeInstances, but over resolved
        /// classes. Because this cache outlives Clear and Run, each id is resolved at most once per
        /// program unless resolution returns null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetCachedType(int type_name_id) {
            IlrReflectClass res;
            if (types == null) {
                res = GetTypeByNameID(type_name_id);
                types = new IlrReflectClass[type_name_id + 1];
                types[type_name_id] = res;
                return res;
            }
            int m = types.Length;
            if (type_name_id >= m) {
                IlrReflectClass[] newTypes = new IlrReflectClass[type_name_id + 1];
                Array.Copy(types, 0, newTypes, 0, m);
                types = newTypes;
            }
            res = types[type_name_id];
            if (res == null) {
                res = GetTypeByNameID(type_name_id);
                types[type_name_id] = res;
            }
            return res;
        }

        /// <summary>
        /// Walks every type name id of the program, which resolves and caches all of their classes.
        /// It merges the collection into the cached instances of each id whose class answers
        /// IsAssignableFrom(type) as true. The cast to IlrType is what gives access to that test.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddCachedTypeInstances(IlrReflectClass type, ICollection collection) {
            int typeCount = program.data.typeNames.Length;
            for (int i = 0; i < typeCount; i++) {
                IlrReflectClass testType = GetCachedType(i);
                //
                // Compute if "testType" is the same as or a subclass of "type."
                //
                if (((ILOG.CoreRuleEngine.Bom.IlrType) testType).IsAssignableFrom(type)) {
                    //
                    // Merge "collection" into cached instances of "testType."
                    //
                    AddCachedTypeInstances(i, collection);
                }
            }
        }

        /// <summary>
        /// Merges into the cached instances of one id. With no cache, or an empty slot, the given
        /// collection object itself is stored, and no base-context query is made. A later
        /// GetCachedTypeInstances for that id then returns just this collection rather than all
        /// instances of the type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddCachedTypeInstances(int type_name_id, ICollection collection) {
            if (typeInstances == null) {
                typeInstances = new ICollection[type_name_id + 1];
                typeInstances[type_name_id] = (ICollection) collection;
                return;
            }
            // The array grows to id + 1 here, just as in the getters, so that the slot read below
            // exists.
            int m = typeInstances.Length;
            if (type_name_id >= m) {
                ICollection[] newTypeInstances = new ICollection[type_name_id + 1];
                Array.Copy(typeInstances, 0, newTypeInstances, 0, m);
                typeInstances = newTypeInstances;
            }
            ICollection oldCollection = typeInstances[type_name_id];
            if (oldCollection == null) {
                typeInstances[type_name_id] = collection;
                return;
            }
            // Both collections are unioned into a new HashedSet that replaces the slot, so
            // duplicates collapse: old {a, b} plus new {b, c} gives {a, b, c}. Neither original
            // collection is modified, and element order is not kept.
            HashedSet mergedCollection = new HashedSet();
            Collections.AddAll(collection, mergedCollection);
            Collections.AddAll(oldCollection, mergedCollection);
            typeInstances[type_name_id] = mergedCollection;
        }

        /// <summary>
        /// The next GetCachedTypeInstances for any id queries the base context again, and any
        /// merges made with AddCachedTypeInstances are lost.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ClearTypeInstances() {
            typeInstances = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetTupleObject(int index) {
            return tuple[index];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetTupleObject(int index, object obj0) {
            tuple[index] = obj0;
        }

        /// <summary>
        /// Copies the objects into the leading slots; slots past objects.Length keep their current
        /// values. A null array leaves the tuple as it is, and more than 32 objects makes
        /// Array.Copy throw.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetTupleObjects(object[] objects) {
            if (objects != null) {
                Array.Copy(objects, 0, tuple, 0, objects.Length);
            }
        }

        /// <summary>
        /// Returns a new array holding the first arity slots, so later tuple changes do not show in
        /// it; an arity over 32 throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object[] GetTupleObjects(int arity) {
            object[] objects = new object[arity];
            Array.Copy(tuple, 0, objects, 0, arity);
            return objects;
        }

        /// <summary>
        /// Nulls all 32 slots; the private overload below limits this to a prefix, which is what
        /// Run and ExecuteDelayedAction use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ClearTuple() {
            ClearTuple(tuple.Length);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ClearTuple(int length) {
            IlrSEQRTCSharpUtil.Fill(tuple, 0, length, null);
        }

        /// <summary>
        /// Switches the tuple to a new binding for a nested part of the program. The first count
        /// slots are saved on the object stack, then each slot i is rebuilt from the object-stack
        /// entry the mapping names, or set to null for -1. The entries are read from the stack, not
        /// the tuple, so overwriting early slots does not disturb later lookups. The offsets are
        /// taken against the stack after the saved values were pushed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PushTupleMapping(int[] mapping) {
            int count = mapping.Length;
            SaveTuple(count);
            for (int i = 0; i < count; i++) {
                int indirection = mapping[i];
                if (indirection == -1) {
                    SetTupleObject(i, null);
                }
                else {
                    object obj = objectStack.Top(indirection);
                    SetTupleObject(i, obj);
                }
            }
        }

        /// <summary>
        /// Pushes from the highest slot down, so slot 0 ends on top. For count 3 the pushes are t2,
        /// t1, t0, and PopTupleMapping's pops then return t0, t1, t2 to slots 0, 1, 2.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SaveTuple(int count) {
            for (int i = count - 1; i >= 0; i--) {
                object value_Renamed = GetTupleObject(i);
                objectStack.Push(value_Renamed);
            }
        }

        /// <summary>
        /// Must be given the same count as the mapping length used by PushTupleMapping, or the
        /// wrong stack entries are restored into the tuple. Slots at or beyond count are left as
        /// they are.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PopTupleMapping(int count) {
            for (int i = 0; i < count; i++) {
                object obj = objectStack.Top();
                SetTupleObject(i, obj);
                objectStack.Pop();
            }
        }

        /// <summary>
        /// Creates the slot's list once, holding a single null, so that CST_INSTANCES can assign
        /// list[0] without adding an element. The same list object is then reused for that slot
        /// until Clear.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList GetTupleObjectList(int index) {
            ArrayList list = singleLists[index];
            if (list == null) {
                list = new ArrayList();
                Collections.Add(list, null);
                singleLists[index] = list;
            }
            return list;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ClearTupleObjectLists() {
            IlrSEQRTCSharpUtil.Fill(singleLists, 0, singleLists.Length, null);
        }

        /// <summary>
        /// Each search gets its own bit set of the given size, so nested searches do not share
        /// marks.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void PushSearchBits(int size) {
            IlrSEQRTBitSet bitSet = new IlrSEQRTBitSet(size);
            searchStack.Push(bitSet);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void PopSearchBits() {
            searchStack.Pop();
        }

        /// <summary>
        /// Marks the index in the innermost search and returns the set's IsFull result. The search
        /// opcodes use that result to leave a loop early.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool SetSearchBit(int index) {
            IlrSEQRTBitSet bitSet = (IlrSEQRTBitSet) searchStack.Top();
            bitSet.Set(index, true);
            return bitSet.IsFull();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool GetSearchBit(int index) {
            IlrSEQRTBitSet bitSet = (IlrSEQRTBitSet) searchStack.Top();
            return bitSet.Get(index);
        }

        /// <summary>
        /// Pushes a block of count null slots. A local must be stored before CST_STORE_LOCAL reads
        /// it as a collection.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PushLocalObjects(int count) {
            localObjectStack.Push(count, null);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetLocalObject(int index) {
            return localObjectStack.Top(index);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetLocalObject(int index, object obj0) {
            localObjectStack.Top(index, obj0);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PopLocalObjects(int count) {
            localObjectStack.Pop(count);
        }

        /// <summary>
        /// Pushes a block of count null slots. CST_STORE_MEMORY creates a slot's list on first
        /// store, while CST_MEMORY expects the slot to hold one already.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PushMemories(int count) {
            memoryStack.Push(count, null);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetMemory(int index) {
            return memoryStack.Top(index);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetMemory(int index, object memory) {
            memoryStack.Top(index, memory);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PopMemories(int count) {
            memoryStack.Pop(count);
        }

        /// <summary>
        /// Saves a rule instance in the agenda.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="action_id">The action id.</param>
        /// <param name="rule_index">The index of the rule in the ruleset.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddDelayedAction(RuleInstance instance, int rule_index, int action_id) {
            // Only queues the instance; nothing runs until ExecuteDelayedActions, which Run calls
            // when it finishes.
            this.agenda.Add(instance, rule_index, action_id);
        }

        /// <summary>
        /// Executes the rules saved in the agenda, and empties the agenda.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ExecuteDelayedActions() {
            // Run calls this from its finally block, so queued instances run even when the loop
            // ends with an exception.
            agenda.Execute();
        }
        
        /// <summary>
        /// Loads the instance's objects into the leading tuple slots and runs the action with
        /// mayChange false, passing the instance. Whatever happens, it nulls exactly that many
        /// slots afterwards. For example, an instance with 3 objects sets slots 0-2, runs, and
        /// nulls slots 0-2, leaving slots 3 and up unchanged. The tuple's previous contents in
        /// those slots are not saved.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ExecuteDelayedAction(RuleInstance instance, int action_id) {
            object[] objects = instance.InternalGetObjects();
            int length = objects.Length;
            try {
                SetTupleObjects(objects);
                driver.RunAction(action_id, false, instance);
            }
            finally {
                ClearTuple(length);
            }
        }

        /// <summary>
        /// Operands follow their opcode in the stream, so each case reads them in order. For
        /// example, with [2, 40] at PC 10, the opcode is read and PC becomes 11, then the operand
        /// 40 is read and PC becomes 12, and CST_JUMP then sets PC to 40.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int NextProgramInt() {
            int res = program.GetInt(PC);
            PC++;
            return res;
        }

        /// <summary>
        /// Sets the entry point, then interprets from there.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Run(int PC_0) {
            SetPC(PC_0);
            Run();
        }

        /// <summary>
        /// Executes the program by interpreting its array of instructions.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Run()
        {
            // Tracks the highest tuple slot that a loop-start opcode or CST_LOAD_LOCAL bound
            // during this run, so the finally block nulls only that prefix. If slots 0 and 4 were
            // bound, slots 0 through 4 are cleared.
            int maximumTupleNonNullIndex = -1;
            // Only CST_END sets this flag; any other way out of the loop is an exception.
            bool finished = false;
            // The finally block below must run on every exit, so that deferred actions fire and
            // per-run state is released before the machine is reused.
            try {
                while (!finished) {

                    //
                    // Fetch instruction code.
                    //
                    int nextInstruction = NextProgramInt();

                    // Every case reads exactly its own operands. A mismatch between these reads
                    // and the stream would make every later opcode be misread from an operand.
                    switch (nextInstruction) {

                        // CST_BREAK.
                        case 1: {
                                // Leaves only the switch, not the loop, so this opcode changes
                                // nothing and execution continues at the next instruction.
                                break;
                            }

                        // CST_JUMP.
                        case 2: {
                                // The operand is an absolute index into the program, not an
                                // offset.
                                int address = NextProgramInt();
                                PC = address;
                                break;
                            }

                        // CST_INVOKE.
                        case 3: {
                                // The pushed return address is the PC after the operand has been
                                // read. For example, an invoke at 20 with operand 50 pushes 22 and
                                // continues at 50, and the matching CST_RETURN resumes at 22.
                                int address = NextProgramInt();
                                intStack.Push(PC);
                                PC = address;
                                break;
                            }

                        // CST_RETURN.
                        case 4: {
                                // Takes the address from the top of the int stack, which is only
                                // correct if the subroutine left that stack as it found it.
                                PC = intStack.Top();
                                intStack.Pop();
                                break;
                            }

                        //
                        // Base instructions.
                        //

                        // CST_BRANCH_NULL. 
                        case 5: {
                                // Tests a tuple slot directly; no stack is touched, and execution
                                // falls through when the slot is non-null.
                                int objectSlot = NextProgramInt();
                                int address = NextProgramInt();
                                object obj = GetTupleObject(objectSlot);
                                if (obj == null) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_BRANCH_NOT_NULL.
                        case 6: {
                                int objectSlot = NextProgramInt();
                                int address = NextProgramInt();
                                object obj = GetTupleObject(objectSlot);
                                if (obj != null) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_BRANCH_TYPE_TEST_TRUE.
                        case 7: {
                                // The driver evaluates the type test named by the id; only the
                                // branch decision is made here.
                                int typeTestID = NextProgramInt();
                                int address = NextProgramInt();
                                bool value_Renamed = driver.GetTypeTestValue(typeTestID);
                                if (value_Renamed) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_BRANCH_TYPE_TEST_FALSE.
                        case 8: {
                                int typeTestID = NextProgramInt();
                                int address = NextProgramInt();
                                bool value_Renamed = driver.GetTypeTestValue(typeTestID);
                                if (!value_Renamed) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_BRANCH_TEST_TRUE.
                        case 9: {
                                // Same as the type-test branches, but using the driver's general
                                // test results.
                                int testID = NextProgramInt();
                                int address = NextProgramInt();
                                bool value_Renamed = driver.GetTestValue(testID);
                                if (value_Renamed) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_BRANCH_TEST_FALSE.
                        case 10: {
                                int testID = NextProgramInt();
                                int address = NextProgramInt();
                                bool value_Renamed = driver.GetTestValue(testID);
                                if (!value_Renamed) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_INT.
                        case 11: {
                                // Looks up the int on top of the stack without popping it, so the
                                // value stays for a later CST_POP_INT. A table answer of -1 means
                                // no entry, and execution continues after the operand. For
                                // example, with 7 on top and a table mapping 7 to 120, the next
                                // instruction is at 120.
                                int value0 = intStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTIntJumpTable jt0 = program.data.intJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_LONG.
                        case 12: {
                                // The cases from here to CST_JUMP_TABLE_DATE repeat the int
                                // dispatch, each reading its own typed stack and its own table
                                // array in program.data.
                                long value0 = longStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTLongJumpTable jt0 = program.data.longJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_FLOAT.
                        case 13: {
                                float value0 = floatStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTFloatJumpTable jt0 = program.data.floatJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_DOUBLE.
                        case 14: {
                                double value0 = doubleStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTDoubleJumpTable jt0 = program.data.doubleJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_UINT.
                        case 15: {
                                uint value0 = uintStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTUIntJumpTable jt0 = program.data.uintJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_ULONG.
                        case 16: {
                                ulong value0 = ulongStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTULongJumpTable jt0 = program.data.ulongJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_DECIMAL.
                        case 17: {
                                decimal value0 = decimalStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTDecimalJumpTable jt0 = program.data.decimalJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_DATE.
                        case 18: {
                                DateTime value0 = dateStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTDateJumpTable jt0 = program.data.dateJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_INT_BINARY.
                        case 19: {
                                // The binary family repeats the same dispatch, but with tables
                                // from the *BinaryJumpTables arrays; how a table finds the address
                                // is up to that table class.
                                int value0 = intStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTIntBinaryJumpTable jt0 = program.data.intBinaryJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_LONG_BINARY.
                        case 20: {
                                long value0 = longStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTLongBinaryJumpTable jt0 = program.data.longBinaryJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_FLOAT_BINARY.
                        case 21: {
                                float value0 = floatStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTFloatBinaryJumpTable jt0 = program.data.floatBinaryJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_DOUBLE_BINARY.
                        case 22: {
                                double value0 = doubleStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTDoubleBinaryJumpTable jt0 = program.data.doubleBinaryJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_UINT_BINARY.
                        case 23: {
                                uint value0 = uintStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTUIntBinaryJumpTable jt0 = program.data.uintBinaryJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_ULONG_BINARY.
                        case 24: {
                                ulong value0 = ulongStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTULongBinaryJumpTable jt0 = program.data.ulongBinaryJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_DECIMAL_BINARY.
                        case 25: {
                                decimal value0 = decimalStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTDecimalBinaryJumpTable jt0 = program.data.decimalBinaryJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_DATE_BINARY.
                        case 26: {
                                DateTime value0 = dateStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTDateBinaryJumpTable jt0 = program.data.dateBinaryJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_INT_MINMAX_BINARY.
                        case 27: {
                                // The min-max binary family again differs from the int case only
                                // in the table array it indexes.
                                int value0 = intStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTIntMinMaxBinaryJumpTable jt0 = program.data.intMinMaxBinaryJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_LONG_MINMAX_BINARY.
                        case 28: {
                                long value0 = longStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTLongMinMaxBinaryJumpTable jt0 = program.data.longMinMaxBinaryJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_FLOAT_MINMAX_BINARY.
                        case 29: {
                                float value0 = floatStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTFloatMinMaxBinaryJumpTable jt0 = program.data.floatMinMaxBinaryJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_DOUBLE_MINMAX_BINARY.
                        case 30: {
                                double value0 = doubleStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTDoubleMinMaxBinaryJumpTable jt0 = program.data.doubleMinMaxBinaryJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_UINT_MINMAX_BINARY.
                        case 31: {
                                uint value0 = uintStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTUIntMinMaxBinaryJumpTable jt0 = program.data.uintMinMaxBinaryJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_ULONG_MINMAX_BINARY.
                        case 32: {
                                ulong value0 = ulongStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTULongMinMaxBinaryJumpTable jt0 = program.data.ulongMinMaxBinaryJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_DECIMAL_MINMAX_BINARY.
                        case 33: {
                                decimal value0 = decimalStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTDecimalMinMaxBinaryJumpTable jt0 = program.data.decimalMinMaxBinaryJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_DATE_MINMAX_BINARY.
                        case 34: {
                                DateTime value0 = dateStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTDateMinMaxBinaryJumpTable jt0 = program.data.dateMinMaxBinaryJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_INT_ENUM_BINARY.
                        case 35: {
                                // The enum binary family follows the same pattern, with its tables
                                // in the *EnumBinaryJumpTables arrays.
                                int value0 = intStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTIntEnumBinaryJumpTable jt0 = program.data.intEnumBinaryJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_LONG_ENUM_BINARY.
                        case 36: {
                                long value0 = longStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTLongEnumBinaryJumpTable jt0 = program.data.longEnumBinaryJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_FLOAT_ENUM_BINARY.
                        case 37: {
                                float value0 = floatStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTFloatEnumBinaryJumpTable jt0 = program.data.floatEnumBinaryJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_DOUBLE_ENUM_BINARY.
                        case 38: {
                                double value0 = doubleStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTDoubleEnumBinaryJumpTable jt0 = program.data.doubleEnumBinaryJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_UINT_ENUM_BINARY.
                        case 39: {
                                uint value0 = uintStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTUIntEnumBinaryJumpTable jt0 = program.data.uintEnumBinaryJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_ULONG_ENUM_BINARY.
                        case 40: {
                                ulong value0 = ulongStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTULongEnumBinaryJumpTable jt0 = program.data.ulongEnumBinaryJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_DECIMAL_ENUM_BINARY.
                        case 41: {
                                decimal value0 = decimalStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTDecimalEnumBinaryJumpTable jt0 = program.data.decimalEnumBinaryJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_DATE_ENUM_BINARY.
                        case 42: {
                                DateTime value0 = dateStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTDateEnumBinaryJumpTable jt0 = program.data.dateEnumBinaryJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_OBJECT.
                        case 43: {
                                // Unlike the other tables, this lookup is handed the driver along
                                // with the object on top of the stack.
                                object value0 = objectStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTObjectHashJumpTable jt0 = program.data.objectHashJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0, driver);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_JUMP_TABLE_CONSTANT_OBJECT.
                        case 44: {
                                // Same object dispatch, but the constant-object tables are
                                // consulted without the driver.
                                object value0 = objectStack.Top();
                                int jumpTable0 = NextProgramInt();
                                IlrSEQRTConstantObjectHashJumpTable jt0 = program.data.constantObjectHashJumpTables[jumpTable0];
                                int address = jt0.GetAddress(value0);
                                if (address != -1) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_DRIVER_TEST_BINDING.
                        case 45: {
                                // Writes the driver's object value for the test id straight into a
                                // tuple slot, with no stack involved.
                                int test = NextProgramInt();
                                int binding = NextProgramInt();
                                object value_Renamed = driver.GetObjectValue(test);
                                SetTupleObject(binding, value_Renamed);
                                break;
                            }

                        // CST_DRIVER_PUSH_INT.
                        case 46: {
                                // Pushes the driver's int value for the index onto the int stack;
                                // the following push opcodes do the same for their own types.
                                int index = NextProgramInt();
                                int value_Renamed = driver.GetIntValue(index);
                                intStack.Push(value_Renamed);
                                break;
                            }

                        // CST_DRIVER_PUSH_LONG.
                        case 47: {
                                int index = NextProgramInt();
                                long value_Renamed = driver.GetLongValue(index);
                                longStack.Push(value_Renamed);
                                break;
                            }

                        //CST_DRIVER_PUSH_FLOAT
                        case 48: {
                                int index = NextProgramInt();
                                float value_Renamed = driver.GetFloatValue(index);
                                floatStack.Push(value_Renamed);
                                break;
                            }
                         
                            // CST_DRIVER_PUSH_DOUBLE.
                        case 49: {
                                int index = NextProgramInt();
                                double value_Renamed = driver.GetDoubleValue(index);
                                doubleStack.Push(value_Renamed);
                                break;
                            }

                        // CST_DRIVER_PUSH_UINT.
                        case 50: {
                                int index = NextProgramInt();
                                uint value_Renamed = driver.GetUIntValue(index);
                                uintStack.Push(value_Renamed);
                                break;
                            }

                        // CST_DRIVER_PUSH_ULONG.
                        case 51: {
                                int index = NextProgramInt();
                                ulong value_Renamed = driver.GetULongValue(index);
                                ulongStack.Push(value_Renamed);
                                break;
                            }

                        // CST_DRIVER_PUSH_DECIMAL.
                        case 52: {
                                int index = NextProgramInt();
                                decimal value_Renamed = driver.GetDecimalValue(index);
                                decimalStack.Push(value_Renamed);
                                break;
                            }

                        // CST_DRIVER_PUSH_DATE.
                        case 53: {
                                int index = NextProgramInt();
                                DateTime value_Renamed = driver.GetDateValue(index);
                                dateStack.Push(value_Renamed);
                                break;
                            }

                        // CST_DRIVER_PUSH_OBJECT.
                        case 54: {
                                int index = NextProgramInt();
                                object value_Renamed = driver.GetObjectValue(index);
                                objectStack.Push(value_Renamed);
                                break;
                            }

                        // CST_INSTANCES.
                        case 55: {
                                // In single mode, the object already bound in the binder slot is
                                // wrapped in that slot's reused one-element list and pushed, and
                                // the type id is ignored. Otherwise, all cached instances of the
                                // type are pushed and the binder slot is ignored. Either way the
                                // pushed value is what the following loop opcodes iterate.
                                int binderSlotIndex = NextProgramInt();
                                int typeNameIndex = NextProgramInt();
                                if (singleMode) {
                                    // bug 55217: push the object as a list cached in tuple.
                                    object obj = GetTupleObject(binderSlotIndex);
                                    ArrayList list = GetTupleObjectList(binderSlotIndex);
                                    list[0] = obj;
                                    objectStack.Push(list);
                                }
                                else {
                                    ICollection instances = GetCachedTypeInstances(typeNameIndex);
                                    objectStack.Push(instances);
                                }
                                break;
                            }

                        // CST_MEMORY.
                        case 56: {
                                // Pushes the memory slot's list for the loop opcodes to iterate;
                                // that list is the one CST_STORE_MEMORY builds.
                                int memoryIndex = NextProgramInt();
                                // Cannot be null.
                                ArrayList list = (ArrayList) GetMemory(memoryIndex);
                                objectStack.Push(list);
                                break;
                            }

                        // CST_POP_INT.
                        case 57: {
                                // The pop opcodes from here on only discard the top of their
                                // stack, pairing with the matching push and jump-table opcodes.
                                intStack.Pop();
                                break;
                            }

                        // CST_POP_LONG.
                        case 58: {
                                longStack.Pop();
                                break;
                            }

                        //CST_POP_FLOAT
                        case 59: {
                                floatStack.Pop();
                                break;
                            }

                        //CST_POP_DOUBLE
                        case 60: {
                                doubleStack.Pop();
                                break;
                            }

                        // CST_POP_UINT.
                        case 61: {
                                uintStack.Pop();
                                break;
                            }

                        // CST_POP_ULONG.
                        case 62: {
                                ulongStack.Pop();
                                break;
                            }

                        // CST_POP_DECIMAL.
                        case 63: {
                                decimalStack.Pop();
                                break;
                            }

                        // CST_POP_DATE.
                        case 64: {
                                dateStack.Pop();
                                break;
                            }

                        // CST_POP_OBJECT.
                        case 65: {
                                objectStack.Pop();
                                break;
                            }

                        // CST_POP_INSTANCES.
                        case 66: {
                                // The list stays in singleLists for reuse by the next
                                // CST_INSTANCES on that slot. Nulling element 0 stops it from
                                // holding on to the object after the pop.
                                if (singleMode) {
                                    // bug 55217: clear the cached value.
                                    ArrayList list = (ArrayList) objectStack.Top();
                                    list[0] = null;
                                }
                                objectStack.Pop();
                                break;
                            }

                        // CST_END.
                        case 67: {
                                // Ending the loop here still passes through the finally block.
                                finished = true;
                                break;
                            }

                        //
                        // Reflective driver instructions.
                        //

                        //  CST_DRIVER_ACTION.
                        case 68: {
                                // A nonzero second operand tells the driver the action may change
                                // facts. No rule instance is passed, unlike the deferred path in
                                // ExecuteDelayedAction.
                                int action_id = NextProgramInt();
                                int mayChangeTransformFacts = NextProgramInt();
                                bool mayChange = (mayChangeTransformFacts != 0);
                                driver.RunAction(action_id, mayChange, null);
                                break;
                            }

                        // CST_BRANCH_ITERATOR_TUPLE_ARRAY.
                        case 69: {
                                // Starts a loop over the array on top of the object stack, leaving
                                // the array there. A null or empty array jumps to the exit address
                                // with nothing pushed. Otherwise, element 0 is bound to the slot
                                // and a counter of 0 is pushed on the int stack for
                                // CST_BRANCH_ITERATOR_INT_ARRAY to advance.
                                int index = NextProgramInt();
                                int address = NextProgramInt();
                                object v = objectStack.Top();
                                if (v == null) {
                                    PC = address;
                                }
                                else {
                                    Array array = (Array) v;
                                    int limit = array.Length;
                                    int value_Renamed = 0;
                                    if (value_Renamed == limit) {
                                        PC = address;
                                    }
                                    else {
                                        object obj = array.GetValue(value_Renamed);
                                        intStack.Push(value_Renamed);
                                        SetTupleObject(index, obj);
                                        if (index > maximumTupleNonNullIndex) {
                                            maximumTupleNonNullIndex = index;
                                        }
                                    }
                                }
                                break;
                            }

                        // CST_BRANCH_ITERATOR_TUPLE_LIST.
                        case 70: {
                                // Same as the array start, but for an ArrayList: an empty or null
                                // list exits, otherwise element 0 is bound and counter 0 is
                                // pushed.
                                int index = NextProgramInt();
                                int address = NextProgramInt();
                                object v = objectStack.Top();
                                if (v == null) {
                                    PC = address;
                                }
                                else {
                                    ArrayList list = (ArrayList) v;
                                    int limit = list.Count;
                                    int value_Renamed = 0;
                                    if (value_Renamed == limit) {
                                        PC = address;
                                    }
                                    else {
                                        object obj = list[value_Renamed];
                                        intStack.Push(value_Renamed);
                                        SetTupleObject(index, obj);
                                        if (index > maximumTupleNonNullIndex) {
                                            maximumTupleNonNullIndex = index;
                                        }
                                    }
                                }
                                break;
                            }

                        // CST_BRANCH_ITERATOR_TUPLE_COLLECTION.
                        case 71: {
                                // Wraps the collection's enumerator in an iterator. If the
                                // collection has any element, the first is bound and the iterator
                                // is pushed above the collection, where
                                // CST_BRANCH_ITERATOR_INT_COLLECTION expects it. An empty or null
                                // collection jumps out with nothing pushed.
                                int index = NextProgramInt();
                                int address = NextProgramInt();
                                object v = objectStack.Top();
                                if (v == null) {
                                    PC = address;
                                }
                                else {
                                    ICollection collection = (ICollection) v;
                                    IIterator iterator = new IteratorAdapter(collection.GetEnumerator());
                                    if (!iterator.HasNext())
                                    {
                                        PC = address;
                                    }
                                    else {
                                        object obj = iterator.Next();
                                        objectStack.Push(iterator);
                                        SetTupleObject(index, obj);
                                        if (index > maximumTupleNonNullIndex) {
                                            maximumTupleNonNullIndex = index;
                                        }
                                    }
                                }
                                break;
                            }

                        // CST_BRANCH_ITERATOR_TUPLE_ITERATOR.
                        case 72: {
                                // The top of the object stack is already an iterator, so nothing
                                // is pushed; only the first element is bound, or the exit is taken
                                // if there is none.
                                int index = NextProgramInt();
                                int address = NextProgramInt();
                                object v = objectStack.Top();
                                if (v == null) {
                                    PC = address;
                                }
                                else {
                                    IIterator iterator = (IIterator) v;
                                    if (!iterator.HasNext()) {
                                        PC = address;
                                    }
                                    else {
                                        object obj = iterator.Next();
                                        SetTupleObject(index, obj);
                                        if (index > maximumTupleNonNullIndex) {
                                            maximumTupleNonNullIndex = index;
                                        }
                                    }
                                }
                                break;
                            }

                        // CST_BRANCH_ITERATOR_INT_ARRAY.
                        case 73: {
                                // Advances an array loop started by
                                // CST_BRANCH_ITERATOR_TUPLE_ARRAY. For a 3-element array, counters
                                // 1 and 2 bind their elements and jump back to the body; at 3 the
                                // counter is popped and execution falls through. The array itself
                                // stays on the object stack.
                                int index = NextProgramInt();
                                int address = NextProgramInt();
                                object value0 = objectStack.Top();
                                Array array = (Array) value0;
                                int limit = array.Length;
                                int value_Renamed = intStack.Top();
                                value_Renamed += 1;
                                if (value_Renamed == limit) {
                                    intStack.Pop();
                                }
                                else {
                                    object obj = array.GetValue(value_Renamed);
                                    // The counter is updated in place on the int stack, not pushed
                                    // again.
                                    intStack.Top(value_Renamed);
                                    SetTupleObject(index, obj);
                                    PC = address;
                                }
                                break;
                            }
                            
                        // CST_BRANCH_ITERATOR_INT_LIST.
                        case 74: {
                                // The list counterpart of the array loop step: advances the
                                // counter until it equals the list count, then pops it.
                                int index = NextProgramInt();
                                int address = NextProgramInt();
                                object value0 = objectStack.Top();
                                ArrayList list = (ArrayList) value0;
                                int limit = list.Count;
                                int value_Renamed = intStack.Top();
                                value_Renamed += 1;
                                if (value_Renamed == limit) {
                                    intStack.Pop();
                                }
                                else {
                                    object obj = list[value_Renamed];
                                    intStack.Top(value_Renamed);
                                    SetTupleObject(index, obj);
                                    PC = address;
                                }
                                break;
                            }

                        // CST_BRANCH_ITERATOR_INT_COLLECTION.
                        case 75: {
                                // The top of the object stack must be the iterator pushed by
                                // CST_BRANCH_ITERATOR_TUPLE_COLLECTION. When it is exhausted, only
                                // the iterator is popped, and the collection under it remains.
                                int index = NextProgramInt();
                                int address = NextProgramInt();
                                object value0 = objectStack.Top();
                                IIterator iterator = (IIterator) value0;
                                if (!iterator.HasNext()) {
                                    objectStack.Pop();
                                }
                                else {
                                    object obj = iterator.Next();
                                    SetTupleObject(index, obj);
                                    PC = address;
                                }
                                break;
                            }

                        // CST_BRANCH_ITERATOR_INT_ITERATOR.
                        case 76: {
                                // Binds the next element and jumps back while one exists. On
                                // exhaustion it falls through without popping, leaving the
                                // iterator on the object stack.
                                int index = NextProgramInt();
                                int address = NextProgramInt();
                                object value0 = objectStack.Top();
                                IIterator iterator = (IIterator) value0;
                                if (iterator.HasNext()) {
                                    object obj = iterator.Next();
                                    SetTupleObject(index, obj);
                                    PC = address;
                                }
                                break;
                            }

                        // CST_PUSH_SEARCH.
                        case 77: {
                                // Opens a new search whose bit set has the given number of bits.
                                int size = NextProgramInt();
                                PushSearchBits(size);
                                break;
                            }

                        // CST_POP_SEARCH.
                        case 78: {
                                PopSearchBits();
                                break;
                            }

                        // CST_SEARCH_INT_NOT_NULL.
                        case 79: {
                                // Marks the index in the current search. Once every bit is set, it
                                // removes the top int, such as an array or list loop counter, and
                                // jumps out; otherwise it falls through.
                                int index = NextProgramInt();
                                int address = NextProgramInt();
                                bool value_Renamed = SetSearchBit(index);
                                if (value_Renamed) {
                                    intStack.Pop();
                                    PC = address;
                                }
                                break;
                            }

                        // CST_SEARCH_INT_NOT_NULL_CONTINUE.
                        case 80: {
                                // Performs exactly the same steps as CST_SEARCH_INT_NOT_NULL.
                                int index = NextProgramInt();
                                int address = NextProgramInt();
                                bool value_Renamed = SetSearchBit(index);
                                if (value_Renamed) {
                                    intStack.Pop();
                                    PC = address;
                                }
                                break;
                            }

                        // CST_SEARCH_OBJECT_NOT_NULL.
                        case 81: {
                                // Like the int variant, but on a full search it pops the object
                                // stack instead.
                                int index = NextProgramInt();
                                int address = NextProgramInt();
                                bool value_Renamed = SetSearchBit(index);
                                if (value_Renamed) {
                                    objectStack.Pop();
                                    PC = address;
                                }
                                break;
                            }

                        // CST_SEARCH_OBJECT_NOT_NULL_CONTINUE.
                        case 82: {
                                // On a full search it jumps without popping any stack.
                                int index = NextProgramInt();
                                int address = NextProgramInt();
                                bool value_Renamed = SetSearchBit(index);
                                if (value_Renamed) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_SEARCH_TEST_FALSE.
                        case 83: {
                                // Only reads the current search: it jumps when the bit at the
                                // index is already set.
                                int index = NextProgramInt();
                                int address = NextProgramInt();
                                bool value_Renamed = GetSearchBit(index);
                                if (value_Renamed) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_NOT_SEARCH_TEST_FALSE.
                        case 84: {
                                // The reverse of the previous opcode: it jumps when the bit is not
                                // set.
                                int index = NextProgramInt();
                                int address = NextProgramInt();
                                bool test = GetSearchBit(index);
                                if (!test) {
                                    PC = address;
                                }
                                break;
                            }

                        // CST_BRANCH_PUSH_LOCAL.
                        case 85: {
                                // Opens a block of null local slots, which CST_POP_LOCAL later
                                // removes by the same count.
                                int count = NextProgramInt();
                                PushLocalObjects(count);
                                break;
                            }

                        // CST_POP_LOCAL.
                        case 86: {
                                int count = NextProgramInt();
                                PopLocalObjects(count);
                                break;
                            }

                        // CST_STORE_DRIVER_LOCAL.
                        case 87: {
                                // Stores the driver's object value for the test id into a local
                                // slot, relative to the top block.
                                int index = NextProgramInt();
                                int test = NextProgramInt();
                                object obj = driver.GetObjectValue(test);
                                SetLocalObject(index, obj);
                                break;
                            }

                        // CST_LOAD_LOCAL.
                        case 88: {
                                // Copies a local into a tuple slot and records that slot for the
                                // final cleanup.
                                int index = NextProgramInt();
                                int binding = NextProgramInt();
                                object obj = GetLocalObject(index);
                                SetTupleObject(binding, obj);
                                if (binding > maximumTupleNonNullIndex) {
                                    maximumTupleNonNullIndex = binding;
                                }
                                break;
                            }

                        // CST_STORE_LOCAL.
                        case 89: {
                                // The local must already hold an IlrCollection, since locals start
                                // out null. The tuple object at the given slot is added to it.
                                int index = NextProgramInt();
                                int test = NextProgramInt();
                                object v0 = GetLocalObject(index);
                                object value0 = GetTupleObject(test);
                                IlrCollection collection = (IlrCollection) v0;
                                collection.AddElement(value0);
                                break;
                            }

                        // CST_PUSH_MEMORY.
                        case 90: {
                                // Opens a block of null memory slots, which CST_POP_MEMORY later
                                // removes by the same count.
                                int count = NextProgramInt();
                                PushMemories(count);
                                break;
                            }

                        // CST_POP_MEMORY.
                        case 91: {
                                int count = NextProgramInt();
                                PopMemories(count);
                                break;
                            }

                        // CST_STORE_MEMORY.
                        case 92: {
                                // Appends the tuple object, even a null, to the memory's list,
                                // creating and storing the list on the first store. Two stores of
                                // x then y give [x, y].
                                int memoryID = NextProgramInt();
                                int binding = NextProgramInt();
                                ArrayList list = (ArrayList) GetMemory(memoryID);
                                object obj = GetTupleObject(binding);
                                if (list == null) {
                                    list = new ArrayList();
                                    SetMemory(memoryID, list);
                                }
                                Collections.Add(list, obj);
                                break;
                            }

                        // CST_PUSH_INDIRECTION.
                        case 93: {
                                // Takes the mapping by id from program.data.tupleMappings, then
                                // saves and rebinds the tuple through PushTupleMapping.
                                int mappingID = NextProgramInt();
                                int[] mapping = program.data.tupleMappings[mappingID];
                                PushTupleMapping(mapping);
                                break;
                            }

                        // CST_POP_INDIRECTION.
                        case 94: {
                                // The count operand must match the length of the mapping pushed by
                                // the paired CST_PUSH_INDIRECTION.
                                int count = NextProgramInt();
                                PopTupleMapping(count);
                                break;
                            }

                        //
                        //  Unknown instruction. Need to throw an exception.
                        //
                        default: {
                                // An unrecognised opcode ends the run with an exception, and the
                                // finally block still runs.
                                throw new ILOG.J2CsMapping.RuntimeException("Invalid code: " + nextInstruction);
                            }
                    }
                }
            }
            finally {
                // Deferred actions run first. If one of them throws, the two cleanup steps after
                // it are skipped.
                ExecuteDelayedActions();
                // Dropping the instance cache makes the next run query the base context again
                // rather than reuse this run's collections.
                ClearTypeInstances();
                // Nothing was tracked when no iterator or local load bound any slot; in that
                // case the tuple is left as it is.
                if (maximumTupleNonNullIndex != -1) {
                    ClearTuple(maximumTupleNonNullIndex + 1);
                }
            }
        }
    }
}
