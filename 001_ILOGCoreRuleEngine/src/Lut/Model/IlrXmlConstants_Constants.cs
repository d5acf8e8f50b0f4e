/*
 * Collects the XML names used for lookup-table models: one namespace; qualified names for the
 * default model and for the comparison, constant and interval operators; and the plain attribute
 * and child element names that go with them. The interface declares no members, so all values live
 * in the IlrXmlConstants_Constants class.
 */
using System;
using System.ComponentModel;

using ILOG.CoreRuleEngine.Base.Xml;
using ILOG.CoreRuleEngine.Util.Xml;

namespace ILOG.CoreRuleEngine.Lut.Model
{
	/// <summary>
	/// Marker interface with no members; the values are held in IlrXmlConstants_Constants.
	/// </summary>
	public interface IlrXmlConstants
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrXmlConstants_Constants
	{
        public IlrXmlConstants_Constants() { }

		/// <summary>
		/// Namespace shared by every qualified name in this class, so changing it moves all of them
		/// together.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const String LUT_NS = "http://schemas.ilog.com/JRules/1.0/lut";
		/// <summary>
		/// Pairs the namespace with a schema path string rather than with an element name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly IlrQName SCHEMA_LOCATION_QNAME =
			new IlrQName(LUT_NS, "ilog/rules/schemas/1/lut.xsd");
		/// <summary>
		/// Unqualified attribute names. They match the name, package and dsTable fields of the
		/// table model.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const String NAME_ATTRIBUTE = "name";
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const String PACKAGE_ATTRIBUTE = "package";
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const String DS_TABLE_ATTRIBUTE = "dsTable";
		/// <summary>
		/// Element and type names have the same local part, but they are separate IlrQName objects.
		/// The same is true of each operator pair below.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly IlrQName DEFAULT_LUT_MODEL_ELEMENT =
			new IlrQName(LUT_NS, "defaultLutModel");
		/// <summary>
		/// Child element names are plain strings, unlike the qualified names of the model element
		/// itself.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const String INPUT_PARAMS_ELEMENT = "inputParameters";
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const String OUTPUT_PARAMS_ELEMENT = "outputParameters";
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const String PARAMETER_ELEMENT = "parameter";
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const String TYPE_ATTRIBUTE = "type";
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly IlrQName DEFAULT_LUT_MODEL_TYPE =
			new IlrQName(LUT_NS, "defaultLutModel");
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly IlrQName COMPARISON_OP_ELEMENT =
			new IlrQName(LUT_NS, "comparisonOperator");
		/// <summary>
		/// Column and kind attribute names declared next to the comparison operator names.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const String OP_COLUMN_ATTRIBUTE = "dsColumn";
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const String OP_KIND_ATTRIBUTE = "kind";
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly IlrQName COMPARISON_OP_TYPE =
			new IlrQName(LUT_NS, "comparisonOperator");
		/// <summary>
		/// No attribute names of its own are declared for the constant operator.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly IlrQName CONSTANT_OP_ELEMENT =
			new IlrQName(LUT_NS, "constantOperator");
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly IlrQName CONSTANT_OP_TYPE =
			new IlrQName(LUT_NS, "constantOperator");
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly IlrQName INTERVAL_OP_ELEMENT =
			new IlrQName(LUT_NS, "intervalOperator");
		/// <summary>
		/// Interval attributes: a minimum and a maximum column, each with a flag saying whether
		/// that bound is included.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const String OP_MIN_COLUMN_ATTRIBUTE = "dsMinColumn";
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const String OP_MAX_COLUMN_ATTRIBUTE = "dsMaxColumn";
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const String OP_MIN_INCLUDED_ATTRIBUTE = "minIncluded";
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const String OP_MAX_INCLUDED_ATTRIBUTE = "maxIncluded";
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly IlrQName INTERVAL_OP_TYPE =
			new IlrQName(LUT_NS, "intervalOperator");
	}
}
