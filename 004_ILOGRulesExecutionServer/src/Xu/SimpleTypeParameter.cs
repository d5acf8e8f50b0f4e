#region Usings

using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;


#endregion

namespace ILOG.Rules.ExecutionServer.Xu
{
	/// <summary>
	/// Simple type parameter.
	/// </summary>
	[Serializable]
	class SimpleTypeParameter : RulesetInformationParameter
	{
		public const string XsdPrefix = "xsd";
		private string _defaultValue;

		public SimpleTypeParameter(OperationParameterDirection direction, string paramName, String typeName, String defaultValue)
			: base(direction, paramName, typeName)
		{
			_defaultValue = defaultValue;
		}

		public SimpleTypeParameter(OperationParameterDirection direction, string paramName, string typeName)
			: base(direction, paramName, typeName)
		{
		}

		/// <summary>
		/// Converts the current parameter instance into the equivalent schema type.
		/// </summary>
		/// <returns></returns>
		public override XmlQualifiedName ToSchemaTypeName()
		{
			// The "xsd:" prefix is hard-coded. It resolves only when the surrounding schema binds
			// "xsd" to the XML Schema namespace.
			return new XmlQualifiedName("xsd:" + TypeName);
		}

		/// <summary>
		/// Gets the inline simple type schema definition .
		/// </summary>
		/// <returns></returns>
		public override System.Xml.Schema.XmlSchemaElement ToSchemaElement()
		{
			// The element is shared and mutated, so each call overwrites the type name set by an
			// earlier call.
			_schemaElement.SchemaTypeName = ToSchemaTypeName();
			// A null default leaves any default value from an earlier call in place. When a
			// default is set, it is emitted as the element's default attribute.
			if (_defaultValue != null)
			{
				_schemaElement.DefaultValue = _defaultValue;
			}
			return base.ToSchemaElement();
		}
	}
}
