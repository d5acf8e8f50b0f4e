namespace Microsoft.Office.Tools
{
	public class SmartTagCollection { }
}
