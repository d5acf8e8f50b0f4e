/*
 * Declares two execution-time interfaces. IlrExecInterface exposes the execution context, XOM
 * support, executer and lookup-table invoker, along with assert, update and retract of objects and
 * exception handling. It also holds integer-indexed slots for in, out and local globals and for
 * collect values. IlrExecAssignable is a get/set pair that reads or writes a value against an
 * IlrMatchContext.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Factory.Translation;
using ILOG.CoreRuleEngine.Lut.Runtime;

namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrExecInterface
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        object GetContext();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrExecXOMSupport GetExecSupport();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrFunctionCaller GetExecuter();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrLutPool_Constants.Invoker GetLookupTableInvoker();

        /// <summary>
        /// Receives the exception together with the reflected member involved and a bool system
        /// flag.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void HandleException(System.Exception target, MemberInfo member, bool system);

        /// <summary>
        /// Both ComputeAssertedObject and PerformAssert return void and take an IlrAssertContext,
        /// so any result of computing the asserted object must pass through that context.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void ComputeAssertedObject(IlrAssertContext ctx);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void PerformAssert(IlrAssertContext ctx);

        /// <summary>
        /// The refresh flag is passed along with the object being updated.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void Update(object obj0, bool refresh);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void Retract(object obj0);

        /// <summary>
        /// Globals are reached by int index through three separate get/set pairs, one each for in,
        /// out and local slots.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        object GetInGlobalObject(int index);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetInGlobalObject(int index, object value_ren);

        [EditorBrowsable(EditorBrowsableState.Never)]
        object GetOutGlobalObject(int index);
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetOutGlobalObject(int index, object value_ren);

        [EditorBrowsable(EditorBrowsableState.Never)]
        object GetLocalGlobalObject(int index);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetLocalGlobalObject(int index, object value_ren);

        /// <summary>
        /// Collect values use their own indexed get/set pair, separate from the global slots.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        object GetCollectValue(int index);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetCollectValue(int index, object value_ren);
    }

    /// <summary>
    /// A value that can be read and written within a match context, passed on each call rather than
    /// stored.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrExecAssignable
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        Object GetValue(IlrMatchContext env);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetValue(Object value_ren, IlrMatchContext env);
    }
}
