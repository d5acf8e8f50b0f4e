using System;
using ILOG.Rules.Dtx.Forms.Design;

namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// Asks for the property-grid component of the expression of a condition or an action.
	/// </summary>
	public class RetrievingExpresionInstanceDescriptorEventArgs : EventArgs
	{
		public RetrievingExpresionInstanceDescriptorEventArgs(DTExpressionInstanceHolder expressionHolder)
		{
			ExpressionHolder = expressionHolder;
		}

		public DTExpressionInstanceHolder ExpressionHolder { get; private set; }

		public DTableComponent ExpressionHolderDescriptor { get; set; }
	}
}
