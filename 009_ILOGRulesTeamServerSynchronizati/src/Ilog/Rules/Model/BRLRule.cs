using System.Xml.Linq;

namespace Ilog.Rules.Model
{
    /// <summary>
    /// A rule written in the business rule language; its body is the rule text.
    /// </summary>
    public class BRLRule : BusinessRule
    {
        public string Body { get; set; }

        protected override void WriteContent(XElement element)
        {
            base.WriteContent(element);
            element.Add(new XElement("Body", Body));
        }

        protected override void ReadContent(XElement element)
        {
            base.ReadContent(element);
            Body = (string)element.Element("Body");
        }
    }
}
