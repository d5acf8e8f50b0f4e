using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using ILOG.Rules.BusinessObjectModel;
using ILOG.Rules.ComponentModel;
using ILOG.Rules.Utilities;
using ILOG.Rules.Xml;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// Fills a business object model from its XML form (.bmx), as written by
	/// <see cref="BomXmlSerializer"/>. Types are created first, then base types, interfaces and
	/// members, so that the order of the types in the file does not matter.
	/// </summary>
	public class BomXmlBuilder : BomBuilder
	{
		private readonly List<KeyValuePair<BomType, XmlElement>> _types = new List<KeyValuePair<BomType, XmlElement>>();

		public BomXmlBuilder(BomModel model)
			: base(model)
		{
		}

		public BomType[] DeSerialize(XmlReader reader)
		{
			XmlDocument document = new XmlDocument();
			// No external resources are fetched while the document loads.
			document.XmlResolver = null;
			document.Load(reader);
			return DeSerialize(document);
		}

		/// <summary>
		/// Adds the types and extenders of the document to the model; returns the types read.
		/// </summary>
		public BomType[] DeSerialize(XmlDocument document)
		{
			XmlElement root = document.DocumentElement;
			// Both the local name and the namespace must match, or nothing is read.
			if (root == null || root.LocalName != BomXmlConstants.ModelElemTag || root.NamespaceURI != BomXmlConstants.XmlNS)
			{
				throw new BomSerializationException(ShellResources.GetString("BomError.InvalidModelDocument"));
			}
			// A reused builder only fills the types of the current document.
			_types.Clear();
			// Both updates are ended in the finally block, even when reading throws.
			Model.BeginUpdate();
			Model.BeginPropertiesUpdate();
			try
			{
				// A model that already has a name keeps it when further documents are merged in.
				if (root.HasAttribute(BomXmlConstants.NameAttrTag) && string.IsNullOrEmpty(Model.ModelName))
				{
					Model.ModelName = root.GetAttribute(BomXmlConstants.NameAttrTag);
				}
				if (root.HasAttribute(BomXmlConstants.LanguageAttrTag))
				{
					// An unknown culture name throws CultureNotFoundException.
					Model.Language = CultureInfo.GetCultureInfo(root.GetAttribute(BomXmlConstants.LanguageAttrTag));
				}
				if (root.HasAttribute(BomXmlConstants.LocalizableAttrTag))
				{
					Model.Localizable = XmlConvert.ToBoolean(root.GetAttribute(BomXmlConstants.LocalizableAttrTag));
				}
				List<BomType> topLevel = new List<BomType>();
				// First pass: every type, nested ones included, is created before any reference is
				// resolved. Elements of unknown category are skipped.
				foreach (XmlElement typeElement in Children(Child(root, BomXmlConstants.TypesElemTag)))
				{
					BomType type = CreateType(typeElement, null);
					if (type != null)
					{
						topLevel.Add(type);
					}
				}
				// Extenders are added to the model before any type member is read, because
				// extended methods look up their extender methods in Model.TypeExtenders.
				List<KeyValuePair<BomTypeExtender, XmlElement>> extenders = new List<KeyValuePair<BomTypeExtender, XmlElement>>();
				foreach (XmlElement extenderElement in Children(Child(root, BomXmlConstants.ExtendersElemTag)))
				{
					ExtendTypeAttribute attribute = new ExtendTypeAttribute(extenderElement.GetAttribute(BomXmlConstants.ExtendedTypeAttrTag));
					attribute.IsSubtype = GetBool(extenderElement, BomXmlConstants.IsSubtypeAttrTag);
					BomTypeExtender extender = new BomTypeExtender(Model, extenderElement.GetAttribute(BomXmlConstants.NameAttrTag), attribute);
					ReadProperties(extender, extenderElement);
					Model.TypeExtenders.Add(extender);
					extenders.Add(new KeyValuePair<BomTypeExtender, XmlElement>(extender, extenderElement));
				}
				foreach (KeyValuePair<BomTypeExtender, XmlElement> pair in extenders)
				{
					pair.Key.SetRuntimeMembers(ReadMembers(pair.Key, pair.Value));
					ReadMethodAttributes(pair.Key, pair.Value);
				}
				// Filled only after every type exists, so base types and members may name types
				// declared later in the file.
				foreach (KeyValuePair<BomType, XmlElement> pair in _types)
				{
					FillType(pair.Key, pair.Value);
				}
				Model.ResolveTypeRefs();
				return topLevel.ToArray();
			}
			finally
			{
				Model.EndPropertiesUpdate();
				Model.EndUpdate();
			}
		}

		private static XmlElement Child(XmlElement parent, string tag)
		{
			return parent == null ? null : XmlUtilities.GetChildElement(parent, tag, BomXmlConstants.XmlNS);
		}

		/// <summary>
		/// A missing parent yields nothing, so an absent section reads as empty. Elements of other
		/// namespaces are skipped.
		/// </summary>
		private static IEnumerable<XmlElement> Children(XmlElement parent)
		{
			if (parent == null)
			{
				yield break;
			}
			for (XmlElement child = XmlUtilities.GetFirstChildElement(parent); child != null; child = XmlUtilities.GetNextSiblingElement(child))
			{
				if (child.NamespaceURI == BomXmlConstants.XmlNS)
				{
					yield return child;
				}
			}
		}

		private static bool GetBool(XmlElement element, string name)
		{
			string text = element.GetAttribute(name);
			// A missing or empty attribute reads as false.
			return text.Length != 0 && XmlConvert.ToBoolean(text);
		}

		private static BomTypeCategory? GetCategory(string tag)
		{
			switch (tag)
			{
				case BomXmlConstants.ClassElemTag:
					return BomTypeCategory.Class;
				case BomXmlConstants.StructElemTag:
					return BomTypeCategory.Struct;
				case BomXmlConstants.EnumElemTag:
					return BomTypeCategory.Enum;
				case BomXmlConstants.InterfaceElemTag:
					return BomTypeCategory.Interface;
				default:
					return null;
			}
		}

		/// <summary>
		/// Creates a type and its nested types, and adds it to the model or to its declaring type.
		/// </summary>
		private BomType CreateType(XmlElement element, BomType declaringType)
		{
			BomTypeCategory? category = GetCategory(element.LocalName);
			if (category == null)
			{
				return null;
			}
			string fullName = element.GetAttribute(BomXmlConstants.NameAttrTag);
			// A type already in the model or its declaring type is reused, so several documents
			// merge into one type.
			BomType type = declaringType == null ? Model.FindType(fullName) : declaringType.NestedTypes[fullName];
			if (type == null)
			{
				type = GetBool(element, BomXmlConstants.IsExtendedAttrTag)
					? new BomExtendedType(Model, fullName, category.Value)
					: new BomType(Model, declaringType, fullName, category.Value);
				type.SetIsExternal(GetBool(element, BomXmlConstants.IsExternalAttrTag));
				if (declaringType == null)
				{
					Model.AddType(type);
				}
				else
				{
					// The shared empty collection must be replaced before anything is added to it.
					if (declaringType.NestedTypes == BomTypeCollection.EmptyTypes)
					{
						declaringType.SetNestedTypes(new BomTypeCollection());
					}
					declaringType.NestedTypes.Add(type);
				}
			}
			else if (!GetBool(element, BomXmlConstants.IsExternalAttrTag))
			{
				type.SetIsExternal(false);
			}
			ReadProperties(type, element);
			// Reused types are queued too, so their members from this document get appended.
			_types.Add(new KeyValuePair<BomType, XmlElement>(type, element));
			foreach (XmlElement nested in Children(Child(element, BomXmlConstants.TypesElemTag)))
			{
				CreateType(nested, type);
			}
			return type;
		}

		private void FillType(BomType type, XmlElement element)
		{
			XmlElement baseType = Child(element, BomXmlConstants.BaseTypeElemTag);
			if (baseType != null)
			{
				// A base type that does not resolve is silently left unset.
				BomType resolved = GetTypeRef(baseType.GetAttribute(BomXmlConstants.TypeRefAttr)).Type;
				if (resolved != null)
				{
					type.SetBaseType(resolved);
				}
			}
			XmlElement interfacesElement = Child(element, BomXmlConstants.InterfacesElemTag);
			if (interfacesElement != null)
			{
				BomTypeCollection interfaces = new BomTypeCollection();
				foreach (XmlElement iface in Children(interfacesElement))
				{
					BomType resolved = GetTypeRef(iface.GetAttribute(BomXmlConstants.TypeRefAttr)).Type;
					if (resolved != null)
					{
						interfaces.Add(resolved);
					}
				}
				// The interfaces replace any set earlier rather than merging with them.
				type.SetInterfaces(interfaces);
			}
			BomRuntimeMemberCollection members = ReadMembers(type, element);
			if (members.Count > 0)
			{
				// Members read here are appended to those from earlier documents, then the grown
				// collection is set again.
				if (type.RuntimeMembers.Count > 0)
				{
					type.RuntimeMembers.AddRange(members);
					type.SetRuntimeMembers(type.RuntimeMembers);
				}
				else
				{
					type.SetRuntimeMembers(members);
				}
			}
		}

		private BomRuntimeMemberCollection ReadMembers(BomType type, XmlElement typeElement)
		{
			BomRuntimeMemberCollection members = new BomRuntimeMemberCollection();
			foreach (XmlElement element in Children(Child(typeElement, BomXmlConstants.MembersElemTag)))
			{
				BomRuntimeMember member = null;
				switch (element.LocalName)
				{
					case BomXmlConstants.FieldElemTag:
						// A field is writable only when its CanWrite attribute is true.
						member = new BomField(type, element.GetAttribute(BomXmlConstants.NameAttrTag), ReadDeclaredType(element), GetBool(element, BomXmlConstants.CanWriteAttrTag));
						break;
					case BomXmlConstants.MethodElemTag:
						member = ReadMethod(type, element);
						break;
					case BomXmlConstants.PropertyElemTag:
						member = ReadProperty(type, element);
						break;
				}
				// Unknown member tags and methods whose extender method is not found are dropped.
				if (member != null)
				{
					ReadMemberHeader(member, element);
					members.Add(member);
				}
			}
			return members;
		}

		private BomTypeRef ReadDeclaredType(XmlElement element)
		{
			XmlElement declaredType = Child(element, BomXmlConstants.DeclaredTypeTag);
			return GetTypeRef(declaredType == null ? string.Empty : declaredType.GetAttribute(BomXmlConstants.TypeRefAttr));
		}

		private BomMethod ReadMethod(BomType type, XmlElement element)
		{
			string name = element.GetAttribute(BomXmlConstants.NameAttrTag);
			string extenderMethodName = element.GetAttribute(BomXmlConstants.ExtenderMethodNameAttrTag);
			// The declaring extender is taken from the qualified method name. If it or the method
			// is missing, a warning is logged and the member is dropped.
			if (extenderMethodName.Length != 0)
			{
				BomType extender = Model.TypeExtenders.GetExtenderByFullName(BomUtilities.GetDeclaringTypeName(extenderMethodName));
				BomMethod extenderMethod = extender == null ? null : extender.GetMember(extenderMethodName) as BomMethod;
				if (extenderMethod == null)
				{
					if (MessageLog != null)
					{
						MessageLog.Add(this, new BomMessage(ErrorMessageSeverity.Warning, string.Empty,
							ShellResources.GetString("BomError.CannotFindExtenderMethod"), extenderMethodName));
					}
					return null;
				}
				BomExtendedMethod extended = new BomExtendedMethod(type, extenderMethod, GetBool(element, BomXmlConstants.UseRuleContextAttrTag));
				extended.Name = name;
				return extended;
			}
			BomMethod method = new BomMethod(type, name, ReadDeclaredType(element));
			method.SetParameters(ReadParameters(element));
			return method;
		}

		private BomProperty ReadProperty(BomType type, XmlElement element)
		{
			BomMethod getMethod = null;
			BomMethod setMethod = null;
			XmlElement getElement = Child(element, BomXmlConstants.PropertyGetElemTag);
			if (getElement != null)
			{
				getMethod = ReadMethod(type, getElement);
				if (getMethod != null)
				{
					// Each accessor reads its static, override and property settings from its own
					// element.
					ReadMemberHeader(getMethod, getElement);
				}
			}
			XmlElement setElement = Child(element, BomXmlConstants.PropertySetElemTag);
			if (setElement != null)
			{
				setMethod = ReadMethod(type, setElement);
				if (setMethod != null)
				{
					ReadMemberHeader(setMethod, setElement);
				}
			}
			string name = element.GetAttribute(BomXmlConstants.NameAttrTag);
			BomProperty property = GetBool(element, BomXmlConstants.IsExtendedAttrTag)
				? new BomExtendedProperty(type, name, getMethod, setMethod, ReadDeclaredType(element), ReadParameters(element))
				: new BomProperty(type, name, ReadDeclaredType(element), getMethod, setMethod);
			property.SetParameters(ReadParameters(element));
			return property;
		}

		private void ReadMemberHeader(BomRuntimeMember member, XmlElement element)
		{
			member.IsStatic = GetBool(element, BomXmlConstants.IsStaticAttrTag);
			member.IsOverride = GetBool(element, BomXmlConstants.IsOverrrideAttrTag);
			ReadProperties(member, element);
		}

		private BomParameterCollection ReadParameters(XmlElement element)
		{
			XmlElement parametersElement = Child(element, BomXmlConstants.ParametersElemTag);
			if (parametersElement == null)
			{
				// The shared empty collection is returned when there is no parameters element.
				return BomParameterCollection.EmptyParameters;
			}
			BomParameterCollection parameters = new BomParameterCollection();
			foreach (XmlElement parameterElement in Children(parametersElement))
			{
				BomParameter parameter = new BomParameter(parameterElement.GetAttribute(BomXmlConstants.NameAttrTag),
					GetTypeRef(parameterElement.GetAttribute(BomXmlConstants.TypeRefAttr)));
				ReadProperties(parameter, parameterElement);
				parameters.Add(parameter);
			}
			return parameters;
		}

		private void ReadMethodAttributes(BomTypeExtender extender, XmlElement element)
		{
			foreach (XmlElement attributeElement in Children(Child(element, BomXmlConstants.ProvidesElemTag)))
			{
				ExtenderMethodAttribute attribute;
				switch (attributeElement.LocalName)
				{
					// Property, predicate, in and from map to specific attributes; any other tag
					// gives a plain method attribute.
					case BomXmlConstants.PropertyElemTag:
						attribute = new PropertyAttribute();
						break;
					case BomXmlConstants.PredicateElemTag:
						attribute = new MatchingCriteriaAttribute { Category = MatchingCategory.Candidate };
						break;
					case BomXmlConstants.InElemTag:
						attribute = new MatchingCriteriaAttribute { Category = MatchingCategory.Collection };
						break;
					case BomXmlConstants.FromElemTag:
						attribute = new MatchingCriteriaAttribute { Category = MatchingCategory.Resource };
						break;
					default:
						attribute = new MethodAttribute();
						break;
				}
				attribute.MethodName = attributeElement.GetAttribute(BomXmlConstants.ExtenderMethodNameAttrTag);
				attribute.UseRuleContext = GetBool(attributeElement, BomXmlConstants.UseRuleContextAttrTag);
				extender.MethodAttributes.Add(attribute);
			}
		}

		/// <summary>
		/// Sets the properties given by the Property elements of an element.
		/// </summary>
		private static void ReadProperties(BomElement target, XmlElement element)
		{
			foreach (XmlElement property in Children(Child(element, BomXmlConstants.PropertiesElemTag)))
			{
				// Property names without a descriptor are skipped.
				PropertyHolder.Descriptor descriptor = target.PropertyHolder.Descriptors[property.GetAttribute(BomXmlConstants.NameAttrTag)];
				if (descriptor != null)
				{
					descriptor.SetValue(target, BomXmlSerializer.TextToProperty(descriptor, property.InnerText));
				}
			}
		}

		/// <summary>
		/// The type reference of a name; "T[]", "T[,]", "T&amp;" and "T*" refer through the one of T.
		/// </summary>
		private BomTypeRef GetTypeRef(string fullName)
		{
			BomTypeRef typeRef = Model.TypeRefs[fullName];
			if (typeRef != null)
			{
				return typeRef;
			}
			// The rank counts the characters after the last '[': "T[]" gives 1 and "T[,]" gives 2.
			// "T[][]" recurses on "T[]".
			if (fullName.EndsWith("]", StringComparison.Ordinal))
			{
				int open = fullName.LastIndexOf('[');
				int rank = fullName.Length - open - 1;
				typeRef = new BomTypeRef(Model, fullName, rank, GetTypeRef(fullName.Substring(0, open)));
			}
			else if (fullName.EndsWith("&", StringComparison.Ordinal) || fullName.EndsWith("*", StringComparison.Ordinal))
			{
				// True marks a by-ref type ("T&"), false a pointer ("T*"). The element type is
				// resolved recursively.
				typeRef = new BomTypeRef(Model, fullName, fullName.EndsWith("&", StringComparison.Ordinal), GetTypeRef(fullName.Substring(0, fullName.Length - 1)));
			}
			else
			{
				// Plain names are left to the model and not registered here.
				return Model.GetTypeRef(fullName);
			}
			// Registered so that later lookups of the same name reuse this reference.
			Model.TypeRefs.Add(typeRef);
			return typeRef;
		}
	}
}
