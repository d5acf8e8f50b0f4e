using System;
using ILOG.Rules.Dtx.Forms.Design;

namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// Asks for the property-grid component of a condition or an action.
	/// </summary>
	public class RetrievingDescriptorEventArgs : EventArgs
	{
		public RetrievingDescriptorEventArgs(DTElement element)
		{
			Element = element;
		}

		public DTElement Element { get; private set; }

		public DTableComponent TypeDescriptor { get; set; }
	}
}
