// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
namespace Microsoft.Office.Core
{
	/// <summary>An add-in loaded by the host, with the object it exposes to other add-ins.</summary>
	public class COMAddIn
	{
		public COMAddIn(string progId, object automationObject)
		{
			ProgId = progId;
			Object = automationObject;
			Connect = true;
		}

		public string ProgId { get; private set; }

		public string Description { get; set; }

		public bool Connect { get; set; }

		public object Object { get; set; }
	}
}
