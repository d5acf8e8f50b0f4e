using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Schema;

namespace ILOG.Rules.Model
{
	/// <summary>
	/// The artifact types and the rule properties of a rule model: the built-in ones, and those
	/// that extension schemas add. Each global element of an extension schema adds a property
	/// named by its qualified name, of the type the element declares, to every artifact type.
	/// </summary>
	public class RuleModelDefinition
	{
		/// <summary>
		/// The namespace of the built-in rule properties.
		/// </summary>
		public const string PropertiesNamespace = "http://schemas.ilog.com/Rules/1.1/Properties";

		private const string SchemaTag = "Schema";
		private const string TargetNamespaceAttribute = "TargetNamespace";

		private readonly List<XmlSchema> _extensionSchemas = new List<XmlSchema>();
		private List<RulePropertyDescriptor> _descriptors;

		/// <summary>
		/// The kind of user the model is edited by, such as "Business".
		/// </summary>
		public string UserProfile { get; set; }

		public IEnumerable<RuleArtifactType> ArtifactTypes
		{
			get { return RuleArtifactType.GetBuiltInTypes(); }
		}

		/// <summary>
		/// The artifact type with that namespace, or null.
		/// </summary>
		public RuleArtifactType GetArtifactType(string namespaceUri)
		{
			return ArtifactTypes.FirstOrDefault(type => type.Namespace == namespaceUri);
		}

		public ICollection<XmlSchema> ExtensionSchemas
		{
			get { return _extensionSchemas.AsReadOnly(); }
		}

		/// <summary>
		/// Adds extension schemas.
		/// </summary>
		/// <param name="schemas">The schemas.</param>
		/// <param name="replace">True to drop the extension schemas loaded before.</param>
		/// <param name="ignoreErrors">True to skip a schema that does not compile instead of
		/// throwing.</param>
		public void LoadExtensions(IEnumerable<XmlSchema> schemas, bool replace, bool ignoreErrors)
		{
			if (replace)
			{
				_extensionSchemas.Clear();
			}
			foreach (XmlSchema schema in schemas)
			{
				try
				{
					XmlSchemaSet set = new XmlSchemaSet();
					set.Add(schema);
					set.Compile();
				}
				catch (XmlSchemaException)
				{
					if (!ignoreErrors)
					{
						throw;
					}
					continue;
				}
				_extensionSchemas.RemoveAll(s => s.TargetNamespace == schema.TargetNamespace);
				_extensionSchemas.Add(schema);
			}
			_descriptors = null;
		}

		public void ClearExtensions()
		{
			_extensionSchemas.Clear();
			_descriptors = null;
		}

		/// <summary>
		/// All the property descriptors: the built-in ones first.
		/// </summary>
		public IEnumerable<PropertyDescriptor> SelectAllDescriptors()
		{
			return Descriptors.Cast<PropertyDescriptor>();
		}

		/// <summary>
		/// The property descriptors of the artifacts of a type.
		/// </summary>
		public IEnumerable<RulePropertyDescriptor> GetPropertyDescriptors(RuleArtifactType artifactType)
		{
			return Descriptors;
		}

		internal IList<RulePropertyDescriptor> Descriptors
		{
			get
			{
				if (_descriptors == null)
				{
					_descriptors = CreateDescriptors();
				}
				return _descriptors;
			}
		}

		/// <summary>
		/// The assembly-qualified name of the editor of a property, or null for the standard one.
		/// </summary>
		protected virtual string GetPropertyEditorName(XmlQualifiedName propertyName, Type propertyType)
		{
			return null;
		}

		private List<RulePropertyDescriptor> CreateDescriptors()
		{
			List<RulePropertyDescriptor> result = new List<RulePropertyDescriptor>();
			AddBuiltIn(result, "Name", typeof(string), null, true);
			AddBuiltIn(result, "Package", typeof(string), null, true);
			AddBuiltIn(result, "Uuid", typeof(string), null, true);
			AddBuiltIn(result, "Type", typeof(string), null, false, ReadOnlyAttribute.Yes);
			AddBuiltIn(result, "Author", typeof(string), null, true);
			AddBuiltIn(result, "CreationDate", typeof(DateTime), null, true);
			AddBuiltIn(result, "LastModificationAuthor", typeof(string), null, true);
			AddBuiltIn(result, "LastModificationDate", typeof(DateTime), null, true);
			AddBuiltIn(result, "Documentation", typeof(string), null, true);
			AddBuiltIn(result, "Categories", typeof(string[]), null, true);
			AddBuiltIn(result, "Locale", typeof(CultureInfo), null, true, new TypeConverterAttribute(typeof(RuleLocaleConverter)));
			AddBuiltIn(result, "Priority", typeof(int), 0, true);
			AddBuiltIn(result, "Active", typeof(bool), true, true);

			foreach (XmlSchema schema in _extensionSchemas)
			{
				XmlSchemaSet set = new XmlSchemaSet();
				set.Add(schema);
				set.Compile();
				foreach (XmlSchemaElement element in set.GlobalElements.Values)
				{
					XmlSchemaDatatype datatype = element.ElementSchemaType == null ? null : element.ElementSchemaType.Datatype;
					Type type = datatype == null ? typeof(string) : datatype.ValueType;
					if (type.IsArray && type != typeof(string[]))
					{
						type = typeof(string[]);
					}
					object defaultValue = null;
					if (element.DefaultValue != null && datatype != null)
					{
						defaultValue = datatype.ParseValue(element.DefaultValue, set.NameTable, null);
					}
					Add(result, element.QualifiedName, type, defaultValue, true, new Attribute[] { new CategoryAttribute(element.QualifiedName.Namespace) });
				}
			}
			return result;
		}

		private void AddBuiltIn(List<RulePropertyDescriptor> list, string name, Type type, object defaultValue, bool isPersistent, params Attribute[] attributes)
		{
			Add(list, new XmlQualifiedName(name, PropertiesNamespace), type, defaultValue, isPersistent, attributes);
		}

		private void Add(List<RulePropertyDescriptor> list, XmlQualifiedName name, Type type, object defaultValue, bool isPersistent, Attribute[] attributes)
		{
			List<Attribute> all = new List<Attribute>(attributes);
			if (defaultValue != null)
			{
				all.Add(new DefaultValueAttribute(defaultValue));
			}
			string editor = GetPropertyEditorName(name, type);
			if (editor != null)
			{
				all.Add(new EditorAttribute(editor, typeof(UITypeEditor)));
			}
			list.Add(new RulePropertyDescriptor(name, type, defaultValue, isPersistent, all.ToArray()));
		}

		/// <summary>
		/// Writes the extension schemas: inline, or only their target namespaces with
		/// <see cref="RuleSchemaWriteMode.External"/>.
		/// </summary>
		public void SaveDefinition(XmlWriter writer, string tag, string namespaceUri, RuleSchemaWriteMode mode)
		{
			writer.WriteStartElement(tag, namespaceUri);
			foreach (XmlSchema schema in _extensionSchemas)
			{
				writer.WriteStartElement(SchemaTag, namespaceUri);
				writer.WriteAttributeString(TargetNamespaceAttribute, schema.TargetNamespace);
				if (mode != RuleSchemaWriteMode.External)
				{
					schema.Write(writer);
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Reads what <see cref="SaveDefinition"/> writes; the schemas written by namespace only
		/// come from the resolver.
		/// </summary>
		public void LoadDefinition(XmlReader reader, string namespaceUri, IRuleSchemaResolver resolver)
		{
			List<XmlSchema> schemas = new List<XmlSchema>();
			while (reader.Read())
			{
				if (reader.NodeType != XmlNodeType.Element || reader.LocalName != SchemaTag || reader.NamespaceURI != namespaceUri)
				{
					continue;
				}
				string targetNamespace = reader.GetAttribute(TargetNamespaceAttribute);
				XmlSchema schema = null;
				using (XmlReader content = reader.ReadSubtree())
				{
					content.Read();
					while (content.Read())
					{
						if (content.NodeType == XmlNodeType.Element && content.LocalName == "schema" && content.NamespaceURI == XmlSchema.Namespace)
						{
							schema = XmlSchema.Read(content.ReadSubtree(), null);
							break;
						}
					}
				}
				if (schema == null && resolver != null)
				{
					schema = resolver.GetSchema(targetNamespace);
				}
				if (schema != null)
				{
					schemas.Add(schema);
				}
			}
			LoadExtensions(schemas, true, true);
		}
	}
}
