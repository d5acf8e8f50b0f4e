using System;
using System.IO;
using System.Xml;
using ILOG.Rules.Model;

namespace ILOG.Rules.Query
{
    /// <summary>
    /// A query on rule artifacts: criteria on their properties, all of which (or any one of
    /// which, with MatchAnyCriteria) must hold. In XML, a Query element of the rule query
    /// namespace holds one Criteria element per criterion.
    /// </summary>
    public class RuleQuery
    {
        private const string NamespaceUri = "http://schemas.ilog.com/Rules/1.1/RuleQuery";
        private const string QueryTag = "Query";
        private const string MatchAnyAttribute = "MatchAnyCriteria";

        private readonly RuleQueryCriteriaCollection _criteriaList;

        public RuleQuery(RuleQueryCriteriaCollection criteriaList)
        {
            _criteriaList = criteriaList;
        }

        public RuleQueryCriteriaCollection CriteriaList
        {
            get { return _criteriaList; }
        }

        public bool MatchAnyCriteria { get; set; }

        /// <summary>
        /// True if the properties meet the criteria.
        /// </summary>
        public bool Validate(RuleProperties properties)
        {
            return _criteriaList.Validate(properties, MatchAnyCriteria);
        }

        /// <summary>
        /// Replaces the criteria with those of a Query element.
        /// </summary>
        public void FromXml(XmlElement element)
        {
            if (element.LocalName != QueryTag || element.NamespaceURI != NamespaceUri)
            {
                throw new ArgumentException("Not a valid RuleQuery element");
            }
            MatchAnyCriteria = element.GetAttribute(MatchAnyAttribute).Length != 0 && XmlConvert.ToBoolean(element.GetAttribute(MatchAnyAttribute));
            _criteriaList.Clear();
            foreach (XmlNode node in element.ChildNodes)
            {
                XmlElement criteria = node as XmlElement;
                if (criteria != null)
                {
                    _criteriaList.Add(new RuleQueryCriteria(_criteriaList.Context, criteria));
                }
            }
        }

        public XmlElement ToXml(XmlDocument document)
        {
            XmlElement element = document.CreateElement("brq", QueryTag, NamespaceUri);
            element.SetAttribute(MatchAnyAttribute, XmlConvert.ToString(MatchAnyCriteria));
            foreach (RuleQueryCriteria criteria in _criteriaList)
            {
                element.AppendChild(criteria.ToXml(document));
            }
            return element;
        }

        /// <summary>
        /// Reads a query from a stream, with the rule properties of a model for its criteria.
        /// </summary>
        public static RuleQuery Create(RuleModel model, Stream input)
        {
            RuleProperties properties = model.PropertiesBuilder.CreateProperties(RuleArtifactType.BrlRule.Namespace);
            RuleQuery query = new RuleQuery(new RuleQueryCriteriaCollection(new RuleQueryContext(properties.GetProperties())));
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(input);
            query.FromXml(document.DocumentElement);
            return query;
        }
    }
}
