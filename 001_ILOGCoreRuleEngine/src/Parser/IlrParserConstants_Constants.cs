/*
 * Defines the numeric token kinds and lexer state numbers for the rule-language parser, plus a
 * table of printable token images. A token kind is used directly as an index into tokenImage, so
 * each constant and its table entry must stay aligned: NEW = 14 gives tokenImage[14] = "new".
 * Entries in quotes show the exact source text of a token, while entries in angle brackets name a
 * whole class of text, such as identifiers or literals.
 */
using System;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Parser
{
	/// <summary>
	/// EditorBrowsableState.Never hides this class from IntelliSense in editors, though code can
	/// still reference it.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class IlrParserConstants_Constants
	{
		/// <summary>
		/// Kinds 1 to 8, 11 and 13 have no named constant here but still have slots in tokenImage:
		/// whitespace characters, comment openers and placeholder entries. Removing those slots
		/// would shift every later kind away from its image.
		/// </summary>
		public const int EOF = 0;
		public const int SINGLE_LINE_COMMENT = 9;
		public const int FORMAL_COMMENT = 10;
		public const int MULTI_LINE_COMMENT = 12;
		/// <summary>
		/// Keyword kinds run without gaps from 14 to 109, and each one's image is the keyword's
		/// exact spelling.
		/// </summary>
		public const int NEW = 14;
		public const int RULESET = 15;
		public const int SETUP = 16;
		public const int VARIABLES = 17;
		public const int IMPORT = 18;
		public const int USING = 19;
		public const int USE = 20;
		public const int RULE = 21;
		public const int PROPERTY = 22;
		public const int PRIORITY = 23;
		public const int PACKET = 24;
		public const int WHEN = 25;
		public const int THEN = 26;
		public const int NOT = 27;
		public const int EXISTS = 28;
		public const int COLLECT = 29;
		public const int WHERE = 30;
		public const int FROM = 31;
		public const int IN = 32;
		public const int LOGICAL = 33;
		public const int EVENT = 34;
		public const int WAIT = 35;
		public const int UNTIL = 36;
		public const int EVALUATE = 37;
		public const int ASSERT = 38;
		public const int INSERT = 39;
		public const int RETRACT = 40;
		public const int UPDATE = 41;
		public const int APPLY = 42;
		public const int MODIFY = 43;
		public const int BIND = 44;
		public const int VAR = 45;
		public const int EXECUTE = 46;
		public const int WHILE = 47;
		public const int FOREACH = 48;
		public const int AS = 49;
		public const int FOR = 50;
		public const int FUNCTION = 51;
		public const int RETURN = 52;
		public const int BREAK = 53;
		public const int CONTINUE = 54;
		public const int IF = 55;
		public const int ELSE = 56;
		public const int TIMEOUT = 57;
		public const int INSTANCEOF = 58;
		public const int IS = 59;
		public const int TYPEOF = 60;
		public const int TIMEOF = 61;
		public const int OCCURSIN = 62;
		public const int BEFORE = 63;
		public const int AFTER = 64;
		public const int DOLLARSIGN = 65;
		public const int THROW = 66;
		public const int TRY = 67;
		public const int CATCH = 68;
		public const int FINALLY = 69;
		/// <summary>
		/// The constant name does not always match the keyword text: UNKNOWN prints as "isunknown",
		/// KNOWN as "isknown", DYNSELECT as "dynamicselect" and PROPERTYDEF as
		/// "propertydefinition". Messages that show tokens use the tokenImage text, not these
		/// names.
		/// </summary>
		public const int UNKNOWN = 70;
		public const int KNOWN = 71;
		public const int RULETASK = 72;
		public const int FUNCTIONTASK = 73;
		public const int FLOWTASK = 74;
		public const int BODY = 75;
		public const int SCOPE = 76;
		public const int SWITCH = 77;
		public const int CASE = 78;
		/// <summary>
		/// DEFLT is the kind for the keyword "default". The name DEFAULT is already taken below by
		/// the lexer state with value 0.
		/// </summary>
		public const int DEFLT = 79;
		public const int FORK = 80;
		public const int GOTO = 81;
		public const int OUT = 82;
		public const int INOUT = 83;
		public const int INITIALACTION = 84;
		public const int FINALACTION = 85;
		public const int FIRING = 86;
		public const int FIRINGLIMIT = 87;
		public const int ORDERING = 88;
		public const int SELECT = 89;
		public const int DYNSELECT = 90;
		public const int FILTER = 91;
		public const int AGENDAFILTER = 92;
		public const int COMPLETIONFLAG = 93;
		public const int INSTANCES = 94;
		public const int HASHER = 95;
		public const int ITERATOR = 96;
		public const int MATCHEDCLASSES = 97;
		public const int ALGORITHM = 98;
		public const int PACKAGE = 99;
		public const int PROPERTYDEF = 100;
		public const int HIERARCHY = 101;
		public const int MATCH = 102;
		public const int UP = 103;
		public const int DOWN = 104;
		public const int UPDOWN = 105;
		public const int OVERRIDING = 106;
		public const int OVERRIDES = 107;
		public const int GROUP = 108;
		public const int ALL = 109;
		public const int NULL = 110;
		public const int TRUE = 111;
		public const int FALSE = 112;
		/// <summary>
		/// Kinds 113 to 125 cover literals, identifiers and the pieces they are built from. Their
		/// images are angle-bracket names because their text varies from one token to the next.
		/// </summary>
		public const int INTEGER_LITERAL = 113;
		public const int DECIMAL_LITERAL = 114;
		public const int HEX_LITERAL = 115;
		public const int OCTAL_LITERAL = 116;
		public const int FLOATING_POINT_LITERAL = 117;
		public const int EXPONENT = 118;
		public const int CHARACTER_LITERAL = 119;
		public const int STRING_LITERAL = 120;
		public const int IDENTIFIER = 121;
		public const int LETTER = 122;
		public const int FOLLOWING = 123;
		public const int VARIABLE = 124;
		public const int PROTECTED_IDENTIFIER = 125;
		public const int LPAREN = 126;
		public const int RPAREN = 127;
		public const int LBRACE = 128;
		public const int RBRACE = 129;
		public const int LBRACKET = 130;
		public const int RBRACKET = 131;
		public const int SEMICOLON = 132;
		public const int COMMA = 133;
		public const int DOT = 134;
		public const int QMARK = 135;
		public const int INCR = 136;
		public const int DECR = 137;
		/// <summary>
		/// UNMATCHED is the last named kind. Operators such as "+", "&amp;&amp;" and "-=" follow it
		/// in tokenImage, at index 139 and beyond, with no constants of their own.
		/// </summary>
		public const int UNMATCHED = 138;
		/// <summary>
		/// These four values number lexer states, not token kinds, so DEFAULT sharing the value 0
		/// with EOF causes no conflict. They do not index tokenImage.
		/// </summary>
		public const int DEFAULT = 0;
		public const int IN_SINGLE_LINE_COMMENT = 1;
		public const int IN_FORMAL_COMMENT = 2;
		public const int IN_MULTI_LINE_COMMENT = 3;

		/// <summary>
		/// Look up a token's printable form with tokenImage[kind]. For example, kind 126 gives "("
		/// and kind 121 gives "&lt;IDENTIFIER&gt;". Adding a token kind requires inserting its
		/// image at the matching index so every later entry stays aligned.
		/// </summary>
		public static readonly System.String[] tokenImage = new System.String[]{"<EOF>", "\" \"", "\"\\t\"", "\"\\n\"", "\"\\r\"", "\"\\f\"", "\"//\"", "<token of kind 7>", "\"/*\"", "<SINGLE_LINE_COMMENT>", "\"*/\"", "<token of kind 11>", "\"*/\"", "<token of kind 13>", "\"new\"", "\"ruleset\"", "\"setup\"", "\"variables\"", "\"import\"", "\"using\"", "\"use\"", "\"rule\"", "\"property\"", "\"priority\"", "\"packet\"", "\"when\"", "\"then\"", "\"not\"", "\"exists\"", "\"collect\"", "\"where\"", "\"from\"", "\"in\"", "\"logical\"", "\"event\"", "\"wait\"", "\"until\"", "\"evaluate\"", "\"assert\"", "\"insert\"", "\"retract\"", "\"update\"", "\"apply\"", "\"modify\"", "\"bind\"", "\"var\"", "\"execute\"", "\"while\"", "\"foreach\"", "\"as\"", "\"for\"", "\"function\"", "\"return\"", "\"break\"", "\"continue\"", "\"if\"", "\"else\"", "\"timeout\"", "\"instanceof\"", "\"is\"", "\"typeof\"", "\"timeof\"", "\"occursin\"", "\"before\"", "\"after\"", "\"$\"", "\"throw\"", "\"try\"", "\"catch\"", "\"finally\"", "\"isunknown\"", "\"isknown\"", "\"ruletask\"", "\"functiontask\"", "\"flowtask\"", "\"body\"", "\"scope\"", "\"switch\"", "\"case\"", "\"default\"", "\"fork\"", "\"goto\"", "\"out\"", "\"inout\"", "\"initialaction\"", "\"finalaction\"", "\"firing\"", "\"firinglimit\"", "\"ordering\"", "\"select\"", "\"dynamicselect\"", "\"filter\"", "\"agendafilter\"", "\"completionflag\"", "\"instances\"", "\"hasher\"", "\"iterator\"", "\"matchedclasses\"", "\"algorithm\"", "\"package\"", "\"propertydefinition\"", "\"hierarchy\"", "\"match\"", "\"up\"", "\"down\"", "\"updown\"", "\"overriding\"", "\"overrides\"", "\"group\"", "\"all\"", "\"null\"", "\"true\"", "\"false\"", "<INTEGER_LITERAL>", "<DECIMAL_LITERAL>", "<HEX_LITERAL>", "<OCTAL_LITERAL>", "<FLOATING_POINT_LITERAL>", "<EXPONENT>", "<CHARACTER_LITERAL>", "<STRING_LITERAL>", "<IDENTIFIER>", "<LETTER>", "<FOLLOWING>", "<VARIABLE>", "<PROTECTED_IDENTIFIER>", "\"(\"", "\")\"", "\"{\"", "\"}\"", "\"[\"", "\"]\"", "\";\"", "\",\"", "\".\"", "\"?\"", "\"++\"", "\"--\"", "<UNMATCHED>", "\"+\"", "\"-\"", "\"&\"", "\"<\"", "\">\"", "\"*\"", "\"=\"", "\":\"", "\"&&\"", "\"||\"", "\"!\"", "\"==\"", "\"!=\"", "\"<=\"", "\">=\"", "\"/\"", "\"%\"", "\"*=\"", "\"/=\"", "\"%=\"", "\"+=\"", "\"-=\""};
	}
}
