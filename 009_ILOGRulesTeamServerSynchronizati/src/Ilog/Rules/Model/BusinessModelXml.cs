using System.Xml.Linq;
using Ilog.Rules.Model.Impl;

namespace Ilog.Rules.Model
{
    /// <summary>
    /// The business model of a rule project in its XML form.
    /// </summary>
    public class BusinessModelXml : ArtifactImpl
    {
        public BusinessModelXml(string uuid, string name, string projectName)
        {
            Uuid = uuid;
            Name = name;
            ProjectName = projectName;
        }

        /// <summary>
        /// The XML text of the model.
        /// </summary>
        public string Model { get; set; }

        protected override void WriteContent(XElement element)
        {
            element.Add(new XElement("Model", Model));
        }

        protected override void ReadContent(XElement element)
        {
            Model = (string)element.Element("Model");
        }
    }
}
