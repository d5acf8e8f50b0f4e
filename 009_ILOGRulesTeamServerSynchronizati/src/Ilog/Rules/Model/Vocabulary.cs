using System.Xml.Linq;
using Ilog.Rules.Model.Impl;

namespace Ilog.Rules.Model
{
    /// <summary>
    /// The vocabulary of a rule project in one locale.
    /// </summary>
    public class Vocabulary : ArtifactImpl
    {
        public string Body { get; set; }

        /// <summary>
        /// The locale in the server's form, such as en_US.
        /// </summary>
        public string Locale { get; set; }

        protected override void WriteContent(XElement element)
        {
            element.SetAttributeValue("Locale", Locale);
            element.Add(new XElement("Body", Body));
        }

        protected override void ReadContent(XElement element)
        {
            Locale = (string)element.Attribute("Locale");
            Body = (string)element.Element("Body");
        }
    }
}
