using System.ComponentModel;


namespace ILOG.CoreRuleEngine.Util.Resources 
{
	/// <summary>
	/// Marker interface with no members; the values are held in IlrConstants_Constants.
	/// </summary>
	internal interface IlrConstants
	{
	}

	/// <summary>
	/// This class provide constants.
	/// </summary>
	/// <since>Ilog CoreRuleEngine 4.0</since>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class IlrConstants_Constants
	{
		/// |minus EOF.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int EOF = 0;


		/// |minus SINGLE_LINE_COMMENT.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int SINGLE_LINE_COMMENT = 9;


		/// |minus FORMAL_COMMENT.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int FORMAL_COMMENT = 10;


		/// |minus MULTI_LINE_COMMENT.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int MULTI_LINE_COMMENT = 11;


		/// |minus NULL.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int NULL = 13;


		/// |minus TRUE.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int TRUE = 14;


		/// |minus FALSE.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int FALSE = 15;


		/// |minus INTEGER_LITERAL.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int INTEGER_LITERAL = 16;


		/// |minus DECIMAL_LITERAL.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int DECIMAL_LITERAL = 17;


		/// |minus HEX_LITERAL.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int HEX_LITERAL = 18;


		/// |minus OCTAL_LITERAL.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int OCTAL_LITERAL = 19;


		/// |minus FLOATING_POINT_LITERAL.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int FLOATING_POINT_LITERAL = 20;


		/// |minus EXPONENT.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int EXPONENT = 21;


		/// |minus CHARACTER_LITERAL.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int CHARACTER_LITERAL = 22;


		/// |minus STRING_LITERAL.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int STRING_LITERAL = 23;


		/// |minus IDENTIFIER.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int IDENTIFIER = 24;


		/// |minus LETTER.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int LETTER = 25;


		/// |minus DIGIT.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int DIGIT = 26;


		/// |minus LPAREN.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int LPAREN = 27;


		/// |minus RPAREN.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int RPAREN = 28;


		/// |minus LBRACE.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int LBRACE = 29;


		/// |minus RBRACE.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int RBRACE = 30;


		/// |minus LBRACKET.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int LBRACKET = 31;


		/// |minus RBRACKET.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int RBRACKET = 32;


		/// |minus SEMICOLON.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int SEMICOLON = 33;


		/// |minus COMMA.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int COMMA = 34;


		/// |minus DOT.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int DOT = 35;


		/// |minus QMARK.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int QMARK = 36;


		/// |minus INCR.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int INCR = 37;


		/// |minus DECR.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int DECR = 38;


		/// |minus ASSIGN.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int ASSIGN = 39;


		/// |minus UNMATCHED.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int UNMATCHED = 40;


		/// |minus DEFAULT.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int DEFAULT = 0;
		/// |minus IN_SINGLE_LINE_COMMENT.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int IN_SINGLE_LINE_COMMENT = 1;
		/// |minus IN_FORMAL_COMMENT.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int IN_FORMAL_COMMENT = 2;
		/// |minus IN_MULTI_LINE_COMMENT.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int IN_MULTI_LINE_COMMENT = 3;

		/// Token images, indexed by token kind.
		/// |end_user
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly string[] tokenImage = {
			"<EOF>", 
			"\" \"", 
			"\"\\t\"", 
			"\"\\n\"", 
			"\"\\r\"", 
			"\"\\f\"", 
			"\"//\"", 
			"<token of kind 7>", 
			"\"/*\"", 
			"<SINGLE_LINE_COMMENT>", 
			"\"*/\"", 
			"\"*/\"", 
			"<token of kind 12>", 
			"\"null\"", 
			"\"true\"", 
			"\"false\"", 
			"<INTEGER_LITERAL>", 
			"<DECIMAL_LITERAL>", 
			"<HEX_LITERAL>", 
			"<OCTAL_LITERAL>", 
			"<FLOATING_POINT_LITERAL>", 
			"<EXPONENT>", 
			"<CHARACTER_LITERAL>", 
			"<STRING_LITERAL>", 
			"<IDENTIFIER>", 
			"<LETTER>", 
			"<DIGIT>", 
			"\"(\"", 
			"\")\"", 
			"\"{\"", 
			"\"}\"", 
			"\"[\"", 
			"\"]\"", 
			"\";\"", 
			"\",\"", 
			"\".\"", 
			"\"?\"", 
			"\"++\"", 
			"\"--\"", 
			"\"=\"", 
			"<UNMATCHED>", 
		};
	}
}
