/*
 * Runs a try/catch/finally statement while keeping env.actionKey (index, level) on a flat
 * numbering of its statements: body first, then each catch block in list order, then the finally
 * block. Execute runs the body. On an exception it binds the first matching catch block's variable
 * and runs that block, then runs any finally block with control status and return value saved. Any
 * pending exception is thrown only at the end. GetStatementCount gives the total width of the
 * numbering, so enclosing blocks can step over it.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.ComponentModel;

using ILOG.J2CsMapping.Text;
using ILOG.Rules;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine;

namespace ILOG.CoreRuleEngine.Inset
{

	
	[EditorBrowsable(EditorBrowsableState.Never)]public sealed class IlrExecTryCatchFinally : IlrExecStatementBlock 
	{
		
		[EditorBrowsable(EditorBrowsableState.Never)]internal IList catchBlocks;
		[EditorBrowsable(EditorBrowsableState.Never)]internal IlrExecStatementBlock finallyBlock;
		
		/// <summary>
		/// Sums the body, every catch block and the finally block in the same order Execute uses to
		/// advance the index. Example: body 3, catches 2 and 4, finally 1 gives 10.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]public override int GetStatementCount()
		{
			int num = base.GetStatementCount();
			if (this.HasCatchClause())
			{
				IlrExecTryCatchFinally.ExecCatchBlock execCatchBlock_0 = null;
				for (int i = 0; i < catchBlocks.Count; i++)
				{
					execCatchBlock_0 = (IlrExecTryCatchFinally.ExecCatchBlock)catchBlocks[i];
					num += execCatchBlock_0.GetStatementCount();
				}
			}
			if (this.finallyBlock != null)
			{
				num += this.finallyBlock.GetStatementCount();
			}
			return num;
		}
		
		/// <summary>
		/// catchBlocks must hold ExecCatchBlock items because Execute casts each one; a null
		/// finally array leaves finallyBlock null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]public IlrExecTryCatchFinally(IlrExecStatement[] statements, IList catchBlocks_0, IlrExecStatement[] finallyBlock_1) : base(statements)
		{
			this.catchBlocks = catchBlocks_0;
			if (finallyBlock_1 != null)
			{
				this.finallyBlock = new IlrExecStatementBlock(finallyBlock_1);
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]private bool HasCatchClause()
		{
			return this.catchBlocks != null && this.catchBlocks.Count != 0;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]public override void Execute(IlrMatchContext env)
		{
			IlrRuntimeException e = null;
			bool flag = false;
			// Entry index and level, saved so positions can be rebuilt from the start of this
			// statement whichever path runs.
			int offset = env.actionKey.index;
			int index = -1;
			int topLevel = env.actionKey.level;
			int level = env.actionKey.level;
			try
			{
				try
				{
					base.Execute(env);
				}
				catch (Exception throwable)
				{
					// Restores the entry level before any handler runs, whatever the body left
					// there.
					env.actionKey.level = topLevel;
					int num = (this.catchBlocks == null) ? 0 : this.catchBlocks.Count;
					if (num > 0)
					{
						// Points the index at the first catch statement, just past the body.
						env.actionKey.index = offset + base.GetStatementCount();
					}
					for (int i = 0; i < num; i++)
					{
						IlrExecTryCatchFinally.ExecCatchBlock execCatchBlock_0 = (IlrExecTryCatchFinally.ExecCatchBlock)catchBlocks[i];
						IlrExecLocationValue variable = execCatchBlock_0.variable;
						IlrReflect reflect = execCatchBlock_0.type.GetReflect();
						// A catch type assignable from IlrRuntimeException matches any exception
						// and receives the raw throwable, including the wrapper.
						if (((IlrType)reflect.MapClass(typeof(IlrRuntimeException))).IsAssignableFrom(execCatchBlock_0.type))
						{
							level = env.actionKey.level;
							index = i;
							variable.SetValue(throwable, env);
							e = execCatchBlock_0.ExecuteStatements(env);
							flag = true;
							break;
						}
						// Other catch types are matched against the target exception inside an
						// IlrRuntimeException, so they see and bind the underlying error.
						Exception t = throwable;
						if (t is IlrRuntimeException)
						{
							t = ((IlrRuntimeException)t).GetTargetException();
						}
						IlrReflectClass ilrReflectClass = reflect.MapClass(t.GetType());
						if (!((IlrType)execCatchBlock_0.type).IsAssignableFrom(ilrReflectClass))
						{
							// A skipped catch block still advances the index so later blocks keep
							// their positions.
							env.actionKey.index += execCatchBlock_0.GetStatementCount();
						}
						else
						{
							level = env.actionKey.level;
							index = i;
							variable.SetValue(t, env);
							e = execCatchBlock_0.ExecuteStatements(env);
							flag = true;
							break;
						}
					}
					for (int i = index + 1; i < num; i++)
					{
						IlrExecTryCatchFinally.ExecCatchBlock execCatchBlock_0 = (IlrExecTryCatchFinally.ExecCatchBlock)catchBlocks[i];
						env.actionKey.index += execCatchBlock_0.GetStatementCount();
					}
					// With no match, the exception stays pending as an IlrRuntimeException,
					// wrapping other exceptions in UserRuntimeException, and is rethrown after the
					// finally work.
					if (!flag)
					{
						if (throwable is IlrRuntimeException)
						{
							e = (IlrRuntimeException)throwable;
						}
						else
						{
							e = new UserRuntimeException(throwable);
						}
					}
				}
			}
			finally
			{
				// After a catch block ran, the level captured at its start is restored.
				if (flag && index != -1)
				{
					env.actionKey.level = level;
				}
				// Recomputes the index to the first finally statement from the saved offset
				// (offset + body + all catch blocks), whichever path ran before.
				env.actionKey.index = offset + base.GetStatementCount();
				IlrExecTryCatchFinally.ExecCatchBlock execCatchBlock_0 = null;
				int catchCount = (this.catchBlocks == null) ? 0 : this.catchBlocks.Count;
				for (int j = 0; j < catchCount; j++)
				{
					execCatchBlock_0 = (IlrExecTryCatchFinally.ExecCatchBlock)catchBlocks[j];
					env.actionKey.index += execCatchBlock_0.GetStatementCount();
				}
				int level_0 = env.actionKey.level;
				bool flag_0 = false;
				try
				{
					try
					{
						if (finallyBlock != null)
						{
							// The finally block runs with control status forced to 4. If it leaves
							// 4, the earlier status and return value come back; otherwise its own
							// status and return value prevail.
							int controlStatus = env.controlStatus;
							Object returnValue = env.returnValue;
							env.controlStatus = 4;
							this.finallyBlock.Execute(env);
							if (env.controlStatus == 4)
							{
								env.controlStatus = controlStatus;
								env.returnValue = returnValue;
							}
						}
					}
					catch (Exception throwable)
					{
						// An exception from the finally block replaces any pending one and is
						// tagged with a stack element.
						IlrRuntimeException t = (throwable is IlrRuntimeException) ? (IlrRuntimeException)throwable : new UserRuntimeException(throwable);
						t.AddStackElement("a finally block");
						e = t;
						flag_0 = true;
					}
				}
				finally
				{
					// The level always returns to its value before the finally block, and the
					// index skips the finally statements only when that block failed.
					env.actionKey.level = level_0;
					if (flag_0)
					{
						env.actionKey.index += this.finallyBlock.GetStatementCount();
					}
				}
			}
			if (e != null)
			{
				throw e;
			}
		}
		
		/// <summary>
		/// One catch clause: the location that receives the exception, the catch type, and its
		/// statements.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]public sealed class ExecCatchBlock : IlrExecStatementBlock 
		{
			
			[EditorBrowsable(EditorBrowsableState.Never)]internal IlrExecLocationValue variable;
			[EditorBrowsable(EditorBrowsableState.Never)]internal IlrReflectClass type;
			
			[EditorBrowsable(EditorBrowsableState.Never)]public ExecCatchBlock(IlrExecLocationValue variable_0, IlrReflectClass type_1, IlrExecStatement[] statements) : base(statements)
			{
				this.type = type_1;
				this.variable = variable_0;
			}
			
			/// <summary>
			/// Returns, rather than throws, any exception raised inside the clause, so Execute can
			/// still run the finally block first. The exception is wrapped as an
			/// IlrRuntimeException with a stack element naming its type.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]internal IlrRuntimeException ExecuteStatements(IlrMatchContext env)
			{
				try
				{
					this.Execute(env);
					return null;
				}
				catch (Exception throwable)
				{
					IlrRuntimeException t = (throwable is IlrRuntimeException) ? (IlrRuntimeException)throwable : new UserRuntimeException(throwable);
					t.AddStackElement("a catch(" + throwable.GetType().FullName + ")");
					return t;
				}
			}
		}
	}
}
