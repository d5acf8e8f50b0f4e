/*
 * Runs rule-language functions for a rule engine context. Functions are registered by identifier
 * into two parallel lists, idList and functionList, so an id's index is also the slot of its
 * executable function. Statement bodies are compiled lazily through the context's exec compiler.
 * The Execute methods find a function by that index, place the arguments in a match context after
 * VARIABLE_INDEX, invoke it, and tag runtime errors with the function name. The fixed-arity
 * variants borrow contexts from a small stack-ordered pool. A nested executer handles interpreted
 * calls by dispatching on the kind of function body: compiled statements or a lookup table.
 */
#pragma warning disable 109

using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Inset;
using ILOG.CoreRuleEngine.Lut.Runtime;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Text;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Util.Logging;
using ILOG.Rules;
namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrFunctionExecuter : IlrFunctionCaller
	{
		private const int MATCHCONTEXT_POOL_SIZE = 3;

		internal RuleEngineBase context;

		/// <summary>
		/// Holds IlrExecFunctionId entries in the same order as functionList, so an id's index is
		/// also the slot of its function. Both lists must always grow together.
		/// </summary>
		internal IList idList;

		internal IList functionList;

		/// <summary>
		/// Created lazily by GetFunctionCaller; stays null while no jitter is available or while
		/// creating it fails.
		/// </summary>
		private IlrJittedFunctionCaller functionCaller = null;

		private InterpretedFunctionExecuter interpretedFunctionExecuter;

		/// <summary>
		/// Reusable contexts for nested fixed-arity calls; the slots below poolIndex are currently
		/// lent out.
		/// </summary>
		internal IlrMatchContext[] functionCallMatchContext;

		/// <summary>
		/// Number of pooled contexts in use, acting as a stack pointer into
		/// functionCallMatchContext.
		/// </summary>
		internal int poolIndex;

		internal IlrFunctionExecuter(RuleEngineBase context_0)
		{
			interpretedFunctionExecuter = new InterpretedFunctionExecuter(this);
			// Pool capacity of three: calls nested deeper than that get freshly allocated
			// contexts.
			functionCallMatchContext = new IlrMatchContext[3];
			context = context_0;
			idList = new ArrayList();
			functionList = new ArrayList();
		}

		/// <summary>
		/// Finds the id registered for the function's identifier by linear search, or else
		/// registers a new function/id pair. The new id's index is the list size before adding. For
		/// example, with two functions registered the third gets index 2, which is exactly where
		/// functionList.Add places its function.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecFunctionId GetExecFunctionId(IlrFunction func)
		{
			string functionId = func.GetIdentifier();
			int i = 0;
			int size = idList.Count;
			for (; i < size; i++)
			{
				IlrExecFunctionId fId = (IlrExecFunctionId)idList[i];
				if (fId.functionId.Equals(functionId))
				{
					return fId;
				}
			}
			IlrExecFunction function = new IlrExecFunction(functionId, func);
			IlrExecFunctionId funcId = new IlrExecFunctionId(functionId, size);
			Collections.Add(functionList, function);
			Collections.Add(idList, funcId);
			return funcId;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void MakeFunctionDeclared(IlrFunction func)
		{
			GetExecFunctionId(func);
		}

		/// <summary>
		/// Compiles a body only once: a function whose statements are already set is left
		/// untouched. A function without a statement body is not even registered here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void MakeFunctionDefined(IlrFunction func)
		{
			if (func.HasStatementBody())
			{
				IlrExecFunctionId fId = GetExecFunctionId(func);
				IlrExecFunction function = (IlrExecFunction)functionList[fId.index];
				if (function.statements == null)
				{
					IlrExecStatement[] statements = context.execCompiler.MakeStatementFunctionBody(func);
					function.SetStatements(statements);
				}
			}
		}

		/// <summary>
		/// Works in two passes. First, every function with a statement body is found or registered;
		/// then each body that still lacks statements is compiled. This way every function of the
		/// batch has an id before any body is compiled. Functions without a statement body are
		/// skipped entirely.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void MakeFunctions(IlrFunction[] functions)
		{
			int size = functions.Length;
			ArrayList execFunctions = new ArrayList();
			ArrayList bodyFunctions = new ArrayList();
			for (int i = 0; i < size; i++)
			{
				IlrFunction func = functions[i];
				string functionId = func.GetIdentifier();
				if (func.HasStatementBody())
				{
					int idsize = idList.Count;
					IlrExecFunction function = null;
					for (int j = 0; j < idsize; j++)
					{
						IlrExecFunctionId fId = (IlrExecFunctionId)idList[j];
						if (fId.functionId.Equals(functionId))
						{
							// Uses the idList position directly as the functionList slot, relying
							// on the two lists staying parallel.
							function = (IlrExecFunction)functionList[j];
							break;
						}
					}
					int funsize = functionList.Count;
					if (function == null)
					{
						function = new IlrExecFunction(functionId, func);
						IlrExecFunctionId funcId = new IlrExecFunctionId(functionId, funsize);
						Collections.Add(functionList, function);
						Collections.Add(idList, funcId);
					}
					Collections.Add(execFunctions, function);
					Collections.Add(bodyFunctions, func);
				}
			}
			IlrExecCompiler execCompiler = context.execCompiler;
			for (int k = 0; k < execFunctions.Count; k++)
			{
				IlrFunction func2 = (IlrFunction)bodyFunctions[k];
				IlrExecFunction execFunction = (IlrExecFunction)execFunctions[k];
				if (execFunction.statements == null)
				{
					IlrExecStatement[] statements = execCompiler.MakeStatementFunctionBody(func2);
					execFunction.SetStatements(statements);
				}
			}
		}

		/// <summary>
		/// Builds a stand-alone compiled function that is not entered in idList or functionList.
		/// Returns null when the function has no statement body.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecFunction MakeExecFunction(IlrFunction function)
		{
			IlrExecFunction execFunction = null;
			if (function.HasStatementBody())
			{
				string functionId = function.GetIdentifier();
				execFunction = new IlrExecFunction(functionId, function);
				IlrExecStatement[] statements = context.execCompiler.MakeStatementFunctionBody(function);
				execFunction.SetStatements(statements);
			}
			return execFunction;
		}

		/// <summary>
		/// Returns the cached jitted caller, creating it on first use. When the network has no
		/// jitter factory or creation throws, null is returned and nothing is cached, so the next
		/// call tries again.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrJittedFunctionCaller GetFunctionCaller()
		{
			if (functionCaller == null)
			{
				TextWriter errStream = context.GetRuleset().GetMessageWriter();
				try
				{
					IlrRulesetFunctionJitterI jitterFactory = context.network.GetRulesetFunctionJitter();
					if (jitterFactory == null)
					{
						return null;
					}
					functionCaller = jitterFactory.NewInstance(context);
				}
				catch (TargetException etgt)
				{
					errStream.WriteLine("** Error : exception found while creating the JIT optimizer for functions");
					errStream.WriteLine(etgt.StackTrace);
					return null;
				}
				catch (TargetInvocationException etrg)
				{
					errStream.WriteLine("** Error : exception found while creating the JIT optimizer for functions");
					errStream.WriteLine(etrg.StackTrace);
					return null;
				}
			}
			return functionCaller;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExecuteInterpretedFunction(IlrMatchContext env, IlrFunction func, object[] args)
		{
			return interpretedFunctionExecuter.Execute(env, func, args);
		}

		/// <summary>
		/// Fast path for calls without arguments: it uses a pooled match context when one is free
		/// and otherwise allocates a new one.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExecuteFunction0Arg(IlrMatchContext env_0, int findex, string fid)
		{
			IlrExecFunction function = (IlrExecFunction)functionList[findex];
			if (function == null)
			{
				throw new NullReferenceException("no such function " + fid);
			}
			IlrMatchContext ctx;
			bool pooled = false;
			if ((ctx = GetPooledMatchContext(env_0)) != null)
			{
				pooled = true;
			}
			else
			{
				ctx = new IlrMatchContext(env_0.context, env_0.debugger, false);
			}
			// The context inherits the caller's debugging state; through SetFunctionMode it also
			// inherits the caller's logical part, action key and instance.
			ctx.debugNotification = env_0.debugNotification;
			IlrActionKey actionKey = env_0.actionKey;
			ctx.SetFunctionMode(fid, 0, env_0.GetLogicalPart(), actionKey, env_0.instance);
			try
			{
				IlrMatchContext env = ctx;
				IlrExecFunction function2 = function;
				return function2.Invoke(env);
			}
			catch (IlrRuntimeException e)
			{
				// Records the failing function name as a stack element of kind 3 before
				// rethrowing, so the error shows which function it passed through.
				string functionName = "'" + fid + "' ";
				IlrRuntimeException ex = e;
				string[] strings = new string[1];
				strings[0] = functionName;
				ex.AddStackElement(3, strings);
				throw e;
			}
			finally
			{
				// Only pooled contexts are handed back; freshly allocated ones are simply dropped.
				if (pooled)
				{
					ReleasePooledMatchContext(ctx);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExecuteFunction1Arg(IlrMatchContext env_0, int findex, string fid, object arg)
		{
			IlrExecFunction function = (IlrExecFunction)functionList[findex];
			if (function == null)
			{
				throw new NullReferenceException("no such function " + fid);
			}
			IlrMatchContext ctx;
			bool pooled = false;
			if ((ctx = GetPooledMatchContext(env_0)) != null)
			{
				pooled = true;
			}
			else
			{
				ctx = new IlrMatchContext(env_0.context, env_0.debugger, false);
			}
			ctx.debugNotification = env_0.debugNotification;
			IlrActionKey actionKey = env_0.actionKey;
			ctx.SetFunctionMode(fid, 1, env_0.GetLogicalPart(), actionKey, env_0.instance);
			// Arguments occupy the slots right after VARIABLE_INDEX, so the single argument goes
			// to VARIABLE_INDEX + 1.
			int i = IlrMatchContext.VARIABLE_INDEX + 1;
			ctx.objects[i] = arg;
			try
			{
				IlrMatchContext env = ctx;
				IlrExecFunction function2 = function;
				return function2.Invoke(env);
			}
			catch (IlrRuntimeException e)
			{
				string functionName = "'" + fid + "' ";
				IlrRuntimeException ex = e;
				string[] strings = new string[1];
				strings[0] = functionName;
				ex.AddStackElement(3, strings);
				throw e;
			}
			finally
			{
				if (pooled)
				{
					ReleasePooledMatchContext(ctx);
				}
			}
		}

		/// <summary>
		/// Lends the next free pool slot. It creates the slot's context on first use, or else
		/// rebinds the existing one to the caller's context and debugger. Returns null once all
		/// three slots are out. For example, at call depth four the first three calls hold slots 0
		/// to 2 and the fourth allocates its own context.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrMatchContext GetPooledMatchContext(IlrMatchContext env_0)
		{
			if (poolIndex < 3)
			{
				IlrMatchContext ctx;
				if (functionCallMatchContext[poolIndex] == null)
				{
					ctx = (functionCallMatchContext[poolIndex] = new IlrMatchContext(env_0.context, env_0.debugger, false));
				}
				else
				{
					ctx = functionCallMatchContext[poolIndex];
					ctx.SetContext(env_0.context);
					ctx.debugger = env_0.debugger;
				}
				poolIndex++;
				// Set on every loan, since the calling context may or may not be evaluating a
				// condition.
				ctx.SetInCondition(env_0.inCondition);
				return ctx;
			}
			return null;
		}

		/// <summary>
		/// Assumes contexts come back in the reverse order they were lent, which the try/finally in
		/// each Execute method ensures. It does not check which slot the context came from.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ReleasePooledMatchContext(IlrMatchContext matchContext)
		{
			poolIndex--;
			matchContext.Reset();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExecuteFunction2Arg(IlrMatchContext env_0, int findex, string fid, object arg1, object arg2)
		{
			IlrExecFunction function = (IlrExecFunction)functionList[findex];
			if (function == null)
			{
				throw new NullReferenceException("no such function " + fid);
			}
			IlrMatchContext ctx;
			bool pooled = false;
			if ((ctx = GetPooledMatchContext(env_0)) != null)
			{
				pooled = true;
			}
			else
			{
				ctx = new IlrMatchContext(env_0.context, env_0.debugger, false);
			}
			ctx.debugNotification = env_0.debugNotification;
			IlrActionKey actionKey = env_0.actionKey;
			ctx.SetFunctionMode(fid, 2, env_0.GetLogicalPart(), actionKey, env_0.instance);
			int i = IlrMatchContext.VARIABLE_INDEX + 1;
			// arg1 goes to VARIABLE_INDEX + 1 and arg2 to VARIABLE_INDEX + 2.
			ctx.objects[i++] = arg1;
			ctx.objects[i] = arg2;
			try
			{
				IlrMatchContext env = ctx;
				IlrExecFunction function2 = function;
				return function2.Invoke(env);
			}
			catch (IlrRuntimeException e)
			{
				string functionName = "'" + fid + "' ";
				IlrRuntimeException ex = e;
				string[] strings = new string[1];
				strings[0] = functionName;
				ex.AddStackElement(3, strings);
				throw e;
			}
			finally
			{
				if (pooled)
				{
					ReleasePooledMatchContext(ctx);
				}
			}
		}

		/// <summary>
		/// General path for any argument count: resolves the function by index and delegates to
		/// CallFunction.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExecuteFunction(IlrMatchContext env_0, int findex, string fid, object[] args_1)
		{
			IlrExecFunction function = (IlrExecFunction)functionList[findex];
			if (function == null)
			{
				throw new NullReferenceException("no such function " + fid);
			}
			return CallFunction(env_0, function, fid, args_1);
		}

		/// <summary>
		/// Always allocates a new match context, so no pool release is needed. The argument count
		/// given to SetFunctionMode is args_1.Length, and all arguments are copied from
		/// VARIABLE_INDEX + 1 onward.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal object CallFunction(IlrMatchContext env_0, IlrExecFunction function, string fid, object[] args_1)
		{
			IlrMatchContext ctx = new IlrMatchContext(env_0.context, env_0.debugger, false);
			ctx.debugNotification = env_0.debugNotification;
			int size = args_1.Length;
			IlrActionKey actionKey = env_0.actionKey;
			ctx.SetFunctionMode(fid, size, env_0.GetLogicalPart(), actionKey, env_0.instance);
			int offset = IlrMatchContext.VARIABLE_INDEX + 1;
			Array.Copy(args_1, 0, ctx.objects, offset, size);
			try
			{
				IlrMatchContext env = ctx;
				IlrExecFunction ilrExecFunction = function;
				return ilrExecFunction.Invoke(env);
			}
			catch (IlrRuntimeException e)
			{
				string functionName = "'" + fid + "' ";
				IlrRuntimeException ex = e;
				string[] strings = new string[1];
				strings[0] = functionName;
				ex.AddStackElement(3, strings);
				throw e;
			}
		}

		/// <summary>
		/// Runs a task function with endOfLoop set to true.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExecuteTaskFunction(IlrMatchContext env_0, IlrExecFunction function, object[] args_1)
		{
			return ExecuteTaskFunction(env_0, function, args_1, true);
		}

		/// <summary>
		/// Works like CallFunction but without a function identifier or instance. After a
		/// successful call, if the caller's action key is inside a task and endOfLoop is true, the
		/// callee's action index and level are copied back into the caller's key.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExecuteTaskFunction(IlrMatchContext env_0, IlrExecFunction function, object[] args_1, bool endOfLoop)
		{
			IlrMatchContext ctx = new IlrMatchContext(env_0.context, env_0.debugger, false);
			ctx.debugNotification = env_0.debugNotification;
			int size = args_1.Length;
			IlrActionKey actionKey = env_0.actionKey;
			ctx.SetFunctionMode(size, env_0.GetLogicalPart(), actionKey);
			int offset = IlrMatchContext.VARIABLE_INDEX + 1;
			Array.Copy(args_1, 0, ctx.objects, offset, size);
			try
			{
				object returnedValue;
				IlrMatchContext env = ctx;
				IlrExecFunction ilrExecFunction = function;
				returnedValue = ilrExecFunction.Invoke(env);
				if (actionKey.InTask() && endOfLoop)
				{
					actionKey.index = ctx.actionKey.index;
					actionKey.level = ctx.actionKey.level;
				}
				return returnedValue;
			}
			catch (IlrRuntimeException e)
			{
				// Task functions carry no identifier, so errors are labelled with a fixed name.
				string functionName = "'unnamed function' ";
				IlrRuntimeException ex = e;
				string[] strings = new string[1];
				strings[0] = functionName;
				ex.AddStackElement(3, strings);
				throw e;
			}
		}

		/// <summary>
		/// Visitor over a function body. Execute stores the call's context, function and arguments
		/// in fields, and the body's Explore then calls back into the ExploreBody overload matching
		/// its kind. These fields are overwritten on every Execute.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal sealed class InterpretedFunctionExecuter : IlrFunctionBody.Explorer
		{
			private IlrFunctionExecuter outer_IlrFunctionExecuter;

			internal IlrMatchContext env;

			internal IlrFunction func;

			internal object[] args;

			[EditorBrowsable(EditorBrowsableState.Never)]
			public InterpretedFunctionExecuter(IlrFunctionExecuter ilrFunctionExecuter)
			{
				this.outer_IlrFunctionExecuter = ilrFunctionExecuter;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal object Execute(IlrMatchContext env_0, IlrFunction func_1, object[] args_2)
			{
				env = env_0;
				func = func_1;
				args = args_2;
				return func_1.GetBody().Explore(this);
			}

			/// <summary>
			/// Statement bodies: registers the function if needed, compiles its statements on first
			/// use and runs it through CallFunction with a fresh context.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public object ExploreBody(IlrFunctionBody.ActionBody body)
			{
				IlrExecFunctionId funcId = this.outer_IlrFunctionExecuter.GetExecFunctionId(func);
				IlrExecFunction function = (IlrExecFunction)this.outer_IlrFunctionExecuter.functionList[funcId.index];
				if (function.statements == null)
				{
					IlrExecStatement[] statements = this.outer_IlrFunctionExecuter.context.execCompiler.MakeStatementFunctionBody(func);
					function.SetStatements(statements);
				}
				return this.outer_IlrFunctionExecuter.CallFunction(env, function, funcId.functionId, args);
			}

			/// <summary>
			/// Lookup-table bodies: the arguments become the table's input tuple, and the output
			/// tuple is turned into a value of the function's declared return type. Any exception,
			/// whatever its type, is wrapped in a UserRuntimeException tagged with the function
			/// name.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public object ExploreBody(IlrFunctionBody.LookupTableBody body)
			{
				IlrLutPool lbp = this.outer_IlrFunctionExecuter.context.GetRuleset().GetLookupTablePool();
				try
				{
					IlrLookUpTable lut = lbp.GetLutImplementation(body.GetTableModel());
					IlrTuple itp = lut.CreateInputTuple();
					itp.SetValues(args);
					IlrTuple otp = lut.Invoke(itp);
					return IlrExecLookupTableValue.GetReturnArgument(otp, IlrExecLookupTableValue.GetOTupleConstructor(func.GetReflectReturnType()));
				}
				catch (Exception e)
				{
					UserRuntimeException exeg = new UserRuntimeException(e);
					string functionName = "'" + func.GetIdentifier() + "' ";
					UserRuntimeException userRuntimeException = exeg;
					string[] strings = new string[1];
					strings[0] = functionName;
					userRuntimeException.AddStackElement(3, strings);
					throw exeg;
				}
			}
		}
	}
}
