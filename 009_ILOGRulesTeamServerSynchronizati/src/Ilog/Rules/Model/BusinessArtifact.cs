using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Ilog.Rules.Model.Impl;

namespace Ilog.Rules.Model
{
    /// <summary>
    /// An artifact that the business edits: rule, decision table or ruleflow, with its
    /// properties. A multi-valued extended property is a List&lt;object&gt;.
    /// </summary>
    public abstract class BusinessArtifact : ArtifactImpl
    {
        private readonly Dictionary<string, object> _extendedProperties = new Dictionary<string, object>();

        protected BusinessArtifact()
        {
            // This matches the default ReadContent uses when Active is missing.
            Active = true;
        }

        public bool Active { get; set; }

        public string Author { get; set; }

        public DateTime CreationDate { get; set; }

        public string Documentation { get; set; }

        public string LastModificationAuthor { get; set; }

        public DateTime LastModificationDate { get; set; }

        /// <summary>
        /// The locale in the server's form, such as en_US.
        /// </summary>
        public string Locale { get; set; }

        /// <summary>
        /// The dotted package name, or null at the root.
        /// </summary>
        public string PackageQualifiedName { get; set; }

        public IDictionary<string, object> ExtendedProperties
        {
            get { return _extendedProperties; }
        }

        public bool IsActive()
        {
            return Active;
        }

        public override string QualifiedName
        {
            // An empty package counts as the root. Package a.b and name R give a.b.R.
            get { return string.IsNullOrEmpty(PackageQualifiedName) ? Name : PackageQualifiedName + "." + Name; }
        }

        protected override void WriteContent(XElement element)
        {
            element.SetAttributeValue("Active", Active);
            // A null value writes no attribute, which ReadContent reads back as null.
            element.SetAttributeValue("Author", Author);
            element.SetAttributeValue("CreationDate", XmlConvert.ToString(CreationDate, XmlDateTimeSerializationMode.RoundtripKind));
            element.SetAttributeValue("LastModificationAuthor", LastModificationAuthor);
            element.SetAttributeValue("LastModificationDate", XmlConvert.ToString(LastModificationDate, XmlDateTimeSerializationMode.RoundtripKind));
            element.SetAttributeValue("Locale", Locale);
            element.SetAttributeValue("Package", PackageQualifiedName);
            if (Documentation != null)
            {
                element.Add(new XElement("Documentation", Documentation));
            }
            foreach (KeyValuePair<string, object> property in _extendedProperties)
            {
                List<object> values = property.Value as List<object>;
                // Only a List<object> is written as multi-valued. Any other value, even another
                // collection, becomes one Value through invariant Convert.ToString, and null
                // becomes an empty string.
                element.Add(new XElement("Property", new XAttribute("Name", property.Key), new XAttribute("MultiValued", values != null),
                    (values ?? new List<object> { property.Value }).Select(v => new XElement("Value", Convert.ToString(v, CultureInfo.InvariantCulture)))));
            }
        }

        protected override void ReadContent(XElement element)
        {
            Active = (bool?)element.Attribute("Active") ?? true;
            Author = (string)element.Attribute("Author");
            // Missing dates become the time of reading, so an artifact without them gets a new
            // date on each read.
            CreationDate = (DateTime?)element.Attribute("CreationDate") ?? DateTime.Now;
            LastModificationAuthor = (string)element.Attribute("LastModificationAuthor");
            LastModificationDate = (DateTime?)element.Attribute("LastModificationDate") ?? DateTime.Now;
            Locale = (string)element.Attribute("Locale");
            PackageQualifiedName = (string)element.Attribute("Package");
            Documentation = (string)element.Element("Documentation");
            foreach (XElement property in element.Elements("Property"))
            {
                // Values come back as strings, whatever their type when written. Existing
                // properties are kept, and a repeated name overwrites.
                List<object> values = property.Elements("Value").Select(v => (object)v.Value).ToList();
                // MultiValued must be present, because the bool cast throws on a missing
                // attribute. A single-valued property with no Value reads as null.
                _extendedProperties[(string)property.Attribute("Name")] = (bool)property.Attribute("MultiValued") ? values : values.FirstOrDefault();
            }
        }
    }
}
