namespace Microsoft.Office.Tools.Word
{
	public interface ApplicationFactory { }
}
