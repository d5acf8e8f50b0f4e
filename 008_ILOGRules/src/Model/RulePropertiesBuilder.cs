using System;
using System.Xml;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Model
{
	/// <summary>
	/// Creates the <see cref="RuleProperties"/> of artifacts from the model definition.
	/// </summary>
	public class RulePropertiesBuilder
	{
		private readonly RuleModelDefinition _definition;

		public RulePropertiesBuilder(RuleModelDefinition definition)
		{
			_definition = definition;
		}

		/// <summary>
		/// Empty properties for an artifact of the type with that namespace.
		/// </summary>
		public RuleProperties CreateProperties(string namespaceUri)
		{
			return new RuleProperties(_definition, namespaceUri);
		}

		/// <summary>
		/// The properties read from an artifact element: the type comes from its ArtifactType
		/// attribute, or else from its namespace.
		/// </summary>
		public RuleProperties CreateProperties(XmlElement artifactElement)
		{
			string typeNamespace = artifactElement.GetAttribute("ArtifactType");
			if (string.IsNullOrEmpty(typeNamespace) || _definition.GetArtifactType(typeNamespace) == null)
			{
				typeNamespace = artifactElement.NamespaceURI;
			}
			RuleProperties properties = CreateProperties(typeNamespace);
			properties.Deserialize(artifactElement);
			return properties;
		}

		/// <summary>
		/// Brings properties in line with the artifact type of that namespace: values stored as
		/// text are converted to the type of their property.
		/// </summary>
		public void UpdateProperties(RuleProperties properties, string namespaceUri)
		{
			foreach (RulePropertyDescriptor descriptor in _definition.GetPropertyDescriptors(_definition.GetArtifactType(namespaceUri)))
			{
				string text = properties.Table[descriptor.Name] as string;
				if (text != null && descriptor.PropertyType != typeof(string))
				{
					try
					{
						properties.Table[descriptor.Name] = descriptor.Converter.ConvertFromInvariantString(text);
					}
					catch (Exception)
					{
						// The text stays as it was read.
					}
				}
			}
		}
	}
}
