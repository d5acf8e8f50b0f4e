namespace ILOG.CoreRuleEngine.Bom.Serializer
{
	using System.Collections;

	/// <summary>
	/// The keywords of the text form of an object model. The reader compares a word with them
	/// through Dictionary, which gives back the keyword itself.
	/// </summary>
	internal class Tokens_Constants
	{
		public const string PACKAGE = "package";
		public const string IMPORT = "import";
		public const string INCLUDE = "include";
		public const string CLASS = "class";
		public const string INTERFACE = "interface";
		public const string ENUM = "enum";
		public const string EXTENDS = "extends";
		public const string IMPLEMENTS = "implements";
		public const string SUPER = "super";
		public const string PUBLIC = "public";
		public const string PROTECTED = "protected";
		public const string PRIVATE = "private";
		public const string STATIC = "static";
		public const string FINAL = "final";
		public const string ABSTRACT = "abstract";
		public const string NATIVE = "native";
		public const string TRANSIENT = "transient";
		public const string VOLATILE = "volatile";
		public const string SYNCHRONIZED = "synchronized";
		public const string THROWS = "throws";
		public const string OPERATOR = "operator";
		public const string DOMAIN = "domain";
		public const string RESTRICTION = "restriction";
		public const string TRUE = "true";
		public const string FALSE = "false";
		public const string NULL = "null";

		/// <summary>The keywords, and the names of the primitive types.</summary>
		public static readonly TokenDictionary Dictionary = new TokenDictionary();

		internal class TokenDictionary
		{
			private readonly Hashtable tokens = new Hashtable();
			private readonly Hashtable types = new Hashtable();

			internal TokenDictionary()
			{
				foreach (string token in new string[] { PACKAGE, IMPORT, INCLUDE, CLASS, INTERFACE, ENUM,
					EXTENDS, IMPLEMENTS, SUPER, PUBLIC, PROTECTED, PRIVATE, STATIC, FINAL, ABSTRACT, NATIVE,
					TRANSIENT, VOLATILE, SYNCHRONIZED, THROWS, OPERATOR, DOMAIN, RESTRICTION, TRUE, FALSE, NULL })
				{
					tokens[token] = token;
				}
				foreach (string type in new string[] { "void", "boolean", "byte", "char", "short", "int",
					"long", "float", "double" })
				{
					tokens[type] = type;
					types[type] = type;
				}
			}

			/// <summary>The keyword spelled word, or null when word is not a keyword.</summary>
			public string Get(string word)
			{
				return (string)tokens[word];
			}

			/// <summary>Tells whether the keyword names a primitive type.</summary>
			public bool IsType(string token)
			{
				return types.ContainsKey(token);
			}
		}
	}
}
