using System;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Base
{


	/// <summary>
	/// A run-time value that represents an instance creation expression.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRtNewInstanceValue:IlrRtNaryValue
	{
		/// <summary>
		/// The constructor called for the instance creation
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectConstructor constructor;

		/// <summary>
		/// A boolean indicating whether the constructor is used with vararg semantics
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool useVarArgs;

		/// <summary>Creates a new instance creation expression.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtNewInstanceValue(IlrReflectConstructor cons, IlrRtValue[] arguments):base(cons.GetDeclaringReflectClass(), arguments)
		{
			this.constructor = cons;
		}

		/// <summary>
		/// Instance creations are never equivalent, not even to themselves, so two creation
		/// expressions are never merged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool IsEquivalentTo(IlrRtValue arg, int level)
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Object ExploreValue(IlrValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}
