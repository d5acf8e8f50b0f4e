#pragma warning disable 1591

#pragma warning disable 1574

using System.ComponentModel;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine.Sequential
{

	/// <summary> An abstract body runner from which are derived body runners
	/// which are dynamically or statically generated.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	abstract public class IlrAbstractBodyRunner:IlrAbstractActionRunner, IlrBodyRunner
	{
		/// <summary>
		/// Base for body runners. Subclasses supply RunBody, and the cache and driver setup comes
		/// from the action runner base.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrAbstractBodyRunner()
			: base()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrAbstractBodyRunner(RuleEngineBase context)
			: base(context)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrAbstractBodyRunner(RuleEngineBase context, IlrJitterClassDriver classDriver)
			: base(context, classDriver)
		{
		}

		/// <summary>
		/// Runs the rule body; each generated subclass supplies its own.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		abstract public void RunBody();
	}
}
