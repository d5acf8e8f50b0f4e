using System;
using System.ComponentModel;
using System.Xml;
using ILOG.Rules.ComponentModel;

namespace ILOG.Rules.Model
{
	/// <summary>
	/// A property of rule artifacts, named by its qualified name written "namespace:name".
	/// Its value lives in the <see cref="RuleProperties"/> of each artifact.
	/// </summary>
	public class RulePropertyDescriptor : PropertyDescriptor
	{
		private readonly XmlQualifiedName _qualifiedName;
		private readonly Type _propertyType;
		private readonly object _defaultValue;
		private readonly bool _isPersistent;

		public RulePropertyDescriptor(XmlQualifiedName qualifiedName, Type propertyType, object defaultValue, bool isPersistent, Attribute[] attributes)
			: base(XmlQualifiedName.ToString(qualifiedName.Name, qualifiedName.Namespace), attributes)
		{
			_qualifiedName = qualifiedName;
			_propertyType = propertyType;
			_defaultValue = defaultValue;
			_isPersistent = isPersistent;
		}

		public XmlQualifiedName QualifiedName
		{
			get { return _qualifiedName; }
		}

		public override string DisplayName
		{
			get
			{
				DisplayNameAttribute attribute = (DisplayNameAttribute)Attributes[typeof(DisplayNameAttribute)];
				return attribute != null && !string.IsNullOrEmpty(attribute.DisplayName) ? attribute.DisplayName : _qualifiedName.Name;
			}
		}

		public object DefaultValue
		{
			get { return _defaultValue; }
		}

		/// <summary>
		/// False for the properties that are worked out, not stored with the artifact.
		/// </summary>
		public bool IsPersistent
		{
			get { return _isPersistent; }
		}

		/// <summary>
		/// True for the properties that are worked out, not stored with the artifact.
		/// </summary>
		public bool IsTransient
		{
			get { return !_isPersistent; }
		}

		/// <summary>
		/// True for the properties that hold several values, as an array (such as the categories).
		/// </summary>
		public bool IsMultiValued
		{
			get { return _propertyType.IsArray; }
		}

		public override Type ComponentType
		{
			get { return typeof(RuleProperties); }
		}

		public override Type PropertyType
		{
			get { return _propertyType; }
		}

		public override bool IsReadOnly
		{
			get { return Attributes.Contains(ReadOnlyAttribute.Yes); }
		}

		public override TypeConverter Converter
		{
			get
			{
				if (_propertyType == typeof(string[]))
				{
					return new StringArrayConverter(true);
				}
				if (_propertyType == typeof(bool))
				{
					return new XmlBooleanConverter();
				}
				return base.Converter;
			}
		}

		/// <summary>
		/// Writes booleans in their XML form ("true", "false"), as the rule schemas expect.
		/// </summary>
		private class XmlBooleanConverter : BooleanConverter
		{
			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
			{
				return destinationType == typeof(string) && value is bool ? XmlConvert.ToString((bool)value) : base.ConvertTo(context, culture, value, destinationType);
			}
		}

		public override object GetValue(object component)
		{
			object value = ((RuleProperties)component).GetValue(Name);
			return value ?? _defaultValue;
		}

		public override void SetValue(object component, object value)
		{
			((RuleProperties)component)[Name] = value;
			OnValueChanged(component, EventArgs.Empty);
		}

		public override bool CanResetValue(object component)
		{
			object value = ((RuleProperties)component).GetValue(Name);
			return value != null && !Equals(value, _defaultValue);
		}

		public override void ResetValue(object component)
		{
			((RuleProperties)component)[Name] = null;
			OnValueChanged(component, EventArgs.Empty);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return _isPersistent && CanResetValue(component);
		}
	}
}
