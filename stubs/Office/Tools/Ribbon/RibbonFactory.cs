namespace Microsoft.Office.Tools.Ribbon
{
	public class RibbonFactory { }
}
