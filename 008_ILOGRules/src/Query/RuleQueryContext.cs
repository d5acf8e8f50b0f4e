using System;
using System.ComponentModel;
using System.Globalization;
using ILOG.Rules.Model;

namespace ILOG.Rules.Query
{
    /// <summary>
    /// Resolves the property names of query criteria against a set of rule property descriptors.
    /// </summary>
    public class RuleQueryContext : IRuleQueryContext
    {
        private readonly PropertyDescriptorCollection _properties;

        public RuleQueryContext(PropertyDescriptorCollection properties)
        {
            _properties = properties;
        }

        public PropertyDescriptor GetProperty(RuleQueryCriteria criteria)
        {
            // The collection's name lookup is case-sensitive and gives null for an unknown name,
            // so an unknown name counts as unresolved.
            return criteria.PropertyName == null ? null : _properties[criteria.PropertyName];
        }

        public object GetPropertyValue(RuleQueryCriteria criteria, RuleProperties properties)
        {
            PropertyDescriptor property = GetProperty(criteria);
            // An unresolved property reads as null.
            return property == null ? null : property.GetValue(properties);
        }

        public string GetPropertyDisplayName(RuleQueryCriteria criteria)
        {
            PropertyDescriptor property = GetProperty(criteria);
            // An unresolved property falls back to the raw name.
            return property == null ? criteria.PropertyName : property.DisplayName;
        }

        public string ConvertToString(RuleQueryCriteria criteria, CultureInfo culture, object value)
        {
            PropertyDescriptor property = GetProperty(criteria);
            // An unresolved property uses plain conversion in the given culture. A resolved one
            // uses the property's converter, with no context.
            return property == null ? Convert.ToString(value, culture) : property.Converter.ConvertToString(null, culture, value);
        }

        public object ConvertFromString(RuleQueryCriteria criteria, CultureInfo culture, string value)
        {
            PropertyDescriptor property = GetProperty(criteria);
            // An unresolved property keeps the string as it is.
            return property == null ? value : property.Converter.ConvertFromString(null, culture, value);
        }
    }
}
