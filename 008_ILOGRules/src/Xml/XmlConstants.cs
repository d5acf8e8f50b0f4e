using System.Xml;
using ILOG.Rules.Model;

namespace ILOG.Rules.Xml
{
	/// <summary>
	/// Qualified names of the built-in rule properties, as used in property change events.
	/// </summary>
	public static class XmlConstants
	{
		public static readonly string NameProp = XmlQualifiedName.ToString("Name", RuleModelDefinition.PropertiesNamespace);

		public static readonly string PackageProp = XmlQualifiedName.ToString("Package", RuleModelDefinition.PropertiesNamespace);
	}
}
