namespace Microsoft.Office.Tools.Ribbon
{
	public class RibbonReadOnlyCollection { }
}
