namespace ILOG.Rules.Brl
{
	/// <summary>
	/// A region of a text built from a template, located by the XPath of its syntax tree node,
	/// with the node's type and, for a value, its text.
	/// </summary>
	public class IlrBRLTemplateInfo
	{
		private readonly string _xpath;
		private readonly string _nodeType;
		private readonly string _value;

		public IlrBRLTemplateInfo(string xpath)
			: this(xpath, null, null)
		{
		}

		public IlrBRLTemplateInfo(string xpath, string nodeType, string value)
		{
			_xpath = xpath;
			_nodeType = nodeType;
			_value = value;
		}

		public string GetXPath()
		{
			return _xpath;
		}

		public string GetNodeType()
		{
			return _nodeType;
		}

		public string GetValue()
		{
			return _value;
		}
	}
}
