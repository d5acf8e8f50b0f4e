namespace ILOG.Rules.Parser
{

	using System;

	/// <summary>
	/// Footprint for a section of rule text. 
	/// </summary>
	/// <since>6.0</since>
	public class RuleTextToken : RuleTextRegion
	{
		/// <summary>
		/// Tells text runs apart from tab and newline tokens. Tab and newline tokens always carry a
		/// null style.
		/// </summary>
		private readonly RuleTextTokenKind _kind;

		private readonly string _styleName;

		/// <summary>
		/// Creates a text token.
		/// </summary>
		private RuleTextToken(int offset, int length, RuleTextTokenKind kind, string styleName)
			: base(offset, length)
		{
			// Both fields are set once here. Tokens can only be built through the Create*
			// factories below.
			_kind = kind;
			_styleName = styleName;
		}

		/// <summary>
		/// Returns the text of the rule.
		/// </summary>
		/// <param name="ruleText">The label text</param>
		/// <returns>String being the token text you retrieve from the rule text.</returns>
		public string GetText(string ruleText)
		{
			// Offset and Length index into the rule text the token was cut from. A different or
			// shorter string gives the wrong text or throws ArgumentOutOfRangeException.
			return ruleText.Substring(Offset, Length);
		}

		/// <summary>
		/// Returns the type of this token. It can be:
		/// <ul>
		/// <li><code>Text:</code> this is a text token. </li>
		/// <li><code>NewLine:</code> it is a new line, token <code>(StyleName == null)</code>. </li>
		/// <li><code>Tab:</code> it is a tab, token <code>(StyleName == null)</code>. </li>
		/// </ul>
		/// </summary>
		public RuleTextTokenKind Kind
		{
			get
			{
				return _kind;
			}
		}

		/// <summary>
		/// Returns the style key to be applied to the label text token.
		/// </summary>
		public string StyleName
		{
			get
			{
				return _styleName;
			}
		}

		public override string ToString()
		{
			return "#" + Kind + ": /Off: " + Offset + " /Len: " + Length + " /Style:" + StyleName;
		}

		/// <summary>
		/// Creates a text token.
		/// </summary>
		public static RuleTextToken CreateText(int offset, int length, string styleName)
		{
			// Text tokens are the only kind that carry a style, and that style can still be null.
			return new RuleTextToken(offset, length, RuleTextTokenKind.Text, styleName);
		}

		/// <summary>
		/// Creates a tab token.
		/// </summary>
		public static RuleTextToken CreateTab(int offset)
		{
			// A tab always covers exactly one character and has no style.
			return new RuleTextToken(offset, 1, RuleTextTokenKind.Tab, null);
		}

		/// <summary>
		/// Creates a new line token.
		/// </summary>
		public static RuleTextToken CreateNewLine(int offset)
		{
			// A newline always covers exactly one character and has no style. A two-character line
			// break would need two tokens.
			return new RuleTextToken(offset, 1, RuleTextTokenKind.NewLine, null);
		}

		/// <summary>
		/// Map brl style into a style name
		/// </summary>
		/// <param name="brlStyleName">one of the brl style name: error, marker, keyword, separator, target, variable, placeholder, string, number, date, constant, value</param>
		public static string MapBrlStyle(string brlStyleName)
		{
			// A missing style gets the normal body style instead of throwing.
			if (brlStyleName == null) return "RuleBodyNormal";
			// Matching ignores case, so "Keyword" and "KEYWORD" both map to RuleBodyKeyword.
			// ToLower uses the current culture.
			brlStyleName = brlStyleName.ToLower();
			switch (brlStyleName)
			{
				case "error":
					return "RuleBodyError";
				case "marker":
					return "RuleBodyMarker";
				case "keyword":
					return "RuleBodyKeyword";
				case "separator":
					return "RuleBodySeparator";
				case "target":
					return "RuleBodyTarget";
				case "variable":
					return "RuleBodyVariable";
				case "placeholder":
					return "RuleBodyPlaceHolder";
				// All literal kinds share one display style.
				case "string":
				case "number":
				case "date":
				case "constant":
				case "value":
					return "RuleBodyLiteral";
				default:
					// Any unknown name falls back to the normal style rather than failing.
					return "RuleBodyNormal";
			}
		}
	}
}
