using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.Parsing.Parser.Earley;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Brl.Value.Descriptor;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Vocabulary.Model.Helper;

namespace ILOG.Rules.Brl.Parsing
{
	/// <summary>
	/// Generates the parser of a language definition over a vocabulary: the grammar of the
	/// language (definitions, if, then, else, and, or, ...) joined to one production per
	/// vocabulary sentence, with one expression symbol per concept.
	/// </summary>
	public class IlrBRLParsingGenerator
	{
		/// <summary>
		/// Matches a slot such as {0}, {this} or {age}; the group holds its content.
		/// </summary>
		private static readonly Regex SlotPattern = new Regex(@"\{([^}]*)\}");

		private readonly IlrVocabulary _vocabulary;
		private readonly IlrBRLDefinition _definition;
		private readonly List<IlrEarleyParser.Production> _productions = new List<IlrEarleyParser.Production>();
		private bool _ignoreCase;

		public IlrBRLParsingGenerator(IlrVocabulary vocabulary, IlrBRLDefinition definition)
		{
			_vocabulary = vocabulary;
			_definition = definition;
		}

		/// <summary>What the derivations of a production build.</summary>
		internal sealed class Tag
		{
			/// <summary>Tag of the productions whose sub-nodes go to the node above.</summary>
			public static readonly Tag List = new Tag(null, IlrSyntaxTreeType.NODE, null, null);

			public readonly string Name;
			public readonly IlrSyntaxTreeType Type;
			public readonly IlrVocabularyElement Element;
			public readonly IlrConcept Concept;

			public Tag(string name, IlrSyntaxTreeType type, IlrVocabularyElement element, IlrConcept concept)
			{
				Name = name;
				Type = type;
				Element = element;
				Concept = concept;
			}
		}

		/// <summary>Matches a word or a sign of the text.</summary>
		internal sealed class WordTerminal : IlrEarleyParser.Terminal
		{
			private readonly string _word;
			private readonly bool _ignoreCase;

			public WordTerminal(string word, bool ignoreCase)
			{
				_word = word;
				_ignoreCase = ignoreCase;
			}

			public override bool Match(object token)
			{
				IlrBRLEarleyParser.Token t = (IlrBRLEarleyParser.Token)token;
				// Words and signs match alike. Case is compared as the definition set it when the
				// parser was generated.
				return (t.Kind == IlrBRLEarleyParser.TokenKind.Word || t.Kind == IlrBRLEarleyParser.TokenKind.Sign)
					&& string.Equals(t.Text, _word, _ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
			}

			public override string GetText()
			{
				return _word;
			}
		}

		/// <summary>Matches a literal, a variable or a placeholder, of a concept when one is given.</summary>
		internal sealed class TokenTerminal : IlrEarleyParser.Terminal
		{
			private readonly IlrBRLEarleyParser.TokenKind _kind;
			private readonly IlrConcept _concept;
			private readonly string _text;

			public TokenTerminal(IlrBRLEarleyParser.TokenKind kind, IlrConcept concept, string text)
			{
				_kind = kind;
				_concept = concept;
				_text = text;
			}

			public IlrBRLEarleyParser.TokenKind Kind
			{
				get { return _kind; }
			}

			public IlrConcept Concept
			{
				get { return _concept; }
			}

			public override bool Match(object token)
			{
				IlrBRLEarleyParser.Token t = (IlrBRLEarleyParser.Token)token;
				if (t.Kind != _kind)
					return false;
				DateTime date;
				// A date literal must parse with DateTime.TryParse, which uses the current
				// culture, once its quotes are trimmed. The token's concept is not looked at.
				if (_kind == IlrBRLEarleyParser.TokenKind.String && _concept != null
					&& IlrValueDescriptorHelper.GetLiteralKind(_concept) == IlrValueDescriptorHelper.LiteralKind.Date)
					return DateTime.TryParse(t.Text.Trim('"'), out date);
				// A missing concept on either side matches, so an untyped variable fits any typed
				// slot.
				if (_concept == null || t.Concept == null)
					return true;
				IlrVocabulary vocabulary = _concept.GetVocabulary();
				// Number concepts match each other whatever their hierarchy.
				return IlrVocabularyHelper.IsSubConceptOf(t.Concept, _concept, vocabulary)
					|| (IlrVocabularyHelper.IsNumber(t.Concept) && IlrVocabularyHelper.IsNumber(_concept));
			}

			public override string GetText()
			{
				return _text;
			}
		}

		/// <summary>The expression symbol of a concept.</summary>
		internal static string Expression(IlrConcept concept)
		{
			// Identifiers must be distinct, since two concepts with the same one would share one
			// expression symbol.
			return "expression:" + concept.GetIdentifier();
		}

		/// <summary>
		/// Generates the parser. The keyword case is taken from the definition's
		/// <c>keywordIgnoreCase</c> property at this time.
		/// </summary>
		public IlrBRLEarleyParser Generate()
		{
			// Read first, because every WordTerminal made below captures this case setting.
			_ignoreCase = _definition.IsKeywordIgnoreCase();
			IList concepts = _vocabulary.GetConcepts();
			AddLanguage(concepts);
			foreach (IlrConcept concept in concepts)
				AddConcept(concept, concepts);
			foreach (IlrFactType factType in _vocabulary.GetFactTypes())
				foreach (IlrSentence sentence in factType.GetSentences())
					AddSentence(factType, sentence);
			return new IlrBRLEarleyParser(_vocabulary, _definition, _productions, _ignoreCase);
		}

		private void Add(string lhs, Tag tag, params object[] rhs)
		{
			List<object> symbols = new List<object>();
			// Arrays from Keyword and Words are spliced in. A string is a nonterminal, and any
			// other object is a terminal.
			foreach (object symbol in rhs)
			{
				if (symbol is object[])
					symbols.AddRange((object[])symbol);
				else
					symbols.Add(symbol);
			}
			_productions.Add(new IlrEarleyParser.Production(lhs, symbols.ToArray(), tag));
		}

		private static Tag Node(string name)
		{
			return new Tag(name, IlrSyntaxTreeType.NODE, null, null);
		}

		/// <summary>The terminals of the words of a keyword of the definition.</summary>
		private object[] Keyword(string key)
		{
			// A keyword of several words, such as "it is not true that", gives one terminal per
			// word.
			return Words(_definition.GetKeyword(key));
		}

		/// <summary>The terminals of the words and signs of a text.</summary>
		private object[] Words(string text)
		{
			List<object> terminals = new List<object>();
			foreach (IlrBRLEarleyParser.Token token in IlrBRLEarleyParser.Tokenize(text))
				terminals.Add(new WordTerminal(token.Text, _ignoreCase));
			return terminals.ToArray();
		}

		private void AddLanguage(IList concepts)
		{
			// rule: [definitions] [if] then [else]
			Tag rule = Node("T-rule");
			// This makes eight forms: every mix of definitions, if and else, with then always
			// present, so "definitions then" is a rule.
			foreach (bool definitions in new[] { false, true })
				foreach (bool condition in new[] { false, true })
					foreach (bool otherwise in new[] { false, true })
					{
						List<object> rhs = new List<object>();
						if (definitions) rhs.Add("definitions");
						if (condition) rhs.Add("if");
						rhs.Add("then");
						if (otherwise) rhs.Add("else");
						Add("rule", rule, rhs.ToArray());
					}
			Add("text", Tag.List, "rule");
			Add("text", Node("T-actions"), "action-list");
			Add("text", Node("T-condition"), "condition");
			Add("definitions", Node("T-definitions"), Keyword("definitions"), "definition-list");
			Add("definition-list", Tag.List, "definition");
			Add("definition-list", Tag.List, "definition", "definition-list");
			Add("definition", Node("T-definition"), Keyword("set"), "variable-declaration", Keyword("to"), "binding", Words(";"));
			Add("variable-declaration", new Tag("T-variable-declaration", IlrSyntaxTreeType.VARIABLE, null, null),
				new TokenTerminal(IlrBRLEarleyParser.TokenKind.Variable, null, "'<variable>'"));
			Add("article", Tag.List, Keyword("a"));
			Add("article", Tag.List, Keyword("an"));
			Add("article", Tag.List, Keyword("the"));
			Add("if", Node("T-if"), Keyword("if"), "condition");
			Add("condition", Tag.List, "and-condition");
			// The condition rules are left-recursive, with or above and, so "a and b or c" reads
			// as (a and b) or c.
			Add("condition", Node("T-or"), "condition", Keyword("or"), "and-condition");
			Add("and-condition", Tag.List, "simple-condition");
			Add("and-condition", Node("T-and"), "and-condition", Keyword("and"), "simple-condition");
			Add("simple-condition", Tag.List, "predicate");
			Add("simple-condition", Node("T-not"), Keyword("it is not true that"), "predicate");
			// Parentheses build no node of their own.
			Add("simple-condition", Tag.List, Words("("), "condition", Words(")"));
			Add("then", Node("T-then"), Keyword("then"), "action-list");
			Add("else", Node("T-else"), Keyword("else"), "action-list");
			Add("action-list", Tag.List, "action");
			Add("action-list", Tag.List, "action", "action-list");
			Add("action", Node("T-action"), "statement", Words(";"));
			// Each concept gets an assignment and an expression binding. The assignment's variable
			// must fit the concept.
			foreach (IlrConcept concept in concepts)
			{
				// set 'x' to <expression>;
				Add("statement", new Tag("T-assignment", IlrSyntaxTreeType.NODE, null, concept), Keyword("set"),
					new TokenTerminal(IlrBRLEarleyParser.TokenKind.Variable, concept, "'<variable>'"), Keyword("to"), Expression(concept));
				Add("binding", new Tag("T-expression-binding", IlrSyntaxTreeType.NODE, null, concept), Expression(concept));
			}
		}

		private void AddConcept(IlrConcept concept, IList concepts)
		{
			string expression = Expression(concept);
			string label = Label(concept);
			IlrValueDescriptorHelper.LiteralKind kind = IlrValueDescriptorHelper.GetLiteralKind(concept);
			// Only non-literal concepts have patterns and automatic variables.
			if (kind == IlrValueDescriptorHelper.LiteralKind.None)
			{
				// set 'x' to a customer [where ...];
				Tag pattern = new Tag("T-pattern", IlrSyntaxTreeType.VOCABULARY, concept, concept);
				// The pattern tag's concept is what Check records as the type of the variable it
				// defines.
				Add("binding", pattern, "article", Words(label));
				Add("binding", pattern, "article", Words(label), Keyword("where"), "condition");
				Add(expression, new Tag("T-automatic-variable", IlrSyntaxTreeType.VOCABULARY, concept, concept), Keyword("the"), Words(label));
			}
			Tag value = new Tag("T-value", IlrSyntaxTreeType.VALUE, null, concept);
			switch (kind)
			{
				case IlrValueDescriptorHelper.LiteralKind.Number:
					// A number or plain string terminal has no concept, so any literal of that
					// kind fits. A date terminal carries its concept for the date check.
					Add(expression, value, new TokenTerminal(IlrBRLEarleyParser.TokenKind.Number, null, "<a number>"));
					break;
				case IlrValueDescriptorHelper.LiteralKind.String:
					Add(expression, value, new TokenTerminal(IlrBRLEarleyParser.TokenKind.String, null, "\"<a " + label + ">\""));
					break;
				case IlrValueDescriptorHelper.LiteralKind.Date:
					Add(expression, value, new TokenTerminal(IlrBRLEarleyParser.TokenKind.String, concept, "\"<a " + label + ">\""));
					break;
				case IlrValueDescriptorHelper.LiteralKind.Boolean:
					Add(expression, value, Keyword("true"));
					Add(expression, value, Keyword("false"));
					// Every boolean expression is also a predicate.
					Add("predicate", Tag.List, expression);
					break;
			}
			Add(expression, new Tag("T-variable", IlrSyntaxTreeType.VARIABLE, null, concept),
				new TokenTerminal(IlrBRLEarleyParser.TokenKind.Variable, concept, "'<variable>'"));
			Tag placeHolder = new Tag("T-placeholder", IlrSyntaxTreeType.NODE, null, concept);
			// The text reads like "<a customer>". TypeTokens types such a placeholder by its label
			// after a leading article.
			Add(expression, placeHolder, new TokenTerminal(IlrBRLEarleyParser.TokenKind.PlaceHolder, concept, "<" + Article(label) + " " + label + ">"));
			Add(expression, Tag.List, Words("("), expression, Words(")"));
			foreach (IlrConceptInstance instance in _vocabulary.GetConceptInstances(concept))
				Add(expression, new Tag("T-instance", IlrSyntaxTreeType.VOCABULARY, instance, concept), Words(instance.GetLabel()));
			// an expression of a sub-concept (or of another number concept) is one of the concept
			foreach (IlrConcept other in concepts)
			{
				if (other == concept)
					continue;
				// Only direct parents link here; deeper ancestors are reached through chains of
				// these productions. Number concepts link both ways to each other.
				if (IsParent(concept, other)
					|| (kind == IlrValueDescriptorHelper.LiteralKind.Number && IlrValueDescriptorHelper.GetLiteralKind(other) == kind))
					Add(expression, Tag.List, Expression(other));
			}
			// The object concept takes the expressions of every root concept, and through the
			// links above, those of every concept below them.
			if (concept.GetIdentifier() == IlrVocabularyHelper.OBJECT_CONCEPT)
				foreach (IlrConcept other in concepts)
					if (other != concept && other.GetParentConceptIdentifiers().Count == 0)
						Add(expression, Tag.List, Expression(other));
		}

		private static bool IsParent(IlrConcept parent, IlrConcept child)
		{
			return child.GetParentConceptIdentifiers().Contains(parent.GetIdentifier());
		}

		/// <summary>
		/// The production of a sentence: its template's words, and for each slot <c>{n}</c> (the
		/// role of index n; <c>{this}</c> or <c>{0}</c> is the holder) the expression of the
		/// role's concept. A navigation or operator sentence is an expression of its result role
		/// (the role no slot names), a predicate one is a condition, the others are statements.
		/// </summary>
		private void AddSentence(IlrFactType factType, IlrSentence sentence)
		{
			string template = sentence.GetTextTemplate();
			if (string.IsNullOrEmpty(template))
				return;
			IList roles = factType.GetRoles();
			List<object> rhs = new List<object>();
			HashSet<IlrRole> used = new HashSet<IlrRole>();
			int position = 0;
			foreach (Match match in SlotPattern.Matches(template))
			{
				// Text between slots becomes word terminals. "the age of {0}" gives the, age and
				// of, then the expression of role 0's concept.
				rhs.AddRange(Words(template.Substring(position, match.Index - position)));
				IlrRole role = FindRole(factType, roles, match.Groups[1].Value);
				// A slot naming no role, or a role with no concept, drops the whole sentence.
				if (role == null || role.GetConcept() == null)
					return;
				used.Add(role);
				rhs.Add(Expression(role.GetConcept()));
				position = match.Index + match.Length;
			}
			rhs.AddRange(Words(template.Substring(position)));
			// A template of only white space gives no production.
			if (rhs.Count == 0)
				return;
			Tag tag = new Tag("T-sentence", IlrSyntaxTreeType.VOCABULARY, sentence, null);
			IlrSentenceCategory category = sentence.GetCategory();
			if (category == IlrSentenceCategory.PREDICATE_LITERAL)
			{
				Add("predicate", tag, rhs.ToArray());
			}
			else if (category == IlrSentenceCategory.NAVIGATION_LITERAL || category == IlrSentenceCategory.OPERATOR_LITERAL)
			{
				IlrRole result = null;
				// The result is the last role that no slot names. With every role named, the
				// sentence is dropped.
				foreach (IlrRole role in roles)
					if (!used.Contains(role))
						result = role;
				if (result == null || result.GetConcept() == null)
					return;
				Add(Expression(result.GetConcept()), new Tag("T-sentence", IlrSyntaxTreeType.VOCABULARY, sentence, result.GetConcept()), rhs.ToArray());
			}
			else
			{
				Add("statement", tag, rhs.ToArray());
			}
		}

		private static IlrRole FindRole(IlrFactType factType, IList roles, string slot)
		{
			if (slot == "this")
				return factType.GetHolderRole();
			int index;
			// A number names the role with that index, or else the role at that position in the
			// list.
			if (int.TryParse(slot, out index))
			{
				foreach (IlrRole role in roles)
					if (role.GetIndex() == index)
						return role;
				return index < roles.Count ? (IlrRole)roles[index] : null;
			}
			// Labels are compared with case.
			foreach (IlrRole role in roles)
				if (role.GetLabel() == slot)
					return role;
			return null;
		}

		private static string Label(IlrConcept concept)
		{
			string label = concept.GetLabel();
			return string.IsNullOrEmpty(label) ? concept.GetName() : label;
		}

		internal static string Article(string label)
		{
			// Only the first letter decides: "order" gives "an", "customer" gives "a", and an
			// empty label gives "a".
			return label.Length > 0 && "aeiouAEIOU".IndexOf(label[0]) >= 0 ? "an" : "a";
		}
	}
}
