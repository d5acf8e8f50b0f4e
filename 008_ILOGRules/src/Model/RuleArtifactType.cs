using System;

namespace ILOG.Rules.Model
{
	/// <summary>
	/// The kind of a rule artifact, identified by the XML namespace of its documents. Types form
	/// a tree: a type derived from another one IsA that one too.
	/// </summary>
	public class RuleArtifactType
	{
		/// <summary>A rule written in the business rule language.</summary>
		public static readonly RuleArtifactType BrlRule = new RuleArtifactType("http://schemas.ilog.com/Rules/7.0/RuleLanguage", "Rule", null, true, false) { Documentation = "A business rule written in the business rule language." };

		/// <summary>A business rule whose text is in the business action language.</summary>
		public static readonly RuleArtifactType BalRule = new RuleArtifactType("http://schemas.ilog.com/Rules/7.0/RuleLanguage/BalRule", "Rule", BrlRule, true, false) { Documentation = "A business rule written in the business action language." };

		public static readonly RuleArtifactType DecisionTable = new RuleArtifactType("http://schemas.ilog.com/Rules/7.0/DecisionTable", "DecisionTable", null, true, false) { Documentation = "A decision table: rules as rows of condition and action cells." };

		public static readonly RuleArtifactType Ruleflow = new RuleArtifactType("http://schemas.ilog.com/Rules/7.0/Ruleflow", "Ruleflow", null, true, false) { Documentation = "A ruleflow: the order in which the rule tasks run." };

		private static readonly RuleArtifactType[] BuiltInTypes = { BrlRule, BalRule, DecisionTable, Ruleflow };

		private readonly string _namespace;
		private readonly string _displayName;
		private readonly RuleArtifactType _baseType;
		private readonly bool _isBuiltIn;
		private readonly bool _isAbstract;

		public RuleArtifactType(string namespaceUri, string displayName, RuleArtifactType baseType, bool isAbstract)
			: this(namespaceUri, displayName, baseType, false, isAbstract)
		{
		}

		private RuleArtifactType(string namespaceUri, string displayName, RuleArtifactType baseType, bool isBuiltIn, bool isAbstract)
		{
			if (namespaceUri == null)
			{
				throw new ArgumentNullException("namespaceUri");
			}
			_namespace = namespaceUri;
			_displayName = displayName;
			_baseType = baseType;
			_isBuiltIn = isBuiltIn;
			_isAbstract = isAbstract;
		}

		/// <summary>
		/// The namespace that identifies this type.
		/// </summary>
		public string Namespace
		{
			get { return _namespace; }
		}

		public string DisplayName
		{
			get { return _displayName; }
		}

		/// <summary>
		/// The text that describes this type where it is offered; null when none is given.
		/// </summary>
		public string Documentation { get; set; }

		/// <summary>
		/// The type this one derives from, or null.
		/// </summary>
		public RuleArtifactType BaseType
		{
			get { return _baseType; }
		}

		public bool IsBuiltIn
		{
			get { return _isBuiltIn; }
		}

		/// <summary>
		/// True if no artifact is made of this very type, only of types derived from it.
		/// </summary>
		public bool IsAbstract
		{
			get { return _isAbstract; }
		}

		/// <summary>
		/// True if this type is the given one or derives from it.
		/// </summary>
		public bool IsA(RuleArtifactType type)
		{
			for (RuleArtifactType t = this; t != null; t = t._baseType)
			{
				if (t == type)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The built-in type with that namespace, or null.
		/// </summary>
		public static RuleArtifactType FromKnownNamespace(string namespaceUri)
		{
			foreach (RuleArtifactType type in BuiltInTypes)
			{
				if (type._namespace == namespaceUri)
				{
					return type;
				}
			}
			return null;
		}

		internal static RuleArtifactType[] GetBuiltInTypes()
		{
			return (RuleArtifactType[])BuiltInTypes.Clone();
		}

		public override string ToString()
		{
			return _displayName;
		}
	}
}
