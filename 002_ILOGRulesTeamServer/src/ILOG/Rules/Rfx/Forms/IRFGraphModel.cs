using System.Collections.Generic;

namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// The ruleflow diagram seen as a graph: nodes joined by links (transitions), each link going
	/// from a node to a node (either may be missing).
	/// </summary>
	public interface IRFGraphModel
	{
		IEnumerable<object> Nodes { get; }

		bool IsNode(object element);

		IEnumerable<object> GetLinksFrom(object node);

		IEnumerable<object> GetLinksTo(object node);

		object GetFrom(object link);

		object GetTo(object link);

		/// <summary>
		/// The elements reached from <paramref name="start"/>: see <see cref="RFGraphModelHelper.SelectGraph"/>.
		/// </summary>
		IEnumerable<object> SelectGraph(object start, bool directed, bool forward = true, bool backward = false);
	}
}
