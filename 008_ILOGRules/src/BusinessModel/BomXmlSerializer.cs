using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using ILOG.Rules.BusinessObjectModel;
using ILOG.Rules.ComponentModel;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// Writes a business object model as XML (.bmx), in the form that <see cref="BomXmlBuilder"/>
	/// reads. Boot types that the model holds only as external shells are written too, so that
	/// the model reads back with the same types.
	/// </summary>
	public class BomXmlSerializer
	{
		/// <summary>
		/// Set again on each call to Serialize, so one instance must not write two models at the
		/// same time.
		/// </summary>
		private XmlWriter _writer;

		public void Serialize(BomModel model, XmlWriter writer)
		{
			_writer = writer;
			writer.WriteStartElement(BomXmlConstants.XmlNSPrefix, BomXmlConstants.ModelElemTag, BomXmlConstants.XmlNS);
			// The name attribute is left out when the name is null or empty.
			if (!string.IsNullOrEmpty(model.ModelName))
			{
				writer.WriteAttributeString(BomXmlConstants.NameAttrTag, model.ModelName);
			}
			// Written even when false, unlike the flags that go through WriteBool.
			writer.WriteAttributeString(BomXmlConstants.LocalizableAttrTag, XmlConvert.ToString(model.Localizable));
			if (model.Language != null)
			{
				writer.WriteAttributeString(BomXmlConstants.LanguageAttrTag, model.Language.Name);
			}
			// The Types element is always written, even with no types; the Extenders element only
			// when there are extenders.
			writer.WriteStartElement(BomXmlConstants.TypesElemTag, BomXmlConstants.XmlNS);
			foreach (BomType type in model.ToplevelTypes)
			{
				WriteType(type);
			}
			writer.WriteEndElement();
			if (model.TypeExtenders.Count > 0)
			{
				writer.WriteStartElement(BomXmlConstants.ExtendersElemTag, BomXmlConstants.XmlNS);
				foreach (BomTypeExtender extender in model.TypeExtenders)
				{
					WriteExtender(extender);
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			// Flushed but not closed: the caller owns the writer.
			writer.Flush();
		}

		private static string GetCategoryTag(BomTypeCategory category)
		{
			switch (category)
			{
				case BomTypeCategory.Struct:
					return BomXmlConstants.StructElemTag;
				case BomTypeCategory.Enum:
					return BomXmlConstants.EnumElemTag;
				case BomTypeCategory.Interface:
					return BomXmlConstants.InterfaceElemTag;
				// Any category other than Struct, Enum or Interface is written as a class.
				default:
					return BomXmlConstants.ClassElemTag;
			}
		}

		/// <summary>
		/// Only true is written; a missing flag attribute must read back as false.
		/// </summary>
		private void WriteBool(string name, bool value)
		{
			if (value)
			{
				_writer.WriteAttributeString(name, XmlConvert.ToString(true));
			}
		}

		private void WriteTypeRef(string tag, BomTypeRef typeRef)
		{
			if (typeRef != null)
			{
				_writer.WriteStartElement(tag, BomXmlConstants.XmlNS);
				_writer.WriteAttributeString(BomXmlConstants.TypeRefAttr, typeRef.FullName);
				_writer.WriteEndElement();
			}
		}

		private void WriteType(BomType type)
		{
			_writer.WriteStartElement(GetCategoryTag(type.Category), BomXmlConstants.XmlNS);
			_writer.WriteAttributeString(BomXmlConstants.NameAttrTag, type.FullName);
			WriteBool(BomXmlConstants.IsExternalAttrTag, type.IsExternal);
			WriteBool(BomXmlConstants.IsExtendedAttrTag, type.IsExtended);
			// Every attribute of the element must be written before this call, because it may open
			// a child element and the writer cannot add attributes after that.
			WriteProperties(type);
			// No base type element when BaseType is null; WriteTypeRef also skips a null type
			// reference.
			if (type.BaseType != null)
			{
				WriteTypeRef(BomXmlConstants.BaseTypeElemTag, type.BaseType.TypeRef);
			}
			if (type.Interfaces.Count > 0)
			{
				_writer.WriteStartElement(BomXmlConstants.InterfacesElemTag, BomXmlConstants.XmlNS);
				foreach (BomType iface in type.Interfaces)
				{
					WriteTypeRef(BomXmlConstants.InterfaceElemTag, iface.TypeRef);
				}
				_writer.WriteEndElement();
			}
			// Nested types are written depth first inside the type, before its members.
			if (type.NestedTypes.Count > 0)
			{
				_writer.WriteStartElement(BomXmlConstants.TypesElemTag, BomXmlConstants.XmlNS);
				foreach (BomType nested in type.NestedTypes)
				{
					WriteType(nested);
				}
				_writer.WriteEndElement();
			}
			WriteMembers(type);
			_writer.WriteEndElement();
		}

		private void WriteMembers(BomType type)
		{
			if (type.RuntimeMembers.Count == 0)
			{
				return;
			}
			_writer.WriteStartElement(BomXmlConstants.MembersElemTag, BomXmlConstants.XmlNS);
			foreach (BomRuntimeMember member in type.RuntimeMembers)
			{
				// A property is tested before a method; any other member is written as a field.
				BomProperty property = member as BomProperty;
				if (property != null)
				{
					_writer.WriteStartElement(BomXmlConstants.PropertyElemTag, BomXmlConstants.XmlNS);
					WriteMemberHeader(member);
					if (property.GetMethod != null)
					{
						WriteMethod(BomXmlConstants.PropertyGetElemTag, property.GetMethod);
					}
					if (property.SetMethod != null)
					{
						WriteMethod(BomXmlConstants.PropertySetElemTag, property.SetMethod);
					}
					_writer.WriteEndElement();
				}
				else if (member is BomMethod)
				{
					WriteMethod(BomXmlConstants.MethodElemTag, (BomMethod)member);
				}
				else
				{
					_writer.WriteStartElement(BomXmlConstants.FieldElemTag, BomXmlConstants.XmlNS);
					// Comes before the header, whose child elements would close the attribute
					// list.
					WriteBool(BomXmlConstants.CanWriteAttrTag, member.CanWrite);
					WriteMemberHeader(member);
					_writer.WriteEndElement();
				}
			}
			_writer.WriteEndElement();
		}

		private void WriteMethod(string tag, BomMethod method)
		{
			_writer.WriteStartElement(tag, BomXmlConstants.XmlNS);
			// For an extended method the extender method name and the rule context flag are
			// attributes, so they go before the header.
			BomExtendedMethod extended = method as BomExtendedMethod;
			if (extended != null)
			{
				_writer.WriteAttributeString(BomXmlConstants.ExtenderMethodNameAttrTag, extended.ExtenderMethod.UniqueName);
				WriteBool(BomXmlConstants.UseRuleContextAttrTag, extended.UseRuleContext);
			}
			WriteMemberHeader(method);
			_writer.WriteEndElement();
		}

		/// <summary>
		/// Name and flags as attributes, then properties, declared type and parameters.
		/// </summary>
		private void WriteMemberHeader(BomRuntimeMember member)
		{
			_writer.WriteAttributeString(BomXmlConstants.NameAttrTag, member.Name);
			WriteBool(BomXmlConstants.IsStaticAttrTag, member.IsStatic);
			WriteBool(BomXmlConstants.IsOverrrideAttrTag, member.IsOverride);
			WriteBool(BomXmlConstants.IsExtendedAttrTag, member.IsExtended);
			WriteProperties(member);
			WriteTypeRef(BomXmlConstants.DeclaredTypeTag, member.DeclaredType);
			// Extended methods get no parameters element; only their extender method name is
			// written.
			if (member.Parameters.Count > 0 && !(member is BomExtendedMethod))
			{
				_writer.WriteStartElement(BomXmlConstants.ParametersElemTag, BomXmlConstants.XmlNS);
				foreach (BomParameter parameter in member.Parameters)
				{
					_writer.WriteStartElement(BomXmlConstants.ParameterElemTag, BomXmlConstants.XmlNS);
					_writer.WriteAttributeString(BomXmlConstants.NameAttrTag, parameter.Name);
					_writer.WriteAttributeString(BomXmlConstants.TypeRefAttr, parameter.TypeRef.FullName);
					WriteProperties(parameter);
					_writer.WriteEndElement();
				}
				_writer.WriteEndElement();
			}
		}

		/// <summary>
		/// The properties whose value differs from their default, as Property elements.
		/// </summary>
		private void WriteProperties(BomElement element)
		{
			// The Properties element is opened at the first value to write, so no empty element
			// appears.
			bool started = false;
			foreach (PropertyHolder.Descriptor descriptor in element.PropertyHolder.Descriptors)
			{
				// Values at their default and values that convert to null are skipped.
				if (!descriptor.ShouldSerializeValue(element))
				{
					continue;
				}
				string text = PropertyToText(descriptor, descriptor.GetValue(element));
				if (text == null)
				{
					continue;
				}
				if (!started)
				{
					_writer.WriteStartElement(BomXmlConstants.PropertiesElemTag, BomXmlConstants.XmlNS);
					started = true;
				}
				_writer.WriteStartElement(BomXmlConstants.PropertyElemTag, BomXmlConstants.XmlNS);
				_writer.WriteAttributeString(BomXmlConstants.NameAttrTag, descriptor.Name);
				_writer.WriteString(text);
				_writer.WriteEndElement();
			}
			if (started)
			{
				_writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Returns null for a null value, which leaves the property out. Booleans go through
		/// XmlConvert to give "true"/"false" rather than the converter's "True"/"False"; string
		/// arrays use StringArrayConverter.
		/// </summary>
		internal static string PropertyToText(PropertyDescriptor descriptor, object value)
		{
			if (value == null)
			{
				return null;
			}
			if (value is string[])
			{
				return new StringArrayConverter().ConvertToInvariantString(value);
			}
			if (value is bool)
			{
				return XmlConvert.ToString((bool)value);
			}
			return descriptor.Converter.ConvertToInvariantString(value);
		}

		/// <summary>
		/// The inverse of PropertyToText. Boolean text is trimmed before parsing; string text is
		/// returned as it is, whitespace included.
		/// </summary>
		internal static object TextToProperty(PropertyDescriptor descriptor, string text)
		{
			if (descriptor.PropertyType == typeof(string[]))
			{
				return new StringArrayConverter().ConvertFromInvariantString(text);
			}
			if (descriptor.PropertyType == typeof(bool))
			{
				return XmlConvert.ToBoolean(text.Trim());
			}
			if (descriptor.PropertyType == typeof(string))
			{
				return text;
			}
			return descriptor.Converter.ConvertFromInvariantString(text);
		}

		private void WriteExtender(BomTypeExtender extender)
		{
			_writer.WriteStartElement(BomXmlConstants.ExtenderElemTag, BomXmlConstants.XmlNS);
			_writer.WriteAttributeString(BomXmlConstants.NameAttrTag, extender.FullName);
			_writer.WriteAttributeString(BomXmlConstants.ExtendedTypeAttrTag, extender.ExtendedTypeName);
			WriteBool(BomXmlConstants.IsSubtypeAttrTag, extender.ExtendAttribute.IsSubtype);
			WriteProperties(extender);
			// The Provides element is always written, even when the extender has no method
			// attributes.
			_writer.WriteStartElement(BomXmlConstants.ProvidesElemTag, BomXmlConstants.XmlNS);
			foreach (ExtenderMethodAttribute attribute in extender.MethodAttributes)
			{
				string tag;
				// Matching criteria are tested before PropertyAttribute: Collection gives In,
				// Resource gives From, any other category gives Predicate.
				MatchingCriteriaAttribute matching = attribute as MatchingCriteriaAttribute;
				if (matching != null)
				{
					tag = matching.Category == MatchingCategory.Collection ? BomXmlConstants.InElemTag
						: matching.Category == MatchingCategory.Resource ? BomXmlConstants.FromElemTag
						: BomXmlConstants.PredicateElemTag;
				}
				else
				{
					tag = attribute is PropertyAttribute ? BomXmlConstants.PropertyElemTag : BomXmlConstants.MethodElemTag;
				}
				_writer.WriteStartElement(tag, BomXmlConstants.XmlNS);
				_writer.WriteAttributeString(BomXmlConstants.ExtenderMethodNameAttrTag, attribute.MethodName);
				WriteBool(BomXmlConstants.UseRuleContextAttrTag, attribute.UseRuleContext);
				_writer.WriteEndElement();
			}
			_writer.WriteEndElement();
			// Members follow the Provides element.
			WriteMembers(extender);
			_writer.WriteEndElement();
		}
	}
}
