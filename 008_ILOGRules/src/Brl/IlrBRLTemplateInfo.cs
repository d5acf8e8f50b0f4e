namespace ILOG.Rules.Brl
{
	/// <summary>
	/// A region of a text built from a template, located by the XPath of its syntax tree node.
	/// </summary>
	public class IlrBRLTemplateInfo
	{
		private readonly string _xpath;

		public IlrBRLTemplateInfo(string xpath)
		{
			_xpath = xpath;
		}

		public string GetXPath()
		{
			return _xpath;
		}
	}
}
