// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	/// <summary>A schema registered with the host.</summary>
	public class XMLNamespace
	{
		public XMLNamespace(string uri, string location)
		{
			URI = uri;
			Location = location;
		}

		public string URI { get; private set; }

		public string Location { get; private set; }
	}
}
