using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Util;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util.Logging;
using System.Reflection;
using ILOG.CoreRuleEngine.Inset.Debug;

namespace ILOG.CoreRuleEngine.Inset {
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class
         IlrExecStaticMethodValue : IlrExecNaryValue, IlrExecStatement {
        /// <summary>
        /// Create an execution statement for static method evaluation.
        /// </summary>
        ///
        /// <param name="method"> the enclosing class method.
        ///
        /// </param>
        /// <param name="arguments"> the parameters.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecStaticMethodValue(MethodInfo method,
                                              IlrExecValue[] arguments
                                              )
            : this(method, arguments, -1, null) {
        }

        /// <summary>
        /// Create an execution statement for static method evaluation.
        /// </summary>
        ///
        /// <param name="method"> the enclosing class method.
        ///
        /// </param>
        /// <param name="arguments"> the parameters.
        ///
        /// </param>
        /// <param name="varArgIndex"> the varargs parameters start index.
        ///
        /// </param>
        /// <param name="varArgComponentType"> the varargs parameter type.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecStaticMethodValue(MethodInfo method,
                                              IlrExecValue[] arguments,
                                              int varArgIndex,
                                              Type varArgComponentType)
            :
            base(arguments) {
            this.method = method;
            // A varArgIndex of -1, set by the shorter constructor, means the method has no varargs
            // parameters.
            this.varArgIndex = varArgIndex;
            this.varArgComponentType = varArgComponentType;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        ///
        /// <param name="env"> the evaluation environment.
        ///
        /// </param>
        /// <returns> the value.
        ///
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Object GetValue(IlrMatchContext env) {
            // Arguments are evaluated outside the try block, so exceptions from argument
            // evaluation bypass the handlers below.
            Object[] args = ComputeArguments(varArgIndex, varArgComponentType, env);

            try {
                // When debug notification is on, the call goes through the breakpoint utility
                // instead of plain reflection, so the debugger can follow it.
                if (env.debugNotification) {
                    return IlrEclipseBreakpointUtils.InvokeStaticMethod(method, args);
                }
                return Helper.Invoke(method, null, args);
            }
            catch (MemberAccessException exception) {
                env.context.HandleException(exception, method, true);
            }
            catch (ArgumentException exception0) {
                env.context.HandleException(exception0, method, true);
            }
            catch (Exception exception1) {
                // Exceptions not caught above, including those thrown by the invoked method, are
                // passed with false rather than true.
                env.context.HandleException(exception1, method, false);
            }
            // Reached only when an exception was handled without being rethrown.
            return null;
        }

        /// <summary>
        /// Returns the number of statements that this execution statement
        /// contains.
        /// </summary>
        ///
        /// <returns> the number of statements that this execution statement
        /// contains.
        ///
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetStatementCount() {
            return 1;
        }

        /// <summary>
        /// Execute the enclosing class method.
        /// </summary>
        ///
        /// <param name="env"> the evaluation environment.
        ///
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Execute(IlrMatchContext env) {
            env.NextAction("StaticMethodCall");
            // The notification is sent before the arguments are evaluated and before the call.
            env.NotifyStaticMethodCall(method);
            // The result is discarded; the call is made only for its side effects.
            GetValue(env);
        }

        // Explorer interaction
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Object Explore(IlrExecValueExplorer explorer) {
            return explorer.ExploreValue(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public MethodInfo method;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int varArgIndex;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Type varArgComponentType;
    }
}
