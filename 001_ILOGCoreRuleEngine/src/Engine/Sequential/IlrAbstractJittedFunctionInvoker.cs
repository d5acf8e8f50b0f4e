#pragma warning disable 1591

#pragma warning disable 1574

using System.ComponentModel;
using ILOG.CoreRuleEngine.Inset;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine.Sequential
{

	/// <summary> An abstract function evaluator from which are derived function evaluators
	/// which are dynamically or statically generated.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrAbstractJittedFunctionInvoker : IlrAbstractActionRunner, IlrJittedFunctionCaller
	{
		/// <summary> Default initial constructor.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrAbstractJittedFunctionInvoker()
			: base()
		{
		}

		/// <summary>
		/// Passes the context to the action runner base, which sets up the global driver and type
		/// cache.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrAbstractJittedFunctionInvoker(RuleEngineBase context)
			: base(context)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrAbstractJittedFunctionInvoker(RuleEngineBase context, IlrJitterClassDriver classDriver)
			: base(context, classDriver)
		{
		}

		/// <summary> Return the rule instance currently handled by the engine.</summary>
		/// <returns> the current rule instance.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RuleInstance GetRuleInstance()
		{
			var engine = baseContext.GetEngine();
			return engine.GetCurrentRuleInstance();
		}

		/// <summary>
		/// The index selects which generated function to call. The 0, 1, 2 and N variants differ
		/// only in how the arguments are passed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract object InvokeFunction0(int index);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract object InvokeFunction1(int index, object arg);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract object InvokeFunction2(int index, object arg1, object arg2);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract object InvokeFunctionN(int index, object[] args);

		/* run() is not relevant for the jitted function invoker */

		/// <summary> This method is useless for a jitted function runner.</summary>
		/// <exception cref="System.NotSupportedException">
		/// Functions are not allowed in condition parts:
		/// run initial actions is not relevant.
		/// </exception>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void RunInitialActions()
		{
			throw new System.NotSupportedException();
		}

		/// <summary> This method is useless for a jitted function runner.</summary>
		/// <exception cref="System.NotSupportedException">
		/// Functions are not allowed in condition parts:
		/// run final actions is not relevant.
		/// </exception>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void RunFinalActions()
		{
			throw new System.NotSupportedException();
		}
	}
}
