/*
 * Translates rule-engine runtime value trees into expression nodes of a code-generation library,
 * so compiled code can evaluate them. Callers enter through MakeExpr(IlrRtValue), which first
 * looks in a per-jitter map of values already bound to expressions. Next it may try the value
 * cache, and otherwise calls back into the value's ExploreValue, which double-dispatches to the
 * matching ExploreValue overload here. Members with a native .NET counterpart are emitted as
 * direct reflection-based nodes; the others go through a class-driver jitter that must be
 * installed with SetClassDriver first. Subclasses supply scope handling and the abstract MakeExpr
 * overloads for tests, context, instance, variable, function and scope values.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Util;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Sequential.Test;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Jit;
using ILOG.CoreRuleEngine.Jit.Lang;
using ILOG.CoreRuleEngine.Util;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Sequential
{
	/// <summary>
	/// Concrete subclasses must supply the scope stack used while collect-in-source bindings are
	/// generated, plus the expression builders for value kinds this base class only routes to.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrValueJitter : IlrValueExplorer
	{
		/// <summary>
		/// Shared empty argument array passed to parameterless invokes, such as property getters
		/// and instance custom operators, so they need no new array each time.
		/// </summary>
		protected internal static readonly SolbevanJITExpr[] NO_EXPRS = new SolbevanJITExpr[0];
		/// <summary>
		/// Maps an IlrRtValue to the expression that already stands for it, such as a loop local or
		/// container local. MakeExpr consults it before any caching or exploring, so a mapped value
		/// is always emitted as that expression.
		/// </summary>
		private readonly Hashtable objectMap;
		private IlrJitterClassDriver classDriver;
		private IlrJitterClassDriverJitter classDriverJitter;
		/// <summary>
		/// Only ActivateDebugging writes this flag, and it changes only while a debugger map is
		/// set.
		/// </summary>
		private bool debuggingActivated;
		private IlrJitterDebuggerMap debuggerMap;
		private IlrJitterDebuggerJitter debuggerJitter;
		/// <summary>
		/// The equivalence set and cache jitter are set together by SetValueCaching and dropped
		/// together by a deep clear; the cache-body helpers below use both and need them non-null.
		/// </summary>
		private IlrRtValueEquivalenceSet valueEquivalenceSet;
		private IlrValueCacheJitter valueCacheJitter;
		/// <summary>
		/// Runtime switch for value caching. MakeExpr reads the cache only when this is true and a
		/// cache jitter is present, so either missing leaves caching off.
		/// </summary>
		private bool valueCaching;
		protected internal readonly SolbevanJITReflect jitReflect;
		protected internal readonly SolbevanJITNodeFactory jitFactory;
		protected internal readonly IlrBoxJitter boxJitter;
		/// <summary>
		/// Scope callbacks bracket generated bindings: AddObjectCondition pushes before
		/// AddLhsBinding registers variables through AddVariable and pops in a finally block.
		/// </summary>
		protected internal abstract void PushScope();
		protected internal abstract void AddVariable(IlrVariableBinding binding, SolbevanJITExpr variable);
		protected internal abstract void PopScope();
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract SolbevanJITExpr MakeExpr(IlrRtTest test);
		protected internal abstract SolbevanJITExpr MakeClassDriverExpr();
		protected internal abstract SolbevanJITExpr MakeDebuggerExpr();
		protected internal abstract SolbevanJITExpr MakeExpr(Type clazz);
		protected internal abstract SolbevanJITExpr MakeExpr(IlrRtContextValue value_ren);
		protected internal abstract SolbevanJITExpr MakeExpr(IlrRtInstanceValue value_ren);
		protected internal abstract SolbevanJITExpr MakeExpr(IlrVariableBinding value_ren);
		protected internal abstract SolbevanJITExpr MakeExpr(IlrRtEventTimeValue value_ren);
		protected internal abstract SolbevanJITExpr MakeExpr(IlrFunctionValue value_ren);
		protected internal abstract SolbevanJITExpr MakeExpr(IlrRtPropertyAccessValue value_ren);
		protected internal abstract SolbevanJITExpr MakeIncr(IlrUnaryOperator oper, IlrRtAssignable assignable);
		protected internal abstract SolbevanJITExpr MakeInstanceOfTest(SolbevanJITExpr jitExpr, IlrReflectClass type);
		protected internal abstract String MakeNewArrayError();
		protected internal abstract SolbevanJITExpr MakeExpr(IlrRtScopeValue value_ren);
		/// <summary>
		/// Leaves every field null, including the object map and the reflection objects; the
		/// map-based and type-building members need the reflect constructor.
		/// </summary>
		protected internal IlrValueJitter()
		{
			this.objectMap = null;
			this.classDriver = null;
			this.classDriverJitter = null;
			this.debuggingActivated = false;
			this.debuggerMap = null;
			this.debuggerJitter = null;
			this.valueEquivalenceSet = null;
			this.valueCacheJitter = null;
			this.valueCaching = false;
			this.jitReflect = null;
			this.jitFactory = null;
			this.boxJitter = null;
		}

		/// <summary>
		/// The node factory and box jitter both come from the given reflect object, so all nodes
		/// built by this jitter share one reflection context and name generator.
		/// </summary>
		protected internal IlrValueJitter(SolbevanJITReflect reflect)
		{
			this.objectMap = new Hashtable();
			this.classDriver = null;
			this.classDriverJitter = null;
			this.debuggingActivated = false;
			this.debuggerMap = null;
			this.debuggerJitter = null;
			this.valueEquivalenceSet = null;
			this.valueCacheJitter = null;
			this.valueCaching = false;
			this.jitReflect = reflect;
			this.jitFactory = reflect.GetNodeFactory();
			this.boxJitter = new IlrBoxJitter(reflect);
		}

		/// <summary>
		/// Virtual so subclasses can clear their own state too; this base version only runs
		/// ClearValueJitter.
		/// </summary>
		protected internal virtual void
		 Clear
			(bool deep)
		{
			ClearValueJitter(deep);
		}

		/// <summary>
		/// A shallow clear only forgets value-to-expression bindings. A deep clear also drops the
		/// value-cache collaborators and restarts generated names. The valueCaching flag keeps its
		/// value either way, but with no cache jitter MakeExpr skips the cache.
		/// </summary>
		protected internal void ClearValueJitter(bool deep)
		{
			ClearObjectMap();
			if (deep)
			{
				valueEquivalenceSet = null;
				valueCacheJitter = null;
				ClearNameGenerator();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITReflect GetJITReflect() { return jitReflect; }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITNodeFactory GetJITFactory() { return jitFactory; }
		/// <summary>
		/// Restarts the reflect object's generated local names; a deep clear calls it as well.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]

		public void
		 ClearNameGenerator()
		{
			jitReflect.ClearNameGenerator();
		}

		/// <summary>
		/// Every temporary local in this class takes its name from here, so each call consumes one
		/// name from the shared generator.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public String
		 GetNextName()
		{
			return jitReflect.GetNextName();
		}

		protected internal void ClearClassDriver()
		{
			classDriver = null;
			classDriverJitter = null;
		}

		protected internal IlrJitterClassDriver GetClassDriver() { return classDriver; }

		/// <summary>
		/// Null clears both the driver and its jitter; otherwise a new class-driver jitter is built
		/// over the shared box jitter. Every non-native member access and dynamic cast goes through
		/// GetClassDriverJitter, so it must be set before such values are compiled.
		/// </summary>
		protected internal void SetClassDriver(IlrJitterClassDriver classDriver)
		{
			if (classDriver == null)
			{
				ClearClassDriver();
			}
			else
			{
				this.classDriver = classDriver;
				this.classDriverJitter = new IlrJitterClassDriverJitter(boxJitter, classDriver);
			}
		}

		protected internal IlrJitterClassDriverJitter GetClassDriverJitter() { return classDriverJitter; }
		[EditorBrowsable(EditorBrowsableState.Never)]

		public void
		 ClearDebuggerMap()
		{
			debuggerMap = null;
			debuggerJitter = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool
		 HasDebuggerMap()
		{
			return debuggerMap != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrJitterDebuggerMap GetDebuggerMap() { return debuggerMap; }
		/// <summary>
		/// Same pattern as SetClassDriver: null clears both the map and its jitter, and a non-null
		/// map gets a fresh debugger jitter sharing the box jitter.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]

		public void SetDebuggerMap
			(IlrJitterDebuggerMap debuggerMap)
		{
			if (debuggerMap == null)
			{
				ClearDebuggerMap();
			}
			else
			{
				this.debuggerMap = debuggerMap;
				this.debuggerJitter = new IlrJitterDebuggerJitter(boxJitter, debuggerMap);
			}
		}

		protected internal IlrJitterDebuggerJitter GetDebuggerJitter() { return debuggerJitter; }

		protected internal bool IsDebuggingActivated() { return debuggingActivated; }

		/// <summary>
		/// Returns the previous flag so callers can restore it. The request is ignored while no
		/// debugger map is set, and ClearDebuggerMap leaves the flag as it was.
		/// </summary>
		protected internal
		 bool ActivateDebugging
			(bool on)
		{
			bool previous = debuggingActivated;
			if (debuggerMap != null)
			{
				debuggingActivated = on;
			}
			return previous;
		}

		/// <summary>
		/// Boxing, unboxing and boxed argument arrays are all delegated to the box jitter built in
		/// the constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITExpr
		 MakeBox(
			SolbevanJITExpr expr)
		{
			return boxJitter.MakeBox(expr);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITExpr MakeUnbox
			(SolbevanJITExpr expr, IlrReflectClass type)
		{
			return boxJitter.MakeUnbox(expr, type);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITExpr MakeBoxedArguments
			(SolbevanJITExpr[] argExprs)
		{
			return boxJitter.MakeBoxedArguments(argExprs);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]

		public void
		 ClearObjectMap()
		{
			objectMap.Clear();
		}

		/// <summary>
		/// Binds a value to a fixed expression; until it is removed, MakeExpr and MakeUncachedExpr
		/// return that expression instead of exploring the value. A second put for the same value
		/// replaces the first binding.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddObjectExpr
			(IlrRtValue value_ren, SolbevanJITExpr obj0)
		{
			Collections.Put(objectMap, value_ren, obj0);
		}

		/// <summary>
		/// Callers treat a null result as no binding for the value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]

		public SolbevanJITExpr GetObjectExpr
			(IlrRtValue value_ren)
		{
			return (SolbevanJITExpr)Collections.Get(objectMap, value_ren);
		}

		/// <summary>
		/// Used in finally blocks so a temporary binding never outlives the code that introduced
		/// it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITExpr RemoveObjectExpr
			(IlrRtValue value_ren)
		{
			return (SolbevanJITExpr)Collections.Remove(objectMap, value_ren);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITType MakeObjectType()
		{
			SolbevanJITType type = jitReflect.GetObjectType();
			return type;
		}

		/// <summary>
		/// The type argument is ignored; non-native primitives, enums and classes with no generic
		/// info all become the object type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITType MakeDynamicType(IlrType type)
		{
			return MakeObjectType();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITType MakeNonNativePrimitiveType(IlrType type)
		{
			return MakeDynamicType(type);
		}

		/// <summary>
		/// Rebuilds a generic instantiation. With no generic info the class is treated as dynamic.
		/// With info but no generic definition, or a definition that yields no JIT type, the raw
		/// class is used. Otherwise each type parameter is converted through MakeType and the
		/// definition is instantiated with them. For example, a list of a BOM class with a native
		/// list definition instantiates that definition with one converted argument.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITType MakeNonNativeClassType(IlrClass type)
		{
			IlrClass_Constants.IlrGenericClassInfo info = type.GetGenericInfo();
			if (info == null)
			{
				return MakeDynamicType(type);
			}
			IlrClass definition = info.GetGenericDefinition();
			if (definition == null)
			{
				IlrClass raw_type = info.GetRawClass();
				SolbevanJITType ret = MakeType(raw_type);
				return ret;
			}
			SolbevanJITType jit_clazz = MakeGenericClassType(definition);
			if (jit_clazz == null)
			{
				IlrClass raw_type = info.GetRawClass();
				SolbevanJITType ret = MakeType(raw_type);
				return ret;
			}
			IlrType[] type_params = info.GetTypeParameters();
			int n = type_params.Length;
			SolbevanJITType[] jit_types = new SolbevanJITType[n];
			for (int j = 0; j < n; ++j)
			{
				IlrType type_param = type_params[j];
				SolbevanJITType jit_type_param = MakeType(type_param);
				jit_types[j] = jit_type_param;
			}
			SolbevanJITType jit_type = jit_clazz.Instantiate(jit_types);
			return jit_type;
		}

		/// <summary>
		/// A native definition is looked up directly by reflection; otherwise it is treated as
		/// another non-native class and goes back through MakeNonNativeClassType.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITType MakeGenericClassType(IlrClass type)
		{
			Type native = type.GetNativeClass();
			if (native != null)
			{
				SolbevanJITType res = jitReflect.GetType(native);
				return res;
			}
			SolbevanJITType jit_type = MakeNonNativeClassType(type);
			return jit_type;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITType MakeNonNativeEnumType(IlrEnum type)
		{
			return MakeDynamicType(type);
		}

		/// <summary>
		/// Converts the component type first, recursing for nested arrays, and then asks for its
		/// array type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]

		private SolbevanJITType MakeNonNativeArrayType
			(IlrType type)
		{
			IlrType component_type = type.GetComponentType();
			SolbevanJITType jit_component_type = MakeType(component_type);
			SolbevanJITType jit_type = jit_component_type.GetArrayType();
			return jit_type;
		}

		/// <summary>
		/// Builds a named type parameter with one constraint of kind 0 per bound, each bound
		/// converted through MakeType.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITType MakeNonNativeTypeVariable(IlrTypeVariable type)
		{
			String name = type.GetName();
			IlrType[] bounds = type.GetBounds();
			SolbevanJITTypeParameterFactory factory = new SolbevanJITTypeParameterFactory(jitReflect, name);
			for (int i = 0; i < bounds.Length; ++i)
			{
				IlrType bound = bounds[i];
				SolbevanJITType jit_bound = MakeType(bound);
				SolbevanJITTypeConstraint constraint = new SolbevanJITTypeConstraint(0, jit_bound);
				factory.AddConstraint(constraint);
			}
			return factory;
		}

		/// <summary>
		/// Builds an unnamed type parameter: the types returned by GetUpperBounds become
		/// constraints of kind 0 and those returned by GetLowerBounds constraints of kind 1, in
		/// that order.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITType MakeNonNativeWildcardType(IlrWildcardType type)
		{
			IlrType[] lbounds = type.GetUpperBounds();
			IlrType[] ubounds = type.GetLowerBounds();
			SolbevanJITTypeParameterFactory factory = new SolbevanJITTypeParameterFactory(jitReflect);
			for (int i = 0; i < lbounds.Length; ++i)
			{
				IlrType bound = lbounds[i];
				SolbevanJITType jit_bound = MakeType(bound);
				SolbevanJITTypeConstraint constraint = new SolbevanJITTypeConstraint
					(0, jit_bound);
				factory.AddConstraint(constraint);
			}
			for (int i = 0; i < ubounds.Length; ++i)
			{
				IlrType bound = ubounds[i];
				SolbevanJITType jit_bound = MakeType(bound);
				SolbevanJITTypeConstraint constraint = new
					SolbevanJITTypeConstraint(1, jit_bound);
				factory.AddConstraint(constraint);
			}
			return factory;
		}

		/// <summary>
		/// A null type becomes the object type. A type with a native class is reflected directly,
		/// and a generic native type used as a raw BOM class is reduced to its raw type. The other
		/// cases are tried in the order primitive, enum, array, type variable, wildcard, class;
		/// anything left over becomes the object type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITType MakeType(IlrType type)
		{
			if (type == null)
			{
				return MakeObjectType();
			}
			Type native = type.GetNativeClass();
			if (native != null)
			{
				SolbevanJITType jit_type = jitReflect.GetType(native);
				if (jit_type.IsGeneric() && IlrClassUtilities.IsRawClass(type))
				{
					jit_type = jit_type.GetRawType();
				}
				return jit_type;
			}
			else if (type.IsPrimitiveType())
			{
				return MakeNonNativePrimitiveType(type);
			}
			else if (type.IsEnum())
			{
				return MakeNonNativeEnumType((IlrEnum)type);
			}
			else if (type.IsArray())
			{
				return MakeNonNativeArrayType(type);
			}
			else if (type.IsTypeVariable())
			{
				return MakeNonNativeTypeVariable((IlrTypeVariable)type);
			}
			else if (type.IsWildcardType())
			{
				return MakeNonNativeWildcardType((IlrWildcardType)type);
			}
			else if (type.IsClass())
			{
				return MakeNonNativeClassType((IlrClass)type);
			}
			else
			{
				return MakeObjectType();
			}
		}

		/// <summary>
		/// Both collaborators are needed together: MakeExpr uses the cache jitter with the
		/// equivalence set when caching is on.
		/// </summary>
		protected internal void SetValueCaching
			(IlrRtValueEquivalenceSet valueEquivalenceSet, IlrValueCacheJitter valueCacheJitter)
		{
			this.valueEquivalenceSet = valueEquivalenceSet;
			this.valueCacheJitter = valueCacheJitter;
		}

		/// <summary>
		/// Returns the previous setting so callers can switch caching off for a section and restore
		/// it afterwards.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool
		 ActivateValueCaching
			(bool valueCaching)
		{
			bool previous = this.valueCaching;
			this.valueCaching = valueCaching;
			return previous;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool
		 IsValueCachingActivated()
		{
			return this.valueCaching;
		}

		/// <summary>
		/// Needs SetValueCaching to have supplied a cache jitter; the register index and returned
		/// int are passed through to and from the cache jitter unchanged.
		/// </summary>
		protected internal int MakeValueCacheMethodBodies(int registerIndex, bool testCaching)
		{
			return valueCacheJitter.MakeValueCacheMethodBodies(registerIndex, valueEquivalenceSet, testCaching);
		}

		protected internal void MakeClearValueCacheFields(SolbevanJITExpr thisExpr, SolbevanJITBlockStat block)
		{
			valueCacheJitter.MakeClearValueCacheFields(thisExpr, block);
		}

		protected internal SolbevanJITExpr MakeClearValueCacheInvoke(SolbevanJITExpr thisExpr, SolbevanJITMethod clearValueCacheMethod)
		{
			return valueCacheJitter.MakeClearValueCacheInvoke(thisExpr, clearValueCacheMethod);
		}

		/// <summary>
		/// True unless the expression is a constant or a local reference. For example, a
		/// method-call node counts as complicated, while a literal 3 or a reference to a temporary
		/// does not.
		/// </summary>
		protected internal bool IsComplicatedExpr(SolbevanJITExpr expression)
		{
			return ((!expression.IsConstant())) && ((!(expression is SolbevanJITLocalExpr)));
		}

		/// <summary>
		/// Central entry for turning a value into an expression. A binding in the object map wins
		/// over everything, even the cache. Next, when caching is active, the cache jitter may
		/// return a cached read; a null from it falls through. Finally the value's ExploreValue
		/// calls back into the matching overload in this class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]

		public SolbevanJITExpr
		 MakeExpr(
			IlrRtValue value_ren)
		{
			SolbevanJITExpr jitExpr = GetObjectExpr(value_ren);
			if (jitExpr == null)
			{
				if ((valueCaching) && (valueCacheJitter != null))
				{
					jitExpr = valueCacheJitter.MakeValueCacheGet(value_ren, valueEquivalenceSet);
					if (jitExpr != null)
					{
						return jitExpr;
					}
				}
				jitExpr = (SolbevanJITExpr)value_ren.ExploreValue(this);
			}
			return jitExpr;
		}

		/// <summary>
		/// Same lookup as MakeExpr without the cache step, for callers that need the value computed
		/// afresh; object-map bindings still apply.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]

		public SolbevanJITExpr
		 MakeUncachedExpr(
			IlrRtValue value_ren)
		{
			SolbevanJITExpr jitExpr = GetObjectExpr(value_ren);
			if (jitExpr == null)
			{
				jitExpr = (SolbevanJITExpr)value_ren.ExploreValue(this);
			}
			return jitExpr;
		}

		/// <summary>
		/// Converts values one by one, left to right, so generated names are taken in argument
		/// order; an empty array gives an empty result.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]

		public SolbevanJITExpr[] MakeExprs(
			IlrRtValue[] values)
		{
			int n = values.Length;
			SolbevanJITExpr[] jitExprs = new SolbevanJITExpr[n];
			for (int j = 0; j < n; ++j)
			{
				IlrRtValue value_ren = values[j];
				SolbevanJITExpr jitExpr = MakeExpr(value_ren);
				jitExprs[j] = jitExpr;
			}
			return jitExprs;
		}

		/// <summary>
		/// Dynamic BOM classes have no native type to cast to, so the class driver emits a checked
		/// cast against the driver expression; other classes get a plain cast node to the type from
		/// MakeType.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITExpr MakeCastExpr(SolbevanJITExpr jitExpr, IlrReflectClass type)
		{
			if (type.IsDynamic())
			{
				SolbevanJITExpr driver_expr = MakeClassDriverExpr();
				SolbevanJITExpr cast_expr = GetClassDriverJitter().MakeCheckCast(type, driver_expr, jitExpr);
				return cast_expr;
			}
			else
			{
				SolbevanJITType cast_type = MakeType(type);
				SolbevanJITCastExpr cast_expr = jitFactory.MakeCast(jitExpr, cast_type);
				return cast_expr;
			}
		}

		/// <summary>
		/// Without a native constructor, construction goes through the class driver. With one, a
		/// direct new node on the reflected constructor is emitted. In both paths a varargs
		/// constructor has its trailing arguments packed into one array first; the non-native path
		/// takes the element type from the BOM argument types, the native path from the JIT
		/// parameter types.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITExpr MakeNewInstanceExpr
			(IlrReflectConstructor constructor, SolbevanJITExpr[] jitArgs)
		{
			ConstructorInfo native = constructor.GetNativeConstructor();
			if (native == null)
			{
				SolbevanJITExpr driver_expr = MakeClassDriverExpr();
				SolbevanJITExpr new_expr;
				if (constructor.IsVarArgs())
				{
					SolbevanJITExpr[] var_args = MakeVarargsArguments(constructor, jitArgs);
					new_expr = GetClassDriverJitter().MakeNewInstance(constructor, driver_expr, var_args);
					return new_expr;
				}
				else
				{
					new_expr = GetClassDriverJitter().MakeNewInstance(constructor, driver_expr, jitArgs);
					return new_expr;
				}
			}
			else
			{
				ConstructorInfo constructor_info = native;
				SolbevanJITConstructor jit_constructor = jitReflect.GetConstructor(constructor_info);
				SolbevanJITExpr new_expr;
				if (constructor.IsVarArgs())
				{
					SolbevanJITExpr[] var_args = MakeVarargsArguments(jit_constructor, jitArgs);
					new_expr = jitFactory.MakeNew(jit_constructor, var_args);
					return new_expr;
				}
				else
				{
					new_expr = jitFactory.MakeNew(jit_constructor, jitArgs);
					return (SolbevanJITExpr)new_expr;
				}
			}
		}

		/// <summary>
		/// Without a native field the class driver reads it by field descriptor; otherwise a static
		/// field node on the reflected field is emitted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITExpr MakeStaticFieldExpr(IlrReflectField field)
		{
			FieldInfo native = field.GetNativeField();
			if (native == null)
			{
				SolbevanJITExpr driver_expr = MakeClassDriverExpr();
				SolbevanJITExpr get_expr = GetClassDriverJitter().MakeGet(field, driver_expr);
				return (SolbevanJITExpr)get_expr;
			}
			else
			{
				FieldInfo field_info = native;
				SolbevanJITField jit_field = jitReflect.GetField(field_info);
				SolbevanJITFieldExpr get_expr = jitFactory.MakeField(jit_field);
				return get_expr;
			}
		}

		/// <summary>
		/// Instance counterpart of MakeStaticFieldExpr: the object expression is passed to the
		/// driver read or used as the field node's target.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITExpr MakeFieldExpr
			(SolbevanJITExpr jitObject, IlrReflectField field)
		{
			FieldInfo native = field.GetNativeField();
			if (native == null)
			{
				SolbevanJITExpr driver_expr = MakeClassDriverExpr();
				SolbevanJITExpr expr = GetClassDriverJitter().MakeGet(field, driver_expr, jitObject);
				return expr;
			}
			else
			{
				FieldInfo field_info = native;
				SolbevanJITField jit_field = jitReflect.GetField(field_info);
				SolbevanJITFieldExpr get_expr = jitFactory.MakeField(jitObject, jit_field);
				return get_expr;
			}
		}

		/// <summary>
		/// A native property is read by invoking its getter with no arguments; without one, the
		/// class driver performs the read.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITExpr MakeStaticPropertyExpr
			(IlrReflectComponentProperty property)
		{
			Object native = property.GetNativeReadMethod();
			if (native == null)
			{
				SolbevanJITExpr driver_expr = MakeClassDriverExpr();
				SolbevanJITExpr expr = GetClassDriverJitter().MakeRead(property, driver_expr);
				return expr;
			}
			else
			{
				SolbevanJITMethod jit_read = jitReflect.GetMethod((System.Reflection.MethodInfo)native);
				SolbevanJITExpr invoke_expr = jitFactory.MakeInvoke(jit_read, NO_EXPRS);
				return invoke_expr;
			}
		}

		/// <summary>
		/// Same as the static form, but the object expression is the receiver of the getter or of
		/// the driver read.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITExpr MakePropertyExpr
			(SolbevanJITExpr jitObject, IlrReflectComponentProperty property)
		{
			Object native = property.GetNativeReadMethod();
			if (native == null)
			{
				SolbevanJITExpr driver_expr = MakeClassDriverExpr();
				SolbevanJITExpr expr = GetClassDriverJitter().MakeRead(property, driver_expr, jitObject);
				return expr;
			}
			else
			{
				SolbevanJITMethod jit_read = jitReflect.GetMethod((System.Reflection.MethodInfo)native);
				SolbevanJITExpr invoke_expr = jitFactory.MakeInvoke(jitObject, jit_read, NO_EXPRS);
				return invoke_expr;
			}
		}

		/// <summary>
		/// Indexes are passed as the getter's arguments, or to the driver's indexed read when no
		/// native getter exists.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]

		protected internal SolbevanJITExpr MakeIndexedPropertyExpr(
			SolbevanJITExpr jitObject,
			IlrReflectIndexedComponentProperty property,
			SolbevanJITExpr[] jitIndexes)
		{
			Object native = property.GetNativeReadMethod();
			if (native == null)
			{
				SolbevanJITExpr driver_expr = MakeClassDriverExpr();
				SolbevanJITExpr expr = GetClassDriverJitter().MakeReadAt(property, driver_expr, jitObject, jitIndexes);
				return expr;
			}
			else
			{
				SolbevanJITMethod jit_read = jitReflect.GetMethod((System.Reflection.MethodInfo)native);
				SolbevanJITExpr invoke_expr = jitFactory.MakeInvoke(jitObject, jit_read, jitIndexes);
				return invoke_expr;
			}
		}

		/// <summary>
		/// Static indexed read: like the instance form but with no receiver expression.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITExpr MakeIndexedStaticPropertyExpr
			(IlrReflectIndexedComponentProperty property, SolbevanJITExpr[] jitIndexes)
		{
			Object native = property.GetNativeReadMethod();
			if (native == null)
			{
				SolbevanJITExpr driver_expr = MakeClassDriverExpr();
				SolbevanJITExpr expr = GetClassDriverJitter().MakeReadAt(property, driver_expr, jitIndexes);
				return expr;
			}
			else
			{
				SolbevanJITMethod jit_read = jitReflect.GetMethod((System.Reflection.MethodInfo)native);
				SolbevanJITExpr invoke_expr = jitFactory.MakeInvoke(jit_read, jitIndexes);
				return invoke_expr;
			}
		}

		/// <summary>
		/// Mirrors MakeNewInstanceExpr for static calls: the class driver handles non-native
		/// methods, a direct invoke node handles native ones, and varargs methods get their
		/// trailing arguments packed into an array first.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]

		protected internal SolbevanJITExpr MakeStaticMethodExpr(
			IlrReflectMethod method,
			SolbevanJITExpr[] jitArgs)
		{
			MethodInfo native = method.GetNativeMethod();
			if (native == null)
			{
				SolbevanJITExpr driver_expr = MakeClassDriverExpr();
				if (method.IsVarArgs())
				{
					SolbevanJITExpr[] var_args = MakeVarargsArguments(method, jitArgs);
					SolbevanJITExpr invoke_expr = GetClassDriverJitter().MakeInvoke(method, driver_expr, var_args);
					return invoke_expr;
				}
				else
				{
					SolbevanJITExpr invoke_expr = GetClassDriverJitter().MakeInvoke(method, driver_expr, jitArgs);
					return invoke_expr;
				}
			}
			else
			{
				MethodInfo method_info = native;
				SolbevanJITMethod jit_method = jitReflect.GetMethod(method_info);
				if (method.IsVarArgs())
				{
					SolbevanJITExpr[] var_args = MakeVarargsArguments(jit_method, jitArgs);
					SolbevanJITExpr invoke_expr = jitFactory.MakeInvoke(jit_method, var_args);
					return invoke_expr;
				}
				else
				{
					SolbevanJITExpr invoke_expr = jitFactory.MakeInvoke(jit_method, jitArgs);
					return invoke_expr;
				}
			}
		}

		/// <summary>
		/// Instance call with jitObject as receiver. For native methods the reflected method is
		/// switched to its raw form when the BOM marks the method raw, or when its declaring type
		/// is generic but the receiver's JIT type is not, so the call does not target an
		/// instantiation the receiver lacks.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITExpr MakeMethodExpr(
			SolbevanJITExpr jitObject,
			IlrReflectMethod method,
			SolbevanJITExpr[] jitArgs)
		{
			MethodInfo native = method.GetNativeMethod();
			if (native == null)
			{
				SolbevanJITExpr driver_expr = MakeClassDriverExpr();
				if (method.IsVarArgs())
				{
					SolbevanJITExpr[] var_args = MakeVarargsArguments(method, jitArgs);
					SolbevanJITExpr invoke_expr = GetClassDriverJitter().MakeInvoke(method, driver_expr, jitObject, var_args);
					return invoke_expr;
				}
				else
				{
					SolbevanJITExpr invoke_expr = GetClassDriverJitter().MakeInvoke(method, driver_expr, jitObject, jitArgs);
					return invoke_expr;
				}
			}
			else
			{
				MethodInfo method_info = native;
				SolbevanJITMethod jit_method = jitReflect.GetMethod(method_info);
				if ((IlrClassUtilities.IsRawMethod(method)) ||
					(jit_method.GetDeclaringType().IsGeneric() &&
					(!jitObject.GetType().IsGeneric())))
				{
					jit_method = jit_method.GetRawMethod();
				}
				if (method.IsVarArgs())
				{
					SolbevanJITExpr[] var_args = MakeVarargsArguments(jit_method, jitArgs);
					SolbevanJITExpr invoke_expr = jitFactory.MakeInvoke(jitObject, jit_method, var_args);
					return invoke_expr;
				}
				else
				{
					SolbevanJITExpr invoke_expr = jitFactory.MakeInvoke(jitObject, jit_method, jitArgs);
					return invoke_expr;
				}
			}
		}

		/// <summary>
		/// Varargs packing driven by the BOM signature: the last declared argument type is the
		/// array whose component class becomes the element type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITExpr[] MakeVarargsArguments(IlrReflectMemberWithParameter member, SolbevanJITExpr[] jitArgs)
		{
			IlrReflectClass[] arg_types = member.GetArgumentTypes();
			int arity = arg_types.Length;
			int last_index = arity - 1;
			IlrReflectClass last_arg_type = arg_types[last_index];
			IlrReflectClass component_type = last_arg_type.GetComponentClass();
			SolbevanJITType jit_component_type = MakeType(component_type);
			return MakeVarargsArguments(arity, jit_component_type, jitArgs);
		}

		/// <summary>
		/// Varargs packing driven by the reflected signature: the component type of the last JIT
		/// parameter is the element type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITExpr[] MakeVarargsArguments(SolbevanJITFunction jitFun, SolbevanJITExpr[] jitArgs)
		{
			int arity = jitFun.GetParameterCount();
			int last_index = arity - 1;
			SolbevanJITType last_arg_type = jitFun.GetParameterTypeAt(last_index);
			SolbevanJITType jit_component_type = last_arg_type.GetComponentType();
			return MakeVarargsArguments(arity, jit_component_type, jitArgs);
		}

		/// <summary>
		/// Result length equals the declared arity. For example, with arity 3 and five supplied
		/// arguments, slots 0 and 1 take arguments 0 and 1, and slot 2 holds a new array filled
		/// with arguments 2, 3 and 4.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITExpr[] MakeVarargsArguments(int arity, SolbevanJITType jitComponentType, SolbevanJITExpr[] jitArgs)
		{
			SolbevanJITExpr[] jit_varargs = new SolbevanJITExpr[arity];
			AddFixedVarargsArguments(jitArgs, jit_varargs);
			AddVariableVarargsArguments(jitArgs, jitComponentType, jit_varargs);
			return jit_varargs;
		}

		/// <summary>
		/// Copies the first arity minus one arguments unchanged; jitArgs must hold at least that
		/// many.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void AddFixedVarargsArguments(SolbevanJITExpr[] jitArgs, SolbevanJITExpr[] jitVarargs)
		{
			int arity = jitVarargs.Length;
			int fixed_count = arity - 1;
			for (int i = 0; i < fixed_count; i++)
			{
				jitVarargs[i] = jitArgs[i];
			}
		}

		/// <summary>
		/// Packs every argument from index arity minus one to the end into one filled array in the
		/// last slot. When exactly arity minus one arguments are given, var_count is 0 and the last
		/// slot holds an empty array.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void AddVariableVarargsArguments(SolbevanJITExpr[] jitArgs, SolbevanJITType jitType, SolbevanJITExpr[] jitVarargs)
		{
			int arity = jitVarargs.Length;
			int total = jitArgs.Length;
			int last_index = arity - 1;
			int var_count = total - last_index;
			SolbevanJITNewFilledArrayExpr last_arg = jitFactory.MakeNewFilledArray(jitType);
			for (int i = 0; i < var_count; i++)
			{
				SolbevanJITExpr jitArg = jitArgs[last_index + i];
				last_arg.AddExpression(jitArg);
			}
			jitVarargs[last_index] = last_arg;
		}

		/// <summary>
		/// Builds temporaries from last to first so each let can contain the next one. For three
		/// expressions, lets 0, 1 and 2 are nested with let 0 outermost and let 2 innermost;
		/// jitLets[i] still corresponds to exprs[i]. Each local takes its expression's type and a
		/// fresh name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]

		protected internal SolbevanJITLetExpr[] MakeLetExprs(SolbevanJITExpr[] exprs)
		{
			int n = exprs.Length;
			SolbevanJITLetExpr[] jitLets = new SolbevanJITLetExpr[n];
			SolbevanJITLetExpr letExpr = null;
			for (int i = n - 1; i >= 0; i--)
			{
				SolbevanJITExpr expr = exprs[i];
				SolbevanJITType type = expr.GetType();
				String name = GetNextName();
				SolbevanJITLocal local = jitFactory.MakeLocal(0, type, name);
				SolbevanJITLetExpr letX = jitFactory.MakeLet(local, expr);
				if (letExpr != null)
				{
					letX.AddExpression(letExpr);
				}
				letExpr = letX;
				jitLets[i] = letX;
			}
			return jitLets;
		}

		/// <summary>
		/// Gives one reference per let local, in the same order, so callers can use the temporaries
		/// as arguments inside the innermost let.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITLocalExpr[] MakeLocalRefs(
			SolbevanJITLetExpr[] letExprs)
		{
			int n = letExprs.Length;
			SolbevanJITLocalExpr[] refs = new SolbevanJITLocalExpr[n];
			for (int i = 0; i < n; i++)
			{
				SolbevanJITLetExpr letExpr = letExprs[i];
				SolbevanJITLocal local = letExpr.GetLocal();
				SolbevanJITLocalExpr localRef = jitFactory.MakeRef(local);
				refs[i] = localRef;
			}
			return refs;
		}

		/// <summary>
		/// Converts the BOM class through MakeType, so a null or dynamic class gives an
		/// object-typed local.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]

		public SolbevanJITLocal MakeLocal(
			Int32 modifiers,
			IlrReflectClass clazz,
			String name)
		{
			SolbevanJITType type = MakeType(clazz);
			SolbevanJITLocal local = jitFactory.MakeLocal(modifiers, type, name);
			return local;
		}

		/// <summary>
		/// Same as the named form, with the name drawn from the shared generator.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITLocal MakeLocal(
			 Int32 modifiers,
			 IlrReflectClass clazz)
		{
			String name = GetNextName();
			return MakeLocal(modifiers, clazz, name);
		}

		/// <summary>
		/// Keeps the binding's own name and converted type, with modifiers 0, so generated code
		/// refers to the rule variable by its name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITLocal MakeLocal
			(IlrVariableBinding variable)
		{
			IlrReflectClass clazz = variable.type;
			SolbevanJITType type = MakeType(clazz);
			String name = variable.name;
			SolbevanJITLocal jitLocal = jitFactory.MakeLocal(0, type, name);
			return jitLocal;
		}

		/// <summary>
		/// Emits a let that holds the container in a local and runs a block against it. The block
		/// first gets the per-element loop or single-object test from AddObjectCondition, then the
		/// collection-level check from AddCollectionCondition, so the collection tests see the
		/// container after every element has been considered.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]

		private SolbevanJITExpr MakeExpr
			(IlrRtCollectInSourceValue value_ren)
		{
			IlrRtValue container = value_ren.container;
			IlrReflectClass container_type = container.type;
			// The container's local name is taken before the container expression is built, so
			// nested values explored inside it get later names.
			String container_name = GetNextName();
			SolbevanJITExpr jitContainer = MakeExpr(container);
			SolbevanJITLocal jitContainerLocal = MakeLocal
				(0, container_type, container_name);
			SolbevanJITLocalExpr jitContainerRef = jitFactory.MakeRef(jitContainerLocal);
			SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock
				(new SolbevanJITStat[0]);
			SolbevanJITLetStatExpr expr = jitFactory.MakeLetStat
				(jitContainerLocal, jitContainer, jitBlock);
			AddObjectCondition(value_ren, jitContainerRef, jitBlock);
			AddCollectionCondition(value_ren, jitContainerRef, jitBlock);
			return expr;
		}

		/// <summary>
		/// Builds the element-level code. The collected object is bound to a local, the bindings
		/// and tests are generated against that local, and then either a foreach over the source is
		/// emitted when the clause is exactly "in", or a single let of the source into the local
		/// for any other clause.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]

		private void AddObjectCondition
			(
			IlrRtCollectInSourceValue value_ren, SolbevanJITLocalExpr jitContainerRef,
			SolbevanJITBlockStat jitBlock)
		{
			String clause = value_ren.clause;
			IlrRtValue source = value_ren.source;
			IlrRtValue collectedObject = value_ren.collectedObject;
			IlrReflectClass collectedClass = collectedObject.type;
			String objectName = GetNextName();
			SolbevanJITLocal local = MakeLocal(0, collectedClass, objectName);
			SolbevanJITLocalExpr jitObjectRef = jitFactory.MakeRef(local);
			SolbevanJITExpr jitSource = MakeExpr(source);
			SolbevanJITBlockStat jitTestBlock = jitFactory.MakeBlock(new SolbevanJITStat[0]);
			bool isIn = clause.Equals("in");
			// The binding lets tests that mention the collected object resolve to the loop local
			// through MakeExpr; it must be in place before tests are generated.
			AddObjectExpr(collectedObject, jitObjectRef);
			try
			{
				// The scope opens after the object binding and closes before it is removed, so
				// variables registered by AddLhsBinding are visible only to this element's tests.
				PushScope();
				try
				{
					AddObjectBindings(value_ren, jitTestBlock);
					AddObjectTests(value_ren, jitContainerRef, jitObjectRef, jitTestBlock);
				}
				finally
				{
					PopScope();
				}
			}
			finally
			{
				// Removing the binding in a finally block keeps later MakeExpr calls from reusing
				// the loop local outside its loop, even when test generation throws.
				RemoveObjectExpr(collectedObject);
			}
			// The body block was filled above, before the loop or let that owns it is created.
			if (isIn)
			{
				SolbevanJITStat loop = jitFactory.MakeForeach
					(local, jitSource, jitTestBlock);
				jitBlock.AddStatement(loop);
			}
			else
			{
				SolbevanJITExpr expr = jitFactory.MakeLetStat
					(local, jitSource, jitTestBlock);
				SolbevanJITStat stat = jitFactory.MakeStat(expr);
				jitBlock.AddStatement(stat);
			}
		}

		/// <summary>
		/// Declares one local per element-level binding in the test block, ahead of the tests that
		/// may read them.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddObjectBindings
			(
			IlrRtCollectInSourceValue value_ren,
			SolbevanJITBlockStat jitBlock)
		{
			ArrayList bindings = value_ren.objectBindings;
			int n = bindings.Count;
			for (int j = 0; j < n; ++j)
			{
				IlrVariableBinding binding = (IlrVariableBinding)bindings[j];
				SolbevanJITLocal jitLocal = MakeLocal(binding);
				SolbevanJITLocalExpr jitRef = jitFactory.MakeRef(jitLocal);
				AddLhsBinding(binding, jitLocal, jitRef, jitBlock);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]

		private void AddObjectTests
			(
			IlrRtCollectInSourceValue value_ren,
			SolbevanJITLocalExpr jitContainerRef,
			SolbevanJITLocalExpr jitObjectRef,
			SolbevanJITBlockStat jitBlock
			)
		{
			ArrayList tests = value_ren.objectTests;
			int n = tests.Count;
			// With no tests every element is added unconditionally.
			if (n != 0)
			{
				// The if statement is built around the still-empty AND node; the tests are
				// appended to that same node afterwards, in list order, so the add runs only when
				// every test holds.
				SolbevanJITNaryExpr tests_expr = jitFactory.MakeCOND_AND();
				SolbevanJITExpr add_exprX = MakeAddCollectionObject
					(jitContainerRef, jitObjectRef);
				SolbevanJITStat add_stat = jitFactory.MakeStat(add_exprX);
				SolbevanJITStat if_stat = jitFactory.MakeIf(tests_expr, add_stat);
				for (int j = 0; j < n; ++j)
				{
					IlrRtTest test = (IlrRtTest)tests[j];
					SolbevanJITExpr jitTest = MakeExpr(test);
					tests_expr.AddArgument(jitTest);
				}
				jitBlock.AddStatement(if_stat);
			}
			else
			{
				SolbevanJITExpr add_expr = MakeAddCollectionObject
					(jitContainerRef, jitObjectRef);
				jitBlock.AddStatement(jitFactory.MakeStat(add_expr));
			}
		}

		/// <summary>
		/// The Add method is looked up by name on the container's JIT type, using the element
		/// expression's JIT type as the single parameter type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr MakeAddCollectionObject(
			SolbevanJITExpr jitContainer, SolbevanJITExpr jitObject)
		{
			SolbevanJITType jitContainerType = jitContainer.GetType();
			SolbevanJITType jitObjectType = jitObject.GetType();
			SolbevanJITMethod jitAddMethod = jitReflect.GetMethod
				(jitContainerType, "Add", new SolbevanJITType[] { jitObjectType });
			SolbevanJITExpr jitAddExpr = jitFactory.MakeInvoke
				(jitContainer, jitAddMethod, new SolbevanJITExpr[] { jitObject });
			return jitAddExpr;
		}

		/// <summary>
		/// While collection-level code is generated the container value is bound to the container
		/// local, so tests on the collection read the local instead of rebuilding the container;
		/// the finally block removes the binding. No scope is pushed here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]

		private void AddCollectionCondition(
			IlrRtCollectInSourceValue value_ren, SolbevanJITLocalExpr jitContainerRef,
			SolbevanJITBlockStat jitBlock)
		{
			IlrRtValue containerObject = value_ren.containerObject;
			AddObjectExpr(containerObject, jitContainerRef);
			try
			{
				AddCollectionBindings(value_ren, jitBlock);
				AddCollectionTests(value_ren, jitContainerRef, jitBlock);
			}
			finally
			{
				RemoveObjectExpr(containerObject);
			}
		}

		/// <summary>
		/// Declares one local per collection-level binding in the container's block, after the
		/// element code already added there.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddCollectionBindings(IlrRtCollectInSourceValue value_ren, SolbevanJITBlockStat jitBlock)
		{
			ArrayList bindings = value_ren.collectionBindings;
			int n = bindings.Count;
			for (int j = 0; j < n; ++j)
			{
				IlrVariableBinding binding = (IlrVariableBinding)bindings[j];
				SolbevanJITLocal jitLocal = MakeLocal(binding);
				SolbevanJITLocalExpr jitRef = jitFactory.MakeRef(jitLocal);
				AddLhsBinding(binding, jitLocal, jitRef, jitBlock);
			}
		}

		/// <summary>
		/// When any collection test fails, the negated AND clears the container, so the collection
		/// ends up empty instead of partly accepted; with no tests nothing is added.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddCollectionTests(IlrRtCollectInSourceValue value_ren, SolbevanJITLocalExpr jitContainerRef, SolbevanJITBlockStat jitBlock)
		{
			ArrayList tests = value_ren.collectionTests;
			int n = tests.Count;
			if (n != 0)
			{
				SolbevanJITNaryExpr conditions = jitFactory.MakeCOND_AND();
				SolbevanJITExpr conditionsX = jitFactory.MakeNOT(conditions);
				SolbevanJITExpr clearExpr = MakeClearCollection(jitContainerRef);
				SolbevanJITStat clearStat = jitFactory.MakeStat(clearExpr);
				SolbevanJITStat if_stat = jitFactory.MakeIf(conditionsX, clearStat);
				for (int j = 0; j < n; ++j)
				{
					IlrRtTest test = (IlrRtTest)tests[j];
					SolbevanJITExpr jitTest = MakeExpr(test);
					conditions.AddArgument(jitTest);
				}
				jitBlock.AddStatement(if_stat);
			}
		}

		/// <summary>
		/// Parameterless Clear looked up on the container's JIT type and invoked on the container
		/// expression.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr MakeClearCollection(SolbevanJITExpr jitContainer)
		{
			SolbevanJITType jitContainerType = jitContainer.GetType();
			SolbevanJITMethod jitClearMethod = jitReflect.GetMethod
				(jitContainerType, "Clear", new SolbevanJITType[0]);
			SolbevanJITExpr jitClearExpr = jitFactory.MakeInvoke
				(jitContainer, jitClearMethod, new SolbevanJITExpr[0]);
			return jitClearExpr;
		}

		/// <summary>
		/// A binding without a value gets a bare local declaration; otherwise the value expression
		/// is built first and becomes the initializer. In both cases AddVariable registers the
		/// binding with its reference before the declaration is appended to the block.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]

		protected internal void AddLhsBinding(
			IlrVariableBinding binding,
			SolbevanJITLocal jitLocal,
			SolbevanJITLocalExpr jitRef,
			SolbevanJITBlockStat jitBlock)
		{
			IlrRtValue value_ren = binding.value_ren;
			if (value_ren == null)
			{
				SolbevanJITLocalStat jitLocalStat = jitFactory.MakeLocal(jitLocal);
				AddVariable(binding, jitRef);
				jitBlock.AddStatement(jitLocalStat);
			}
			else
			{
				SolbevanJITExpr jitValue = MakeExpr(value_ren);
				SolbevanJITLocalStat jitLocalStat = jitFactory.MakeLocal(jitLocal, jitValue);
				AddVariable(binding, jitRef);
				jitBlock.AddStatement(jitLocalStat);
			}
		}
		/// <summary>
		/// A constant tied to a field is emitted as a read of that static field rather than as a
		/// literal. Otherwise the boxed value's exact type picks the literal node: null, each
		/// integral and floating type, decimal, char, string, DateTime, or a Type, which goes to
		/// the abstract MakeExpr(Type). Any other value type throws IlrJitterException.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtConstantValue value_ren)
		{
			IlrReflectField field = value_ren.field;
			if (field != null)
			{
				return MakeStaticFieldExpr(field);
			}
			Object value = value_ren.GetValue();
			if (value == null)
			{
				SolbevanJITNullExpr e = jitFactory.MakeNull();
				return e;
			}
			else if ((value is Boolean))
			{
				Boolean b = (System.Boolean)value;
				SolbevanJITBooleanExpr e = jitFactory.MakeBoolean(b);
				return e;
			}
			else if ((value is Byte))
			{
				Byte b = (System.Byte)value;
				SolbevanJITByteExpr e = jitFactory.MakeByte(b);
				return e;
			}
			else if ((value is SByte))
			{
				SByte b = (System.SByte)value;
				SolbevanJITSByteExpr e = jitFactory.MakeSByte(b);
				return e;
			}
			else if ((value is Int16))
			{
				Int16 i = (System.Int16)value;
				SolbevanJITShortExpr e = jitFactory.MakeShort(i);
				return e;
			}
			else if ((value is UInt16))
			{
				UInt16 i = (System.UInt16)value;
				SolbevanJITUShortExpr e = jitFactory.MakeUShort(i);
				return e;
			}
			else if ((value is Int32))
			{
				Int32 i = (System.Int32)value;
				SolbevanJITIntExpr e = jitFactory.MakeInt(i);
				return e;
			}
			else if ((value is UInt32))
			{
				UInt32 i = (System.UInt32)value;
				SolbevanJITUIntExpr e = jitFactory.MakeUInt(i);
				return e;
			}
			else if ((value is Int64))
			{
				Int64 i = (System.Int64)value;
				SolbevanJITLongExpr e = jitFactory.MakeLong(i);
				return e;
			}
			else if ((value is UInt64))
			{
				UInt64 i = (System.UInt64)value;
				SolbevanJITULongExpr e = jitFactory.MakeULong(i);
				return e;
			}
			else if ((value is Decimal))
			{
				Decimal d = (System.Decimal)value;
				SolbevanJITDecimalExpr e = jitFactory.MakeDecimal(d);
				return e;
			}
			else if ((value is Single))
			{
				Single f = (System.Single)value;
				SolbevanJITFloatExpr e = jitFactory.MakeFloat(f);
				return e;
			}
			else if ((value is Double))
			{
				Double d = (System.Double)value;
				SolbevanJITDoubleExpr e = jitFactory.MakeDouble(d);
				return e;
			}
			else if ((value is Char))
			{
				Char c = (System.Char)value;
				SolbevanJITCharExpr e = jitFactory.MakeChar(c);
				return e;
			}
			else if ((value is String))
			{
				String s = (System.String)value;
				SolbevanJITStringExpr e = jitFactory.MakeString(s);
				return e;
			}
			else if ((value is Type))
			{
				Type c = (System.Type)value;
				return MakeExpr(c);
			}
			else if ((value is DateTime))
			{
				DateTime cal = (System.DateTime)value;
				SolbevanJITDateExpr e = jitFactory.MakeDate(cal);
				return e;
			}
			throw new IlrJitterException();
		}

		/// <summary>
		/// Context, instance, variable, event-time, function, property-access, collect-in-source
		/// and scope values are routed to their MakeExpr overloads; most of those are supplied by
		/// the subclass.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtContextValue value_ren)
		{
			return MakeExpr(value_ren);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtInstanceValue value_ren)
		{
			return MakeExpr(value_ren);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrVariableBinding value_ren)
		{
			return MakeExpr(value_ren);
		}
		/// <summary>
		/// A custom conversion operator takes precedence. A static one gets the operand as its only
		/// argument, and an instance one is invoked on the operand with no arguments. Without one
		/// the operand is cast through MakeCastExpr, so dynamic target types go through the class
		/// driver.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtCastValue value_ren)
		{
			IlrRtValue val = value_ren.value_ren;
			IlrUnaryOperator oper = value_ren.operat;
			IlrReflectMethod @operator = oper.GetCustomOperator();
			if (@operator != null)
			{
				if (@operator.IsStatic())
				{
					IlrRtValue[] lval = { val };
					SolbevanJITExpr[] jitArgs = MakeExprs(lval);
					return MakeStaticMethodExpr(@operator, jitArgs);
				}
				else
				{
					SolbevanJITExpr jitArg = MakeExpr(val);
					return MakeMethodExpr(jitArg, @operator, NO_EXPRS);
				}
			}
			SolbevanJITExpr jitExpr = MakeExpr(val);
			IlrReflectClass type = value_ren.type;
			return MakeCastExpr(jitExpr, type);
		}
		/// <summary>
		/// Custom operators are handled as in the cast case. Otherwise the operand is evaluated
		/// once into a temporary t, a result local r starts at the target type's default value, and
		/// r is assigned the cast of t only when the instance-of test on t passes. A failed test
		/// leaves r at its default, for example null for a reference type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]

		public object ExploreValue(
			IlrRtAsValue value_ren)
		{
			IlrRtValue val = value_ren.value_ren;
			IlrUnaryOperator oper = value_ren.operat;
			IlrReflectMethod @operator = oper.GetCustomOperator();
			if (@operator != null)
			{
				if (@operator.IsStatic())
				{
					IlrRtValue[] lval = { val };
					SolbevanJITExpr[] jitArgs = MakeExprs(lval);
					return MakeStaticMethodExpr(@operator, jitArgs);
				}
				else
				{
					SolbevanJITExpr jitArg = MakeExpr(val);
					return MakeMethodExpr(jitArg, @operator, NO_EXPRS);
				}
			}
			IlrReflectClass type = value_ren.type;
			IlrReflectClass tClass = val.type;
			SolbevanJITType tType = MakeType(tClass);
			String tName = GetNextName();
			SolbevanJITLocal tLocal = jitFactory.MakeLocal(0, tType, tName);
			SolbevanJITLocalExpr tRef = jitFactory.MakeRef(tLocal);
			SolbevanJITExpr vJitExpr = MakeExpr(val);
			SolbevanJITLetStatExpr try_expr = jitFactory.MakeLetStat
				(tLocal, vJitExpr);
			SolbevanJITType rType = MakeType(type);
			String rName = GetNextName();
			SolbevanJITLocal rLocal = jitFactory.MakeLocal(0, rType, rName);
			SolbevanJITLocalExpr rRef = jitFactory.MakeRef(rLocal);
			// The outer let owns r with the let-statement for t as its body; the if statement is
			// attached afterwards through SetBody.
			SolbevanJITExpr default_expr = jitFactory.MakeDefaultValue(rType);
			SolbevanJITLetExpr expr = jitFactory.MakeLet
				(rLocal, default_expr, try_expr);
			SolbevanJITExpr test = MakeInstanceOfTest(tRef, type);
			SolbevanJITExpr cast = MakeCastExpr(tRef, type);
			SolbevanJITExpr assign = jitFactory.MakeASSIGN(rRef, cast);
			SolbevanJITStat then_stat = jitFactory.MakeStat(assign);
			SolbevanJITIfStat if_stat = jitFactory.MakeIf(test, then_stat);
			try_expr.SetBody(if_stat);
			return expr;
		}
		/// <summary>
		/// Custom operators are handled as in the cast case; otherwise the operator kind selects
		/// the node. Kinds 10, 11 and 12 build POS, NEG and NOT, and kind 13 casts to the
		/// operator's result type. Kinds 14 to 17 are handed to MakeIncr and need an assignable
		/// operand. Any other kind, or a non-assignable operand for 14 to 17, throws
		/// IlrJitterException.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]

		public object ExploreValue(
			IlrRtUnaryValue value_ren)
		{
			IlrRtValue val = value_ren.value_ren;
			IlrUnaryOperator oper = value_ren.operat;
			IlrReflectMethod @operator = oper.GetCustomOperator();
			if (@operator != null)
			{
				if (@operator.IsStatic())
				{
					IlrRtValue[] lval = { val };
					SolbevanJITExpr[] jitArgs = MakeExprs(lval);
					return MakeStaticMethodExpr(@operator, jitArgs);
				}
				else
				{
					SolbevanJITExpr jitArg = MakeExpr(val);
					return MakeMethodExpr(jitArg, @operator, NO_EXPRS);
				}
			}
			int kind = oper.GetKind();
			switch (kind)
			{
				case 10:
					{
						SolbevanJITExpr jitVal = MakeExpr(val);
						SolbevanJITUnaryExpr expr = jitFactory.MakePOS(jitVal);
						return expr;
					}
				case 11:
					{
						SolbevanJITExpr jitVal = MakeExpr(val);
						SolbevanJITUnaryExpr expr = jitFactory.MakeNEG(jitVal);
						return expr;
					}
				case 12:
					{
						SolbevanJITExpr jitVal = MakeExpr(val);
						SolbevanJITUnaryExpr expr = jitFactory.MakeNOT(jitVal);
						return expr;
					}
				// The result type is asked of the operator with the value's own reflect object.
				case 13:
					{
						SolbevanJITExpr jitVal = MakeExpr(val);
						IlrReflect reflect = value_ren.reflect;
						IlrReflectClass type = oper.GetResultType(reflect);
						return MakeCastExpr(jitVal, type);
					}
				case 14:
				case 15:
				case 16:
				case 17:
					{
						if (val is IlrRtAssignable)
						{
							IlrRtAssignable assignable =
								(IlrRtAssignable)val;
							return MakeIncr(oper, assignable);
						}
						throw new IlrJitterException();
					}
			}
			throw new IlrJitterException();
		}
		/// <summary>
		/// A static custom operator takes both operands as arguments; an instance one is invoked on
		/// the first operand with the second as argument. Otherwise both operands are built, first
		/// before second, and kinds 100 to 104 map to ADD, SUB, MUL, DIV and REM. Any other kind
		/// besides 105 and 106 throws IlrJitterException.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtBinaryValue value_ren)
		{
			IlrRtValue first = value_ren.first;
			IlrRtValue second = value_ren.second;
			IlrBinaryOperator oper = value_ren.operat;
			IlrReflectMethod @operator = oper.GetCustomOperator();
			if (@operator != null)
			{
				if (@operator.IsStatic())
				{
					IlrRtValue[] lval = { first, second };
					SolbevanJITExpr[] jitArgs =
						MakeExprs(lval);
					return MakeStaticMethodExpr(@operator, jitArgs);
				}
				else
				{
					SolbevanJITExpr jitReceiver = MakeExpr(first);
					IlrRtValue[] lval = { second };
					SolbevanJITExpr[] jitArgs =
						MakeExprs(lval);
					return MakeMethodExpr(jitReceiver, @operator, jitArgs);
				}
			}
			SolbevanJITExpr jitFirst = MakeExpr(first);
			SolbevanJITExpr jitSecond =
				MakeExpr(second);
			int kind = oper.GetKind();
			switch (kind)
			{
				case 100:
					{
						return jitFactory.MakeADD(jitFirst, jitSecond);
					}
				case 101:
					{
						return jitFactory.MakeSUB(jitFirst, jitSecond);
					}
				case 102:
					{
						return jitFactory.MakeMUL(jitFirst, jitSecond);
					}
				case 103:
					{
						return jitFactory.MakeDIV(jitFirst, jitSecond);
					}
				case 104:
					{
						return jitFactory.MakeREM(jitFirst, jitSecond);
					}
				// Kind 105 evaluates each operand once into its own temporary and yields the first
				// when first >= second, else the second. For operands 7 and 4 the result is 7; for
				// 4 and 7 it is 7. The result lands in a third local d, initialized to its type's
				// default.
				case 105:
					{
						string x_name = GetNextName();
						SolbevanJITType x_type = jitFirst.GetType();
						SolbevanJITLocal x_local = jitFactory.MakeLocal(0
							, x_type, x_name);
						SolbevanJITLocalExpr x_ref = jitFactory.MakeRef(x_local);
						SolbevanJITLetExpr x_let = jitFactory.MakeLet(x_local
							, jitFirst, new SolbevanJITExpr[0]);
						string y_name = GetNextName();
						SolbevanJITType y_type = jitSecond.GetType();
						SolbevanJITLocal y_local = jitFactory.MakeLocal(0
							, y_type, y_name);
						SolbevanJITLocalExpr y_ref = jitFactory.MakeRef(y_local);
						SolbevanJITLetExpr y_let = jitFactory.MakeLet(y_local
							, jitSecond, new SolbevanJITExpr[0]);
						SolbevanJITBinaryExpr test = jitFactory.MakeGE
							(x_ref, y_ref);
						SolbevanJITIfExpr theif = jitFactory.MakeIfExpr
							(test, x_ref, y_ref);
						string d_name = GetNextName();
						SolbevanJITType d_type = theif.GetType();
						SolbevanJITLocal d_local = jitFactory.MakeLocal(0
							, d_type, d_name);
						SolbevanJITLocalExpr d_ref = jitFactory.MakeRef(d_local);
						SolbevanJITExpr default_expr = jitFactory.MakeDefaultValue(d_type);
						SolbevanJITLetExpr d_let = jitFactory.MakeLet(d_local
							, default_expr, new SolbevanJITExpr[0]);
						SolbevanJITExpr assignment =
							jitFactory.MakeASSIGN(d_ref, theif);
						// Nesting order: d's let wraps x's let, which wraps y's let, which holds
						// the assignment to d; so d is in scope when the assignment runs, after
						// both operands have been evaluated once each.
						d_let.AddExpression(x_let);
						x_let.AddExpression(y_let);
						y_let.AddExpression(assignment);
						return d_let;
					}
				// Same construction as kind 105 but with <=, so it yields the first operand when
				// first <= second; for operands 7 and 4 the result is 4.
				case 106:
					{
						string x_name = GetNextName();
						SolbevanJITType x_type = jitFirst.GetType();
						SolbevanJITLocal x_local = jitFactory.MakeLocal(0
							, x_type, x_name);
						SolbevanJITLocalExpr x_ref = jitFactory.MakeRef(x_local);
						SolbevanJITLetExpr x_let = jitFactory.MakeLet(x_local
							, jitFirst, new SolbevanJITExpr[0]);
						string y_name = GetNextName();
						SolbevanJITType y_type = jitSecond.GetType();
						SolbevanJITLocal y_local = jitFactory.MakeLocal(0
							, y_type, y_name);
						SolbevanJITLocalExpr y_ref = jitFactory.MakeRef(y_local);
						SolbevanJITLetExpr y_let = jitFactory.MakeLet(y_local
							, jitSecond, new SolbevanJITExpr[0]);
						SolbevanJITBinaryExpr test = jitFactory.MakeLE
							(x_ref, y_ref);
						SolbevanJITIfExpr theif = jitFactory.MakeIfExpr
							(test, x_ref, y_ref);
						string d_name = GetNextName();
						SolbevanJITType d_type = theif.GetType();
						SolbevanJITLocal d_local = jitFactory.MakeLocal(0
							, d_type, d_name);
						SolbevanJITLocalExpr d_ref = jitFactory.MakeRef(d_local);
						SolbevanJITExpr default_expr = jitFactory.MakeDefaultValue(d_type);
						SolbevanJITLetExpr d_let = jitFactory.MakeLet(d_local
							, default_expr, new SolbevanJITExpr[0]);
						SolbevanJITExpr assignment =
							jitFactory.MakeASSIGN(d_ref, theif);
						d_let.AddExpression(x_let);
						x_let.AddExpression(y_let);
						y_let.AddExpression(assignment);
						return d_let;
					}
				default: { throw new IlrJitterException(); }
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtArrayLength value_ren)
		{
			IlrRtValue array = value_ren.array;
			SolbevanJITExpr jitArray =
				MakeExpr(array);
			SolbevanJITLengthExpr length = jitFactory.MakeLength(jitArray);
			return length;
		}
		/// <summary>
		/// Each index is converted in order and passed with the array to one index node, so a
		/// rank-2 access gets both indexes at once.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtArrayElement value_ren)
		{
			IlrRtValue array = value_ren.array;
			SolbevanJITExpr jitArray = MakeExpr(array);
			IlrRtValue[] indexes = value_ren.indexes;
			int rank = indexes.Length;
			SolbevanJITExpr[] jitIndexes = new SolbevanJITExpr[rank];
			for (int i = 0; i < rank; i++)
			{
				IlrRtValue index = indexes[i];
				SolbevanJITExpr jitIndex = MakeExpr(index);
				jitIndexes[i] = jitIndex;
			}
			return jitFactory.MakeIndex(jitArray, jitIndexes);
		}
		/// <summary>
		/// Object values are only ever resolved through the object map; with no binding the result
		/// is null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtObjectValue value_ren)
		{
			SolbevanJITExpr jitExpr = GetObjectExpr(value_ren);
			return jitExpr;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtEventTimeValue value_ren)
		{
			return MakeExpr(value_ren);
		}
		/// <summary>
		/// Static field values skip the object map lookup and go straight to the field read.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtStaticFieldValue value_ren)
		{
			IlrReflectField field = value_ren.field;
			return MakeStaticFieldExpr(field);
		}
		/// <summary>
		/// The target object is built first, then read through the native field or the class
		/// driver.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtFieldValue value_ren)
		{
			IlrRtValue obj = value_ren.objectValue;
			SolbevanJITExpr jitObject = MakeExpr(obj);
			IlrReflectField field = value_ren.field;
			return MakeFieldExpr(jitObject, field);
		}
		/// <summary>
		/// Static properties need no object expression; instance properties build the target object
		/// first.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtComponentPropertyValue value_ren)
		{
			IlrReflectComponentProperty property = value_ren.property;
			if (value_ren.IsStatic())
			{
				return MakeStaticPropertyExpr(property);
			}
			else
			{
				IlrRtValue obj = value_ren.objectValue;
				SolbevanJITExpr jitObject = MakeExpr(obj);
				return MakePropertyExpr(jitObject, property);
			}
		}
		/// <summary>
		/// The index expressions are built before the target object, so generated names follow that
		/// order.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue
			(IlrRtIndexedComponentPropertyValue value_ren)
		{
			IlrReflectIndexedComponentProperty property = value_ren.index;
			IlrRtValue[] indexes = value_ren.arguments;
			SolbevanJITExpr[] jitIndexes = MakeExprs(indexes);
			if (value_ren.IsStatic())
			{
				return MakeIndexedStaticPropertyExpr(property, jitIndexes);
			}
			else
			{
				IlrRtValue obj = value_ren.objectValue;
				SolbevanJITExpr jitObject = MakeExpr(obj);
				return MakeIndexedPropertyExpr(jitObject, property, jitIndexes);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtTestValue value_ren)
		{
			IlrRtTest test = value_ren.GetTest();
			return MakeExpr(test);
		}
		/// <summary>
		/// Arguments are converted in order, and MakeStaticMethodExpr handles varargs packing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrStaticMethodValue value_ren)
		{
			IlrReflectMethod method = value_ren.method;
			IlrRtValue[] arguments = value_ren.arguments;
			SolbevanJITExpr[] jitArgs = MakeExprs(arguments);
			return MakeStaticMethodExpr(method, jitArgs);
		}
		/// <summary>
		/// The receiver is built before the arguments, which matches the evaluation order of the
		/// emitted call.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrMethodValue value_ren)
		{
			IlrRtValue obj = value_ren.objectValue;
			SolbevanJITExpr jitObject = MakeExpr(obj);
			IlrReflectMethod method = value_ren.method;
			IlrRtValue[] arguments = value_ren.arguments;
			SolbevanJITExpr[] jitArgs = MakeExprs(arguments);
			return MakeMethodExpr(jitObject, method, jitArgs);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrFunctionValue value_ren)
		{
			return MakeExpr(value_ren);
		}
		/// <summary>
		/// Arguments are converted first; MakeNewInstanceExpr then picks direct construction or the
		/// class driver.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtNewInstanceValue value_ren)
		{
			IlrReflectConstructor constructor = value_ren.constructor;
			IlrRtValue[] arguments = value_ren.arguments;
			SolbevanJITExpr[] jitArgs = MakeExprs(arguments);
			return MakeNewInstanceExpr(constructor, jitArgs);
		}
		/// <summary>
		/// Null arguments mean the array is given by initial values, converted through
		/// MakeNewFilledArray; otherwise the arguments are dimension lengths, starting at the
		/// first.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtNewArrayInstanceValue value_ren)
		{
			IlrReflectClass type = value_ren.type;
			IlrReflectClass component_type = type.GetComponentClass();
			SolbevanJITType jitComponentType = MakeType(component_type);
			IlrRtValue[] arguments = value_ren.arguments;
			if (arguments == null)
			{
				IList initValues = value_ren.GetInitValuesAsVector();
				return MakeNewFilledArray(jitComponentType, initValues);
			}
			else
			{
				return MakeNewSizedArray(jitComponentType, arguments, 0);
			}
		}
		/// <summary>
		/// Only the last dimension is a plain new array of its length. Each earlier dimension
		/// allocates its array into a local and loops over its length, filling each slot with the
		/// recursively built array of the next dimension. For lengths 2 and 3, an outer array of 2
		/// is created and each of its slots gets a new array of 3.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]

		private SolbevanJITExpr MakeNewSizedArray
			(SolbevanJITType jitComponentType, IlrRtValue[] lengths, int index)
		{
			int n = lengths.Length;
			if (index == n - 1)
			{
				IlrRtValue length = lengths[index];
				SolbevanJITExpr jitLength = MakeExpr(length);
				SolbevanJITNewArrayExpr lastExpr = jitFactory.MakeNewArray
					(jitComponentType, jitLength);
				return lastExpr;
			}
			IlrRtValue lengthX = lengths[index];
			SolbevanJITExpr jitLengthX = MakeExpr(lengthX);
			String name0 = GetNextName();
			SolbevanJITNewArrayExpr expr0 = jitFactory.MakeNewArray
				(jitComponentType, jitLengthX);
			SolbevanJITType expr_type = jitComponentType.GetArrayType();
			SolbevanJITLocal local0 = jitFactory.MakeLocal(0, expr_type, name0);
			SolbevanJITLocalExpr ref0 = jitFactory.MakeRef(local0);
			String name1 = GetNextName();
			SolbevanJITExpr expr1 = jitFactory.MakeLength(ref0);
			SolbevanJITLocalStat local1 = jitFactory.MakeLocal(0, name1, expr1);
			SolbevanJITLocalExpr ref1 = jitFactory.MakeRef(local1);
			String name2 = GetNextName();
			SolbevanJITExpr expr2 = jitFactory.MakeZero();
			SolbevanJITLocalStat local2 = jitFactory.MakeLocal(0, name2, expr2);
			SolbevanJITLocalExpr ref2 = jitFactory.MakeRef(local2);
			SolbevanJITLocalStat[] init = { local1, local2 };
			SolbevanJITExpr test = jitFactory.MakeLT(ref2, ref1);
			SolbevanJITExpr incr_expr = jitFactory.MakePOST_INCR(ref2);
			SolbevanJITExpr[] incr = { incr_expr };
			SolbevanJITType subtype = jitComponentType.GetComponentType();
			SolbevanJITExpr subexpr0 = jitFactory.MakeIndex(ref0, ref2);
			SolbevanJITExpr subexpr1 = MakeNewSizedArray(subtype, lengths, index + 1);
			SolbevanJITExpr subexpr2 = jitFactory.MakeASSIGN(subexpr0, subexpr1);
			SolbevanJITStat subexprStat = jitFactory.MakeStat(subexpr2);
			// The loop header declares the bound as the array's length and the counter as zero,
			// tests counter < bound and post-increments the counter; it has no separate
			// condition-less init expression.
			SolbevanJITForStat test_expr = jitFactory.MakeFor(init, null, test, incr, subexprStat);
			SolbevanJITLetStatExpr expr = jitFactory.MakeLetStat(local0, expr0, test_expr);
			return expr;
		}
		/// <summary>
		/// Accepts a single value, an array of values or a list, recursing per element with the
		/// next component type, so nested lists become nested filled arrays. Any other object
		/// throws IlrJitterException.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr MakeNewFilledArray(SolbevanJITType jitArrayType, object initValues)
		{
			if ((initValues is IlrRtValue))
			{
				IlrRtValue rvalue = (IlrRtValue)initValues;
				SolbevanJITExpr initValue = MakeExpr(rvalue);
				return initValue;
			}
			else if ((initValues is IlrRtValue[]))
			{
				IlrRtValue[] rvalues = (IlrRtValue[])initValues;
				int n = rvalues.Length;
				SolbevanJITNewFilledArrayExpr jitExpress = jitFactory.MakeNewFilledArray(jitArrayType);
				SolbevanJITType jitComponentType = jitArrayType.GetComponentType();
				for (int i = 0; i < n; ++i)
				{
					Object rvalue = rvalues[i];
					SolbevanJITExpr val = MakeNewFilledArray(jitComponentType, rvalue);
					jitExpress.AddExpression(val);
				}
				return jitExpress;
			}
			else if ((initValues is IList))
			{
				IList rvalues = (System.Collections.IList)initValues;
				int n = rvalues.Count;
				SolbevanJITNewFilledArrayExpr jitExpress = jitFactory.MakeNewFilledArray(jitArrayType);
				SolbevanJITType jitComponentType = jitArrayType.GetComponentType();
				for (int i = 0; i < n; ++i)
				{
					Object rvalue = rvalues[i];
					SolbevanJITExpr val = MakeNewFilledArray(jitComponentType, rvalue);
					jitExpress.AddExpression(val);
				}
				return jitExpress;
			}
			else
			{
				throw new IlrJitterException();
			}
		}
		/// <summary>
		/// Builds a new IlrInterval through its declared constructor taking object, object, bool,
		/// bool: both bounds first, then the two openness flags as boolean literals.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtIntervalValue value_ren)
		{
			IlrRtValue left = value_ren.GetLeftValue();
			IlrRtValue right = value_ren.GetRightValue();
			bool leftOpen = value_ren.GetLeftOpen();
			bool rightOpen = value_ren.GetRightOpen();
			SolbevanJITExpr jitLeft = MakeExpr(left);
			SolbevanJITExpr jitRight = MakeExpr(right);
			SolbevanJITExpr jitLeftOpen = jitFactory.MakeBoolean(leftOpen);
			SolbevanJITExpr jitRightOpen = jitFactory.MakeBoolean(rightOpen);
			SolbevanJITType jitType = jitReflect.GetType(typeof(IlrInterval));
			SolbevanJITType jitObject = jitReflect.GetObjectType();
			SolbevanJITType jitBoolean = jitReflect.GetBooleanType();
			SolbevanJITType[] types = {
			jitObject, jitObject, jitBoolean, jitBoolean };
			SolbevanJITConstructor jitConstructor = jitReflect.GetDeclaredConstructor(jitType, types);
			SolbevanJITExpr expr = jitFactory.MakeNew(jitConstructor, new
				SolbevanJITExpr[] { jitLeft, jitRight, jitLeftOpen, jitRightOpen });
			return expr;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]

		public object ExploreValue(
			IlrRtPropertyAccessValue value_ren)
		{
			return MakeExpr(value_ren);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]

		public object ExploreValue(
			IlrRtCollectInSourceValue value_ren)
		{
			return MakeExpr(value_ren);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreValue(IlrRtScopeValue value_ren)
		{
			return MakeExpr(value_ren);
		}
	}
}
