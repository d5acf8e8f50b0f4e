using System;
using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Sequential.Test;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Jit;
using ILOG.CoreRuleEngine.Jit.Lang;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine.Sequential
{
	/// <summary>
	/// Base of the jitters that generate a subclass of IlrAbstractActionRunner: it keeps the chain
	/// of generated classes, the stack of "this" expressions of the methods being built, the
	/// fields inherited from the runner, the ruleset variables and the ruleset functions, and it
	/// translates the action statements that act on the engine.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrActionRunnerJitter : IlrActionJitter
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrClassFactoryManager classFactoryManager;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrJitterGlobalDriverJitter globalDriverJitter;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList nativeObjects;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string errorLocation;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable functionMethods;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable globalIndexes;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList nativeClasses;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrFunction currentFunction;
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITField jitContextField;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITField jitDebuggerField;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITField jitClassDriverField;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITField jitGlobalDriverField;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethod jitGetClassMethod;

		/// <summary>
		/// This constructor leaves every collection null, so Clear and the translation methods need
		/// an instance built with a reflect.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrActionRunnerJitter() : base()
		{
			classFactoryManager = null;
			globalDriverJitter = null;
			nativeObjects = null;
			functionMethods = null;
			globalIndexes = null;
			nativeClasses = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrActionRunnerJitter(SolbevanJITReflect reflect) : base(reflect)
		{
			classFactoryManager = new IlrClassFactoryManager(reflect);
			globalDriverJitter = new IlrJitterGlobalDriverJitter(reflect);
			nativeObjects = new ArrayList();
			functionMethods = new Hashtable();
			globalIndexes = new Hashtable();
			nativeClasses = new ArrayList();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override void Clear(bool deep)
		{
			ClearActionRunnerJitter(deep);
		}

		/// <summary>
		/// A deep clear also forgets the class driver, so the next translation starts without one
		/// unless it is set again.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void ClearActionRunnerJitter(bool deep)
		{
			// The base jitter is cleared first, then the runner state.
			ClearActionJitter(deep);
			// Native objects, the error location and the current function belong to a single
			// translation, so they are cleared even when the clear is not deep.
			nativeObjects.Clear();
			errorLocation = null;
			currentFunction = null;
			if (deep)
			{
				// Only a deep clear drops what is tied to the generated classes: function methods,
				// global indexes, type cache slots and inherited member handles.
				classFactoryManager.Clear();
				functionMethods.Clear();
				globalIndexes.Clear();
				nativeClasses.Clear();
				jitContextField = null;
				jitDebuggerField = null;
				jitClassDriverField = null;
				jitGlobalDriverField = null;
				jitGetClassMethod = null;
				ClearClassDriver();
			}
		}

		// Generated classes

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void SetCodeDensity(IlrActionRunnerDefinition definition)
		{
			classFactoryManager.SetCodeDensity(definition.GetCodeDensity());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void SetInitialClass(SolbevanJITClassFactory clazz)
		{
			classFactoryManager.SetInitialClass(clazz);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITClassFactory GetInitialClass()
		{
			return classFactoryManager.GetInitialClass();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITClassFactory GetCurrentClass()
		{
			return classFactoryManager.GetCurrentClass();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITClassFactory SplitCurrentClass()
		{
			return classFactoryManager.SplitCurrentClass();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal bool ActivateClassSplitting(bool classSplitting)
		{
			return classFactoryManager.ActivateClassSplitting(classSplitting);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal int GetMethodCallsPerClass()
		{
			return classFactoryManager.GetMethodCallsPerClass();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal int GetMethodCallsPerMethod()
		{
			return classFactoryManager.GetMethodCallsPerMethod();
		}

		/// <summary>
		/// The method goes to the current class, or to a new subclass when the current one is full
		/// and splitting is on.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITMethodFactory AddMethod()
		{
			return classFactoryManager.AddMethod();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITFieldFactory AddField()
		{
			return classFactoryManager.AddField();
		}

		/// <summary>
		/// Makes a class current while its members are added; splitting stays off until the
		/// returned setting is handed back to PopCurrentClass.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool PushCurrentClass(SolbevanJITClassFactory clazz)
		{
			return classFactoryManager.PushCurrentClass(clazz);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void PopCurrentClass(bool classSplitting)
		{
			classFactoryManager.PopCurrentClass(classSplitting);
		}

		/// <summary>
		/// Each subclass made by splitting gets one constructor per constructor of the initial
		/// class, with the same parameters, that only calls the matching constructor of its
		/// superclass.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void AddDerivedConstructors(IlrActionRunnerDefinition definition)
		{
			SolbevanJITClassFactory initialClass = GetInitialClass();
			int constructorCount = initialClass.GetConstructorCount();
			SolbevanJITConstructorFactory[] superConstructors = new SolbevanJITConstructorFactory[constructorCount];
			// The initial class's constructors are snapshotted before any new ones are added.
			for (int i = 0; i < constructorCount; i++)
			{
				superConstructors[i] = initialClass.GetConstructorAt(i);
			}
			// Class 0 is the initial class, which already has its constructors, so the loop starts
			// at class 1.
			for (int c = 1, count = classFactoryManager.GetClassCount(); c < count; c++)
			{
				SolbevanJITClassFactory clazz = classFactoryManager.GetClass(c);
				for (int i = 0; i < constructorCount; i++)
				{
					SolbevanJITConstructorFactory superConstructor = superConstructors[i];
					SolbevanJITConstructorFactory constructor = clazz.AddConstructor();
					int parameterCount = superConstructor.GetParameterCount();
					SolbevanJITExpr[] arguments = new SolbevanJITExpr[parameterCount];
					for (int p = 0; p < parameterCount; p++)
					{
						// Each parameter copies the type and name of the matching superclass
						// parameter, so the argument list lines up one to one.
						SolbevanJITLocal parameter = jitFactory.MakeLocal(0, superConstructor.GetParameterTypeAt(p), superConstructor.GetParameterNameAt(p));
						constructor.AddParameter(parameter);
						arguments[p] = jitFactory.MakeRef(parameter);
					}
					SolbevanJITExpr construct = jitFactory.MakeConstruct(constructor.GetThisExpr(), superConstructor, arguments);
					// The new constructor keeps the same modifiers as the superclass constructor
					// it calls.
					constructor.SetModifiers(superConstructor.GetModifiers());
					constructor.SetBody(jitFactory.MakeBlock(jitFactory.MakeStat(construct)));
					// The new constructor becomes the superclass constructor for the next class.
					// With classes 0, 1 and 2, class 2 calls class 1, and class 1 calls class 0.
					superConstructors[i] = constructor;
				}
			}
		}

		// Fields

		/// <summary>
		/// The debugger, class driver and global driver fields are inherited from
		/// IlrAbstractActionRunner, so they are looked up on the superclass of the initial class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITField GetInheritedField(string name)
		{
			// The fields are looked up on the superclass, not on the initial class, because they
			// are inherited.
			SolbevanJITType superClass = GetInitialClass().GetSuperClass();
			SolbevanJITField field = jitReflect.GetDeclaredField(superClass, name);
			if (field == null)
			{
				// A missing field fails the build with the superclass's full name and the field
				// name, joined by a dot.
				throw new IlrJitterException(superClass.GetFullName() + "." + name);
			}
			return field;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void AddDebuggerField(IlrActionRunnerDefinition definition)
		{
			jitDebuggerField = GetInheritedField("debugger");
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void AddClassDriverField(IlrActionRunnerDefinition definition)
		{
			jitClassDriverField = GetInheritedField("classDriver");
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void AddGlobalDriverField(IlrActionRunnerDefinition definition)
		{
			jitGlobalDriverField = GetInheritedField("globalDriver");
		}

		/// <summary>
		/// Types are reached at run time through the cached GetClass(index, name) of the runner.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void AddGetClassMethod(IlrActionRunnerDefinition definition)
		{
			SolbevanJITType superClass = GetInitialClass().GetSuperClass();
			// Resolved once, on the superclass, with the signature (int, string) that
			// MakeExpr(Type) uses in every call.
			jitGetClassMethod = jitReflect.GetMethod(superClass, "GetClass", jitReflect.GetIntType(), jitReflect.GetStringType());
		}

		/// <summary>
		/// The context field is declared on the initial class with the type of the definition's
		/// context class; the constructors store their context argument in it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void AddContextField(IlrActionRunnerDefinition definition)
		{
			// The field is declared only on the initial class. Classes made by splitting reach it
			// through inheritance, which is why it is protected.
			SolbevanJITFieldFactory field = GetInitialClass().AddField();
			field.SetModifiers(SolbevanJITModifier.PROTECTED);
			field.SetType(MakeType(definition.GetContextClass()));
			field.SetName("context");
			jitContextField = field;
		}

		// Native objects

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void PushNativeObject(SolbevanJITThisExpr jitObject)
		{
			// The top entry is the "this" of the method being built. Every field and member
			// expression is built on it.
			nativeObjects.Add(jitObject);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITThisExpr GetTopNativeObject()
		{
			// Throws when nothing has been pushed, so field expressions can only be built while a
			// method is being translated.
			return (SolbevanJITThisExpr)nativeObjects[nativeObjects.Count - 1];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void PopNativeObject()
		{
			nativeObjects.RemoveAt(nativeObjects.Count - 1);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITExpr MakeContextExpr()
		{
			return jitFactory.MakeField(GetTopNativeObject(), jitContextField);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override SolbevanJITExpr MakeClassDriverExpr()
		{
			return jitFactory.MakeField(GetTopNativeObject(), jitClassDriverField);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override SolbevanJITExpr MakeDebuggerExpr()
		{
			return jitFactory.MakeField(GetTopNativeObject(), jitDebuggerField);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITExpr MakeGlobalDriverExpr()
		{
			return jitFactory.MakeField(GetTopNativeObject(), jitGlobalDriverField);
		}

		// Errors

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetErrorLocation(string location)
		{
			errorLocation = location;
		}

		/// <summary>
		/// The message gets the place being translated, such as a rule or a function, as its
		/// name fragment.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string MakeError(string key)
		{
			// With no location set, the fragment is empty. Otherwise it is ", " followed by the
			// location, for example ", function f".
			string fragment = (errorLocation == null) ? "" : ", " + errorLocation;
			return IlrMessages.GetMessage(key, fragment);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override string MakeNewArrayError()
		{
			return MakeError("messages.SequentialMode.18");
		}

		// Caches

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void SetValueCaching(IlrActionRunnerDefinition definition, RuleBase[] rules)
		{
			if (definition.HasValueOptimizationMethod())
			{
				// A fresh set is made on each call, and the cache jitter fills it from the rules
				// before it is installed.
				IlrRtValueEquivalenceSet valueEquivalenceSet = new IlrRtValueEquivalenceSet();
				IlrValueCacheJitter valueCacheJitter = new IlrValueCacheJitter(this);
				valueCacheJitter.UpdateValueEquivalenceSet(valueEquivalenceSet, definition, rules);
				SetValueCaching(valueEquivalenceSet, valueCacheJitter);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void SetTestCaching(IlrActionRunnerDefinition definition, RuleBase[] rules)
		{
			if (definition.HasTestOptimizationMethod())
			{
				IlrRtTestRelationSet testRelationSet = new IlrRtTestRelationSet();
				IlrTestCacheJitter testCacheJitter = new IlrTestCacheJitter(this);
				testCacheJitter.UpdateTestRelationSet(testRelationSet, definition, rules);
				SetTestCaching(testRelationSet, testCacheJitter);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void MakeValueAndTestCacheMethodBodies(IlrActionRunnerDefinition definition)
		{
			MakeValueAndTestCacheMethodBodies(definition.HasValueOptimizationMethod(), definition.HasTestOptimizationMethod());
		}

		/// <summary>
		/// Overrides ClearValueCache of the runner with a method that resets the cache fields.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void AddClearValueCacheMethod(IlrActionRunnerDefinition definition)
		{
			if (definition.HasValueOptimizationMethod())
			{
				// The override is generated only when value optimization is on. Otherwise the
				// runner's own ClearValueCache is left in place.
				SolbevanJITMethodFactory jitMethod = AddClearCacheMethod("ClearValueCache");
				SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock();
				MakeClearValueCacheFields(jitMethod.GetThisExpr(), jitBlock);
				jitMethod.SetBody(jitBlock);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void AddClearTestCacheMethod(IlrActionRunnerDefinition definition)
		{
			if (definition.HasTestOptimizationMethod())
			{
				SolbevanJITMethodFactory jitMethod = AddClearCacheMethod("ClearTestCache");
				SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock();
				MakeClearTestCacheFields(jitMethod.GetThisExpr(), jitBlock);
				jitMethod.SetBody(jitBlock);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethodFactory AddClearCacheMethod(string name)
		{
			SolbevanJITMethodFactory jitMethod = AddMethod();
			// OVERRIDE requires the runner to declare a void method with this name.
			jitMethod.SetModifiers(SolbevanJITModifier.PROTECTED | SolbevanJITModifier.FINAL | SolbevanJITModifier.OVERRIDE);
			jitMethod.SetReturnType(jitReflect.GetVoidType());
			jitMethod.SetName(name);
			return jitMethod;
		}

		// Ruleset variables

		/// <summary>
		/// In, out and local ruleset variables are stored apart by the engine, each numbered in
		/// the order of the definition.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void AddGlobalVariables(IlrActionRunnerDefinition definition)
		{
			// The modifier bits are tested with in (2) before out (4), so a variable that has both
			// is numbered as an in variable.
			IlrRhsBind[] variables = definition.GetVariables();
			int inCount = 0;
			int outCount = 0;
			int localCount = 0;
			// With variables in, local, out, in, the indexes are 0, 0, 0 and 1.
			for (int i = 0; i < variables.Length; i++)
			{
				IlrRhsBind binding = variables[i];
				int modifier = binding.binding.modifier;
				int index;
				if ((modifier & 2) != 0)
				{
					index = inCount++;
				}
				else if ((modifier & 4) != 0)
				{
					index = outCount++;
				}
				else
				{
					index = localCount++;
				}
				AddGlobalVariable(binding);
				// The index only counts within its own kind, so it is always used together with
				// the modifier.
				globalIndexes[binding] = index;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private int GetGlobalIndex(IlrRhsBind binding)
		{
			// Unboxing fails for a binding that AddGlobalVariables never added.
			return (int)globalIndexes[binding];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override SolbevanJITExpr MakeGetGlobal(IlrRhsBind binding)
		{
			SolbevanJITType type = MakeType(binding.binding.type);
			return globalDriverJitter.MakeGetGlobal(MakeGlobalDriverExpr(), type, GetGlobalIndex(binding), binding.binding.modifier);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override SolbevanJITExpr MakeSetGlobal(IlrRhsBind binding, IlrRtValue value_ren)
		{
			return MakeSetGlobal(binding, null, value_ren);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override SolbevanJITExpr MakeSetGlobal(IlrRhsBind binding, IlrBinaryOperator oper, IlrRtValue value_ren)
		{
			SolbevanJITExpr jitValue = MakeExpr(value_ren);
			// For a compound assignment such as +=, the current value is read and combined with
			// the new value before it is written.
			if (oper != null)
			{
				jitValue = MakeAssignmentValue(MakeGetGlobal(binding), oper, jitValue);
			}
			return MakeSetGlobalExpr(binding, jitValue);
		}

		/// <summary>
		/// The variable is read into a local, the local is incremented and written back. A post
		/// increment yields the value read, a pre increment the value written.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override SolbevanJITExpr MakeIncrGlobal(IlrUnaryOperator oper, IlrRhsBind binding)
		{
			SolbevanJITType type = MakeType(binding.binding.type);
			// The local holds the value read from the variable.
			SolbevanJITLocal jitLocal = jitFactory.MakeLocal(0, type, GetNextName());
			SolbevanJITExpr jitRef = jitFactory.MakeRef(jitLocal);
			SolbevanJITExpr jitSet = MakeSetGlobalExpr(binding, MakeIncrValue(oper, jitRef));
			SolbevanJITLetExpr jitLet = jitFactory.MakeLet(jitLocal, MakeGetGlobal(binding), jitSet);
			int kind = oper.GetKind();
			// 16 and 17 are the post increment and decrement kinds.
			if (oper.GetCustomOperator() == null && (kind == 16 || kind == 17))
			{
				// Adding the local as the last expression makes the let yield the value read.
				// Without it, the let yields the result of the set. A custom operator therefore
				// always yields the value written.
				jitLet.AddExpression(jitFactory.MakeRef(jitLocal));
			}
			return jitLet;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr MakeSetGlobalExpr(IlrRhsBind binding, SolbevanJITExpr jitValue)
		{
			IlrReflectClass type = binding.binding.type;
			SolbevanJITType jitType = MakeType(type);
			// A cast is added only when the value's type differs from the variable's declared
			// type.
			if (!jitValue.GetType().Equals(jitType))
			{
				jitValue = MakeCastExpr(jitValue, type);
			}
			return globalDriverJitter.MakeSetGlobal(MakeGlobalDriverExpr(), jitType, GetGlobalIndex(binding), binding.binding.modifier, jitValue);
		}

		// Functions

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITMethodFactory GetFunctionMethod(IlrFunction function)
		{
			return (SolbevanJITMethodFactory)functionMethods[function];
		}

		/// <summary>
		/// All the function methods are declared before any body is translated, so a function
		/// can call any other, itself included. Lookup-table functions have no statements: like
		/// the interpreter's executer, they get no method, and MakeExpr calls them through the engine.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void TranslateFunctions(IlrActionRunnerDefinition definition)
		{
			// Functions without a statement body are filtered out first, so the index in each
			// method name counts only the functions that are translated.
			IlrFunction[] functions = Array.FindAll(definition.GetFunctions(), f => f.HasStatementBody());
			int modifiers = definition.GetFunctionModifiers();
			for (int i = 0; i < functions.Length; i++)
			{
				IlrFunction function = functions[i];
				SolbevanJITMethodFactory jitMethod = AddMethod();
				jitMethod.SetModifiers(modifiers);
				jitMethod.SetReturnType(MakeType(function.GetReflectReturnType()));
				// The index keeps method names distinct even when two functions have the same
				// name, for example Function_0_f and Function_1_f.
				jitMethod.SetName("Function_" + i + "_" + IlrPlatformNameBuilder.MakeMethodName(function.GetName()));
				for (int a = 0, count = function.GetArgumentCount(); a < count; a++)
				{
					jitMethod.AddParameter(MakeLocal(function.GetArgumentAt(a)));
				}
				functionMethods[function] = jitMethod;
			}
			// Bodies are translated only after every method has been declared, so calls made
			// between functions always find their target.
			for (int i = 0; i < functions.Length; i++)
			{
				IlrFunction function = functions[i];
				TranslateBody(function, GetFunctionMethod(function));
			}
		}

		/// <summary>
		/// The function's arguments are bound to the method's parameters, in order, and its
		/// actions become the method body.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void TranslateBody(IlrFunction function, SolbevanJITMethodFactory jitMethod)
		{
			SetErrorLocation("function " + function.GetName());
			// Generated local names restart for each method.
			ClearNameGenerator();
			PushNativeObject(jitMethod.GetThisExpr());
			PushScope();
			SetReturnType(jitMethod.GetReturnType());
			// Return statements read currentFunction to report the end of the function to the
			// debugger.
			currentFunction = function;
			try
			{
				for (int a = 0, count = function.GetArgumentCount(); a < count; a++)
				{
					AddVariable(function.GetArgumentAt(a), jitFactory.MakeRef(jitMethod.GetParameterAt(a)));
				}
				SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock();
				if (HasDebuggerMap())
				{
					SolbevanJITExpr jitBegin = GetDebuggerJitter().MakeNotifyBeginFunction(MakeDebuggerExpr(), function);
					jitBlock.AddStatement(jitFactory.MakeStat(jitBegin));
					// Debugging stays on only while the body statements are being translated.
					ActivateDebugging(true);
					try
					{
						MakeDebugStats(GetActions(function), jitBlock);
					}
					finally
					{
						ActivateDebugging(false);
					}
					// A void function can end without a return statement, so its end is reported
					// here. Non-void functions report it at each return.
					if (jitReflect.IsVoidType(jitMethod.GetReturnType()))
					{
						SolbevanJITExpr jitEnd = GetDebuggerJitter().MakeNotifyEndFunction(MakeDebuggerExpr(), function, null);
						jitBlock.AddStatement(jitFactory.MakeStat(jitEnd));
					}
				}
				else
				{
					MakeStats(GetActions(function), jitBlock);
				}
				jitMethod.SetBody(jitBlock);
			}
			finally
			{
				// The cleanup undoes the setup in reverse order, so a failed translation still
				// leaves the scope and native object stacks balanced.
				currentFunction = null;
				ClearReturnType();
				PopScope();
				PopNativeObject();
				SetErrorLocation(null);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private static IlrRtStatement[] GetActions(IlrFunction function)
		{
			int count = function.GetActionCount();
			IlrRtStatement[] actions = new IlrRtStatement[count];
			for (int i = 0; i < count; i++)
			{
				actions[i] = function.GetActionAt(i);
			}
			return actions;
		}

		/// <summary>
		/// A function with no statements (a lookup table) has no method: it is called through the
		/// engine's InvokeFunction, as the rules of the RETE network call it through the engine.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override SolbevanJITExpr MakeExpr(IlrFunctionValue value_ren)
		{
			SolbevanJITMethodFactory jitMethod = GetFunctionMethod(value_ren.function);
			// A function with no method and no statements is a lookup table, and it is called
			// through the engine.
			if (jitMethod == null && !value_ren.function.HasStatementBody())
			{
				SolbevanJITMethod jitInvoke = GetEngineMethod("InvokeFunction", jitReflect.GetStringType(), jitReflect.GetType(typeof(object[])));
				// The arguments are boxed into an object array, and the result is cast back to the
				// function's return type.
				SolbevanJITExpr jitResult = jitFactory.MakeInvoke(MakeContextExpr(), jitInvoke, jitFactory.MakeString(value_ren.function.GetName()), MakeBoxedArguments(MakeExprs(value_ren.arguments)));
				return MakeCastExpr(jitResult, value_ren.function.GetReflectReturnType());
			}
			// A function with statements but no method was never declared by TranslateFunctions.
			if (jitMethod == null)
			{
				throw new IlrJitterException(MakeError("messages.SequentialMode.16"));
			}
			IlrRtValue[] arguments = value_ren.arguments;
			SolbevanJITExpr[] jitArguments = MakeExprs(arguments);
			// An argument whose type differs from the parameter's type is cast to the declared
			// type of the function argument.
			for (int i = 0; i < jitArguments.Length; i++)
			{
				if (!jitArguments[i].GetType().Equals(jitMethod.GetParameterTypeAt(i)))
				{
					jitArguments[i] = MakeCastExpr(jitArguments[i], value_ren.function.GetArgumentAt(i).type);
				}
			}
			// The call is made on the current "this", because the function method is declared on
			// one of the generated classes.
			return jitFactory.MakeInvoke(GetTopNativeObject(), jitMethod, jitArguments);
		}

		// Action methods

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void TranslateInitialActions(IlrActionRunnerDefinition definition)
		{
			TranslateActions(definition.GetInitialActions(), definition.GetInitialActionsModifiers(), "RunInitialActions", "initial actions");
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void TranslateFinalActions(IlrActionRunnerDefinition definition)
		{
			TranslateActions(definition.GetFinalActions(), definition.GetFinalActionsModifiers(), "RunFinalActions", "final actions");
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void TranslateActions(IlrFunction actions, int modifiers, string name, string location)
		{
			SetErrorLocation(location);
			try
			{
				// Missing actions still produce the method, because the runner declares it
				// abstract.
				if (actions == null)
				{
					TranslateNullActions(modifiers, name);
				}
				else
				{
					TranslateActions(actions, modifiers, name);
				}
			}
			finally
			{
				SetErrorLocation(null);
			}
		}

		/// <summary>
		/// The runner declares the action methods abstract, so missing actions still give a
		/// method, with an empty body.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITMethodFactory TranslateNullActions(int modifiers, string name)
		{
			SolbevanJITMethodFactory jitMethod = AddActionsMethod(modifiers, name);
			jitMethod.SetBody(jitFactory.MakeBlock());
			return jitMethod;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITMethodFactory TranslateActions(IlrFunction actions, int modifiers, string name)
		{
			SolbevanJITMethodFactory jitMethod = AddActionsMethod(modifiers, name);
			// Generated local names restart for each method.
			ClearNameGenerator();
			PushNativeObject(jitMethod.GetThisExpr());
			PushScope();
			SetReturnType(jitMethod.GetReturnType());
			try
			{
				SolbevanJITBlockStat jitBlock = jitFactory.MakeBlock();
				if (HasDebuggerMap())
				{
					ActivateDebugging(true);
					try
					{
						MakeDebugStats(GetActions(actions), jitBlock);
					}
					finally
					{
						ActivateDebugging(false);
					}
				}
				else
				{
					MakeStats(GetActions(actions), jitBlock);
				}
				jitMethod.SetBody(jitBlock);
			}
			finally
			{
				ClearReturnType();
				PopScope();
				PopNativeObject();
			}
			return jitMethod;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethodFactory AddActionsMethod(int modifiers, string name)
		{
			SolbevanJITMethodFactory jitMethod = AddMethod();
			jitMethod.SetModifiers(modifiers);
			jitMethod.SetReturnType(jitReflect.GetVoidType());
			jitMethod.SetName(name);
			return jitMethod;
		}

		// Values

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override SolbevanJITExpr MakeExpr(IlrRtContextValue value_ren)
		{
			return MakeContextExpr();
		}

		/// <summary>
		/// Each type gets a slot in the runner's type cache, in the order the types are first met.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override SolbevanJITExpr MakeExpr(Type clazz)
		{
			// The same Type always maps to the same slot, and a new type gets the next slot. The
			// first three distinct types get 0, 1 and 2.
			int index = nativeClasses.IndexOf(clazz);
			if (index < 0)
			{
				index = nativeClasses.Count;
				nativeClasses.Add(clazz);
			}
			// The full name is passed along with the slot, in the call to the runner's GetClass.
			return jitFactory.MakeInvoke(GetTopNativeObject(), jitGetClassMethod, jitFactory.MakeInt(index), jitFactory.MakeString(clazz.FullName));
		}

		// Statements

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethod GetEngineMethod(string name, params SolbevanJITType[] argumentTypes)
		{
			SolbevanJITType engineType = jitReflect.GetType(typeof(RuleEngineBase));
			return jitReflect.GetMethod(engineType, name, argumentTypes);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITExpr MakeObjectExpr(SolbevanJITExpr jitExpr)
		{
			// The value is boxed so that value types can be passed to engine methods that take an
			// object.
			return MakeBox(jitExpr);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddNotifyNextAction(string action, SolbevanJITBlockStat jitBlock)
		{
			SolbevanJITExpr jitNotify = GetDebuggerJitter().MakeNotifyNextAction(MakeDebuggerExpr(), action);
			jitBlock.AddStatement(jitFactory.MakeStat(jitNotify));
		}

		/// <summary>
		/// The object is evaluated once into a local. While the inner statements are translated,
		/// the object value stands for that local, so the statements act on the same object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITLocalExpr AddObjectLocal(IlrRtValue objectValue, IlrRtStatement[] statements, SolbevanJITBlockStat jitBlock)
		{
			// The object is evaluated once into a local, even when there are no statements, so
			// retract and update never evaluate it twice.
			SolbevanJITLocal jitLocal = MakeLocal(0, objectValue.type);
			SolbevanJITLocalExpr jitRef = jitFactory.MakeRef(jitLocal);
			jitBlock.AddStatement(jitFactory.MakeLocal(jitLocal, MakeExpr(objectValue)));
			if (statements != null)
			{
				// The mapping holds only while the inner statements are translated, and it is
				// removed even if translation throws.
				AddObjectExpr(objectValue, jitRef);
				try
				{
					if (IsDebuggingActivated())
					{
						MakeDebugStats(statements, jitBlock);
					}
					else
					{
						MakeStats(statements, jitBlock);
					}
				}
				finally
				{
					RemoveObjectExpr(objectValue);
				}
			}
			return jitRef;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override void MakeStat(IlrRhsAssert statement, SolbevanJITBlockStat jitBlock)
		{
			SolbevanJITBlockStat jitAssert = jitFactory.MakeBlock();
			// The assert's own statements run on the object before the insert.
			SolbevanJITLocalExpr jitObject = AddObjectLocal(statement.objectValue, statement.statements, jitAssert);
			SolbevanJITExpr jitArgument = MakeObjectExpr(jitObject);
			SolbevanJITType objectType = jitReflect.GetObjectType();
			SolbevanJITExpr jitInsert;
			// assertEvent is checked before logical, so an event insert takes precedence.
			if (statement.assertEvent)
			{
				if (statement.timestamp == null)
				{
					jitInsert = jitFactory.MakeInvoke(MakeContextExpr(), GetEngineMethod("InsertEvent", objectType), jitArgument);
				}
				else
				{
					// The timestamp is cast to long to match InsertEvent(long, object).
					SolbevanJITExpr jitTimestamp = jitFactory.MakeCast(MakeExpr(statement.timestamp), jitReflect.GetLongType());
					jitInsert = jitFactory.MakeInvoke(MakeContextExpr(), GetEngineMethod("InsertEvent", jitReflect.GetLongType(), objectType), jitTimestamp, jitArgument);
				}
			}
			else if (statement.logical)
			{
				jitInsert = jitFactory.MakeInvoke(MakeContextExpr(), GetEngineMethod("InsertLogical", objectType), jitArgument);
			}
			else
			{
				jitInsert = jitFactory.MakeInvoke(MakeContextExpr(), GetEngineMethod("Insert", objectType), jitArgument);
			}
			// The debugger is notified before the insert runs.
			if (IsDebuggingActivated())
			{
				SolbevanJITExpr jitNotify = GetDebuggerJitter().MakeNotifyAssertAction(MakeDebuggerExpr(), jitArgument);
				jitAssert.AddStatement(jitFactory.MakeStat(jitNotify));
			}
			jitAssert.AddStatement(jitFactory.MakeStat(jitInsert));
			// Each action is wrapped in its own block, which scopes its object local.
			jitBlock.AddStatement(jitAssert);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override void MakeStat(IlrRhsRetract statement, SolbevanJITBlockStat jitBlock)
		{
			SolbevanJITBlockStat jitRetract = jitFactory.MakeBlock();
			SolbevanJITExpr jitArgument = MakeObjectExpr(AddObjectLocal(statement.objectValue, null, jitRetract));
			if (IsDebuggingActivated())
			{
				SolbevanJITExpr jitNotify = GetDebuggerJitter().MakeNotifyRetractAction(MakeDebuggerExpr(), jitArgument);
				jitRetract.AddStatement(jitFactory.MakeStat(jitNotify));
			}
			SolbevanJITExpr jitCall = jitFactory.MakeInvoke(MakeContextExpr(), GetEngineMethod("Retract", jitReflect.GetObjectType()), jitArgument);
			jitRetract.AddStatement(jitFactory.MakeStat(jitCall));
			jitBlock.AddStatement(jitRetract);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override void MakeStat(IlrRhsUpdate statement, SolbevanJITBlockStat jitBlock)
		{
			SolbevanJITBlockStat jitUpdate = jitFactory.MakeBlock();
			// The next-action notice comes before the object is evaluated.
			if (IsDebuggingActivated())
			{
				AddNotifyNextAction("UpdateObjectValue", jitUpdate);
			}
			SolbevanJITExpr jitArgument = MakeObjectExpr(AddObjectLocal(statement.objectValue, null, jitUpdate));
			if (IsDebuggingActivated())
			{
				SolbevanJITExpr jitNotify = GetDebuggerJitter().MakeNotifyUpdateAction(MakeDebuggerExpr(), jitArgument);
				jitUpdate.AddStatement(jitFactory.MakeStat(jitNotify));
			}
			// refresh is passed through to the engine's Update.
			AddUpdate(jitArgument, statement.refresh, jitUpdate);
			jitBlock.AddStatement(jitUpdate);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddUpdate(SolbevanJITExpr jitArgument, bool refresh, SolbevanJITBlockStat jitBlock)
		{
			SolbevanJITMethod jitMethod = GetEngineMethod("Update", jitReflect.GetObjectType(), jitReflect.GetBooleanType());
			SolbevanJITExpr jitCall = jitFactory.MakeInvoke(MakeContextExpr(), jitMethod, jitArgument, refresh ? jitFactory.MakeTrue() : jitFactory.MakeFalse());
			jitBlock.AddStatement(jitFactory.MakeStat(jitCall));
		}

		/// <summary>
		/// The statements run on the object and the engine is told of the change afterwards, so it
		/// sees the final state of the object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override void MakeStat(IlrRhsModify statement, SolbevanJITBlockStat jitBlock)
		{
			SolbevanJITBlockStat jitModify = jitFactory.MakeBlock();
			if (IsDebuggingActivated())
			{
				AddNotifyNextAction("ModifyObjectValue", jitModify);
			}
			SolbevanJITLocalExpr jitObject = AddObjectLocal(statement.objectValue, statement.statements, jitModify);
			SolbevanJITExpr jitArgument = MakeObjectExpr(jitObject);
			if (IsDebuggingActivated())
			{
				SolbevanJITExpr jitNotify = GetDebuggerJitter().MakeNotifyModifyAction(MakeDebuggerExpr(), jitArgument);
				jitModify.AddStatement(jitFactory.MakeStat(jitNotify));
			}
			// Update is called only after the statements have run, so the engine sees the object's
			// final state.
			AddUpdate(jitArgument, statement.refresh, jitModify);
			jitBlock.AddStatement(jitModify);
		}

		/// <summary>
		/// Like modify, but the engine is not told of the change.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override void MakeStat(IlrRhsApply statement, SolbevanJITBlockStat jitBlock)
		{
			SolbevanJITBlockStat jitApply = jitFactory.MakeBlock();
			if (IsDebuggingActivated())
			{
				AddNotifyNextAction("ApplyObjectValue", jitApply);
			}
			SolbevanJITLocalExpr jitObject = AddObjectLocal(statement.objectValue, statement.statements, jitApply);
			// Under debugging, the apply is reported, but no Update call is ever generated.
			if (IsDebuggingActivated())
			{
				SolbevanJITExpr jitNotify = GetDebuggerJitter().MakeNotifyApplyAction(MakeDebuggerExpr(), MakeObjectExpr(jitObject));
				jitApply.AddStatement(jitFactory.MakeStat(jitNotify));
			}
			jitBlock.AddStatement(jitApply);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override void MakeStat(IlrRhsExecute statement, SolbevanJITBlockStat jitBlock)
		{
			SolbevanJITBlockStat jitExecute = IsDebuggingActivated() ? MakeDebugBlockStat(statement.statements) : MakeBlockStat(statement.statements);
			// MakeBlockStat can return null, and in that case nothing is added.
			if (jitExecute != null)
			{
				jitBlock.AddStatement(jitExecute);
			}
		}

		/// <summary>
		/// The loop variable is a local of the loop scope; break and continue target the loop.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override void MakeStat(IlrRhsForeach statement, SolbevanJITBlockStat jitBlock)
		{
			IlrVariableBinding binding = statement.binding;
			SolbevanJITLocal jitLocal = MakeLocal(binding);
			SolbevanJITExpr jitCollection = MakeExpr(statement.collection);
			SolbevanJITForeachStat jitForeach = jitFactory.MakeForeach();
			jitForeach.SetLocal(jitLocal);
			jitForeach.SetCollection(jitCollection);
			// The collection expression is built before the loop scope is pushed, so it cannot see
			// the loop variable.
			PushScope();
			PushBreakTarget(jitForeach);
			PushContinueTarget(jitForeach);
			try
			{
				AddVariable(binding, jitFactory.MakeRef(jitLocal));
				SolbevanJITBlockStat jitBody = IsDebuggingActivated() ? MakeDebugBlockStat(statement.statements) : MakeBlockStat(statement.statements);
				// An empty block stands in for the body when there are no statements.
				jitForeach.SetBody(jitBody ?? jitFactory.MakeBlock());
			}
			finally
			{
				// The targets and the scope are popped in reverse order, even when translation
				// throws.
				PopContinueTarget();
				PopBreakTarget();
				PopScope();
			}
			jitBlock.AddStatement(jitForeach);
		}

		/// <summary>
		/// Inside a function with a debugger, the value is kept in a local so the end of the
		/// function can be reported with it before returning.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override void MakeStat(IlrRtReturn statement, SolbevanJITBlockStat jitBlock)
		{
			SolbevanJITType returnType = GetReturnType();
			// The end of the function is reported only inside functions. Initial and final actions
			// have no current function.
			bool notify = IsDebuggingActivated() && currentFunction != null;
			if (statement.HasValue())
			{
				SolbevanJITExpr jitValue = MakeExpr(statement.value_ren);
				if (notify)
				{
					SolbevanJITLocal jitLocal = jitFactory.MakeLocal(0, returnType, GetNextName());
					// The value is cast to the return type so it fits the local's declared type.
					jitBlock.AddStatement(jitFactory.MakeLocal(jitLocal, jitFactory.MakeCast(jitValue, returnType)));
					jitValue = jitFactory.MakeRef(jitLocal);
					SolbevanJITExpr jitEnd = GetDebuggerJitter().MakeNotifyEndFunction(MakeDebuggerExpr(), currentFunction, jitValue);
					jitBlock.AddStatement(jitFactory.MakeStat(jitEnd));
				}
				jitBlock.AddStatement(jitFactory.MakeReturn(jitValue, returnType));
			}
			else
			{
				if (notify)
				{
					SolbevanJITExpr jitEnd = GetDebuggerJitter().MakeNotifyEndFunction(MakeDebuggerExpr(), currentFunction, null);
					jitBlock.AddStatement(jitFactory.MakeStat(jitEnd));
				}
				// A return without a value is generated the same way in functions and in action
				// methods.
				jitBlock.AddStatement(jitFactory.MakeReturn());
			}
		}
	}
}
