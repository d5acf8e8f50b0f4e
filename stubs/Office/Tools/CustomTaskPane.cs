namespace Microsoft.Office.Tools
{
	public class CustomTaskPane { }
}
