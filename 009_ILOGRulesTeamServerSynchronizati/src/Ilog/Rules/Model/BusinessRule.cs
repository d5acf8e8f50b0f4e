using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Ilog.Rules.Model
{
    /// <summary>
    /// A business artifact that takes part in rule selection: rule or decision table.
    /// </summary>
    public abstract class BusinessRule : BusinessArtifact
    {
        private readonly List<string> _categories = new List<string>();

        /// <summary>
        /// The id of the template the rule was made from, or null.
        /// </summary>
        public string TemplateId { get; set; }

        /// <summary>
        /// The priority, written with invariant digits.
        /// </summary>
        public string Priority { get; set; }

        public List<string> Categories
        {
            get { return _categories; }
        }

        protected override void WriteContent(XElement element)
        {
            base.WriteContent(element);
            element.SetAttributeValue("TemplateId", TemplateId);
            element.SetAttributeValue("Priority", Priority);
            element.Add(_categories.Select(c => new XElement("Category", c)));
        }

        protected override void ReadContent(XElement element)
        {
            base.ReadContent(element);
            TemplateId = (string)element.Attribute("TemplateId");
            Priority = (string)element.Attribute("Priority");
            _categories.AddRange(element.Elements("Category").Select(c => c.Value));
        }
    }
}
