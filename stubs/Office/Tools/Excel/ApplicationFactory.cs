namespace Microsoft.Office.Tools.Excel
{
	public interface ApplicationFactory { }
}
