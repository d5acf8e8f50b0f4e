namespace Microsoft.Office.Tools
{
	public interface Factory { }
}
