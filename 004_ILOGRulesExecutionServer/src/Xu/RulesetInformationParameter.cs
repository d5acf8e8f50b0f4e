#region

using System;
using System.Xml.Schema;

#endregion

namespace ILOG.Rules.ExecutionServer.Xu
{
	/// <summary>
	/// Abstract rule parameter.
	/// </summary>
	[Serializable]
	abstract class RulesetInformationParameter
	{
		/// <summary>
		/// Set once in the constructor and read only, so a parameter's direction never changes
		/// after creation.
		/// </summary>
		private OperationParameterDirection _direction;
		private string _paramName;

		protected XmlSchemaElement _schemaElement;


		/// <summary>
		/// Rule parameter constructor.
		/// </summary>
		/// <param name="direction"> Direction of parameter</param>
		/// <param name="paramName">Rule parameter name.</param>
		/// <param name="typeName">Rule parameter data type name.</param>
		public RulesetInformationParameter(OperationParameterDirection direction, string paramName, string typeName)
		{
			_direction = direction;
			_typeName = typeName;
			_paramName = paramName;
			// Shared with subclasses, which fill in the type before returning it. Occurrence is
			// fixed at exactly one, so the generated schema marks every parameter as required and
			// single-valued.
			_schemaElement = new XmlSchemaElement();
			_schemaElement.MinOccurs = 1;
			_schemaElement.MaxOccurs = 1;
			// The raw parameter name may not be a legal XML name, so it is encoded here. ParamName
			// keeps the unencoded form.
			_schemaElement.Name = SerializerHelper.EncodeNCName(paramName);
		}

		/// <summary>
		/// The direction of the rule parameter.
		/// </summary>
		public OperationParameterDirection Direction
		{
			get { return _direction; }
		}

		public string TypeName
		{
			get { return _typeName; }
		}

	    private string _typeName;
	    /// <summary>
		/// Rule parameter name.
		/// </summary>
		public string ParamName
		{
			get { return _paramName; }
		}


		/// <summary>
		/// Abstract schema type name.
		/// </summary>
		/// <returns></returns>
		public abstract System.Xml.XmlQualifiedName ToSchemaTypeName();

		/// <summary>
		/// Abstract schema element.
		/// </summary>
		/// <returns></returns>
		public virtual System.Xml.Schema.XmlSchemaElement ToSchemaElement()
		{
			return _schemaElement;
		}
	}
}
