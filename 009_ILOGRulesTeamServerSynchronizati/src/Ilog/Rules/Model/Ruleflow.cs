using System.Xml;
using System.Xml.Linq;

namespace Ilog.Rules.Model
{
    /// <summary>
    /// A ruleflow; its Body and Resources are the elements of its document.
    /// </summary>
    public class Ruleflow : BusinessArtifact
    {
        public XmlElement Body { get; set; }

        public XmlElement Resources { get; set; }

        protected override void WriteContent(XElement element)
        {
            base.WriteContent(element);
            WriteXml(element, "Body", Body);
            WriteXml(element, "Resources", Resources);
        }

        protected override void ReadContent(XElement element)
        {
            base.ReadContent(element);
            Body = ReadXml(element, "Body");
            Resources = ReadXml(element, "Resources");
        }
    }
}
