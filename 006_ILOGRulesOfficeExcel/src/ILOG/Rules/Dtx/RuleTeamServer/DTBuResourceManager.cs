using System;
using ILOG.Rules.Dtx.Forms.Design;

namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// The resources of a decision table edited in a workbook; the workbook supplies the
	/// property-grid components of its cells.
	/// </summary>
	public class DTBuResourceManager : DTResourceManager
	{
		public DTBuResourceManager() : base(null)
		{
		}

		public event EventHandler<RetrievingDescriptorEventArgs> RetrievingDescriptor;

		public event EventHandler<RetrievingExpresionInstanceDescriptorEventArgs> RetrievingExpresionInstanceDescriptor;

		public void LoadResources(DTDocument document)
		{
			LoadResources(document, false);
		}

		/// <summary>
		/// Writes the resources of all cultures into the decision table.
		/// </summary>
		public void Save(DTDocument document)
		{
			Save(document, null);
		}

		/// <summary>
		/// The property-grid component of a condition or an action, or of its expression; null
		/// when the workbook supplies none.
		/// </summary>
		public DTableComponent GetDescriptor(DTElement element, bool expression)
		{
			if (expression)
			{
				RetrievingExpresionInstanceDescriptorEventArgs e = new RetrievingExpresionInstanceDescriptorEventArgs((DTExpressionInstanceHolder)element);
				RetrievingExpresionInstanceDescriptor?.Invoke(this, e);
				return e.ExpressionHolderDescriptor;
			}
			RetrievingDescriptorEventArgs args = new RetrievingDescriptorEventArgs(element);
			RetrievingDescriptor?.Invoke(this, args);
			return args.TypeDescriptor;
		}
	}
}
