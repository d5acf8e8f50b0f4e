namespace Microsoft.Office.Interop.Word
{
	public interface _Application { }
}
