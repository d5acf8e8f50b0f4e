using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using ILOG.Rules.ComponentModel;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Model
{
	/// <summary>
	/// The property values of a rule artifact, by qualified property name ("namespace:name"). A
	/// built-in property can also be named by its local name alone. In XML, the values are the
	/// child elements of the artifact's Properties element; extension properties are grouped in
	/// a UserProperties element inside it.
	/// </summary>
	public class RuleProperties : ICustomTypeDescriptor
	{
		private const string PropertiesTag = "Properties";
		private const string UserPropertiesTag = "UserProperties";

		private readonly RuleModelDefinition _definition;
		private readonly string _namespace;
		private readonly Hashtable _table = new Hashtable();

		public event ILOG.Rules.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		public event ExtPropertyChangedEventHandler PropertyChanged;

		public RuleProperties(RuleModelDefinition definition, string namespaceUri)
		{
			_definition = definition;
			_namespace = namespaceUri;
		}

		/// <summary>
		/// The namespace of the artifact type these properties belong to.
		/// </summary>
		public string Namespace
		{
			get { return _namespace; }
		}

		/// <summary>
		/// The stored values by qualified name; writing here raises no event.
		/// </summary>
		public IDictionary Table
		{
			get { return _table; }
		}

		private IEnumerable<RulePropertyDescriptor> Descriptors
		{
			get { return _definition.GetPropertyDescriptors(_definition.GetArtifactType(_namespace)); }
		}

		/// <summary>
		/// The qualified name of a property given by qualified or local name.
		/// </summary>
		public string GetQualifiedName(string name)
		{
			if (name.IndexOf(':') != -1)
			{
				return name;
			}
			RulePropertyDescriptor descriptor = Descriptors.FirstOrDefault(d => d.QualifiedName.Name == name);
			return descriptor != null ? descriptor.Name : XmlQualifiedName.ToString(name, RuleModelDefinition.PropertiesNamespace);
		}

		/// <summary>
		/// The stored value, or null.
		/// </summary>
		public object GetValue(string name)
		{
			return _table[GetQualifiedName(name)];
		}

		/// <summary>
		/// The value of a property, or its default value; null sets it back to the default.
		/// Setting raises PropertyChanging, which may cancel it, then PropertyChanged.
		/// </summary>
		public object this[string name]
		{
			get
			{
				string qname = GetQualifiedName(name);
				object value = _table[qname];
				if (value == null)
				{
					RulePropertyDescriptor descriptor = Descriptors.FirstOrDefault(d => d.Name == qname);
					return descriptor == null ? null : descriptor.DefaultValue;
				}
				return value;
			}
			set
			{
				string qname = GetQualifiedName(name);
				object oldValue = _table[qname];
				if (Equals(oldValue, value))
				{
					return;
				}
				if (PropertyChanging != null)
				{
					ILOG.Rules.ComponentModel.PropertyChangingEventArgs args = new ILOG.Rules.ComponentModel.PropertyChangingEventArgs(qname, value);
					PropertyChanging(this, args);
					if (args.Cancel)
					{
						return;
					}
				}
				if (value == null)
				{
					_table.Remove(qname);
				}
				else
				{
					_table[qname] = value;
				}
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new ExtPropertyChangedEventArgs(qname, oldValue));
				}
			}
		}

		/// <summary>
		/// The value of a property given by local name and namespace, as this["namespace:name"].
		/// </summary>
		public object this[string name, string namespaceUri]
		{
			get { return this[XmlQualifiedName.ToString(name, namespaceUri)]; }
			set { this[XmlQualifiedName.ToString(name, namespaceUri)] = value; }
		}

		/// <summary>
		/// The descriptors of all the properties of the artifact type.
		/// </summary>
		public PropertyDescriptorCollection GetProperties()
		{
			return new PropertyDescriptorCollection(Descriptors.ToArray(), true);
		}

		/// <summary>
		/// The descriptors of the properties that are stored with the artifact, followed by one
		/// string descriptor for each stored value that no descriptor describes.
		/// </summary>
		public PropertyDescriptorCollection GetPersistentProperties()
		{
			List<PropertyDescriptor> result = new List<PropertyDescriptor>();
			HashSet<string> described = new HashSet<string>();
			foreach (RulePropertyDescriptor descriptor in Descriptors)
			{
				described.Add(descriptor.Name);
				if (descriptor.IsPersistent)
				{
					result.Add(descriptor);
				}
			}
			foreach (string key in _table.Keys.Cast<string>().OrderBy(k => k, StringComparer.Ordinal))
			{
				if (!described.Contains(key))
				{
					result.Add(new RulePropertyDescriptor(XmlRuleUtilities.GetQualifiedName(key), typeof(string), null, true, new Attribute[0]));
				}
			}
			return new PropertyDescriptorCollection(result.ToArray(), true);
		}

		private object ConvertFromXml(string qname, string text)
		{
			RulePropertyDescriptor descriptor = Descriptors.FirstOrDefault(d => d.Name == qname);
			if (descriptor == null || descriptor.PropertyType == typeof(string))
			{
				return text;
			}
			try
			{
				return descriptor.Converter.ConvertFromInvariantString(text);
			}
			catch (Exception)
			{
				return text;
			}
		}

		private void ReadValue(string localName, string namespaceUri, string text)
		{
			string qname = XmlQualifiedName.ToString(localName, namespaceUri);
			_table[qname] = ConvertFromXml(qname, text);
		}

		/// <summary>
		/// Reads the values from the Properties element of an artifact element.
		/// </summary>
		public void Deserialize(XmlElement artifactElement)
		{
			XmlElement properties = XmlUtilities.GetChildElement(artifactElement, PropertiesTag);
			if (properties == null)
			{
				return;
			}
			foreach (XmlElement property in properties.Elements())
			{
				if (property.LocalName == UserPropertiesTag && property.NamespaceURI == properties.NamespaceURI)
				{
					foreach (XmlElement userProperty in property.Elements())
					{
						ReadValue(userProperty.LocalName, userProperty.NamespaceURI, userProperty.InnerText);
					}
				}
				else
				{
					ReadValue(property.LocalName, property.NamespaceURI, property.InnerText);
				}
			}
		}

		/// <summary>
		/// Reads the values from the Properties element of the artifact element the reader is on;
		/// the reader ends inside that artifact element.
		/// </summary>
		public void Deserialize(XmlReader reader)
		{
			if (reader.ReadToDescendant(PropertiesTag, reader.NamespaceURI))
			{
				ReadChildValues(reader);
			}
		}

		/// <summary>
		/// Reads the child elements of the element the reader is on as values; the reader ends on
		/// the end of that element.
		/// </summary>
		internal void ReadChildValues(XmlReader reader)
		{
			string containerNamespace = reader.NamespaceURI;
			if (reader.IsEmptyElement)
			{
				return;
			}
			int depth = reader.Depth;
			reader.Read();
			while (!reader.EOF && reader.Depth > depth)
			{
				if (reader.NodeType != XmlNodeType.Element)
				{
					reader.Read();
				}
				else if (reader.LocalName == UserPropertiesTag && reader.NamespaceURI == containerNamespace)
				{
					ReadChildValues(reader);
					reader.Read();
				}
				else
				{
					string localName = reader.LocalName;
					string namespaceUri = reader.NamespaceURI;
					string text = string.Empty;
					if (reader.IsEmptyElement)
					{
						reader.Read();
					}
					else
					{
						text = reader.ReadElementContentAsString();
					}
					ReadValue(localName, namespaceUri, text);
				}
			}
		}

		/// <summary>
		/// Writes the values as the Properties element of an artifact element, replacing the one
		/// it has.
		/// </summary>
		public void Serialize(XmlElement artifactElement)
		{
			XmlDocument document = artifactElement.OwnerDocument;
			XmlElement properties = XmlUtilities.GetChildElement(artifactElement, PropertiesTag, artifactElement.NamespaceURI);
			XmlElement newProperties = document.CreateElement(artifactElement.Prefix, PropertiesTag, artifactElement.NamespaceURI);
			if (properties != null)
			{
				artifactElement.ReplaceChild(newProperties, properties);
			}
			else
			{
				artifactElement.PrependChild(newProperties);
			}
			XmlElement userProperties = null;
			foreach (PropertyDescriptor descriptor in GetPersistentProperties())
			{
				if (!descriptor.ShouldSerializeValue(this))
				{
					continue;
				}
				XmlQualifiedName qname = XmlRuleUtilities.GetQualifiedName(descriptor.Name);
				XmlElement parent = newProperties;
				if (!XmlRuleUtilities.IsBuiltInSchemaURI(qname.Namespace))
				{
					if (userProperties == null)
					{
						userProperties = (XmlElement)newProperties.AppendChild(document.CreateElement(artifactElement.Prefix, UserPropertiesTag, artifactElement.NamespaceURI));
					}
					parent = userProperties;
				}
				parent.AppendChild(CreateValueElement(document, descriptor));
			}
		}

		/// <summary>
		/// Writes the value of one property into the Properties element of an artifact element as
		/// Serialize(XmlElement) writes it, in place of the element it had there; a value that is
		/// not stored removes that element.
		/// </summary>
		public void Serialize(string qualifiedName, XmlElement artifactElement)
		{
			XmlDocument document = artifactElement.OwnerDocument;
			string name = GetQualifiedName(qualifiedName);
			XmlQualifiedName qname = XmlRuleUtilities.GetQualifiedName(name);
			XmlElement properties = XmlUtilities.GetChildElement(artifactElement, PropertiesTag, artifactElement.NamespaceURI)
				?? (XmlElement)artifactElement.PrependChild(document.CreateElement(artifactElement.Prefix, PropertiesTag, artifactElement.NamespaceURI));
			XmlElement parent = XmlRuleUtilities.IsBuiltInSchemaURI(qname.Namespace) ? properties : XmlUtilities.GetChildElement(properties, UserPropertiesTag, artifactElement.NamespaceURI);
			XmlElement oldProperty = parent == null ? null : XmlUtilities.GetChildElement(parent, qname.Name, qname.Namespace);
			PropertyDescriptor descriptor = GetPersistentProperties().Find(name, false);
			XmlElement property = descriptor == null || !descriptor.ShouldSerializeValue(this) ? null : CreateValueElement(document, descriptor);
			if (oldProperty != null && property != null)
			{
				parent.ReplaceChild(property, oldProperty);
			}
			else if (oldProperty != null)
			{
				parent.RemoveChild(oldProperty);
			}
			else if (property != null)
			{
				(parent ?? properties.AppendChild(document.CreateElement(artifactElement.Prefix, UserPropertiesTag, artifactElement.NamespaceURI))).AppendChild(property);
			}
		}

		private XmlElement CreateValueElement(XmlDocument document, PropertyDescriptor descriptor)
		{
			XmlQualifiedName qname = XmlRuleUtilities.GetQualifiedName(descriptor.Name);
			XmlElement property = document.CreateElement(qname.Name, qname.Namespace);
			property.InnerText = descriptor.Converter.ConvertToInvariantString(descriptor.GetValue(this)) ?? string.Empty;
			return property;
		}

		#region ICustomTypeDescriptor

		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return AttributeCollection.Empty;
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return GetType().Name;
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			return null;
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return new TypeConverter();
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return null;
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return null;
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return null;
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return EventDescriptorCollection.Empty;
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return EventDescriptorCollection.Empty;
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return new PropertyDescriptorCollection(Descriptors.ToArray(), true);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			IEnumerable<RulePropertyDescriptor> selected = Descriptors;
			if (attributes != null)
			{
				foreach (Attribute attribute in attributes)
				{
					selected = selected.Where(d => d.Attributes[attribute.GetType()] == null ? attribute.IsDefaultAttribute() : d.Attributes[attribute.GetType()].Match(attribute));
				}
			}
			return new PropertyDescriptorCollection(selected.ToArray(), true);
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		#endregion
	}
}
