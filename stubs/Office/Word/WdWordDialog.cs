namespace Microsoft.Office.Interop.Word
{
	public enum WdWordDialog { }
}
