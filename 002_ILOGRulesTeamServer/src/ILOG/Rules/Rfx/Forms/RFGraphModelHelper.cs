using System.Collections.Generic;
using System.Linq;

namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// Walks of a ruleflow graph.
	/// </summary>
	public static class RFGraphModelHelper
	{
		/// <summary>
		/// The nodes and links reached from <paramref name="start"/> (itself included): along the
		/// links both ways when not <paramref name="directed"/>, else forward and/or backward as asked.
		/// Empty for no start.
		/// </summary>
		public static IEnumerable<object> SelectGraph(IRFGraphModel model, object start, bool directed, bool forward = true, bool backward = false)
		{
			List<object> reached = new List<object>();
			if (start == null)
				return reached;
			bool forth = !directed || forward, back = !directed || backward;
			HashSet<object> seen = new HashSet<object>();
			Queue<object> queue = new Queue<object>();
			queue.Enqueue(start);
			seen.Add(start);
			while (queue.Count > 0)
			{
				object element = queue.Dequeue();
				reached.Add(element);
				List<object> next = new List<object>();
				if (model.IsNode(element))
				{
					if (forth)
						next.AddRange(model.GetLinksFrom(element));
					if (back)
						next.AddRange(model.GetLinksTo(element));
				}
				else
				{
					if (forth)
						next.Add(model.GetTo(element));
					if (back)
						next.Add(model.GetFrom(element));
				}
				foreach (object o in next.Where(o => o != null && seen.Add(o)))
					queue.Enqueue(o);
			}
			return reached;
		}

		/// <summary>
		/// Whether a path of links goes from <paramref name="from"/> to <paramref name="to"/>.
		/// </summary>
		public static bool IsNodeReachable(IRFGraphModel model, object from, object to)
		{
			return SelectGraph(model, from, true).Contains(to);
		}
	}
}
