#region Usings

using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;


#endregion

namespace ILOG.Rules.ExecutionServer.Xu
{
	/// <summary>
	/// Choice value parameter.
	/// </summary>
	[Serializable]
	class ChoiceTypeParameter: RulesetInformationParameter
	{
		/// <summary>
		/// Held by reference, so later changes to the caller's list show up in the next generated
		/// schema.
		/// </summary>
		private List<string> _choiceValue;
		/// <summary>
		/// Choice value parameter constructor.
		/// </summary>
		/// <param name="paramName">Parameter name.</param>
		/// <param name="typeName">Parameter data type.</param>
		/// <param name="choiceValue">Choice value.</param>
		public ChoiceTypeParameter(OperationParameterDirection direction, string paramName, string typeName, List<String> choiceValue)
			: base(direction, paramName, typeName)
		{
			_choiceValue = choiceValue;
		}

		/// <summary>
		/// Choice value.
		/// </summary>
		public List<String> ChoiceValue
		{
			get { return _choiceValue; }
			set { _choiceValue = value; }
		}

		/// <summary>
		/// Converts the current parameter instance into the equivalent schema type.
		/// </summary>
		/// <returns></returns>
		public override XmlQualifiedName ToSchemaTypeName()
		{
			return new XmlQualifiedName(TypeName);
		}

		/// <summary>
		/// Gets the inline choice value parameter schema.
		/// </summary>
		/// <returns></returns>
		public override XmlSchemaElement ToSchemaElement()
		{
			// A fresh element is built on each call, which replaces the one made by the base
			// constructor. As a result, MinOccurs and MaxOccurs are left at their schema defaults
			// here.
			_schemaElement = new XmlSchemaElement();
			// make schema safe 
			_schemaElement.Name = SerializerHelper.EncodeNCName(ParamName);

			XmlQualifiedName dt = new XmlQualifiedName("string", "http://www.w3.org/2001/XMLSchema");
			XmlSchemaSimpleType cte = new XmlSchemaSimpleType();
			cte.Parent = _schemaElement;
			_schemaElement.SchemaType = cte;
			// Every choice value becomes an enumeration facet on xsd:string. An empty list
			// therefore gives a restriction with no allowed values, and a null list throws.
			XmlSchemaSimpleTypeRestriction cter = new XmlSchemaSimpleTypeRestriction();
			cter.BaseTypeName = new XmlQualifiedName("string", "http://www.w3.org/2001/XMLSchema");
			foreach (string s in _choiceValue)
			{
				XmlSchemaEnumerationFacet ef = new XmlSchemaEnumerationFacet();
				cter.Facets.Add(ef);
				ef.Value = s;
			}
			cte.Content = cter;
			return base.ToSchemaElement();
		}
	}
}
