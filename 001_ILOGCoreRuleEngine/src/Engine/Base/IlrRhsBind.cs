using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <summary>
	/// Declaration of a variable in an action part or a ruleset, with its initial value held by
	/// binding.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrRhsBind : IlrRtBaseStatement
	{
		public IlrVariableBinding binding;
		/// <summary>
		/// Declared type with strong typing; otherwise the type of the initial value.
		/// </summary>
		public IlrReflectClass type;
		public bool strongTyping;
		public bool hasDefaultValue;
		/// <summary>
		/// True for a "bind" declaration, without strong typing.
		/// </summary>
		public bool bindExpression;
		public IlrRhsBind(IlrVariableBinding binding, bool bindExpression, bool hasDefaultValue)
		{
			this.binding = binding;
			this.bindExpression = bindExpression;
			this.hasDefaultValue = hasDefaultValue;
		}
		public IlrRhsBind(IlrVariableBinding binding, IlrReflectClass type)
		{
			this.binding = binding;
			this.type = type;
			strongTyping = true;
		}
		public override object ExploreStatement(IlrActionExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
