/*
 * Keeps seven ordered lists for a debugger map: action strings, names, methods, fields, types,
 * function signatures and rule names. Each entry is held in a shared IlrReflectPool and stored on
 * disk as a pool index. An instance is filled either by copying every list out of an
 * IlrJitterDebuggerMap or by reading a binary stream, and the public Add methods can append more
 * entries afterwards. Copying, reading and Write all visit the lists in the same fixed order, so
 * the stream is a run of sections, each an Int32 count followed by that many Int32 pool indices.
 * Function signatures are the exception: each one writes its own name index and parameter list.
 * The reflect pool itself is written first only when Write is asked to, and the matching
 * constructor must then read it first.
 */
using System.IO;
using System.Collections;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;

using ILOG.Rules;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;
namespace ILOG.CoreRuleEngine.Engine.Sequential
{
	/// <summary>
	/// EditorBrowsable Never hides the class and each member from editor completion lists; it does
	/// not change what compiled callers can use.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public  class IlrJitterDebuggerMapPool
	{
		/// <summary>
		/// This shared pool owns the actual string, method, field and class entries, and every list
		/// below holds entries obtained from it. Their index values are what get serialized, so
		/// indices read back only make sense against this pool or one with the same entries at the
		/// same indices.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrReflectPool reflectPool;
		/// <summary>
		/// The string lists all draw on the same pool but stay separate because each is its own
		/// stream section with its own positions: position i in the action list and position i in
		/// the name list are unrelated entries.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ArrayList actionStringDataList;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ArrayList nameStringDataList;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ArrayList methodMethodDataList;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ArrayList fieldFieldDataList;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ArrayList typeClassDataList;
		/// <summary>
		/// Maps each IlrFunction to its FunctionSignature, so adding a function already seen
		/// returns the existing signature instead of creating a second one.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private Hashtable functionFunctionSignatureMap;
		/// <summary>
		/// Holds signatures in creation order; each signature's index field equals its position in
		/// this list.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ArrayList functionFunctionSignatureList;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ArrayList ruleNameStringDataList;
		/// <summary>
		/// Leaves every field null, so no list accessor or Add method can be used on an instance
		/// built this way.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private   IlrJitterDebuggerMapPool()
		{
		}
		/// <summary>
		/// Wraps the IlrReflect in a fresh IlrReflectPool and starts with all lists empty.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private   IlrJitterDebuggerMapPool( IlrReflect reflect) : this(new IlrReflectPool(reflect))
		{
		}
		/// <summary>
		/// Builds a new pool for the reflect object, then copies every list out of the given
		/// debugger map into it.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   IlrJitterDebuggerMapPool( IlrReflect reflect,  IlrJitterDebuggerMap map) : this(new IlrReflectPool(reflect))
		{
			SetDebuggerMap(map);
		}
		/// <summary>
		/// The IlrReflectPool is built from the same reader before any list is read. The stream
		/// must therefore start with a reflect pool as produced by Write(output, true), and only
		/// then does ReadDebuggerMapPool consume the remaining sections.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   IlrJitterDebuggerMapPool( IlrReflect reflect,  BinaryReader input) : this(new IlrReflectPool(reflect, input))
		{
			ReadDebuggerMapPool(input);
		}
		/// <summary>
		/// Every constructor except the parameterless one passes through here, so all collections
		/// exist and are empty before any filling starts.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private   IlrJitterDebuggerMapPool( IlrReflectPool reflectPool)
		{
		InitializeDebuggerMapPool(reflectPool);
		}
		/// <summary>
		/// Shares an existing pool, so several map pools can add to and index into one set of
		/// reflect entries.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   IlrJitterDebuggerMapPool( IlrReflectPool reflectPool,  IlrJitterDebuggerMap debuggerMap) : this(reflectPool)
		{
			SetDebuggerMap(debuggerMap);
		}
		/// <summary>
		/// Expects a stream with no leading reflect pool, matching Write(output, false); each index
		/// read is resolved against the supplied pool as it stands.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   IlrJitterDebuggerMapPool( IlrReflectPool reflectPool,  BinaryReader input) : this(reflectPool)
		{
			ReadDebuggerMapPool(input);
		}
		/// <summary>
		/// Assigns the pool and allocates new, empty collections, so any entries held before are
		/// dropped.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void InitializeDebuggerMapPool( IlrReflectPool reflectPool)
		{
			this.reflectPool = reflectPool;
			actionStringDataList = new ArrayList();
			nameStringDataList = new ArrayList();
			methodMethodDataList = new ArrayList();
			fieldFieldDataList = new ArrayList();
			typeClassDataList = new ArrayList();
			functionFunctionSignatureMap = new Hashtable();
			functionFunctionSignatureList = new ArrayList();
			ruleNameStringDataList = new ArrayList();
		}
		/// <summary>
		/// The call order here mirrors ReadDebuggerMapPool and Write, and it decides the order in
		/// which new entries reach the reflect pool; within each list, order follows the debugger
		/// map's own indices.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void SetDebuggerMap( IlrJitterDebuggerMap debuggerMap)
		{
			SetActionStringDatas(debuggerMap);
			SetNameStringDatas(debuggerMap);
			SetMethodMethodDatas(debuggerMap);
			SetFieldFieldDatas(debuggerMap);
			SetTypeClassDatas(debuggerMap);
			SetFunctionFunctionSignatures(debuggerMap);
			SetRuleNameStringDatas(debuggerMap);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   IlrReflectPool GetReflectPool()
		{
			return reflectPool;
		}
		/// <summary>
		/// Section order must match Write exactly. Each reader consumes an Int32 count and then its
		/// entries, so reading the lists out of order would take one section's count or indices as
		/// another's.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void ReadDebuggerMapPool( BinaryReader input)
		{
			ReadActionStringDatas(input);
			ReadNameStringDatas(input);
			ReadMethodMethodDatas(input);
			ReadFieldFieldDatas(input);
			ReadTypeClassDatas(input);
			ReadFunctionFunctionSignatures(input);
			ReadRuleNameStringDatas(input);
		}
		/// <summary>
		/// With writeReflectPool true, the output can be read by the constructors taking an
		/// IlrReflect and a BinaryReader. With false, it can be read by those taking an
		/// IlrReflectPool, which must hold the same entries at the same indices.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   void Write( BinaryWriter output,  bool writeReflectPool)
		{
			if (writeReflectPool)
			{
				reflectPool.Write(output);
			}
			WriteActionStringDatas(output);
			WriteNameStringDatas(output);
			WriteMethodMethodDatas(output);
			WriteFieldFieldDatas(output);
			WriteTypeClassDatas(output);
			WriteFunctionFunctionSignatures(output);
			WriteRuleNameStringDatas(output);
		}
		/// <summary>
		/// Each count-and-getter pair lets callers walk a list by position; an index outside 0 to
		/// count-1 makes ArrayList throw ArgumentOutOfRangeException.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   int GetActionStringDataCount()
		{
			return actionStringDataList.Count;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   IlrReflectPool.StringData GetActionStringData( int index)
		{
			return (IlrReflectPool.StringData) actionStringDataList[index];
		}
		/// <summary>
		/// Puts the string in the reflect pool and appends the returned entry, so the new action's
		/// position equals the previous count. The entry is returned so the caller can use its pool
		/// index directly. Adding the same text twice gives two list positions, whatever the pool
		/// does with the repeated string.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   IlrReflectPool.StringData AddActionStringData( string action)
		{
			IlrReflectPool.StringData data_ = reflectPool.PutStringData(action);
			AddActionStringData(data_);
			return data_;
		}
		/// <summary>
		/// This private overload serves both the public Add and the reader, so every append to the
		/// list happens in one place.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void AddActionStringData( IlrReflectPool.StringData data)
		{
			Collections.Add(actionStringDataList, data);
		}
		/// <summary>
		/// Copies actions in the debugger map's own order, so position i here holds the map's
		/// action i.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void SetActionStringDatas( IlrJitterDebuggerMap debuggerMap)
		{
			int count = debuggerMap.GetActionCount();
			for (int index = 0; index < count; index ++)
			{
				string action = debuggerMap.GetAction(index);
				AddActionStringData(action);
			}
		}
		/// <summary>
		/// Each Int32 after the count is a reflect pool index, not a list position. GetStringData
		/// resolves it, so the pool must already hold that entry when this runs.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void ReadActionStringDatas( BinaryReader input)
		{
			int count = input.ReadInt32();
			for (int index = 0; index < count; index ++)
			{
				int dataindex = input.ReadInt32();
				IlrReflectPool.StringData data = reflectPool.GetStringData(dataindex);
				AddActionStringData(data);
			}
		}
		/// <summary>
		/// For example, two actions whose pool entries have indices 3 and 7 are written as the
		/// Int32 values 2, 3, 7: the count first, then each index in list order.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void WriteActionStringDatas( BinaryWriter output)
		{
			int count = GetActionStringDataCount();
			output.Write(count);
			for (int index = 0; index < count; index ++)
			{
				IlrReflectPool.StringData data = GetActionStringData(index);
				output.Write(data.index);
			}
		}
		/// <summary>
		/// Name strings follow the same pattern as actions and form the second section of the
		/// stream.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   int GetNameStringDataCount()
		{
			return nameStringDataList.Count;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   IlrReflectPool.StringData GetNameStringData( int index)
		{
			return (IlrReflectPool.StringData) nameStringDataList[index];
		}
		/// <summary>
		/// Public entry point for appending one more name after construction; the entry lands in
		/// the same pool every other list uses.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   IlrReflectPool.StringData AddNameStringData( string name)
		{
			IlrReflectPool.StringData data_ = reflectPool.PutStringData(name);
			AddNameStringData(data_);
			return data_;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private   void AddNameStringData( IlrReflectPool.StringData data)
		{
			Collections.Add(nameStringDataList, data);
		}
		/// <summary>
		/// Copies names in the debugger map's order, so positions here line up with the map's name
		/// indices.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void SetNameStringDatas( IlrJitterDebuggerMap debuggerMap)
		{
			int count = debuggerMap.GetNameCount();
			for (int index = 0; index < count; index ++)
			{
				string name = debuggerMap.GetName(index);
				AddNameStringData(name);
			}
		}
		/// <summary>
		/// Runs as the second section, immediately after the action section has been consumed.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void ReadNameStringDatas( BinaryReader input)
		{
			int count = input.ReadInt32();
			for (int index = 0; index < count; index ++)
			{
				int dataindex = input.ReadInt32();
				IlrReflectPool.StringData data = reflectPool.GetStringData(dataindex);
				AddNameStringData(data);
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void WriteNameStringDatas( BinaryWriter output)
		{
			int count = GetNameStringDataCount();
			output.Write(count);
			for (int index = 0; index < count; index ++)
			{
				IlrReflectPool.StringData data = GetNameStringData(index);
				output.Write(data.index);
			}
		}
		/// <summary>
		/// Method entries come from PutMethodData and are serialized by their pool index, just like
		/// strings.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   int GetMethodMethodDataCount()
		{
			return methodMethodDataList.Count;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   IlrReflectPool.MethodData GetMethodMethodData( int index)
		{
			return (IlrReflectPool.MethodData) methodMethodDataList[index];
		}
		/// <summary>
		/// Registers the reflected method in the pool and appends its entry, returning it so
		/// callers can record the pool index.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   IlrReflectPool.MethodData AddMethodMethodData( IlrReflectMethod method)
		{
			IlrReflectPool.MethodData data_ = reflectPool.PutMethodData(method);
			AddMethodMethodData(data_);
			return data_;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void AddMethodMethodData( IlrReflectPool.MethodData method)
		{
			Collections.Add(methodMethodDataList, method);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void SetMethodMethodDatas( IlrJitterDebuggerMap debuggerMap)
		{
			int count = debuggerMap.GetMethodCount();
			for (int index = 0; index < count; index ++)
			{
				IlrReflectMethod method = debuggerMap.GetMethod(index);
				AddMethodMethodData(method);
			}
		}
		/// <summary>
		/// Indices here are resolved with GetMethodData rather than GetStringData, so a value in
		/// this section always names a method entry.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void ReadMethodMethodDatas( BinaryReader input)
		{
			int count = input.ReadInt32();
			for (int index = 0; index < count; index ++)
			{
				int dataindex = input.ReadInt32();
				IlrReflectPool.MethodData data = reflectPool.GetMethodData(dataindex);
				AddMethodMethodData(data);
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void WriteMethodMethodDatas( BinaryWriter output)
		{
			int count = GetMethodMethodDataCount();
			output.Write(count);
			for (int index = 0; index < count; index ++)
			{
				IlrReflectPool.MethodData data = GetMethodMethodData(index);
				output.Write(data.index);
			}
		}
		/// <summary>
		/// Fields form the fourth section and follow the same pattern as methods, resolved through
		/// GetFieldData.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   int GetFieldFieldDataCount()
		{
			return fieldFieldDataList.Count;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   IlrReflectPool.FieldData GetFieldFieldData( int index)
		{
			return (IlrReflectPool.FieldData) fieldFieldDataList[index];
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   IlrReflectPool.FieldData AddFieldFieldData( IlrReflectField field)
		{
			IlrReflectPool.FieldData data_ = reflectPool.PutFieldData(field);
			AddFieldFieldData(data_);
			return data_;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void AddFieldFieldData( IlrReflectPool.FieldData field)
		{
			Collections.Add(fieldFieldDataList, field);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void SetFieldFieldDatas( IlrJitterDebuggerMap debuggerMap)
		{
			int count = debuggerMap.GetFieldCount();
			for (int index = 0; index < count; index ++)
			{
				IlrReflectField field = debuggerMap.GetField(index);
				AddFieldFieldData(field);
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void ReadFieldFieldDatas( BinaryReader input)
		{
			int count = input.ReadInt32();
			for (int index = 0; index < count; index ++)
			{
				int dataindex = input.ReadInt32();
				IlrReflectPool.FieldData data = reflectPool.GetFieldData(dataindex);
				AddFieldFieldData(data);
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void WriteFieldFieldDatas( BinaryWriter output)
		{
			int count = GetFieldFieldDataCount();
			output.Write(count);
			for (int index = 0; index < count; index ++)
			{
				IlrReflectPool.FieldData data = GetFieldFieldData(index);
				output.Write(data.index);
			}
		}
		/// <summary>
		/// Types are stored as ClassData, the same kind of entry FunctionSignature uses for
		/// parameter types, so both refer into the same pool.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   int GetTypeClassDataCount()
		{
			return typeClassDataList.Count;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   IlrReflectPool.ClassData GetTypeClassData( int index)
		{
			return (IlrReflectPool.ClassData) typeClassDataList[index];
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   IlrReflectPool.ClassData AddTypeClassData( IlrReflectClass type)
		{
			IlrReflectPool.ClassData data_ = reflectPool.PutClassData(type);
			AddTypeClassData(data_);
			return data_;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void AddTypeClassData( IlrReflectPool.ClassData type)
		{
			Collections.Add(typeClassDataList, type);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void SetTypeClassDatas( IlrJitterDebuggerMap debuggerMap)
		{
			int count = debuggerMap.GetTypeCount();
			for (int index = 0; index < count; index ++)
			{
				IlrReflectClass type = debuggerMap.GetType(index);
				AddTypeClassData(type);
			}
		}
		/// <summary>
		/// Fifth section; it is the last plain-index section before the function signatures.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void ReadTypeClassDatas( BinaryReader input)
		{
			int count = input.ReadInt32();
			for (int index = 0; index < count; index ++)
			{
				int dataindex = input.ReadInt32();
				IlrReflectPool.ClassData data = reflectPool.GetClassData(dataindex);
				AddTypeClassData(data);
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void WriteTypeClassDatas( BinaryWriter output)
		{
			int count = GetTypeClassDataCount();
			output.Write(count);
			for (int index = 0; index < count; index ++)
			{
				IlrReflectPool.ClassData data = GetTypeClassData(index);
				output.Write(data.index);
			}
		}
		/// <summary>
		/// Unlike the other lists, signatures are objects owned by this pool rather than reflect
		/// pool entries, so they are written out in full instead of as a single index.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   int GetFunctionFunctionSignatureCount()
		{
			return functionFunctionSignatureList.Count;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   IlrJitterDebuggerMapPool.FunctionSignature GetFunctionFunctionSignature( int index)
		{
			return (IlrJitterDebuggerMapPool.FunctionSignature) functionFunctionSignatureList[index];
		}
		/// <summary>
		/// Looks the function up in the map first. On a miss, the new signature's index is the
		/// current count, so the first function gets 0 and the second gets 1. A function added
		/// again returns its existing signature and adds no list entry. The map and list are
		/// updated together, which keeps each index equal to its list position.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   IlrJitterDebuggerMapPool.FunctionSignature AddFunctionFunctionSignature( IlrFunction function)
		{
			IlrJitterDebuggerMapPool.FunctionSignature signature = (IlrJitterDebuggerMapPool.FunctionSignature) Collections.Get(functionFunctionSignatureMap, function);
			if (signature == null)
			{
				int index = GetFunctionFunctionSignatureCount();
				signature = new IlrJitterDebuggerMapPool.FunctionSignature(reflectPool, index, function);
				Collections.Put(functionFunctionSignatureMap, function, signature);
				AddFunctionFunctionSignature(signature);
			}
			return signature;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void AddFunctionFunctionSignature( IlrJitterDebuggerMapPool.FunctionSignature signature)
		{
			Collections.Add(functionFunctionSignatureList, signature);
		}
		/// <summary>
		/// Goes through the deduplicating Add, so a function listed twice in the debugger map
		/// yields one signature, and the list can end up shorter than the map's function count.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void SetFunctionFunctionSignatures( IlrJitterDebuggerMap debuggerMap)
		{
			int count = debuggerMap.GetFunctionCount();
			for (int index = 0; index < count; index ++)
			{
				IlrFunction function = debuggerMap.GetFunction(index);
				AddFunctionFunctionSignature(function);
			}
		}
		/// <summary>
		/// Each signature reads its own nested data from the stream. The loop counter becomes its
		/// index, which keeps index equal to list position, as on the add path.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void ReadFunctionFunctionSignatures( BinaryReader input)
		{
			int count = input.ReadInt32();
			for (int index = 0; index < count; index ++)
			{
				IlrJitterDebuggerMapPool.FunctionSignature signature;
				signature = new IlrJitterDebuggerMapPool.FunctionSignature(reflectPool, index, input);
				AddFunctionFunctionSignature(signature);
			}
		}
		/// <summary>
		/// Writes the count, then each signature's name index, parameter count and parameter class
		/// indices, in list order. For example, one function f(A, B) with name entry 5 and class
		/// entries 8 and 9 is written as 1, 5, 2, 8, 9.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void WriteFunctionFunctionSignatures( BinaryWriter output)
		{
			int count = GetFunctionFunctionSignatureCount();
			output.Write(count);
			for (int index = 0; index < count; index ++)
			{
				IlrJitterDebuggerMapPool.FunctionSignature signature = GetFunctionFunctionSignature(index);
				signature.Write(output);
			}
		}
		/// <summary>
		/// Rule names form the seventh and final section, after the function signatures.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   int GetRuleNameStringDataCount()
		{
			return ruleNameStringDataList.Count;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   IlrReflectPool.StringData GetRuleNameStringData( int index)
		{
			return (IlrReflectPool.StringData) ruleNameStringDataList[index];
		}
		/// <summary>
		/// Same pool-then-append steps as AddActionStringData, but kept in a separate list and a
		/// separate stream section.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public   IlrReflectPool.StringData AddRuleNameStringData( string name)
		{
			IlrReflectPool.StringData data_ = reflectPool.PutStringData(name);
			AddRuleNameStringData(data_);
			return data_;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void AddRuleNameStringData( IlrReflectPool.StringData data)
		{
			Collections.Add(ruleNameStringDataList, data);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void SetRuleNameStringDatas( IlrJitterDebuggerMap debuggerMap)
		{
			int count = debuggerMap.GetRuleNameCount();
			for (int index = 0; index < count; index ++)
			{
				string name = debuggerMap.GetRuleName(index);
				AddRuleNameStringData(name);
			}
		}
		/// <summary>
		/// Last reader; once it returns, the stream position sits just past this map pool's data.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void ReadRuleNameStringDatas( BinaryReader input)
		{
			int count = input.ReadInt32();
			for (int index = 0; index < count; index ++)
			{
				int dataindex = input.ReadInt32();
				IlrReflectPool.StringData data = reflectPool.GetStringData(dataindex);
				AddRuleNameStringData(data);
			}
		}
		/// <summary>
		/// Last section written; this class writes nothing after it.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		 private   void WriteRuleNameStringDatas( BinaryWriter output)
		{
			int count = GetRuleNameStringDataCount();
			output.Write(count);
			for (int index = 0; index < count; index ++)
			{
				IlrReflectPool.StringData data = GetRuleNameStringData(index);
				output.Write(data.index);
			}
		}
		/// <summary>
		/// Describes a function by its name and ordered parameter classes, all held as reflect pool
		/// entries. It can therefore be stored as indices and later resolved to an IlrFunction in a
		/// ruleset by name and parameter types.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public class FunctionSignature
		{
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public IlrReflectPool reflectPool;
			/// <summary>
			/// Position of this signature in its owning pool's list; the parameterless constructor
			/// sets it to -1. Write does not output it; readers rebuild it from the order of
			/// signatures in the stream.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public int index;
			/// <summary>
			/// Null until SetFunction or Read sets it; GetName and Write dereference it, so one of
			/// those must run first.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public IlrReflectPool.StringData nameData;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private ArrayList parameterClassDataList;
			/// <summary>
			/// Creates a signature with no pool and index -1. SetFunction, Read and
			/// AddParameterClass all use the pool, so they cannot run until reflectPool is
			/// assigned.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public  FunctionSignature() : this(null, -1)
			{
			}
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public  FunctionSignature( IlrReflectPool reflectPool,  int index)
			{
				this.reflectPool = reflectPool;
				this.index = index;
				nameData = null;
				parameterClassDataList = new ArrayList();
			}
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public  FunctionSignature( IlrReflectPool reflectPool,  int index,  IlrFunction function) : this(reflectPool, index)
			{
				SetFunction(function);
			}
			/// <summary>
			/// Stores the function name in the pool and appends one ClassData per argument. The
			/// parameters are added after any already held rather than replacing them.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public   void SetFunction( IlrFunction function)
			{
				string name = function.GetName();
				nameData = reflectPool.PutStringData(name);
				AddParameterClasses(function);
			}
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public  FunctionSignature( IlrReflectPool reflectPool,  int index,  BinaryReader input) : this(reflectPool, index)
			{
				Read(input);
			}
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public   string GetName()
			{
				return nameData.value_ren;
			}
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public   int GetParameterCount()
			{
				return parameterClassDataList.Count;
			}
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public   IlrReflectPool.ClassData GetParameterClassData( int index)
			{
				return (IlrReflectPool.ClassData) parameterClassDataList[index];
			}
			/// <summary>
			/// Resolves the stored ClassData back to an IlrReflectClass through its pool entry.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public   IlrReflectClass GetParameterClass( int index)
			{
				IlrReflectPool.ClassData data = GetParameterClassData(index);
				return data.GetReflectClass();
			}
			/// <summary>
			/// Uses each argument binding's declared type in argument order, so parameter i matches
			/// argument i.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public   void AddParameterClasses( IlrFunction function)
			{
				int count = function.GetArgumentCount();
				for (int index = 0; index < count; index ++)
				{
					IlrVariableBinding binding = function.GetArgumentAt(index);
					AddParameterClass(binding.type);
				}
			}
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public   void AddParameterClass( IlrReflectClass clazz)
			{
				IlrReflectPool.ClassData data_ = reflectPool.PutClassData(clazz);
				AddParameterClassData(data_);
			}
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public   void AddParameterClassData( IlrReflectPool.ClassData data)
			{
				Collections.Add(parameterClassDataList, data);
			}
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public   void Write( BinaryWriter output)
			{
				output.Write(nameData.index);
				WriteParameters(output);
			}
			/// <summary>
			/// Reads the layout Write produces: the name index, then the parameter count and the
			/// class indices.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public   void Read( BinaryReader input)
			{
				int nameDataindex = input.ReadInt32();
				nameData = reflectPool.GetStringData(nameDataindex);
				ReadParameters(input);
			}
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public   void WriteParameters( BinaryWriter output)
			{
				int count = GetParameterCount();
				output.Write(count);
				for (int index = 0; index < count; index ++)
				{
					IlrReflectPool.ClassData data = GetParameterClassData(index);
					output.Write(data.index);
				}
			}
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public   void ReadParameters( BinaryReader input)
			{
				int count = input.ReadInt32();
				for (int index = 0; index < count; index ++)
				{
					int dataindex = input.ReadInt32();
					IlrReflectPool.ClassData data = reflectPool.GetClassData(dataindex);
					AddParameterClassData(data);
				}
			}
			/// <summary>
			/// Rebuilds the parameter type array and asks the ruleset for a function with this name
			/// and those types; what happens when none matches is up to RuleSetBase.GetFunction.
			/// For example, a signature f with parameters A and B looks up f with the array [A, B].
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public   IlrFunction GetFunction( RuleSetBase ruleset)
			{
				string name = GetName();
				int n = GetParameterCount();
				IlrReflectClass[] parameterClasses = new IlrReflectClass[n];
				for (int i = 0; i < n; i ++)
				{
					IlrReflectClass parameterClass = GetParameterClass(i);
					parameterClasses[i] = parameterClass;
				}
				IlrFunction function = ruleset.GetFunction(name, parameterClasses);
				return function;
			}
		}
	}
}
