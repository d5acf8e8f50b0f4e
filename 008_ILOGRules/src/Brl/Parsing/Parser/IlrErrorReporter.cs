using System.Collections.Generic;

namespace ILOG.Rules.Brl.Parsing.Parser
{
	/// <summary>
	/// The markers of a parse, in text order.
	/// </summary>
	public class IlrErrorReporter
	{
		private readonly List<IlrBRLMarker> _markers = new List<IlrBRLMarker>();

		public void AddMarker(IlrBRLMarker marker)
		{
			_markers.Add(marker);
			_markers.Sort((a, b) => a.GetOffset().CompareTo(b.GetOffset()));
		}

		public IList<IlrBRLMarker> GetMarkers()
		{
			return _markers;
		}
	}
}
