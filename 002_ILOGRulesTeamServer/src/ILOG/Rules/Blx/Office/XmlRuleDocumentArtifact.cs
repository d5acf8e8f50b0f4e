using System.Xml;

namespace ILOG.Rules.Blx.Office
{
	/// <summary>
	/// A rule or ruleflow control found in the Word markup of a document (see
	/// <see cref="WordDocumentUtilities.SelectRuleArtifacts"/>).
	/// </summary>
	public class XmlRuleDocumentArtifact
	{
		public XmlRuleDocumentArtifact(XmlElement xmlElement)
		{
			XmlElement = xmlElement;
		}

		/// <summary>The control's element (w:sdt).</summary>
		public XmlElement XmlElement { get; private set; }
	}
}
