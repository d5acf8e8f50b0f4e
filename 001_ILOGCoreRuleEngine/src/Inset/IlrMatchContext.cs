/*
 * Holds the working state of one rule-engine evaluation: a slot array of objects, a mode code, an
 * action key for debugger notifications, the partial and instance objects, and a control status
 * with return value. The constructor pulls exec support, function caller and lookup-table invoker
 * from the exec context, and SetContext refreshes them when the context changes. The mode setters
 * prepare the action key and slot capacity before a rule, task or function body runs. The Notify
 * wrappers forward to the debugger only when one is attached, and the XOM accessors delegate by
 * index to the exec support. Frame snapshots this state and Restore puts it back, so other work
 * can run on the same context in between.
 */
namespace ILOG.CoreRuleEngine.Inset
{
	using System;
	using ILOG.CoreRuleEngine.Data;
	using ILOG.CoreRuleEngine.Factory;
	using ILOG.CoreRuleEngine.Engine;
	using System.Reflection;
	using System.ComponentModel;
	using ILOG.CoreRuleEngine.Lut.Runtime;

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrMatchContext
	{
		/// <summary>
		/// Mode codes written to currentMode by the mode setters and by Reset, and saved by Frame;
		/// no method here branches on currentMode.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int SETUP_MODE = 0;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int RULE_MODE = 1;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int FUNCTION_MODE = 2;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int INTERPRETER_MODE = 2;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int TASK_MODE = 4;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int INIT_MODE = 5;
		/// <summary>
		/// Public and mutable, but INITIAL_OBJECTS_SIZE is computed from it once at type
		/// initialisation, 20 + 44 = 64, so a later change does not resize new arrays.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int VARIABLE_INDEX = 20;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private static int INITIAL_OBJECTS_SIZE = VARIABLE_INDEX + 44;
		/// <summary>
		/// Never written, so every slot stays null; Reset copies it over the first 64 slots of
		/// objects to clear them in one call.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private static readonly object[] EMPTY_ARRAY = new object[INITIAL_OBJECTS_SIZE];
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecInterface context;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecNotifier debugger;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrExecXOMSupport execSupport;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFunctionCaller executer;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrLutPool_Constants.Invoker lookupTableInvoker;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int currentMode;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool isARuleFiring;
		/// <summary>
		/// Slot array indexed by the generated code. It starts at 64 entries and only grows through
		/// EnsureCapacity, so its length never drops below 64. Frame swaps in a fresh array of the
		/// same length.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object[] objects;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrActionKey actionKey;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecTimestampValue.Cache timestampCache;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object partial;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object instance;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool debugNotification = true;
		/// <summary>
		/// SetControl overwrites this, and Reset puts it back to the same starting value 4.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int controlStatus = 4;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object returnValue;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool inCondition = false;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrMatchContext(IlrExecInterface context, IlrExecNotifier debugger, bool inCondition)
		{
			this.context = context;
			this.debugger = debugger;
			execSupport = context.GetExecSupport();
			executer = context.GetExecuter();
			lookupTableInvoker = context.GetLookupTableInvoker();
			currentMode = INIT_MODE;
			isARuleFiring = false;
			objects = new object[INITIAL_OBJECTS_SIZE];
			this.inCondition = inCondition;
			actionKey = new IlrActionKey(null, 0, 0, inCondition);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetContext(IlrExecInterface context)
		{
			// Reference comparison: passing the same context again skips refetching the three
			// helpers.
			if (!object.ReferenceEquals(this.context, context))
			{
				this.context = context;
				execSupport = context.GetExecSupport();
				executer = context.GetExecuter();
				lookupTableInvoker = context.GetLookupTableInvoker();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Reset()
		{
			partial = null;
			instance = null;
			timestampCache = null;
			controlStatus = 4;
			returnValue = null;
			currentMode = INIT_MODE;
			// This assumes objects holds at least 64 entries, which always holds as explained on
			// the field. The loop then clears any slots that growth added; with 81 slots the copy
			// clears 0 to 63 and the loop clears 64 to 80. The action key, isARuleFiring and
			// inCondition are left as they were.
			Array.Copy(EMPTY_ARRAY, 0, objects, 0, EMPTY_ARRAY.Length);
			for (int i = EMPTY_ARRAY.Length; i < objects.Length; i++)
			{
				objects[i] = null;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetSetupMode()
		{
			instance = null;
			currentMode = SETUP_MODE;
			actionKey.type = IlrActionKey.Setup;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetRuleMode(string ruleName, object instance)
		{
			this.instance = instance;
			currentMode = RULE_MODE;
			actionKey.type = IlrActionKey.Rule;
			actionKey.Reset(ruleName);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void SetTaskMode(string taskName, object instance)
		{
			this.instance = instance;
			currentMode = TASK_MODE;
			actionKey.type = IlrActionKey.Task;
			actionKey.Reset(taskName);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetFunctionMode(string ident, int parameterNb, object partial, IlrActionKey upKey, object instance)
		{
			this.instance = instance;
			this.partial = partial;
			currentMode = FUNCTION_MODE;
			actionKey.type = IlrActionKey.Function;
			actionKey.Reset(ident);
			EnsureCapacity(parameterNb + VARIABLE_INDEX + 1);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetFunctionMode(int parameterNb, object partial, IlrActionKey upKey)
		{
			this.instance = null;
			this.partial = partial;
			currentMode = FUNCTION_MODE;
			actionKey.type = upKey.type;
			actionKey.Reset(upKey.sourceIdentifier);
			actionKey.index = upKey.index;
			actionKey.level = upKey.level;
			EnsureCapacity(parameterNb + VARIABLE_INDEX + 1);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetInterpreterMode()
		{
			instance = null;
			currentMode = INTERPRETER_MODE;
			actionKey.Reset("");
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void EnsureCapacity(int index)
		{
			// Grows to index + 10 so that nearby higher indexes do not force another copy right
			// away; index 70 on a 64-slot array gives 80 slots, with old values kept at the same
			// positions.
			if (index >= objects.Length)
			{
				object[] tmpObjects = objects;
				objects = new object[index + 10];
				Array.Copy(tmpObjects, 0, objects, 0, tmpObjects.Length);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal object SetLocationValue(int index, object value)
		{
			EnsureCapacity(index);
			return objects[index] = value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetActionKeyIndex(int index)
		{
			actionKey.index = index;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetActionKeyInTask()
		{
			actionKey.type = IlrActionKey.Task;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetActionKeyIdentifier(string name)
		{
			actionKey.sourceIdentifier = name;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetActionKeyLevel(int level)
		{
			actionKey.level = level;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetActionKey(IlrActionKey key)
		{
			this.actionKey = key;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsNotified()
		{
			return debugger != null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void IncrementLevel()
		{
			if (!IsNotified())
			{
				return;
			}
			actionKey.level++;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void DecrementLevel()
		{
			if (!IsNotified())
			{
				return;
			}
			actionKey.level--;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetInCondition(bool inCondition)
		{
			this.inCondition = inCondition;
			this.actionKey.inCondition = inCondition;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NextAction(string message)
		{
			// Notifies with the current index first and then increments it, so the next action is
			// reported with index + 1.
			if (!IsNotified())
			{
				return;
			}
			debugger.NotifyNextAction(message, actionKey);
			actionKey.index++;
		}

		/// <summary>
		/// Each Notify wrapper from here on returns at once when no debugger is attached, so
		/// without one they cost only a null check.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void NotifyMethodCall(object obj0, MethodInfo method)
		{
			if (!IsNotified())
			{
				return;
			}
			debugger.NotifyMethodCall(obj0, method);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void NotifyStaticMethodCall(MethodInfo method)
		{
			if (!IsNotified())
			{
				return;
			}
			debugger.NotifyStaticMethodCall(method);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void NotifyAssignVariable(string name, IlrReflectClass type, object value, bool inActions)
		{
			if (!IsNotified())
			{
				return;
			}
			debugger.NotifyAssignVariable(name, type, value, inActions);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyAssignRulesetVariable(string name, IlrReflectClass type, object value, bool inActions)
		{
			if (!IsNotified())
			{
				return;
			}
			debugger.NotifyAssignRulesetVariable(name, type, value, inActions);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void NotifyBeginFunction(object function)
		{
			if (!IsNotified())
			{
				return;
			}
			debugger.NotifyBeginFunction(function);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void NotifyEndFunction(object function, object returnValue)
		{
			if (!IsNotified())
			{
				return;
			}
			debugger.NotifyEndFunction(function, returnValue);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void NotifyAssignArrayElement(object array, int[] indexes)
		{
			if (!IsNotified())
			{
				return;
			}
			debugger.NotifyAssignArrayElement(array, indexes);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void NotifyAssignField(object obj0, FieldInfo field, object newvalue)
		{
			if (!IsNotified())
			{
				return;
			}
			debugger.NotifyAssignField(obj0, field, newvalue);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void NotifyEndAssignField(object obj0, FieldInfo field, object newvalue)
		{
			if (!IsNotified())
			{
				return;
			}
			debugger.NotifyEndAssignField(obj0, field, newvalue);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void NotifyAssignStaticField(FieldInfo field, object newvalue)
		{
			if (!IsNotified())
			{
				return;
			}
			debugger.NotifyAssignStaticField(field, newvalue);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void NotifyEndAssignStaticField(FieldInfo field, object newvalue)
		{
			if (!IsNotified())
			{
				return;
			}
			debugger.NotifyEndAssignStaticField(field, newvalue);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void NotifyAssertAction(object obj0)
		{
			if (!IsNotified())
			{
				return;
			}
			debugger.NotifyAssertAction(obj0);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void NotifyApplyAction(object obj0)
		{
			if (!IsNotified())
			{
				return;
			}
			debugger.NotifyApplyAction(obj0);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void NotifyModifyAction(object obj0)
		{
			if (!IsNotified())
			{
				return;
			}
			debugger.NotifyModifyAction(obj0);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void NotifyUpdateAction(object obj0)
		{
			if (!IsNotified())
			{
				return;
			}
			debugger.NotifyUpdateAction(obj0);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void NotifyRetractAction(object obj0)
		{
			if (!IsNotified())
			{
				return;
			}
			debugger.NotifyRetractAction(obj0);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void NotifyBeginTask(object task)
		{
			if (!IsNotified())
			{
				return;
			}
			debugger.NotifyBeginTask(task);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void NotifyEndTask(object task)
		{
			if (!IsNotified())
			{
				return;
			}
			debugger.NotifyEndTask(task);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void NotifyTaskInstance(object instance)
		{
			if (!IsNotified())
			{
				return;
			}
			debugger.NotifyTaskInstance(instance);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyStartRuleFlow(string name, object task)
		{
			SetTaskMode(name, task);
			if (!IsNotified())
			{
				return;
			}
			debugger.NotifyStartRuleFlow(task);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyEndRuleFlow(object task)
		{
			if (!IsNotified())
			{
				return;
			}
			debugger.NotifyEndRuleFlow(task);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Init(object obj0)
		{
			objects[VARIABLE_INDEX] = obj0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Init(int index, object obj0)
		{
			objects[index] = obj0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetLogicalPart()
		{
			return partial;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object Object(int index)
		{
			return objects[index];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void ComputeAssertedObject(IlrAssertContext ctx)
		{
			context.ComputeAssertedObject(ctx);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void PerformAssert(IlrAssertContext ctx)
		{
			context.PerformAssert(ctx);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetXOMField(int index)
		{
			return execSupport.GetReader(index).Get(null);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetXOMField(int index, object obj)
		{
			return execSupport.GetReader(index).Get(obj);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetXOMField(int index, object value)
		{
			execSupport.GetWriter(index).Set(null, value);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetXOMField(int index, object obj, object value)
		{
			execSupport.GetWriter(index).Set(obj, value);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object InvokeXOMMethod(int index, object[] args)
		{
			return execSupport.GetInvoker(index).Invoke(null, args);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object InvokeXOMMethod(int index, object obj, object[] args)
		{
			return execSupport.GetInvoker(index).Invoke(obj, args);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object InvokeXOMConstructor(int index, object[] args)
		{
			return execSupport.GetConstructor(index).NewInstance(args);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool TestXOMClass(int index, object arg)
		{
			return arg == null || execSupport.GetTester(index).IsInstance(arg);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object CheckXOMCast(int index, string xomClassName, object arg)
		{
			if (arg != null && !execSupport.GetTester(index).IsInstance(arg))
			{
				String className = arg.GetType().FullName;
				String message = "Cannot cast " + className + " to " + xomClassName;
				throw new System.InvalidCastException(message);
			}
			return arg;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void SetControl(int status)
		{
			controlStatus = status;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void SetControl(int status, object returnValue)
		{
			controlStatus = status;
			this.returnValue = returnValue;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetInGlobalObject(int i)
		{
			return context.GetInGlobalObject(i);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetOutGlobalObject(int i)
		{
			return context.GetOutGlobalObject(i);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetLocalGlobalObject(int i)
		{
			return context.GetLocalGlobalObject(i);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetCollectValue(int i)
		{
			return context.GetCollectValue(i);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public class Frame
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrActionKey actionKey;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private object partial;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private object instance;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private object[] objects;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private bool isARuleFiring;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrExecTimestampValue.Cache timestampCache;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private int currentMode;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private bool debugNotification = true;
			[EditorBrowsable(EditorBrowsableState.Never)]
			private bool inCondition = false;
			[EditorBrowsable(EditorBrowsableState.Never)]
			public Frame(IlrMatchContext env)
			{
				actionKey = env.actionKey;
				partial = env.partial;
				instance = env.instance;
				objects = env.objects;
				isARuleFiring = env.isARuleFiring;
				timestampCache = env.timestampCache;
				currentMode = env.currentMode;
				// The saved array stays with the frame, and the context gets an empty array of the
				// same length, so slots written in between do not touch the saved ones.
				env.objects = new object[objects.Length];
				// A fresh action key is created only when a debugger is attached; otherwise the
				// context keeps sharing the saved key.
				if (env.debugger != null)
				{
					env.actionKey = new IlrActionKey(null, 0, 0, env.inCondition);
				}
				// Neither field is copied from env, so they hold their defaults: the context gets
				// debugNotification true and inCondition false, and Restore later writes those
				// same defaults back.
				env.debugNotification = this.debugNotification;
				env.inCondition = inCondition;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public void Restore(IlrMatchContext env)
			{
				env.actionKey = actionKey;
				env.partial = partial;
				env.instance = instance;
				env.objects = objects;
				env.isARuleFiring = isARuleFiring;
				env.timestampCache = timestampCache;
				env.currentMode = currentMode;
				env.debugNotification = debugNotification;
				env.inCondition = inCondition;
			}
		}
	}

	/// <summary>
	/// Internal. Do not use.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrRuntimeHelper
	{
		/// <summary>
		/// Internal. Do not use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static Type LoadClass(String name)
		{
			// Only TypeLoadException is caught and rethrown as a plain Exception carrying the same
			// message; other exceptions propagate as they are.
			try
			{
				return ILOG.J2CsMapping.Reflect.Helper.GetNativeType(name);
			}
			catch(System.TypeLoadException ex)
			{
				throw new System.Exception(ex.Message);
			}
		}
	}
}
