namespace Microsoft.Office.Interop.Word
{
	public class XMLNamespace { }
}
