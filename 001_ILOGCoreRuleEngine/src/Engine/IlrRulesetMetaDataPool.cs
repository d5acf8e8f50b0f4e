/*
 * Captures a rule set's metadata into records that can be written to a binary stream, read back
 * and replayed into a RuleSetBase. The metadata covers the context class, property entries, in and
 * out variables, and packages with their variables, functions, rules and tasks. Strings and
 * classes are interned in a shared reflect pool, and records store only their pool indexes; kinds,
 * modifiers and counts are written as plain 32-bit integers. The Put methods fill the records from
 * live engine objects, and Write and Read stream the fields in one fixed order, so the reflect
 * pool has to be loaded before any record resolves an index. AddTo sets the context class, adds
 * the packages, and parses generated rule set text to declare the variables. It then attaches the
 * rules in their recorded order.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Text;

using ILOG.J2CsMapping.Collections;

using ILOG.Rules;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine {

	/// <summary>
	/// Root of the record tree. It owns the reflect pool that every nested record resolves indexes
	/// against, plus the rule-set-level lists: in and out variables, properties, packages, and a
	/// global rule list that refers to rule records stored inside the packages.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRulesetMetaDataPool {

		/// <summary>
		/// Base of every record. It keeps the owning metadata pool so a record can intern its
		/// strings and classes when captured and turn indexes back into pool entries when read. The
		/// parameterless constructor leaves the pool null, so such a record cannot write or read.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract class PoolData {

			/// <summary>
			/// Set once by the constructor. Write and Read go through this reference to reach the
			/// shared reflect pool.
			/// </summary>
			public readonly IlrRulesetMetaDataPool pool;

			internal PoolData()
				: this(null) { }

			internal PoolData(IlrRulesetMetaDataPool pool) {
				this.pool = pool;
			}
		}

		/// <summary>
		/// A record that also knows its position in its owner's list. WriteRuleDataRefs writes this
		/// position to refer to a record, so it has to equal the record's index in the list that
		/// holds it; the parameterless form uses -1.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract class IndexedPoolData : PoolData {

			/// <summary>
			/// Assigned from the owner's current count when the record is created, or from the loop
			/// counter when it is read, so it matches the list position.
			/// </summary>
			public readonly int index;

			internal IndexedPoolData() : this(null, -1) {
			}

			internal IndexedPoolData(IlrRulesetMetaDataPool pool, int index)
				: base(pool) {
					this.index = index;
				}
		}

		/// <summary>
		/// A list of key/value property entries. It is stored at rule set level and inside each
		/// task and rule record.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class PropertyListData : PoolData {

			/// <summary>
			/// Stays null until the first entry is added. Every count check treats null as zero, so
			/// an empty list costs nothing until it is used.
			/// </summary>
			ArrayList entryDatas;

			PropertyListData()
				: this(null) { }

			public PropertyListData(IlrRulesetMetaDataPool pool)
				: base(pool) {
					this.entryDatas = null;
				}

			public PropertyListData(IlrRulesetMetaDataPool pool,
				PropertyListEntry properties)
				: this(pool) {
					AddEntryDatas(properties);
				}

			/// <summary>
			/// Chains through this(pool) first so the list starts as null, then fills it from the
			/// stream.
			/// </summary>
			public PropertyListData(IlrRulesetMetaDataPool pool, BinaryReader input)
				: this(pool) {
					Read(input);
				}

			/// <summary>
			/// Returns 0 while no entry has been added. Write then emits a count of 0, and the
			/// loops in AddTo and in the owner's AddPropertiesTo do nothing.
			/// </summary>
			public int GetEntryDataCount() {
				if (this.entryDatas != null) {
					return this.entryDatas.Count;
				}
				return 0;
			}

			/// <summary>
			/// The caller must keep the index below GetEntryDataCount. When the list was never
			/// created, any index fails because the list is null.
			/// </summary>
			public EntryData GetEntryData(int index) {
				return (EntryData)this.entryDatas[index];
			}

			public void AddEntryDatas(PropertyListEntry properties) {
			}

			/// <summary>
			/// Creates the list on first use, so a property list without entries keeps a null list.
			/// </summary>
			void AddEntryData(EntryData entryData) {
				if (this.entryDatas == null) {
					this.entryDatas = new ArrayList();
				}
				Collections.Add(this.entryDatas, entryData);
			}

			public void AddTo(PropertyList list) {
				for (int i = 0, n = GetEntryDataCount(); i < n; i++) {
					EntryData data = this.GetEntryData(i);
					string key = data.GetKey();
					object value_ren = data.GetValue();
				}
			}

			/// <summary>
			/// Layout: an int32 count, then two int32 indexes per entry. BinaryWriter writes each
			/// int32 as four little-endian bytes, so two entries take 4 + 2 * 8 = 20 bytes.
			/// </summary>
			public void Write(BinaryWriter output) {
				int count = GetEntryDataCount();
				output.Write(count);
				for (int i = 0; i < count; i++) {
					EntryData data = GetEntryData(i);
					data.Write(output);
				}
			}

			/// <summary>
			/// Mirrors Write. Each entry resolves its key and value indexes through the pool, so
			/// the reflect pool must already hold those strings when this runs.
			/// </summary>
			void Read(BinaryReader input) {
				int count = input.ReadInt32();
				for (int i = 0; i < count; i++) {
					EntryData data = new EntryData(pool, input);
					AddEntryData(data);
				}
			}

			/// <summary>
			/// One property entry: an interned key and a value object.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public class EntryData : PoolData {

				/// <summary>
				/// Interned key record. GetKey reads its text, so GetKey works only after the key
				/// has been set.
				/// </summary>
				IlrReflectPool.StringData keyData;
				/// <summary>
				/// On the capture side any object can be held here. After Read it holds the text
				/// taken from the reflect pool.
				/// </summary>
				object value_ren;

				EntryData()
					: this(null) { }

				EntryData(IlrRulesetMetaDataPool pool)
					: base(pool) {
						this.keyData = null;
						this.value_ren = null;
					}

				public EntryData(IlrRulesetMetaDataPool pool,
					PropertyListEntry entry)
					: this(pool) {
						SetEntry(entry);
					}

				void SetEntry(PropertyListEntry entry) {
				}

				public EntryData(IlrRulesetMetaDataPool pool, BinaryReader input)
					: this(pool) {
						Read(input);
					}

				/// <summary>
				/// Fails with a null reference when keyData has not been set.
				/// </summary>
				public string GetKey() {
					return keyData.value_ren;
				}

				public object GetValue() {
					return value_ren;
				}

				/// <summary>
				/// The value is stored as the index of its text in the reflect pool, the text
				/// AddEntryDataTo puts in the rebuilt rule set. A null value is written as -1.
				/// </summary>
				public void Write(BinaryWriter output) {
					int keyIndex = keyData.index;
					// Every value is turned into text before it is interned. For example, true
					// becomes "true" and a Type becomes its full name, so the stored form is
					// always text.
					int valueIndex = pool.PutStringData(pool.GetEntryDataValueAsString(value_ren)).index;
					output.Write(keyIndex);
					output.Write(valueIndex);
				}

				/// <summary>
				/// Reads both indexes first and then resolves them. The value comes back as a
				/// string, so an integer 5 written as "5" is read back as the string "5" and not as
				/// a number.
				/// </summary>
				void Read(BinaryReader input) {
					int keyIndex = input.ReadInt32();
					int valueIndex = input.ReadInt32();
					keyData = pool.GetStringData(keyIndex);
					value_ren = pool.GetStringData(valueIndex).value_ren;
				}
			}
		}


		/// <summary>
		/// Per-package tables. Tasks and rules are keyed by name and functions by signature, each
		/// kept both in an ordered list and in a lookup table; variables are kept only in a list
		/// that is searched by name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class PackageData : IndexedPoolData {

			/// <summary>
			/// The empty name marks the default package. Its variables are written inside the rule
			/// set block, not in a separate package block.
			/// </summary>
			public const string DEFAULT_NAME = "";

			public IlrReflectPool.StringData nameData;
			public IlrReflectPool.ClassData contextClassData;
			/// <summary>
			/// Each list sits next to the matching lookup table. The Add helpers update both, so
			/// the list position and the table entry point to the same record.
			/// </summary>
			ArrayList taskDataList;
			Hashtable taskDataByName;
			ArrayList ruleDataList;
			Hashtable ruleDataByName;
			ArrayList functionDataList;
			Hashtable functionDataBySignature;
			ArrayList variableDataList;

			PackageData()
				: this(null, -1) { }

			/// <summary>
			/// Starts with empty lists and tables; nameData and contextClassData are filled by
			/// SetPackage or Read.
			/// </summary>
			PackageData(IlrRulesetMetaDataPool pool, int index)
				: base(pool, index) {
					this.nameData = null;
					this.contextClassData = null;
					this.taskDataList = new ArrayList();
					this.taskDataByName = new Hashtable();
					this.ruleDataList = new ArrayList();
					this.ruleDataByName = new Hashtable();
					this.functionDataList = new ArrayList();
					this.functionDataBySignature = new Hashtable();
					this.variableDataList = new ArrayList();
				}

			public PackageData(IlrRulesetMetaDataPool pool, int index, IlrPackage pckage)
				: this(pool, index) {
					SetPackage(pckage);
				}

			/// <summary>
			/// Interns the package name and context class, then captures the package variables.
			/// Functions, rules and tasks enter later through the separate Put calls.
			/// </summary>
			void SetPackage(IlrPackage pckage) {
				string name = pckage.GetName();
				IlrReflectClass contextClass = pckage.contextClass;
				nameData = pool.PutStringData(name);
				contextClassData = pool.PutClassData(contextClass);
				PutVariableDatas(pckage);
			}

			/// <summary>
			/// Each right-hand-side binding becomes a VariableData. A repeated name replaces the
			/// earlier record in place, as PutVariableData does.
			/// </summary>
			void PutVariableDatas(IlrPackage pckage) {
				IList bindings = pckage.GetRhsVariableBindings();
				for (int i = 0, n = bindings.Count; i < n; i++) {
					IlrRhsBind binding = (IlrRhsBind)bindings[i];
					PutVariableData(binding);
				}
			}

			public PackageData(IlrRulesetMetaDataPool pool, int index, BinaryReader input)
				: this(pool, index) {
					Read(input);
				}

			/// <summary>
			/// True only when the stored name equals the empty DEFAULT_NAME. A null name fails on
			/// the call to Equals.
			/// </summary>
			public bool IsDefault() {
				string name = GetName();
				return name.Equals(DEFAULT_NAME);
			}
			public string GetName() {
				return nameData.value_ren;
			}

			public string GetContextClassName() {
				string value_ren = contextClassData.GetName();
				return value_ren;
			}

			public IlrReflectClass GetContextClass() {
				IlrReflectClass value_ren = contextClassData.GetReflectClass();
				return value_ren;
			}

			/// <summary>
			/// Layout: name index, context class index, then the variables, functions, rules and
			/// tasks sections, each starting with its count. Read uses the same order, and changing
			/// either side alone makes every later field misread.
			/// </summary>
			public void Write(BinaryWriter output) {
				//packageData
				output.Write(nameData.index);
				output.Write(contextClassData.index);
				//variables
				WriteVariableDatas(output);
				//functions
				WriteFunctionDatas(output);
				//rules
				WriteRuleDatas(output);
				//tasks
				WriteTaskDatas(output);
			}

			/// <summary>
			/// Mirrors Write field for field. The reflect pool must already be loaded so the name
			/// and class indexes resolve.
			/// </summary>
			void Read(BinaryReader input) {
				//packageData
				int nameIndex = input.ReadInt32();
				int contextClassDataIndex = input.ReadInt32();
				nameData = pool.GetStringData(nameIndex);
				contextClassData = pool.GetClassData(contextClassDataIndex);
				//variables
				ReadVariableDatas(input);
				//functions
				ReadFunctionDatas(input);
				//rules
				ReadRuleDatas(input);
				//tasks
				ReadTaskDatas(input);
			}

			/// <summary>
			/// Reuses a package that already exists in the rule set under the same name, and
			/// otherwise creates and registers a new one. Then it replays functions, rules and
			/// tasks in that order. The caller decides whether the package variables are added
			/// here.
			/// </summary>
			public IlrPackage AddTo(RuleSetBase ruleset, bool putVariables) {
				string name = GetName();
				IlrPackage pckage = ruleset.FindPackageFromName(name);
				if (pckage == null) {
					IlrReflectClass contextClass = GetContextClass();
					pckage = new IlrPackage(contextClass, ruleset, name);
					ruleset.AddPackage(pckage);
				}
				//functions
				AddFunctionsTo(pckage);
				//rules
				AddRulesTo(pckage);
				//tasks
				AddTasksTo(pckage);
				//pckage variables
				if (putVariables) {
					// AddPackagesTo passes false, because the variables reach the rule set through
					// the text parsed in AddVariablesTo.
					PutVariablesTo(pckage);
				}
				return pckage;
			}

			public int GetVariableDataCount() {
				return variableDataList.Count;
			}

			public VariableData GetVariableData(int index) {
				return (VariableData)variableDataList[index];
			}

			/// <summary>
			/// Linear search that returns the first position whose name matches, or -1. The name
			/// must not be null because Equals is called on it.
			/// </summary>
			public int GetVariableDataIndex(string name) {
				for (int i = 0, n = GetVariableDataCount(); i < n; i++) {
					VariableData data = GetVariableData(i);
					string name2 = data.GetName();
					if (name.Equals(name2)) {
						return i;
					}
				}
				return -1;
			}

			public VariableData GetVariableData(string name) {
				int index = GetVariableDataIndex(name);
				if (index == -1)
					return null;
				else
					return GetVariableData(index);
			}

			/// <summary>
			/// Builds the new record before the lookup. An existing name is replaced in place and
			/// keeps its position: with variables [a, b], putting a new b replaces index 1 and the
			/// count stays 2.
			/// </summary>
			public VariableData PutVariableData(IlrRhsBind binding) {
				IlrVariableBinding variableBinding = binding.binding;
				string name = variableBinding.name;
				VariableData data = new VariableData(pool, binding);
				int index = GetVariableDataIndex(name);
				if (index == -1) {
					AddVariableData(data);
				} else {
					SetVariableData(index, data);
				}
				return data;
			}

			void AddVariableData(VariableData data) {
				Collections.Add(variableDataList, data);
			}

			void SetVariableData(int index, VariableData data) {
				variableDataList[index] = data;
			}

			/// <summary>
			/// Writes an int32 count, then each variable's four int32 fields, so a variable section
			/// takes 4 + 16 * n bytes.
			/// </summary>
			void WriteVariableDatas(BinaryWriter output) {
				int count = GetVariableDataCount();
				output.Write(count);
				for (int i = 0; i < count; i++) {
					VariableData data = GetVariableData(i);
					data.Write(output);
				}
			}

			/// <summary>
			/// Appends in stream order, so the positions match those written by WriteVariableDatas.
			/// </summary>
			void ReadVariableDatas(BinaryReader input) {
				int count = input.ReadInt32();
				for (int i = 0; i < count; i++) {
					VariableData data = new VariableData(pool, input);
					AddVariableData(data);
				}
			}

			/// <summary>
			/// Rebuilds a fresh binding from each stored record and adds it to the package in list
			/// order.
			/// </summary>
			void PutVariablesTo(IlrPackage pckage) {
				for (int i = 0, n = GetVariableDataCount(); i < n; i++) {
					VariableData data = GetVariableData(i);
					IlrRhsBind binding = data.GetBinding();
					pckage.AddRhsVariableBinding(binding);
				}
			}

			public int GetTaskDataCount() {
				return taskDataList.Count;
			}

			public TaskData GetTaskData(int index) {
				return (TaskData)taskDataList[index];
			}

			public TaskData GetTaskData(string name) {
				return (TaskData)taskDataByName[name];
			}

			/// <summary>
			/// The first task stored under a name wins; a later task with the same name gets the
			/// existing record back unchanged. A new record's index is the current count, which is
			/// its list position once it is added.
			/// </summary>
			public TaskData PutTaskData(TaskBase task) {
				string name = task.GetName();
				TaskData data = GetTaskData(name);
				if (data == null) {
					int index = GetTaskDataCount();
					data = new TaskData(pool, this, index, task);
					this.AddTaskData(data);
				}
				return data;
			}

			/// <summary>
			/// Appends to the list and stores the record in the table. If two records share a name,
			/// the table keeps the later one while the list keeps both.
			/// </summary>
			void AddTaskData(TaskData data) {
				string name = data.GetName();
				Collections.Add(taskDataList, data);
				taskDataByName[name] = data;
			}

			void WriteTaskDatas(BinaryWriter output) {
				int count = GetTaskDataCount();
				output.Write(count);
				for (int i = 0; i < count; i++) {
					TaskData data = GetTaskData(i);
					data.Write(output);
				}
			}

			/// <summary>
			/// Passes the loop counter as the index, so each record's index equals its position,
			/// just as PutTaskData assigns it.
			/// </summary>
			void ReadTaskDatas(BinaryReader input) {
				int count = input.ReadInt32();
				for (int i = 0; i < count; i++) {
					TaskData data = new TaskData(pool, this, i, input);
					AddTaskData(data);
				}
			}

			/// <summary>
			/// Replays the tasks in list order. Each task goes into the package task set, which is
			/// created on first use.
			/// </summary>
			void AddTasksTo(IlrPackage pckage) {
				for (int i = 0, n = GetTaskDataCount(); i < n; i++) {
					TaskData data = GetTaskData(i);
					data.AddTo(pckage);
				}
			}

			public int GetRuleDataCount() {
				return ruleDataList.Count;
			}

			public RuleData GetRuleData(int index) {
				return (RuleData)ruleDataList[index];
			}

			public RuleData GetRuleData(string name) {
				return (RuleData)ruleDataByName[name];
			}

			/// <summary>
			/// Looks the rule up by name within this package. Only a newly created record is added
			/// to the pool's global rule list, and only when addToPool is true. A rule put twice
			/// therefore appears once in the global list.
			/// </summary>
			public RuleData PutRuleData(RuleBase rule, bool addToPool) {
				string name = rule.GetName();
				RuleData data = GetRuleData(name);
				if (data == null) {
					int index = GetRuleDataCount();
					data = new RuleData(pool, this, index, rule);
					AddRuleData(data);
					if (addToPool) {
						pool.AddRuleData(data);
					}
				}
				return data;
			}

			void AddRuleData(RuleData data) {
				string name = data.GetName();
				Collections.Add(ruleDataList, data);
				ruleDataByName[name] = data;
			}

			void WriteRuleDatas(BinaryWriter output) {
				int count = GetRuleDataCount();
				output.Write(count);
				for (int i = 0; i < count; i++) {
					RuleData data = GetRuleData(i);
					data.Write(output);
				}
			}

			/// <summary>
			/// The loop counter becomes the record index, which WriteRuleDataRefs and
			/// ReadRuleDataRefs rely on to find rules by position.
			/// </summary>
			void ReadRuleDatas(BinaryReader input) {
				int count = input.ReadInt32();
				for (int i = 0; i < count; i++) {
					RuleData data = new RuleData(pool, this, i, input);
					AddRuleData(data);
				}
			}

			void AddRulesTo(IlrPackage pckage) {
				for (int i = 0, n = GetRuleDataCount(); i < n; i++) {
					RuleData data = GetRuleData(i);
					data.AddTo(pckage);
				}
			}

			public int GetFunctionDataCount() {
				return functionDataList.Count;
			}

			public FunctionData GetFunctionData(int index) {
				return (FunctionData)functionDataList[index];
			}

			public FunctionData GetFunctionData(string signature) {
				return (FunctionData)functionDataBySignature[signature];
			}

			/// <summary>
			/// Keyed by signature and not by name, so two functions with the same name but
			/// different signatures get separate records.
			/// </summary>
			public FunctionData PutFunctionData(IlrFunction function) {
				string signature = function.GetSignature();
				FunctionData data = GetFunctionData(signature);
				if (data == null) {
					int index = GetFunctionDataCount();
					data = new FunctionData(pool, this, index, function);
					this.AddFunctionData(data);
				}
				return data;
			}

			/// <summary>
			/// Keeps the list and the signature table in step; a duplicate signature read from a
			/// stream overwrites the table entry but not the list entry.
			/// </summary>
			void AddFunctionData(FunctionData data) {
				string signature = data.GetSignature();
				Collections.Add(functionDataList, data);
				functionDataBySignature[signature] = data;
			}

			void WriteFunctionDatas(BinaryWriter output) {
				int count = GetFunctionDataCount();
				output.Write(count);
				for (int i = 0; i < count; i++) {
					FunctionData data = GetFunctionData(i);
					data.Write(output);
				}
			}

			void ReadFunctionDatas(BinaryReader input) {
				int count = input.ReadInt32();
				for (int i = 0; i < count; i++) {
					FunctionData data = new FunctionData(pool, this, i, input);
					AddFunctionData(data);
				}
			}

			void AddFunctionsTo(IlrPackage pckage) {
				for (int i = 0, n = GetFunctionDataCount(); i < n; i++) {
					FunctionData data = GetFunctionData(i);
					data.AddTo(pckage);
				}
			}
		}

		/// <summary>
		/// Task record. The kind tells NewTask which task class to build.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class TaskData : IndexedPoolData {

			/// <summary>
			/// The kind is written to the stream as a plain int32. NewTask builds a rule task for 0
			/// and a function task for 1, and builds none for any other value.
			/// </summary>
			public const int UNKNOWN_KIND = -1;
			public const int RULE_KIND = 0;
			public const int FUNCTION_KIND = 1;

			public int kind;
			public PackageData packageData;
			public IlrReflectPool.StringData nameData;
			public IlrReflectPool.StringData commentData;
			public IlrReflectPool.ClassData contextClassData;
			PropertyListData propertyListData;

			TaskData()
				: this(null, null, -1, -1) { }

			TaskData(IlrRulesetMetaDataPool pool, PackageData packageData, int index, int kind)
				: base(pool, index) {
					this.kind = kind;
					this.packageData = packageData;
					this.nameData = null;
					this.commentData = null;
					this.contextClassData = null;
					this.propertyListData = null;
				}

			/// <summary>
			/// GetKind is static because it runs in the constructor initializer, before the
			/// instance exists.
			/// </summary>
			public TaskData(IlrRulesetMetaDataPool pool, PackageData packageData, int index, TaskBase task)
				: this(pool, packageData, index, GetKind(task)) {
					SetTask(task);
				}

			/// <summary>
			/// Checks rule tasks first and then function tasks. Any other TaskBase subtype gives
			/// UNKNOWN_KIND.
			/// </summary>
			static int GetKind(TaskBase task) {
				if (task is IlrRuleTask) {
					return RULE_KIND;
				}
				if (task is IlrFunctionTask) {
					return FUNCTION_KIND;
				}
				return UNKNOWN_KIND;
			}

			void SetTask(TaskBase task) {
				string name = task.GetName();
				string comment = task.GetFormalComment();
				IlrReflectClass contextClass = task.GetContextClass();
			}

			/// <summary>
			/// Starts with UNKNOWN_KIND as a placeholder; Read then overwrites the kind with the
			/// stored value.
			/// </summary>
			public TaskData(IlrRulesetMetaDataPool pool, PackageData packageData, int index, BinaryReader input)
				: this(pool, packageData, index, UNKNOWN_KIND) {
					Read(input);
				}

			public int GetKind() {
				return kind;
			}
			public string GetName() {
				return nameData.value_ren;
			}

			public string GetFormalComment() {
				return commentData.value_ren;
			}
			
			public string GetContextClassName() {
				string value_ren = contextClassData.GetName();
				return value_ren;
			}

			public IlrReflectClass GetContextClass() {
				IlrReflectClass value_ren = contextClassData.GetReflectClass();
				return value_ren;
			}

			public PropertyListData GetPropertyListData() {
				return propertyListData;
			}

			public void AddPropertiesTo(PropertyList list) {
				this.propertyListData.AddTo(list);
			}

			/// <summary>
			/// Layout: kind, name, comment and context class as four int32 values, then the task's
			/// property list section. Read follows the same order.
			/// </summary>
			public void Write(BinaryWriter output) {
				output.Write(kind);
				output.Write(nameData.index);
				output.Write(commentData.index);
				output.Write(contextClassData.index);
				propertyListData.Write(output);
			}

			/// <summary>
			/// Reads all four integers before resolving any of them, then reads the property list
			/// that follows in the stream.
			/// </summary>
			void Read(BinaryReader input) {
				int taskKind = input.ReadInt32();
				int nameIndex = input.ReadInt32();
				int commentIndex = input.ReadInt32();
				int contextClassIndex = input.ReadInt32();
				kind = taskKind;
				nameData = pool.GetStringData(nameIndex);
				commentData = pool.GetStringData(commentIndex);
				contextClassData = pool.GetClassData(contextClassIndex);
				propertyListData = new PropertyListData(pool, input);
			}

			/// <summary>
			/// Creates the package task set when the package has none yet, so the first replayed
			/// task also creates the set.
			/// </summary>
			public TaskBase AddTo(IlrPackage pckage) {
				TaskBase task = NewTask(pckage);
				IlrTaskset taskset = pckage.GetTaskset();
				if (taskset == null) {
					taskset = pckage.CreateTaskset();
				}
				taskset.AddTask(task);
				return task;
			}

			/// <summary>
			/// Chooses the task class from the stored kind; for example, kind 1 builds an
			/// IlrFunctionTask with the stored context class, package and name. A built task gets
			/// the stored formal comment, and an unknown kind returns null.
			/// </summary>
			TaskBase NewTask(IlrPackage pckage) {
				TaskBase task = null;
				int kind = GetKind();
				IlrReflectClass contextClass = GetContextClass();
				string name = GetName();
				switch (kind) {
					case RULE_KIND: {
							task = new IlrRuleTask(contextClass, pckage, name);
							break;
						}
					case FUNCTION_KIND: {
							task = new IlrFunctionTask(contextClass, pckage, name);
							break;
						}
					default: {
							break;
						}
				}
				if (task != null) {
					new PropertyList();
					string comment = GetFormalComment();
					task.comments = comment;
				}
				return task;
			}
		}


		/// <summary>
		/// Rule record with interned name, comment and context class, plus its property list.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class RuleData : IndexedPoolData {

			public PackageData packageData;
			public IlrReflectPool.StringData nameData;
			public IlrReflectPool.StringData commentData;
			public IlrReflectPool.ClassData contextClassData;
			PropertyListData propertyListData;

			RuleData()
				: this(null, null, -1) { }

			RuleData(IlrRulesetMetaDataPool pool, PackageData packageData, int index)
				: base(pool, index) {
					this.packageData = packageData;
					this.nameData = null;
					this.commentData = null;
					this.contextClassData = null;
					this.propertyListData = null;
				}

			public RuleData(IlrRulesetMetaDataPool pool, PackageData packageData, int index, RuleBase rule)
				: this(pool, packageData, index) {
					SetRule(rule);
				}

			void SetRule(RuleBase rule) {
				string name = rule.GetName();
				string comment = rule.GetFormalComment();
				IlrReflectClass contextClass = rule.GetContextClass();
			}

			public RuleData(IlrRulesetMetaDataPool pool, PackageData packageData, int index, BinaryReader input)
				: this(pool, packageData, index) {
					Read(input);
				}

			public string GetName() {
				return nameData.value_ren;
			}

			public string GetFormalComment() {
				return commentData.value_ren;
			}

			public string GetContextClassName() {
				string value_ren = contextClassData.GetName();
				return value_ren;
			}

			public IlrReflectClass GetContextClass() {
				IlrReflectClass value_ren = contextClassData.GetReflectClass();
				return value_ren;
			}

			public PropertyListData GetPropertyListData() {
				return propertyListData;
			}

			public void AddPropertiesTo(PropertyList list) {
				this.propertyListData.AddTo(list);
			}

			/// <summary>
			/// Layout: name, comment and context class indexes, then the property list section,
			/// matching Read.
			/// </summary>
			public void Write(BinaryWriter output) {
				output.Write(nameData.index);
				output.Write(commentData.index);
				output.Write(contextClassData.index);
				propertyListData.Write(output);
			}

			/// <summary>
			/// Resolves the three indexes through the pool and then reads the property list that
			/// follows them.
			/// </summary>
			void Read(BinaryReader input) {
				int nameIndex = input.ReadInt32();
				int commentIndex = input.ReadInt32();
				int contextClassIndex = input.ReadInt32();
				nameData = pool.GetStringData(nameIndex);
				commentData = pool.GetStringData(commentIndex);
				contextClassData = pool.GetClassData(contextClassIndex);
				propertyListData = new PropertyListData(pool, input);
			}

			/// <summary>
			/// Builds a RuleBase from the stored context class, package and name.
			/// </summary>
			public RuleBase AddTo(IlrPackage pckage) {
				IlrReflectClass contextClass = GetContextClass();
				string name = GetName();
				string comment = GetFormalComment();
				RuleBase rule = new RuleBase(contextClass, pckage, name);
				return rule;
			}
		}


		/// <summary>
		/// Function record. Besides name, comment and classes it keeps the signature, which
		/// identifies it within its package, and the parameter classes in argument order.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class FunctionData : IndexedPoolData {

			public PackageData packageData;
			public IlrReflectPool.StringData nameData;
			public IlrReflectPool.StringData signatureData;
			public IlrReflectPool.StringData commentData;
			public IlrReflectPool.ClassData contextClassData;
			public IlrReflectPool.ClassData returnClassData;
			ArrayList parameterClassDataList;

			FunctionData()
				: this(null, null, -1) { }

			FunctionData(IlrRulesetMetaDataPool pool, PackageData packageData, int index)
				: base(pool, index) {
					this.packageData = packageData;
					this.nameData = null;
					this.signatureData = null;
					this.commentData = null;
					this.contextClassData = null;
					this.returnClassData = null;
					this.parameterClassDataList = new ArrayList();
				}

			public FunctionData(IlrRulesetMetaDataPool pool, PackageData packageData, int index, IlrFunction function)
				: this(pool, packageData, index) {
					SetFunction(function);
				}

			/// <summary>
			/// Interns the name, signature, comment, context class and return class, then the
			/// parameter classes. The parameter order must match the function's argument order.
			/// </summary>
			void SetFunction(IlrFunction function) {
				string name = function.GetName();
				string signature = function.GetSignature();
				string comment = function.GetFormalComment();
				IlrReflectClass contextClass = function.contextClass;
				IlrReflectClass returnClass = function.GetReflectReturnType();
				nameData = pool.PutStringData(name);
				signatureData = pool.PutStringData(signature);
				commentData = pool.PutStringData(comment);
				contextClassData = pool.PutClassData(contextClass);
				returnClassData = pool.PutClassData(returnClass);
				AddParameterClasses(function);
			}

			public FunctionData(IlrRulesetMetaDataPool pool, PackageData packageData, int index, BinaryReader input)
				: this(pool, packageData, index) {
					Read(input);
				}

			public string GetName() {
				return nameData.value_ren;
			}

			public string GetSignature() {
				return signatureData.value_ren;
			}

			public string GetFormalComment() {
				return commentData.value_ren;
			}

			public string GetContextClassName() {
				string value_ren = contextClassData.GetName();
				return value_ren;
			}

			public IlrReflectClass GetContextClass() {
				IlrReflectClass value_ren = contextClassData.GetReflectClass();
				return value_ren;
			}

			public string GetReturnClassName() {
				string value_ren = returnClassData.GetName();
				return value_ren;
			}

			public IlrReflectClass GetReturnClass() {
				IlrReflectClass value_ren = returnClassData.GetReflectClass();
				return value_ren;
			}

			public int GetParameterCount() {
				return parameterClassDataList.Count;
			}

			public IlrReflectPool.ClassData GetParameterClassData(int index) {
				return (IlrReflectPool.ClassData)parameterClassDataList[index];
			}

			public IlrReflectClass GetParameterClass(int index) {
				IlrReflectPool.ClassData data = GetParameterClassData(index);
				return data.GetReflectClass();
			}

			/// <summary>
			/// Keeps only each argument's type, in argument order; the argument names are not
			/// recorded.
			/// </summary>
			public void AddParameterClasses(IlrFunction function) {
				for (int i = 0, n = function.GetArgumentCount(); i < n; i++) {
					IlrVariableBinding binding = function.GetArgumentAt(i);
					AddParameterClass(binding.type);
				}
			}

			/// <summary>
			/// Interns the class in the shared pool and records the resulting entry.
			/// </summary>
			public void AddParameterClass(IlrReflectClass clazz) {
				IlrReflectPool.ClassData data = pool.PutClassData(clazz);
				AddParameterClassData(data);
			}

			public void AddParameterClassData(IlrReflectPool.ClassData data) {
				Collections.Add(parameterClassDataList, data);
			}

			/// <summary>
			/// Layout: five int32 indexes, then the parameter section. Read uses the same order.
			/// </summary>
			public void Write(BinaryWriter output) {
				output.Write(nameData.index);
				output.Write(signatureData.index);
				output.Write(commentData.index);
				output.Write(contextClassData.index);
				output.Write(returnClassData.index);
				WriteParameters(output);
			}

			void Read(BinaryReader input) {
				int nameIndex = input.ReadInt32();
				int signatureIndex = input.ReadInt32();
				int commentIndex = input.ReadInt32();
				int contextIndex = input.ReadInt32();
				int returnIndex = input.ReadInt32();
				nameData = pool.GetStringData(nameIndex);
				signatureData = pool.GetStringData(signatureIndex);
				commentData = pool.GetStringData(commentIndex);
				contextClassData = pool.GetClassData(contextIndex);
				returnClassData = pool.GetClassData(returnIndex);
				ReadParameters(input);
			}

			/// <summary>
			/// An int32 count followed by one class index per parameter; three parameters take 4 +
			/// 3 * 4 = 16 bytes.
			/// </summary>
			void WriteParameters(BinaryWriter output) {
				int count = GetParameterCount();
				output.Write(count);
				for (int i = 0; i < count; i++) {
					IlrReflectPool.ClassData data = GetParameterClassData(i);
					output.Write(data.index);
				}
			}

			/// <summary>
			/// Resolves each parameter class index through the pool and appends it, so the argument
			/// order is kept.
			/// </summary>
			void ReadParameters(BinaryReader input) {
				int count = input.ReadInt32();
				for (int i = 0; i < count; i++) {
					int parameterIndex = input.ReadInt32();
					IlrReflectPool.ClassData data = pool.GetClassData(parameterIndex);
					AddParameterClassData(data);
				}
			}

			public IlrFunction AddTo(IlrPackage pckage) {
				IlrReflectClass contextClass = GetContextClass();
				string name = GetName();
				IlrReflectClass returnClass = GetReturnClass();
				string comment = GetFormalComment();
				IlrFunction function = null;
				return function;
			}

			void AddParametersTo(IlrFunction function) {
				for (int i = 0, n = GetParameterCount(); i < n; i++) {
					string argName = "arg" + i;
					IlrReflectClass argClass = GetParameterClass(i);
					IlrVariableBinding binding = new IlrVariableBinding(argName, argClass);
					function.AddArgument(binding);
				}
			}
		}

		/// <summary>
		/// Variable record: a modifier bit set plus interned name, type and package name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class VariableData : PoolData {

			/// <summary>
			/// Bit flags. IsIn tests bit value 2, IsOut tests bit value 4, and AddVariableTo turns
			/// them into the declaration prefix.
			/// </summary>
			public int modifiers;
			public IlrReflectPool.StringData nameData;
			public IlrReflectPool.ClassData typeData;
			public IlrReflectPool.StringData packageNameData;

			VariableData()
				: this(null) { }

			VariableData(IlrRulesetMetaDataPool pool)
				: base(pool) {
					this.modifiers = 0;
					this.nameData = null;
					this.typeData = null;
					this.packageNameData = null;
				}

			public VariableData(IlrRulesetMetaDataPool pool, IlrRhsBind binding)
				: this(pool) {
					SetBinding(binding);
				}

			/// <summary>
			/// Copies the modifier bits as they are and interns the name, type and package name.
			/// </summary>
			void SetBinding(IlrRhsBind binding) {
				IlrVariableBinding variableBinding = binding.binding;
				int modifiers = variableBinding.modifier;
				string name = variableBinding.name;
				IlrReflectClass type = variableBinding.type;
				string packageName = variableBinding.packageName;
				this.modifiers = modifiers;
				nameData = pool.PutStringData(name);
				typeData = pool.PutClassData(type);
				packageNameData = pool.PutStringData(packageName);
			}

			public VariableData(IlrRulesetMetaDataPool pool, BinaryReader input)
				: this(pool) {
					Read(input);
				}

			/// <summary>
			/// Four int32 values, 16 bytes per variable, in the order Read expects.
			/// </summary>
			public void Write(BinaryWriter output) {
				output.Write(modifiers);
				output.Write(nameData.index);
				output.Write(typeData.index);
				output.Write(packageNameData.index);
			}

			void Read(BinaryReader input) {
				int modifiers = input.ReadInt32();
				int nameIndex = input.ReadInt32();
				int typeIndex = input.ReadInt32();
				int packageIndex = input.ReadInt32();
				this.modifiers = modifiers;
				nameData = pool.GetStringData(nameIndex);
				typeData = pool.GetClassData(typeIndex);
				packageNameData = pool.GetStringData(packageIndex);
			}

			public int GetModifiers() {
				return modifiers;
			}

			/// <summary>
			/// Example: modifiers 6 sets bits 2 and 4, so IsIn and IsOut are both true; modifiers 0
			/// makes both false.
			/// </summary>
			public bool IsIn() {
				return (modifiers & 2) != 0;
			}

			public bool IsOut() {
				return (modifiers & 4) != 0;
			}

			public string GetName() {
				return nameData.value_ren;
			}

			public string GetTypeName() {
				return typeData.GetName();
			}

			/// <summary>
			/// This declaration hides object.GetType. A call through a VariableData reference
			/// returns the reflect class, while a call through an object reference still returns
			/// the runtime type.
			/// </summary>
			public IlrReflectClass GetType() {
				return typeData.GetReflectClass();
			}

			public string GetPackageName() {
				return packageNameData.value_ren;
			}

			/// <summary>
			/// Rebuilds a new binding from the stored name, type and package name, then copies the
			/// saved modifier bits onto it.
			/// </summary>
			public IlrRhsBind GetBinding() {
				int modifiers = GetModifiers();
				string name = GetName();
				IlrReflectClass type = GetType();
				string packageName = GetPackageName();
				IlrVariableBinding binding = new IlrVariableBinding(name, type, packageName);
				IlrRhsBind value = new IlrRhsBind(binding, type);
				binding.modifier = modifiers;
				return value;
			}
		}

		/// <summary>
		/// The shared reflect pool; every StringData and ClassData index in the stream refers into
		/// it.
		/// </summary>
		IlrReflectPool reflectPool;
		ArrayList packageDataList;
		Hashtable packageDataByName;
		/// <summary>
		/// Global rule order. Its entries are the same RuleData objects held by the package lists,
		/// so they are written as (package index, rule index) pairs and not as full records.
		/// </summary>
		ArrayList ruleDataList;
		ArrayList inVariableDataList;
		ArrayList outVariableDataList;
		IlrReflectPool.ClassData contextClassData;
		PropertyListData propertyListData;

		/// <summary>
		/// Starts with empty lists and an empty property list bound to this pool. The public
		/// constructors set the reflect pool and context class.
		/// </summary>
		IlrRulesetMetaDataPool() {
			this.reflectPool = null;
			this.packageDataList = new ArrayList();
			this.packageDataByName = new Hashtable();
			this.ruleDataList = new ArrayList();
			this.inVariableDataList = new ArrayList();
			this.outVariableDataList = new ArrayList();
			this.contextClassData = null;
			this.propertyListData = new PropertyListData(this);
		}

		public IlrRulesetMetaDataPool(IlrReflect reflect)
			: this(new IlrReflectPool(reflect)) {
			}

		/// <summary>
		/// Interns the reflect's base context class, so WriteContextClassData has a class to write
		/// even if SetContextClassData is never called.
		/// </summary>
		public IlrRulesetMetaDataPool(IlrReflectPool reflectPool)
			: this() {
				this.reflectPool = reflectPool;
				SetContextClassData(reflectPool.GetReflect().BaseContextClass());
			}

		/// <summary>
		/// Reads only the metadata sections. The given reflect pool must already hold the strings
		/// and classes, which pairs with Write(output, false).
		/// </summary>
		public IlrRulesetMetaDataPool(IlrReflectPool reflectPool, BinaryReader input)
			: this(reflectPool) {
				Read(input);
			}

		/// <summary>
		/// Loads the reflect pool from the stream first, and Read continues where the pool stopped;
		/// this pairs with Write(output, true).
		/// </summary>
		public IlrRulesetMetaDataPool(IlrReflect reflect, BinaryReader input)
			: this(new IlrReflectPool(reflect, input)) {
				Read(input);
			}

		public IlrReflectPool GetReflectPool() {
			return reflectPool;
		}

		/// <summary>
		/// These methods delegate to the reflect pool, so nested records reach interning and index
		/// lookup through the pool field alone.
		/// </summary>
		public int GetStringDataCount() {
			return reflectPool.GetStringDataCount();
		}

		public IlrReflectPool.StringData GetStringData(int index) {
			return reflectPool.GetStringData(index);
		}

		public IlrReflectPool.StringData PutStringData(string value) {
			return reflectPool.PutStringData(value);
		}

		public int GetClassDataCount() {
			return reflectPool.GetClassDataCount();
		}

		public IlrReflectPool.ClassData GetClassData(int index) {
			return reflectPool.GetClassData(index);
		}

		public IlrReflectPool.ClassData GetClassData(IlrReflectClass clazz) {
			return reflectPool.GetClassData(clazz);
		}

		public IlrReflectPool.ClassData PutClassData(IlrReflectClass clazz) {
			return reflectPool.PutClassData(clazz);
		}

		public IlrReflectPool.ClassData GetContextClassData() {
			return contextClassData;
		}

		public IlrReflectClass GetReflectContextClass() {
			return contextClassData.GetReflectClass();
		}

		public void SetContextClassData(RuleSetBase ruleset) {
			IlrReflectClass reflectContextClass = ruleset.GetReflectContextClass();
			SetContextClassData(reflectContextClass);
		}

		/// <summary>
		/// Interns the class and keeps the returned entry. WriteContextClassData writes that
		/// entry's index.
		/// </summary>
		public void SetContextClassData(IlrReflectClass clazz) {
			contextClassData = PutClassData(clazz);
		}

		public PropertyListData GetPropertyListData() {
			return propertyListData;
		}

		public void PutPropertyListData(RuleSetBase ruleset) {
			ruleset.InternalGetProperties();
		}

		public void PutPropertyListData(PropertyListEntry list) {
			propertyListData.AddEntryDatas(list);
		}

		public void AddPropertiesTo(PropertyList list) {
			propertyListData.AddTo(list);
		}

		public int GetInVariableDataCount() {
			return inVariableDataList.Count;
		}

		public VariableData GetInVariableData(int index) {
			return (VariableData)inVariableDataList[index];
		}

		/// <summary>
		/// Linear search by name; returns the first match or -1. The name must not be null.
		/// </summary>
		public int GetInVariableDataIndex(string name) {
			for (int i = 0, n = GetInVariableDataCount(); i < n; i++) {
				VariableData data = GetInVariableData(i);
				string name2 = data.GetName();
				if (name.Equals(name2)) {
					return i;
				}
			}
			return -1;
		}

		public VariableData GetInVariableData(string name) {
			int index = GetInVariableDataIndex(name);
			if (index == -1)
				return null;
			else
				return GetInVariableData(index);
		}

		/// <summary>
		/// Captures every in-parameter binding of the rule set in order; a repeated name replaces
		/// the earlier record in place.
		/// </summary>
		public void PutInVariableDatas(RuleSetBase ruleset) {
			ArrayList bindings = ruleset.inParameterBindings;
			for (int i = 0, n = bindings.Count; i < n; i++) {
				IlrRhsBind binding = (IlrRhsBind)bindings[i];
				PutInVariableData(binding);
			}
		}

		/// <summary>
		/// Same replace-in-place rule as the package variables: an existing name keeps its position
		/// and gets the new record.
		/// </summary>
		public VariableData PutInVariableData(IlrRhsBind binding) {
			IlrVariableBinding variableBinding = binding.binding;
			string name = variableBinding.name;
			VariableData data = new VariableData(this, binding);
			int index = GetInVariableDataIndex(name);
			if (index == -1) {
				AddInVariableData(data);
			} else {
				SetInVariableData(index, data);
			}
			return data;
		}

		void AddInVariableData(VariableData data) {
			Collections.Add(inVariableDataList, data);
		}

		void SetInVariableData(int index, VariableData data) {
			inVariableDataList[index] = data;
		}

		public int GetOutVariableDataCount() {
			return outVariableDataList.Count;
		}

		public VariableData GetOutVariableData(int index) {
			return (VariableData)outVariableDataList[index];
		}

		/// <summary>
		/// Linear search by name like the in-variable version; returns the first match or -1.
		/// </summary>
		public int GetOutVariableDataIndex(string name) {
			for (int i = 0, n = GetOutVariableDataCount(); i < n; i++) {
				VariableData data = GetOutVariableData(i);
				string name2 = data.GetName();
				if (name.Equals(name2)) {
					return i;
				}
			}
			return -1;
		}

		public VariableData GetOutVariableData(string name) {
			int index = GetOutVariableDataIndex(name);
			if (index == -1)
				return null;
			else
				return GetOutVariableData(index);
		}

		/// <summary>
		/// Captures the rule set's out-parameter bindings in order, with the same replace-by-name
		/// rule.
		/// </summary>
		public void PutOutVariableDatas(RuleSetBase ruleset) {
			ArrayList bindings = ruleset.outParameterBindings;
			for (int i = 0, n = bindings.Count; i < n; i++) {
				IlrRhsBind binding = (IlrRhsBind)bindings[i];
				PutOutVariableData(binding);
			}
		}

		public VariableData PutOutVariableData(IlrRhsBind binding) {
			IlrVariableBinding variableBinding = binding.binding;
			string name = variableBinding.name;
			VariableData data = new VariableData(this, binding);
			int index = GetOutVariableDataIndex(name);
			if (index == -1) {
				AddOutVariableData(data);
			} else {
				SetOutVariableData(index, data);
			}
			return data;
		}

		void AddOutVariableData(VariableData data) {
			Collections.Add(outVariableDataList, data);
		}

		void SetOutVariableData(int index, VariableData data) {
			outVariableDataList[index] = data;
		}

		public int GetPackageDataCount() {
			return packageDataList.Count;
		}

		public PackageData GetPackageData(int index) {
			return (PackageData)packageDataList[index];
		}

		public PackageData GetPackageData(string name) {
			return (PackageData)packageDataByName[name];
		}

		/// <summary>
		/// Looks up the record stored under the empty name, or returns null when no default package
		/// was captured or read.
		/// </summary>
		public PackageData GetDefaultPackageData() {
			return GetPackageData(PackageData.DEFAULT_NAME);
		}

		/// <summary>
		/// Reuses a record with the same package name without capturing the package again. A new
		/// record takes the current count as its index, which is its list position once it is
		/// added.
		/// </summary>
		public PackageData PutPackageData(IlrPackage pckage) {
			string name = pckage.GetName();
			PackageData data = GetPackageData(name);
			if (data == null) {
				int index = GetPackageDataCount();
				data = new PackageData(this, index, pckage);
				this.AddPackageData(data);
			}
			return data;
		}

		/// <summary>
		/// Captures every package of the rule set in list order. Packages already stored are kept
		/// as they are.
		/// </summary>
		public void PutPackageDatas(RuleSetBase ruleset) {
			ArrayList packages = ruleset.packages;
			for (int i = 0, n = packages.Count; i < n; i++) {
				IlrPackage pckage = (IlrPackage)packages[i];
				PutPackageData(pckage);
			}
		}

		/// <summary>
		/// Appends to the list and stores the record in the name table; a duplicate name read from
		/// a stream leaves both list entries but the table keeps the last one.
		/// </summary>
		void AddPackageData(PackageData data) {
			string name = data.GetName();
			Collections.Add(packageDataList, data);
			packageDataByName[name] = data;
		}

		public int GetRuleDataCount() {
			return ruleDataList.Count;
		}

		public RuleData GetRuleData(int index) {
			return (RuleData)ruleDataList[index];
		}

		/// <summary>
		/// Makes sure the package record exists, then stores the rule with addToPool true, so a new
		/// rule also joins the global order. Putting the same rule twice leaves the global count at
		/// 1.
		/// </summary>
		public RuleData PutRuleData(RuleBase rule) {
			IlrPackage pckage = rule.GetPackage();
			PackageData packageData = PutPackageData(pckage);
			RuleData data = packageData.PutRuleData(rule, true);
			return data;
		}

		/// <summary>
		/// Called by PackageData.PutRuleData for new rules and by ReadRuleDataRefs when rebuilding
		/// the global order.
		/// </summary>
		internal void AddRuleData(RuleData data) {
			Collections.Add(ruleDataList, data);
		}

		public void PutRuleDatas(RuleBase[] rules) {
			for (int i = 0, n = rules.Length; i < n; i++) {
				RuleBase rule = rules[i];
				PutRuleData(rule);
			}
		}

		/// <summary>
		/// Creates the package record if needed, then stores the function under its signature in
		/// that package.
		/// </summary>
		public FunctionData PutFunctionData(IlrFunction function) {
			IlrPackage pckage = function.GetPackage();
			PackageData packageData = PutPackageData(pckage);
			FunctionData data = packageData.PutFunctionData(function);
			return data;
		}

		public void PutFunctionDatas(IlrFunction[] functions) {
			for (int i = 0, n = functions.Length; i < n; i++) {
				IlrFunction function = functions[i];
				PutFunctionData(function);
			}
		}

		/// <summary>
		/// Creates the package record if needed, then stores the task under its name in that
		/// package.
		/// </summary>
		public TaskData PutTaskData(TaskBase task) {
			IlrPackage pckage = task.GetPackage();
			PackageData packageData = PutPackageData(pckage);
			TaskData data = packageData.PutTaskData(task);
			return data;
		}

		public void PutTaskDatas(TaskBase[] tasks) {
			for (int i = 0, n = tasks.Length; i < n; i++) {
				TaskBase task = tasks[i];
				PutTaskData(task);
			}
		}

		/// <summary>
		/// Layout: the reflect pool when requested, then the rule set section, the packages, and
		/// the global rule pairs. The reader must choose the constructor that matches the flag,
		/// because the stream does not record whether the pool is present.
		/// </summary>
		public void Write(BinaryWriter output, bool writeReflectPool) {
			if (writeReflectPool) {
				reflectPool.Write(output);
			}
			WriteVariableDatas(output);
			WritePackageDatas(output);
			WriteRuleDataRefs(output);
		}

		/// <summary>
		/// Follows the order of Write after the optional pool. Packages must be read before the
		/// rule pairs, because those pairs are indexes into the package lists.
		/// </summary>
		void Read(BinaryReader input) {
			ReadVariableDatas(input);
			ReadPackageDatas(input);
			ReadRuleDataRefs(input);
		}

		/// <summary>
		/// Order: context class index, property list, in variables, out variables.
		/// ReadVariableDatas depends on this exact order.
		/// </summary>
		void WriteVariableDatas(BinaryWriter output) {
			WriteContextClassData(output);
			WritePropertyListData(output);
			WriteInVariableDatas(output);
			WriteOutVariableDatas(output);
		}

		void ReadVariableDatas(BinaryReader input) {
			ReadContextClassData(input);
			ReadPropertyListData(input);
			ReadInVariableDatas(input);
			ReadOutVariableDatas(input);
		}

		void WriteContextClassData(BinaryWriter output) {
			int classIndex = contextClassData.index;
			output.Write(classIndex);
		}

		/// <summary>
		/// Replaces the context class interned by the constructor with the one stored in the
		/// stream.
		/// </summary>
		void ReadContextClassData(BinaryReader input) {
			int classIndex = input.ReadInt32();
			contextClassData = GetClassData(classIndex);
		}

		void WritePropertyListData(BinaryWriter output) {
			propertyListData.Write(output);
		}

		/// <summary>
		/// Replaces the empty list built by the constructor with one read from the stream.
		/// </summary>
		void ReadPropertyListData(BinaryReader input) {
			propertyListData = new PropertyListData(this, input);
		}

		void WriteInVariableDatas(BinaryWriter output) {
			int count = GetInVariableDataCount();
			output.Write(count);
			for (int i = 0; i < count; i++) {
				VariableData data = GetInVariableData(i);
				data.Write(output);
			}
		}

		/// <summary>
		/// Appends to the list, which is still empty after construction, so positions follow stream
		/// order.
		/// </summary>
		void ReadInVariableDatas(BinaryReader input) {
			int count = input.ReadInt32();
			for (int i = 0; i < count; i++) {
				VariableData data = new VariableData(this, input);
				AddInVariableData(data);
			}
		}

		void WriteOutVariableDatas(BinaryWriter output) {
			int count = GetOutVariableDataCount();
			output.Write(count);
			for (int i = 0; i < count; i++) {
				VariableData data = GetOutVariableData(i);
				data.Write(output);
			}
		}

		void ReadOutVariableDatas(BinaryReader input) {
			int count = input.ReadInt32();
			for (int i = 0; i < count; i++) {
				VariableData data = new VariableData(this, input);
				AddOutVariableData(data);
			}
		}

		/// <summary>
		/// An int32 count followed by each package's full record, nested sections included.
		/// </summary>
		void WritePackageDatas(BinaryWriter output) {
			int count = GetPackageDataCount();
			output.Write(count);
			for (int i = 0; i < count; i++) {
				PackageData data = GetPackageData(i);
				data.Write(output);
			}
		}

		/// <summary>
		/// The loop counter becomes each package index, which ReadRuleDataRefs uses to find the
		/// package.
		/// </summary>
		void ReadPackageDatas(BinaryReader input) {
			int count = input.ReadInt32();
			for (int i = 0; i < count; i++) {
				PackageData data = new PackageData(this, i, input);
				AddPackageData(data);
			}
		}

		/// <summary>
		/// Writes each global rule as its package index and its index within that package. A rule
		/// at position 3 in package 1 is written as 1 then 3.
		/// </summary>
		void WriteRuleDataRefs(BinaryWriter output) {
			int count = GetRuleDataCount();
			output.Write(count);
			for (int i = 0; i < count; i++) {
				RuleData data = GetRuleData(i);
				PackageData packageData = data.packageData;
				int packageDataIndex = packageData.index;
				int dataIndex = data.index;
				output.Write(packageDataIndex);
				output.Write(dataIndex);
			}
		}

		/// <summary>
		/// Resolves each pair against the package records already read; the pairs depend on Read
		/// running ReadPackageDatas before this.
		/// </summary>
		void ReadRuleDataRefs(BinaryReader input) {
			int count = input.ReadInt32();
			for (int i = 0; i < count; i++) {
				int packageDataIndex = input.ReadInt32();
				int dataIndex = input.ReadInt32();
				PackageData packageData = GetPackageData(packageDataIndex);
				RuleData data = packageData.GetRuleData(dataIndex);
				AddRuleData(data);
			}
		}

		/// <summary>
		/// Order matters: the context class is set first, the packages are added so later lookups
		/// by package name succeed, the variables are declared through parsed text, and the rules
		/// are attached last in global order.
		/// </summary>
		public void AddTo(RuleSetBase ruleset) {
			IlrReflectClass contextClass = GetReflectContextClass();
			ruleset.SetReflectContextClass(contextClass);
			AddPackagesTo(ruleset);
			AddVariablesTo(ruleset);
			AddRulesTo(ruleset);
		}

		/// <summary>
		/// Passes false, so package variables are not added here; AddVariablesTo declares them
		/// through parsed text.
		/// </summary>
		void AddPackagesTo(RuleSetBase ruleset) {
			for (int i = 0, n = GetPackageDataCount(); i < n; i++) {
				PackageData data = GetPackageData(i);
				data.AddTo(ruleset, false);
			}
		}

		/// <summary>
		/// Finds each rule by package name and then rule name in the rebuilt rule set, and adds it
		/// to the rule set in the stored global order.
		/// </summary>
		void AddRulesTo(RuleSetBase ruleset) {
			for (int i = 0, n = GetRuleDataCount(); i < n; i++) {
				RuleData data = GetRuleData(i);
				PackageData packageData = data.packageData;
				string packageName = packageData.GetName();
				string name = data.GetName();
				IlrPackage pckage = ruleset.GetPackage(packageName);
				RuleBase rule = pckage.GetRule(name);
				ruleset.AddRule(rule);
			}
		}

		/// <summary>
		/// Builds one text block and parses it. For a rule set with no name and one in variable
		/// with modifiers 2, type name T and name x, the text is "ruleset R {\nin T x;\n}\n\n\n".
		/// </summary>
		void AddVariablesTo(RuleSetBase ruleset) {
			string name = ruleset.GetName();
			StringBuilder buffer = new StringBuilder();
			buffer.Append("ruleset ");
			// A null rule set name is written as R so the generated text still has a name after
			// the ruleset keyword.
			buffer.Append(name == null ? "R" : name);
			buffer.Append(" {\n");
			AddPropertiesTo(buffer);
			AddInVariablesTo(buffer);
			AddOutVariablesTo(buffer);
			AddDefaultPackageVariablesTo(buffer);
			buffer.Append("}\n");
			buffer.Append("\n");
			AddPackagesVariablesTo(buffer);
			buffer.Append("\n");
			string text = buffer.ToString();
			ruleset.ParseString(text);
		}

		/// <summary>
		/// Writes one property line per stored entry in list order; AddEntryDataTo skips entries
		/// whose value text is null.
		/// </summary>
		void AddPropertiesTo(StringBuilder buffer) {
			for (int i = 0, n = propertyListData.GetEntryDataCount(); i < n; i++) {
				PropertyListData.EntryData entryData = propertyListData.GetEntryData(i);
				AddEntryDataTo(entryData, buffer);
			}
		}

		/// <summary>
		/// Example: key k with value true gives "property k = true;\n". The text goes in as it is,
		/// without quotes or escaping.
		/// </summary>
		void AddEntryDataTo(PropertyListData.EntryData data, StringBuilder buffer) {
			object value_ren = data.GetValue();
			string text = GetEntryDataValueAsString(value_ren);
			if (text != null) {
				string key = data.GetKey();
				buffer.Append("property ");
				buffer.Append(key);
				buffer.Append(" = ");
				buffer.Append(text);
				buffer.Append(";\n");
			}
		}

		/// <summary>
		/// The checks run in order: a string is returned unchanged, a Type gives its full name, a
		/// bool gives lower-case "true" or "false" (ToString would give "True" or "False"), and any
		/// other non-null value gives its ToString, so 3 becomes "3". Null returns null.
		/// </summary>
		string GetEntryDataValueAsString(object value_ren) {
			if (value_ren is string) {
				string value2 = (string)value_ren;
				return value2;
			}
			if (value_ren is Type) {
				Type value2 = (Type)value_ren;
				return value2.FullName;
			}
			if (value_ren is bool) {
				bool value2 = (bool)value_ren;
				return value2 ? "true" : "false";
			}
			if (value_ren != null) {
				object value2 = (object)value_ren;
				return value2.ToString();
			}
			return null;
		}

		/// <summary>
		/// Writes one declaration per in variable, in list order, inside the rule set block.
		/// </summary>
		void AddInVariablesTo(StringBuilder buffer) {
			for (int i = 0, n = GetInVariableDataCount(); i < n; i++) {
				VariableData data = GetInVariableData(i);
				AddVariableTo(data, buffer);
			}
		}

		/// <summary>
		/// Writes one declaration per out variable, in list order, after the in variables.
		/// </summary>
		void AddOutVariablesTo(StringBuilder buffer) {
			for (int i = 0, n = GetOutVariableDataCount(); i < n; i++) {
				VariableData data = GetOutVariableData(i);
				AddVariableTo(data, buffer);
			}
		}

		/// <summary>
		/// Writes a package block per record in list order; AddPackageVariablesTo skips the default
		/// package, whose variables are already inside the rule set block.
		/// </summary>
		void AddPackagesVariablesTo(StringBuilder buffer) {
			for (int i = 0, n = GetPackageDataCount(); i < n; i++) {
				PackageData data = GetPackageData(i);
				AddPackageVariablesTo(data, buffer);
			}
		}

		/// <summary>
		/// Without a package record with the empty name, GetDefaultPackageData returns null and
		/// no default package variables are written.
		/// </summary>
		void AddDefaultPackageVariablesTo(StringBuilder buffer) {
			PackageData defaultPackageData = GetDefaultPackageData();
			if (defaultPackageData == null) {
				return;
			}
			for (int i = 0, n = defaultPackageData.GetVariableDataCount(); i < n; i++) {
				VariableData data = defaultPackageData.GetVariableData(i);
				AddVariableTo(data, buffer);
			}
		}

		/// <summary>
		/// A package p with one variable gives "package p {\nvariables {\n", the declaration line,
		/// then "}\n}\n". A package without variables still gets an empty variables block.
		/// </summary>
		void AddPackageVariablesTo(PackageData packageData, StringBuilder buffer) {
			if (!packageData.IsDefault()) {
				string packageName = packageData.GetName();
				int variableDataCount = packageData.GetVariableDataCount();
				buffer.Append("package " + packageName + " {\n");
				buffer.Append("variables {\n");
				for (int i = 0; i < variableDataCount; i++) {
					VariableData data = packageData.GetVariableData(i);
					AddVariableTo(data, buffer);
				}
				buffer.Append("}\n");
				buffer.Append("}\n");
			}
		}

		/// <summary>
		/// The prefix comes from the modifier bits: 2 gives "in", 4 gives "out", 6 gives "inout".
		/// With neither bit set the line starts with a space, as in " T v;\n".
		/// </summary>
		void AddVariableTo(VariableData data, StringBuilder buffer) {
			string typeName = data.GetTypeName();
			string name = data.GetName();
			if (data.IsIn()) {
				buffer.Append("in");
			}
			if (data.IsOut()) {
				buffer.Append("out");
			}
			buffer.Append(" ");
			buffer.Append(typeName);
			buffer.Append(" ");
			buffer.Append(name);
			buffer.Append(";\n");
		}
	}
}
