namespace Microsoft.Office.Tools
{
	public class CustomTaskPaneCollection { }
}
