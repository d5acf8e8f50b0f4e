using System.Xml.Linq;
using Ilog.Rules.Model.Impl;

namespace Ilog.Rules.Model
{
    /// <summary>
    /// The object model of a rule project in the server's text form.
    /// </summary>
    public class BusinessObjectModel : ArtifactImpl
    {
        public string Body { get; set; }

        protected override void WriteContent(XElement element)
        {
            element.Add(new XElement("Body", Body));
        }

        protected override void ReadContent(XElement element)
        {
            Body = (string)element.Element("Body");
        }
    }
}
