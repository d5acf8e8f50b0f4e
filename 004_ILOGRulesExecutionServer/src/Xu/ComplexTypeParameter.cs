#region

using System;
using System.Xml.Schema;

#endregion

namespace ILOG.Rules.ExecutionServer.Xu
{
	/// <summary>
	/// Complex type parameter.
	/// </summary>
	[Serializable]
	class ComplexTypeParameter: RulesetInformationParameter
	{
		private string _nsPrefix;

		/// <summary>
		/// Complex type parameter constructor.
		/// </summary>
		/// <param name="paramName">Parameter name.</param>
		/// <param name="typeName">Parameter data type.</param>
		public ComplexTypeParameter(OperationParameterDirection direction, string nsPrefix, string paramName, string typeName)
			: base(direction, paramName, typeName)
		{
			_nsPrefix = nsPrefix;
		}


		/// <summary>
		/// Namespace prefix.
		/// </summary>
		public string NsPrefix
		{
			get { return _nsPrefix; }
		}


		/// <summary>
		/// Converts the current parameter instance into the equivalent schema type.
		/// </summary>
		/// <returns></returns>
		public override System.Xml.XmlQualifiedName ToSchemaTypeName()
		{
			// This builds a prefixed name such as "tns:Customer" from prefix "tns" and type
			// "Customer". The prefix must be declared in the schema that holds this element.
			return new System.Xml.XmlQualifiedName(NsPrefix + ":" + TypeName);
		}

		/// <summary>
		/// Gets the inline complex type schema element.
		/// </summary>
		/// <returns></returns>
		public override XmlSchemaElement ToSchemaElement()
		{
			_schemaElement.SchemaTypeName = ToSchemaTypeName();
			return base.ToSchemaElement();
		}
	}
}
