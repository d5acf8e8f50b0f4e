using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Vocabulary.Model.Helper;

namespace ILOG.Rules.Dt.Expression
{
	/// <summary>
	/// Reads the texts of decision table expressions against the sentences of a vocabulary:
	/// a text matches a sentence template when each role's text reads, in turn, as a value of
	/// the role's concept: a place holder ("&lt;a number&gt;"), a literal, a collection
	/// "{a, b}", a variable ('the customer', or "the" and a concept label), a concept instance
	/// or another sentence. The sentence with the most fixed words wins.
	/// </summary>
	internal class ExpressionParser
	{
		private static readonly Regex PlaceHolderRegex = new Regex(@"^<[^<>]*>$");
		private static readonly Regex NumberRegex = new Regex(@"^[-+]?\d+(\.\d+)?([eE][-+]?\d+)?$");
		private static readonly Regex TemplateRole = new Regex(@"\{(\d+)\}");
		private const int MaxDepth = 8;

		/// <summary>A read text: a sentence with its role arguments, or a leaf.</summary>
		internal class Node
		{
			public string Text;
			public int Offset;
			public IlrSentence Sentence;
			public Node[] Arguments;
			public bool IsPlaceHolder;
			public bool IsLiteral;
			public IlrConcept Concept;
			public IlrCardinality Cardinality = IlrCardinality.SINGLE_LITERAL;
			public int Score;

			/// <summary>The place holders under the node, in text order.</summary>
			public void CollectPlaceHolders(List<Node> result)
			{
				if (IsPlaceHolder)
					result.Add(this);
				if (Arguments != null)
				{
					foreach (Node argument in Arguments)
					{
						if (argument != null)
							argument.CollectPlaceHolders(result);
					}
				}
				result.Sort((a, b) => a.Offset.CompareTo(b.Offset));
			}
		}

		private class Template
		{
			public IlrSentence Sentence;
			public Regex Regex;
			public Regex TailRegex;
			public int[] Roles;
			public int FixedLength;
		}

		private readonly IlrVocabulary _vocabulary;
		private readonly Func<string, IlrConcept> _variables;
		private List<Template> _templates;
		private readonly Dictionary<string, Node> _memo = new Dictionary<string, Node>();

		public ExpressionParser(IlrVocabulary vocabulary, Func<string, IlrConcept> variables)
		{
			_vocabulary = vocabulary;
			_variables = variables;
		}

		/// <summary>
		/// Reads a whole text: an action sentence when <paramref name="action"/> is set, else a
		/// value or condition. Null when the text cannot be read.
		/// </summary>
		public Node Parse(string text, bool action)
		{
			if (text == null || _vocabulary == null)
				return null;
			_memo.Clear();
			return ParseTerm(text, 0, null, action ? IlrSentenceCategory.ACTION_LITERAL : null, 0);
		}

		/// <summary>
		/// Reads a text where the holder role of a predicate is left out, as in "is less than
		/// &lt;a number&gt;" for a value of the concept.
		/// </summary>
		public Node ParsePredicate(string text, IlrConcept subject)
		{
			_memo.Clear();
			Node best = null;
			foreach (Template t in Templates())
			{
				if (t.Sentence.GetCategory() != IlrSentenceCategory.PREDICATE_LITERAL || t.TailRegex == null)
					continue;
				IlrRole holder = (IlrRole)t.Sentence.GetFactType().GetRoles()[0];
				if (!IlrVocabularyHelper.IsSubConceptOf(subject, holder.GetConcept(), _vocabulary))
					continue;
				Match m = t.TailRegex.Match(text.Trim());
				if (!m.Success)
					continue;
				Node subjectNode = new Node { Text = "", Offset = 0, Concept = subject };
				Node node = Build(t, m, text.Length - text.TrimStart().Length, 1, subjectNode);
				if (node != null && (best == null || node.Score > best.Score))
					best = node;
			}
			return best;
		}

		/// <summary>Reads a text once per place, expected concept and category during a reading.</summary>
		private Node ParseTerm(string text, int offset, IlrConcept expected, IlrSentenceCategory category, int depth)
		{
			string key = offset + "|" + text.Length + "|" + (expected == null ? "" : expected.GetIdentifier()) + "|" + category;
			Node node;
			if (!_memo.TryGetValue(key, out node))
			{
				node = DoParseTerm(text, offset, expected, category, depth);
				_memo[key] = node;
			}
			return node;
		}

		private Node DoParseTerm(string text, int offset, IlrConcept expected, IlrSentenceCategory category, int depth)
		{
			int lead = text.Length - text.TrimStart().Length;
			text = text.Trim();
			offset += lead;
			if (text.Length == 0 || depth > MaxDepth)
				return null;
			if (category == null)
			{
				Node leaf = ParseLeaf(text, offset, expected, depth);
				if (leaf != null)
					return leaf;
			}
			Node best = null;
			foreach (Template t in Templates())
			{
				IlrSentenceCategory c = t.Sentence.GetCategory();
				if (category != null ? c != category : c == IlrSentenceCategory.ACTION_LITERAL || c == IlrSentenceCategory.COLLECTION_ADD_LITERAL || c == IlrSentenceCategory.COLLECTION_REMOVE_LITERAL)
					continue;
				Match m = t.Regex.Match(text);
				if (!m.Success)
					continue;
				Node node = Build(t, m, offset, depth + 1, null);
				if (node != null && Compatible(node.Concept, expected) && (best == null || node.Score > best.Score))
					best = node;
			}
			return best;
		}

		/// <summary>Reads the role texts of a matched template; the given subject stands for role 0.</summary>
		private Node Build(Template t, Match m, int offset, int depth, Node subject)
		{
			IList roles = t.Sentence.GetFactType().GetRoles();
			Node[] arguments = new Node[roles.Count];
			int score = t.FixedLength;
			if (subject != null)
				arguments[0] = subject;
			for (int i = subject == null ? 0 : 1; i < t.Roles.Length; i++)
			{
				int index = t.Roles[i];
				Group g = m.Groups["r" + index];
				IlrRole role = (IlrRole)roles[index];
				Node argument = ParseTerm(g.Value, offset + g.Index, role.GetConcept(), null, depth);
				if (argument == null)
					return null;
				if (argument.IsPlaceHolder)
				{
					argument.Concept = role.GetConcept();
					argument.Cardinality = role.GetCardinality();
				}
				arguments[index] = argument;
				score += argument.Score;
			}
			Node node = new Node { Text = m.Value, Offset = offset, Sentence = t.Sentence, Arguments = arguments, Score = score };
			if (t.Sentence.GetCategory() == IlrSentenceCategory.PREDICATE_LITERAL)
				node.Concept = _vocabulary.GetConcept(IlrVocabularyHelper.BOOLEAN_CONCEPT);
			else if (t.Sentence.GetCategory() != IlrSentenceCategory.ACTION_LITERAL && roles.Count > t.Roles.Length)
			{
				IlrRole value = (IlrRole)roles[roles.Count - 1];
				node.Concept = value.GetConcept();
				node.Cardinality = value.GetCardinality();
			}
			return node;
		}

		private Node ParseLeaf(string text, int offset, IlrConcept expected, int depth)
		{
			Node node = new Node { Text = text, Offset = offset };
			if (PlaceHolderRegex.IsMatch(text))
			{
				node.IsPlaceHolder = true;
				node.Concept = expected;
				return node;
			}
			if (text.StartsWith("(") && text.EndsWith(")"))
				return ParseTerm(text.Substring(1, text.Length - 2), offset + 1, expected, null, depth + 1);
			if (text.StartsWith("{") && text.EndsWith("}"))
			{
				node.IsLiteral = true;
				node.Concept = expected;
				node.Cardinality = IlrCardinality.MULTIPLE_LITERAL;
				return node;
			}
			string literalConcept = LiteralConcept(text);
			// A date is written as the editors write it (1/1/2022), read for the expected date concept.
			if (literalConcept == null && expected != null && ExpressionParameter.ReadValue(text, expected) is DateTime)
				literalConcept = "";
			if (literalConcept != null)
			{
				node.IsLiteral = true;
				node.Concept = literalConcept.Length == 0 ? expected : _vocabulary.GetConcept(literalConcept);
				return Compatible(node.Concept, expected) ? node : null;
			}
			IlrConcept concept = null;
			if (text.StartsWith("'") && text.EndsWith("'") && text.Length > 2)
				concept = _variables == null ? null : _variables(text.Substring(1, text.Length - 2));
			if (concept == null)
				concept = ConceptOfVariable(text) ?? ConceptOfInstance(text);
			if (concept == null && _variables != null && text.IndexOf(' ') < 0)
				concept = _variables(text);
			if (concept == null || !Compatible(concept, expected))
				return null;
			node.Concept = concept;
			return node;
		}

		/// <summary>
		/// The concept identifier of a literal, "" for null, or null when the text is no literal.
		/// </summary>
		internal static string LiteralConcept(string text)
		{
			if (NumberRegex.IsMatch(text))
				return IlrVocabularyHelper.NUMBER_CONCEPT;
			if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
				return IlrVocabularyHelper.STRING_CONCEPT;
			if (text == "true" || text == "false")
				return IlrVocabularyHelper.BOOLEAN_CONCEPT;
			if (text == "null")
				return "";
			return null;
		}

		/// <summary>"the customer", "a customer": the concept of that label.</summary>
		private IlrConcept ConceptOfVariable(string text)
		{
			foreach (string article in new[] { "the ", "a ", "an " })
			{
				if (text.StartsWith(article, StringComparison.OrdinalIgnoreCase))
				{
					string label = text.Substring(article.Length).Trim();
					foreach (IlrConcept c in _vocabulary.GetConcepts())
					{
						if (string.Equals(c.GetLabel(), label, StringComparison.OrdinalIgnoreCase))
							return c;
					}
				}
			}
			return null;
		}

		private IlrConcept ConceptOfInstance(string text)
		{
			IlrConceptInstance instance = FindInstance(_vocabulary, text);
			return instance == null ? null : _vocabulary.GetConcept(instance);
		}

		/// <summary>The concept instance whose label (case ignored) or identifier is the text.</summary>
		internal static IlrConceptInstance FindInstance(IlrVocabulary vocabulary, string text)
		{
			foreach (IlrConcept c in vocabulary.GetConcepts())
			{
				foreach (IlrConceptInstance i in vocabulary.GetConceptInstances(c))
				{
					if (string.Equals(i.GetLabel(), text, StringComparison.OrdinalIgnoreCase) || i.GetIdentifier() == text)
						return i;
				}
			}
			return null;
		}

		private bool Compatible(IlrConcept concept, IlrConcept expected)
		{
			return concept == null || expected == null || IlrVocabularyHelper.IsSubConceptOf(concept, expected, _vocabulary);
		}

		/// <summary>The templates of all sentences, made once: "{0} is between {1} and {2}" gives
		/// ^(?&lt;r0&gt;.+?)\s+is\s+between\s+(?&lt;r1&gt;.+?)\s+and\s+(?&lt;r2&gt;.+?)$.</summary>
		private List<Template> Templates()
		{
			if (_templates != null)
				return _templates;
			List<Template> templates = new List<Template>();
			foreach (IlrFactType factType in _vocabulary.GetFactTypes())
			{
				foreach (IlrSentence sentence in factType.GetSentences())
				{
					string template = sentence.GetTextTemplate();
					List<string> tokens = new List<string>();
					List<int> roles = new List<int>();
					int fixedLength = 0;
					int last = 0;
					bool valid = true;
					foreach (Match m in TemplateRole.Matches(template))
					{
						string words = template.Substring(last, m.Index - last);
						fixedLength += words.Trim().Length;
						if (words.Length > 0)
							tokens.Add(Words(words));
						int role = int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
						if (role >= factType.GetRoles().Count || roles.Contains(role))
						{
							valid = false;
							break;
						}
						roles.Add(role);
						tokens.Add("(?<r" + role + ">.+?)");
						last = m.Index + m.Length;
					}
					if (!valid)
						continue;
					string tail = template.Substring(last);
					fixedLength += tail.Trim().Length;
					if (tail.Length > 0)
						tokens.Add(Words(tail));
					Template t = new Template { Sentence = sentence, Roles = roles.ToArray(), FixedLength = fixedLength };
					t.Regex = new Regex("^" + string.Concat(tokens) + "$", RegexOptions.IgnoreCase);
					if (template.StartsWith("{0}") && tokens.Count > 1)
						t.TailRegex = new Regex("^" + string.Concat(tokens.GetRange(1, tokens.Count - 1)).Substring(tokens[1].StartsWith(@"\s+") ? 3 : 0) + "$", RegexOptions.IgnoreCase);
					templates.Add(t);
				}
			}
			_templates = templates;
			return templates;
		}

		/// <summary>The fixed words of a template, any run of blanks matching any run of blanks.</summary>
		private static string Words(string words)
		{
			StringBuilder sb = new StringBuilder();
			string[] parts = words.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			bool leading = words.Length > 0 && char.IsWhiteSpace(words[0]);
			bool trailing = words.Length > 0 && char.IsWhiteSpace(words[words.Length - 1]);
			if (leading)
				sb.Append(@"\s+");
			for (int i = 0; i < parts.Length; i++)
			{
				if (i > 0)
					sb.Append(@"\s+");
				sb.Append(Regex.Escape(parts[i]));
			}
			if (trailing && parts.Length > 0)
				sb.Append(@"\s+");
			return sb.ToString();
		}
	}
}
