namespace Microsoft.Office.Tools
{
	public class AddInBase { }
}
