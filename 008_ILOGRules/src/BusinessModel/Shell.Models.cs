using System;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
namespace ILOG.Rules.BusinessModel
{
	// Generated from source file: BomConstants.java
	internal static class BomXmlConstants
	{
		/// <summary>
		/// The BOM namespace URI. Every element written or queried must use this exact URI, because
		/// the XPath prefix "bom" resolves to it.
		/// </summary>
		internal const string XmlNS = "http://schemas.ilog.com/Rules/1.1/BusinessModel";
		internal const string XmlNSPrefix = "";
		internal const string XPathNSPrefix = "bom";
		internal const string NameAttrTag = "Name";
		internal const string LocalizableAttrTag = "Localizable";
		internal const string LanguageAttrTag = "Language";
		internal const string ExtendedTypeAttrTag = "ExtendedType";
		internal const string DeclaredTypeAttrTag = "DeclaredType";
		internal const string IsExternalAttrTag = "IsExternal";
		internal const string IsExtendedAttrTag = "IsExtended";
		internal const string UseRuleContextAttrTag = "UseRuleContext";
		internal const string IsStaticAttrTag = "IsStatic";
		/// <summary>
		/// The constant name carries an extra "r", but the attribute string itself is "IsOverride".
		/// Only the string value appears in the XML.
		/// </summary>
		internal const string IsOverrrideAttrTag = "IsOverride";
		internal const string TypeRefAttr = "TypeRef";
		internal const string IsByRefAttr = "IsByRef";
		internal const string IsPointerAttr = "IsPointer";
		internal const string CanReadAttrTag = "CanRead";
		internal const string CanWriteAttrTag = "CanWrite";
		internal const string ArrayRankAttrTag = "ArrayRank";
		internal const string ElementTypeAttrTag = "ElementType";
		internal const string IsSubtypeAttrTag = "IsSubtype";
		/// <summary>
		/// The C# name differs from the value: the attribute written to XML is "MethodName", not
		/// "ExtenderMethodName".
		/// </summary>
		internal const string ExtenderMethodNameAttrTag = "MethodName";
		internal const string MatchingMethodsElemTag = "MatchingMethods";
		internal const string PredicateElemTag = "Predicate";
		internal const string InElemTag = "In";
		internal const string FromElemTag = "From";
		internal const string ModelElemTag = "Model";
		internal const string TypeElemTag = "Type";
		internal const string ClassElemTag = "Class";
		internal const string StructElemTag = "Struct";
		internal const string EnumElemTag = "Enum";
		internal const string BaseTypeElemTag = "BaseType";
		internal const string InterfacesElemTag = "Interfaces";
		internal const string InterfaceElemTag = "Interface";
		internal const string ProvidesElemTag = "Provides";
		internal const string ExtenderElemTag = "Extender";
		internal const string ExtendersElemTag = "Extenders";
		internal const string TypesElemTag = "Types";
		internal const string TypeRefElemTag = "TypeRef";
		internal const string TypeRefsElemTag = "TypeRefs";
		internal const string MembersElemTag = "Members";
		internal const string MemberElemTag = "Member";
		internal const string FieldElemTag = "Field";
		internal const string MethodElemTag = "Method";
		internal const string PropertiesElemTag = "Properties";
		internal const string PropertyElemTag = "Property";
		internal const string PropertyGetElemTag = "Get";
		internal const string PropertySetElemTag = "Set";
		internal const string ParametersElemTag = "Parameters";
		internal const string ParameterElemTag = "Parameter";
		internal const string GlossaryElemTag = "Glossary";
		internal const string TermPropertyElemTag = "TermProperty";
		/// <summary>
		/// This has the same string value as DeclaredTypeAttrTag. Either constant reads the same
		/// XML name.
		/// </summary>
		internal const string DeclaredTypeTag = "DeclaredType";
		/// <summary>
		/// These XPaths use the XPathNSPrefix "bom", while XmlNSPrefix is used when the document
		/// itself is written. The two prefixes are separate, so changing one does not require
		/// changing the other.
		/// </summary>
		internal const string TypeRefXPath = "bom:TypeRefs/bom:TypeRef";
		internal const string ExtenderXPath = "bom:Extenders/bom:Extender";
		internal const string PropertyXPath = "bom:Properties/bom:Property";
		internal const string ParameterXPath = "bom:Parameters/bom:Parameter";
		internal const string InterfaceXPath = "bom:Interfaces/bom:Interface";
		/// <summary>
		/// This XPath union is evaluated relative to a type element. The "bom" prefix must be bound
		/// to XmlNS in the namespace manager, or the query matches no nodes.
		/// </summary>
		internal const string MemberXPath = "bom:Field|bom:Property|bom:Method";
		/// <summary>
		/// A node matching this query may be any of the four categories in BomTypeCategory. The
		/// element name tells which one it is.
		/// </summary>
		internal const string TypeXPath = "bom:Class|bom:Struct|bom:Enum|bom:Interface";
	}
	
	public enum BomChangeAction
	{
		TypeAdded,
		TypeRemoved,
		Refresh
	}
	
	[Flags]
	public enum BomMemberTypes
	{
		/// <summary>
		/// Flag values combine bitwise, so test membership with a mask rather than equality. For
		/// example, ExtendedMethod is 0x1010, which is Method (0x0010) plus Extended (0x1000), so a
		/// value of ExtendedMethod also passes a test for Method.
		/// </summary>
		Constructor = 0x0001, Operator = 0x0002, Event = 0x0004, Field = 0x0008,
		/// <summary>
		/// OperatorMethod is 0x0012, which is Method (0x0010) plus Operator (0x0002), so it matches
		/// both the Method and the Operator masks. ExtendedProperty is 0x1020, which is Property
		/// (0x0020) plus Extended (0x1000).
		/// </summary>
		Method = 0x0010, ExtendedMethod = 0x1010, OperatorMethod = 0x0012, Property = 0x0020,
		/// <summary>
		/// AnyType is 0x0300, the union of Type (0x0100) and NestedType (0x0200). Testing against
		/// AnyType therefore accepts either kind of type, while testing equality with Type alone
		/// misses nested types.
		/// </summary>
		ExtendedProperty = 0x1020, Type = 0x0100, NestedType = 0x0200, AnyType = 0x0300,
		/// <summary>
		/// Extended (0x1000) lies above every base category bit, so it can be added to Method or
		/// Property without colliding with another member kind. A new category needs its own unused
		/// bit.
		/// </summary>
		Extended = 0x1000
	}
	
	// Generated from source file: BomNonPortableEnums.java
	public enum BomTypeCategory
	{
		Class,
		Struct,
		Enum,
		Interface
	}
	
	// Generated from source file: BomNonPortableEnums.java
	public enum BomTypeId
	{
		Array,
		Bool,
		BrlPlatform,
		Byte,
		Char,
		Decimal,
		Date,
		Double,
		Float,
		Int,
		Long,
		Number,
		Object,
		Other,
		Pointer,
		SByte,
		Short,
		String,
		Type,
		UInt,
		ULong,
		UShort,
		Variant,
		Void
	}
	
	// Generated from source file: IBomResourceManager.java
	public interface IBomResourceManager
	{
		string GetResource(BomElement element, string name, System.Globalization.CultureInfo culture);
		void SetResource(BomElement element, string name, string value, System.Globalization.CultureInfo culture);
		void Clear();
	}
	
	// Generated from source file: IBomVocabularyProvider.java
	public interface IBomVocabularyProvider
	{
		string GetText(BomMember member);
		void SetText(BomMember member, string text);
		void Clear();
		System.Globalization.CultureInfo CurrentCulture { get; set; }
	}
}
namespace ILOG.Rules.BusinessModel.Value
{
	// Generated from source file: LiteralValueCategory.java
	public enum LiteralValueCategory
	{
		String,
		Number,
		Date,
		Character,
		Custom
	}
	
	// Generated from source file: IValueDescription.java
	public interface IValueDescription
	{
		LiteralValueCategory ValueCategory { get; }
		
		string GetValuePrefix(System.Globalization.CultureInfo culture);
		string GetValueSuffix(System.Globalization.CultureInfo culture);
		string GetCustomParsableRepresentation(System.Globalization.CultureInfo culture);
		string GetDefaultValue(System.Globalization.CultureInfo culture);
	}
}
namespace ILOG.Rules.Compilers
{
	/// <summary>A flat mask with all possible output types of a rule compiler.</summary>
	[Flags]
	public enum CompilerOutputTypes
	{
		/// <summary><c>.brx</c>: Rule execution library.</summary>
		Brx = 0x01, 
		/// <summary><c>.brc</c>: Rule export library.</summary>
		Brc = 0x02, 
		/// <summary>Generated in-memory assembly produced during rule compilation.</summary>
		Assembly = 0x04, 
		/// <summary>
		/// All is the bitwise union of the three outputs, 0x07. Adding a new output type means
		/// giving it the next free bit (0x08) and including it here.
		/// </summary>
		All = Brx | Brc | Assembly
	}
	
	// Generated from source file: IRuleSetGenerator.java
	public interface IRuleSetGenerator
	{
		/// <summary>
		/// Prepare and Generate receive the same environment and input element. Prepare is named as
		/// the step that comes before Generate.
		/// </summary>
		void Prepare(CompilerEnvironment env, System.Xml.XmlElement input);
		void Generate(CompilerEnvironment env, System.Xml.XmlElement input);
	}
	
	// Generated from source file: IValidator.java
	public interface IValidator
	{
		/// <summary>
		/// Validation results are reported through this event rather than by a return value.
		/// Subscribers should be attached before Validate is called.
		/// </summary>
		event EventHandler<ValidationEventArgs> ValidationEvent;
		
		void Validate(CompilerEnvironment env, System.Xml.XmlElement input);
	}
	
	/// <summary>Rule extension types.</summary>
	public enum RuleModelExtensionType
	{
		File,
		Xml
	}
}
namespace ILOG.Rules.Dtx
{
	// Generated from source file: DTActionEventHandler.java
	public delegate void DTActionEventHandler(object sender, DTActionEventArgs e);
	
	// Generated from source file: DTAttributeChangedEventHandler.java
	public delegate void DTAttributeChangedEventHandler(object sender, DTAttributeChangedEventArgs e);
	
	// Generated from source file: DTChangeEventHandler.java
	public delegate void DTChangeEventHandler(object sender, DTEventArgs e);
	
	// Generated from source file: DTCheckedEventHandler.java
	public delegate void DTCheckedEventHandler(object sender, DTCheckedEventArgs e);
	
	// Generated from source file: DTConditionEventHandler.java
	public delegate void DTConditionEventHandler(object sender, DTConditionEventArgs e);
	
	/// <summary>Enumeration representing the categories of modification that may happen to a decision table document.</summary>
	public enum DTDocumentAction
	{
		/// <summary>Flag for no modifications.</summary>
		None, 
		/// <summary>Flag for clearing the decision table's business model.</summary>
		ClearModel, 
		/// <summary>Flag for load the xom model.</summary>
		LoadModel, 
		/// <summary>Flag for a checkall task.</summary>
		Check, 
		/// <summary>Flag for adding an definition to a definition type.</summary>
		AddDefinition, 
		/// <summary>Flag for removing a definition from a definition type.</summary>
		RemoveDefinition, 
		/// <summary>Flag for adding a partition row.</summary>
		AddPartition, 
		/// <summary>Flag for removing a partition row.</summary>
		RemovePartition, 
		/// <summary>Flag for adding a condition column.</summary>
		AddCondition, 
		/// <summary>Flag for removing a condition column.</summary>
		RemoveCondition, 
		/// <summary>Flag for sorting the partitions/rules.</summary>
		SortPartitions, 
		/// <summary>Flag for pasting a decision table.</summary>
		Paste, 
		/// <summary>Flag for a refactoring (search and replace).  In such cases the value will either
		/// be the old value or the new value in dependong upon when the event was trigged.</summary>
		Refactoring, 
		/// <summary>Flag for an internal change that should not impact the end user.</summary>
		InternalChange
	}
	
	/// <summary>Flags allowing to select the category of error that may be sent by the decision table analyzer.</summary>
	[Flags]
	public enum DTErrorCause
	{
		/// <summary>Flag for overlap errors.  Overlap errors are detected between partition and extend to the
		/// entire decision table.</summary>
		Overlap = 0x01, 
		/// <summary>Flag for gap errors.  Gap errors are detected between partition and extend to the
		/// entire decision table.</summary>
		Gap = 0x02, 
		/// <summary>Flag for expression errors.  Expression errors are detected inside predicates inside
		/// conditions.</summary>
		Expression = 0x04, 
		/// <summary>Combination of all error flags.</summary>
		All = Overlap | Gap | Expression
	}
	
	// Generated from source file: DTExpressionEventHandler.java
	public delegate void DTExpressionEventHandler(object sender, DTExpressionEventArgs e);
	
	// Generated from source file: DTDefinitionEventHandler.java
	public delegate void DTDefinitionEventHandler(object sender, DTDefinitionEventArgs e);
	
	// Generated from source file: DTPartitionEventHandler.java
	public delegate void DTPartitionEventHandler(object sender, DTPartitionEventArgs e);
	
	// Generated from source file: DTXmlConstants.java
	public static class DTXmlConstants
	{
		/// <summary>
		/// This decision table namespace is separate from the BOM namespace, so the two documents
		/// use different URIs.
		/// </summary>
		public const string DTNamespaceUri = "http://schemas.ilog.com/Rules/7.0/DecisionTable";
		public const string DTArtifactNamespaceUri = "http://schemas.ilog.com/Rules/1.1/Properties";
		public const string BusinessLanguageNamespaceUri = "http://schemas.ilog.com/Rules/7.0/RuleLanguage";
		public const string DecisionTableEltTag = "DecisionTable";
		public const string StructureEltTag = "Structure";
		public const string PropertiesEltTag = "Properties";
		public const string ConditionDefinitionsEltTag = "ConditionDefinitions";
		public const string ConditionDefinitionEltTag = "ConditionDefinition";
		public const string ActionDefinitionsEltTag = "ActionDefinitions";
		public const string ActionDefinitionEltTag = "ActionDefinition";
		public const string ActionExpressionEltTag = "ActionExpression";
		public const string ConditionExpressionEltTag = "ConditionExpression";
		public const string PreconditionsEltTag = "Preconditions";
		public const string ConditionsEltTag = "Conditions";
		public const string PlaceHolderEltTag = "PlaceHolder";
		public const string DefaultValueEltTag = "DefaultValue";
		public const string PositionAttrTag = "Position";
		public const string PartitionEltTag = "Partition";
		public const string ContentsEltTag = "Contents";
		public const string ConditionEltTag = "Condition";
		public const string ParamEltTag = "Param";
		public const string ActionSetEltTag = "ActionSet";
		public const string ActionEltTag = "Action";
		public const string NameAttrTag = "Name";
		public const string IndexAttrTag = "Index";
		public const string IdAttrTag = "Id";
		public const string DefIdAttrTag = "DefId";
		public const string EnabledAttrTag = "Enabled";
		public const string CommentAttrTag = "Comment";
		public const string BodyEltTag = "Body";
		public const string OtherwiseEltTag = "Otherwise";
		public const string TextEltTag = "Text";
		public const string ExpressionDefinitionEltTag = "ExpressionDefinition";
		public const string ExpressionEltTag = "Expression";
		public const string ElementPropertiesTag = "ElementProperties";
		public const string PropertyEltTag = "Property";
		public const string UuidEltTag = "Uuid";
		public const string NameEltTag = "Name";
		/// <summary>
		/// These property names are dotted keys stored as Property elements. The strings themselves
		/// are persisted, so renaming one orphans any values already saved.
		/// </summary>
		public const string CheckOverlapProp = "Check.Overlap";
		public const string CheckGapProp = "Check.Gap";
		public const string ApplyLocking = "Lock.ApplyLocking";
		/// <summary>
		/// The constant name is misspelled, but the stored key is "Lock.LockPreconditions".
		/// </summary>
		public const string LockPreconditons = "Lock.LockPreconditions";
		public const string LockAddCondition = "Lock.AddCond";
		public const string LockRemoveCondition = "Lock.RemoveCond";
		public const string LockAddAction = "Lock.AddAction";
		public const string LockRemoveAction = "Lock.RemoveAction";
		public const string LockEditCondExpr = "Lock.EditCondExpr";
		public const string LockEditPartitions = "Lock.EditPartitions";
		public const string LockEditPartitionValues = "Lock.EditPartitionValues";
		public const string LockEditActionExpr = "Lock.EditActionExpr";
		public const string LockEditActionStatus = "Lock.EditActionStatus";
		public const string LockEditActionValues = "Lock.EditActionValues";
		public const string ArgEltTag = "Arg";
		public const string ElseEltTag = "Else";
	}
	
	// Generated from source file: IDTNode.java
	public interface IDTNode : ILOG.Rules.Dt.Model.Common.DTStatement, ILOG.Rules.Dt.Model.Common.DTModelElement, ILOG.Rules.Dt.Model.DTElement, ILOG.Rules.Shared.Model.IlrDecorableElement, ICloneable
	{
		DTCondition ParentCondition { get; }
		/// <summary>
		/// Children is a non-generic IList, so its elements must be cast by the caller.
		/// </summary>
		System.Collections.IList Children { get; }
	}
}
namespace ILOG.Rules.Dtx.Services.Check
{
	/// <summary>Enumeration of the possible modes for the decision table check manager.</summary>
	public enum DTCheckMode
	{
		/// <summary>
		/// The check manager supports three modes: checking only on request, checking in line with
		/// the change, or checking in the background; with None it does not check.
		/// </summary>
		ManualCheck, 
		SynchronousCheck, 
		AsynchronousCheck,
		None
	}
	
	/// <summary>Enumerates all the operation codes used in <see cref="DTPredicate"/>.</summary>
	public enum DTPredicateOpCode
	{
		Equals, 
		DoesNotEqual, 
		IsLessThan, 
		IsLessThanOrEquals, 
		IsGreaterThan, 
		IsGreaterThanOrEquals, 
		IsBetweenII, 
		IsBetweenEE, 
		IsBetweenEI, 
		IsBetweenIE, 
		IsIn, 
		IsNotIn, 
		Undefined
	}
	
	/// <summary>Enumerates the possible gap check results.  Gap analysis checks that the argument partition has
	/// not gap.  In case a gap is found, then it is interesting to 
	/// know how the partition will integrate with the table.</summary>
	public enum GapCheckResult
	{
		/// <summary>No gaps found.</summary>
		NoGap = 0, 
		/// <summary>Gap found.</summary>
		Gap = 1, 
		/// <summary>An unknown error occured.</summary>
		Undefined = 2,
	}
	
	// Generated from source file: IDTGapAnalyzer.java
	public interface IDTGapAnalyzer
	{
		GapCheckResult CheckGap(DTPartition partition);
	}
	
	// Generated from source file: IDTOverlapAnalyzer.java
	public interface IDTOverlapAnalyzer
	{
		OverlapCheckResult CheckOverlap(DTExpressionInstance predicate1, DTExpressionInstance predicate2);
	}
	
	/// <summary>Enumerates the possible results of an overlap analysis done on two partitions.</summary>
	public enum OverlapCheckResult
	{
		/// <summary>An overlap was found between the two partitions.</summary>
		Overlap = 0, 
		/// <summary>No overlap was found between the two partitions.</summary>
		Distinct = 1, 
		/// <summary>An unknown error occured.</summary>
		Undefined = 2,
	}
}
namespace ILOG.Rules.Model
{
	public enum RuleModelChangeAction
	{
		ElementAdded,
		ElementRemoved,
		Refresh
	}
	
	// Generated from source file: RuleModelChangedEventHandler.java
	public delegate void RuleModelChangedEventHandler(RuleModel sender, RuleModelChangedEventArgs e);
	
	/// <summary>Enumeration of possible modes for rule set parameters.</summary>
	[Flags]
	public enum RuleSetParameterModes
	{
		/// <summary>When the parameter is input to the rule set.</summary>
		In = 0x01, 
		/// <summary>When the parameter is an output of the rule set.</summary>
		Out = 0x02, 
		/// <summary>When the parameter is both an input and and output of the rule set.</summary>
		InOut = In | Out
	}
	
	// Generated from source file: IRuleArtifactContainer.java
	public interface IRuleArtifactContainer
	{
		void OnRuleArtifactAdded(RuleArtifact rule);
		void OnRuleArtifactRemoved(RuleArtifact rule);
	}
}
namespace ILOG.Rules.Parser
{
	// Generated from source file: IRuleParserBuilder.java
	public interface IRuleParserBuilder
	{
		RuleParser CreateRuleParser(ILOG.Rules.BusinessModel.BomModel bomModel, ILOG.Rules.Model.RuleModel ruleModel, System.Globalization.CultureInfo culture);
		void UpdateVariableProvider(RuleParser parser, ILOG.Rules.Brl.Brldf.IlrBRLVariableProvider variableProvider);
	}
	
	// Generated from source file: IRuleParserInput.java
	public interface IRuleParserInput
	{
		string RuleText { get; }
		/// <summary>
		/// LastParsedText is settable so that the caller can record the text it parsed, to compare
		/// against RuleText later.
		/// </summary>
		string LastParsedText { get; set; }
		bool IsReportingErrors { get; }
		string[] Categories { get; }
		
		ILOG.Rules.Brl.IlrBRLParserInput ConvertToBRLParserInput();
		
		ILOG.Rules.Brl.Parsing.IlrBRLParserConfigurationDef ParserConfiguration { get; }
		
		void OnStartParsing(RuleParser parser);
		void OnEndParsing(RuleParser parser, ILOG.Rules.Brl.SyntaxTree.IlrSyntaxTree syntaxTree);
		void OnParsingError(RuleParser parser, RuleParsingError error);
	}
	
	// Generated from source file: RuleParsingErrorLevel.java
	public enum RuleParsingErrorLevel
	{
		/// <summary>
		/// The levels are ordered by severity, so comparisons such as "level &gt;= Warning" select
		/// warnings and errors.
		/// </summary>
		Information = 0,
		Warning = 1,
		Error = 2,
		CriticalError = 3
	}
	
	// Generated from source file: RuleTextTokenBuilder.java
	[Flags]
	public enum RuleTextTokenBuilderModes
	{
		/// <summary>Produces tokens containing each word independently.
		/// Without this mode, the solver would produce only the minimal expression matching the rule text.</summary>
		Syntax = 0x001, 
		/// <summary>Produces tokens to give information concerning parsing errors.
		/// This information is produced as text and can be inserted into a text element
		/// to use it in tools like a file editor.</summary>
		Errors = 0x002, 
		/// <summary>Produces tokens to format the rule text.
		/// This information is produced as text and can be inserted into a text element
		/// to use it in tools like a file editor.</summary>
		Formatting = 0x004
	}
	
	// Generated from source file: RuleTextTokenKind.java
	public enum RuleTextTokenKind
	{
		NewLine,
		Tab,
		Text
	}
}
namespace ILOG.Rules.Parser.Caching
{
	// Generated from source file: CacheRuleParserPriority.java
	public enum CacheRuleParserPriority
	{
		/// <summary>
		/// NotRemovable entries are kept in the cache when the Normal entries are evicted.
		/// </summary>
		NotRemovable,
		Normal
	}
}
namespace ILOG.Rules.Query
{
	using ILOG.Rules.Model;

	// Generated from source file: IRuleQueryContext.java
	public interface IRuleQueryContext
	{
		PropertyDescriptor GetProperty(RuleQueryCriteria criteria);
		object GetPropertyValue(RuleQueryCriteria criteria, RuleProperties properties);
		string GetPropertyDisplayName(RuleQueryCriteria criteria);
		string ConvertToString(RuleQueryCriteria criteria, System.Globalization.CultureInfo culture, object value);
		object ConvertFromString(RuleQueryCriteria criteria, System.Globalization.CultureInfo culture, string value);
	}
}
namespace ILOG.Rules.Vocabulary
{
	// Generated from source file: GlossaryChangeAction.java
	public enum GlossaryChangeAction
	{
		TermAdded,
		TermRemoved,
		TermPropertyChanged,
		Refresh
	}
	
	// Generated from source file: IVocabularyProviderService.java
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.Guid("BDDAAD67-1CBC-44f7-A92A-49C523CEF282")]
	public interface IVocabularyProviderService
	{
		ILOG.Rules.Vocabulary.Model.IlrVocabulary GetVocabulary(ILOG.Rules.Model.RuleModelElement element);
	}
}
namespace ILOG.Rules.Xml
{
	// Generated from source file: ILoaderEnvironment.java
	public interface ILoaderEnvironment
	{
		System.Globalization.CultureInfo CurrentCulture { get; }
		
		ILOG.Rules.BusinessModel.BomModel BusinessObjectModel { get; }
		
		/// <summary>
		/// The parser is requested per culture and definition, so callers should not assume that
		/// one parser serves every culture.
		/// </summary>
		ILOG.Rules.Parser.RuleParser GetRuleParser(System.Globalization.CultureInfo ci, string definition);
		
		ILOG.Rules.Model.RuleModel RuleModel { get; }
	}
}
