// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
namespace Microsoft.Office.Core
{
	/// <summary>A ribbon control as the host passes it to a callback.</summary>
	public class RibbonControl : IRibbonControl
	{
		public RibbonControl(string id, object context = null, string tag = null)
		{
			Id = id;
			Context = context;
			Tag = tag;
		}

		public string Id { get; private set; }

		public object Context { get; private set; }

		public string Tag { get; private set; }
	}
}
