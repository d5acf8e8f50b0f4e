using System;
using System.Linq;
using System.Xml.Linq;

namespace Ilog.Rules.Model.Impl
{
    /// <summary>
    /// What every artifact has: identity, project and server type, and its form in messages: an
    /// element whose Kind attribute names the class and whose other attributes and children hold
    /// the values.
    /// </summary>
    public abstract class ArtifactImpl : IArtifact
    {
        public string Uuid { get; set; }

        public string Name { get; set; }

        public string ProjectName { get; set; }

        public string RuleModelType { get; set; }

        public virtual string QualifiedName
        {
            get { return Name; }
        }

        public void WriteTo(XElement element)
        {
            element.SetAttributeValue("Kind", GetType().Name);
            element.SetAttributeValue("Type", RuleModelType ?? GetType().Name);
            element.SetAttributeValue("Uuid", Uuid);
            element.SetAttributeValue("Name", Name);
            element.SetAttributeValue("Project", ProjectName);
            element.SetAttributeValue("QualifiedName", QualifiedName);
            WriteContent(element);
        }

        public void ReadFrom(XElement element)
        {
            RuleModelType = (string)element.Attribute("Type");
            Uuid = (string)element.Attribute("Uuid");
            Name = (string)element.Attribute("Name");
            ProjectName = (string)element.Attribute("Project");
            ReadContent(element);
        }

        protected abstract void WriteContent(XElement element);

        protected abstract void ReadContent(XElement element);

        /// <summary>
        /// An empty artifact of the class that a message element names in its Kind attribute.
        /// </summary>
        public static IArtifact Create(string kind)
        {
            switch (kind)
            {
                case "BRLRule": return new BRLRule();
                case "DecisionTable": return new DecisionTable();
                case "Ruleflow": return new Ruleflow();
                case "RuleProjectInfo": return new RuleProjectInfo();
                case "BusinessModelXml": return new BusinessModelXml(null, null, null);
                case "BusinessObjectModel": return new BusinessObjectModel();
                case "Vocabulary": return new Vocabulary();
                default: throw new ArgumentException("Unknown artifact kind: " + kind);
            }
        }

        /// <summary>
        /// The XML element held by a child of the message element, or null.
        /// </summary>
        protected static System.Xml.XmlElement ReadXml(XElement element, string name)
        {
            XElement child = element.Element(name);
            XElement content = child == null ? null : child.Elements().FirstOrDefault();
            if (content == null)
            {
                return null;
            }
            System.Xml.XmlDocument document = new System.Xml.XmlDocument { PreserveWhitespace = true };
            document.LoadXml(content.ToString(SaveOptions.DisableFormatting));
            return document.DocumentElement;
        }

        /// <summary>
        /// Writes an XML element as the only child of a new child of the message element.
        /// </summary>
        protected static void WriteXml(XElement element, string name, System.Xml.XmlElement value)
        {
            if (value != null)
            {
                element.Add(new XElement(name, XElement.Parse(value.OuterXml)));
            }
        }
    }
}
