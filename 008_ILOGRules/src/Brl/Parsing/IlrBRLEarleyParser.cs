using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using ILOG.J2CsMapping.Collections;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.Parsing.Parser;
using ILOG.Rules.Brl.Parsing.Parser.Earley;
using ILOG.Rules.Brl.Parsing.Parser.Prediction;
using ILOG.Rules.Brl.Semantic;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Brl.Value.Descriptor;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Brl.Parsing
{
	/// <summary>
	/// The Earley parser of a business rule language definition over a vocabulary, made by
	/// <see cref="IlrBRLParsingGenerator"/>. A parse splits the text into tokens, derives it from
	/// the definition's start symbol, builds the syntax tree, checks its variables and values,
	/// decorates it and reports markers; a parse with a prediction configuration also gives what
	/// may come at the prediction offset.
	/// </summary>
	public class IlrBRLEarleyParser : IlrEarleyParser, IlrBRLParser
	{
		/// <summary>The kinds of token of a text.</summary>
		public enum TokenKind
		{
			Word,
			Sign,
			Number,
			String,
			Variable,
			PlaceHolder
		}

		/// <summary>
		/// A token of a text; variables and placeholders carry the concept they are of, when
		/// known.
		/// </summary>
		public sealed class Token
		{
			public readonly TokenKind Kind;
			public readonly string Text;
			public readonly int Offset;
			public readonly int Length;
			public IlrConcept Concept;

			public Token(TokenKind kind, string text, int offset, int length)
			{
				Kind = kind;
				Text = text;
				Offset = offset;
				Length = length;
			}

			public int End
			{
				get { return Offset + Length; }
			}

			public override string ToString()
			{
				return Text;
			}
		}

		private readonly IlrVocabulary _vocabulary;
		private readonly IlrBRLDefinition _definition;
		private readonly IlrBRLParsingSemanticContext _context;
		private readonly bool _ignoreCase;
		private ISet _categoryFilter;
		private bool _decorating;

		public IlrBRLEarleyParser(IlrVocabulary vocabulary, IlrBRLDefinition definition,
			IEnumerable<Production> productions, bool ignoreCase)
			: base(productions)
		{
			_vocabulary = vocabulary;
			_definition = definition;
			_ignoreCase = ignoreCase;
			_context = new IlrBRLParsingSemanticContext(vocabulary, definition);
		}

		public IlrBRLDefinition GetDefinition()
		{
			return _definition;
		}

		public IlrVocabulary GetVocabulary()
		{
			return _vocabulary;
		}

		/// <summary>The vocabulary of the parser if it is for that locale's language, else null.</summary>
		public IlrVocabulary GetVocabulary(CultureInfo locale)
		{
			CultureInfo own = _vocabulary.GetLocale();
			// A null locale, or a vocabulary with no locale, always matches. Otherwise only the
			// two-letter language is compared, so en-US and en-GB give the same vocabulary.
			return locale == null || own == null || own.TwoLetterISOLanguageName == locale.TwoLetterISOLanguageName
				? _vocabulary : null;
		}

		public override object GetContext()
		{
			return _context;
		}

		/// <summary>Sentences outside the categories of the input's filter are left out.</summary>
		protected override bool IsEnabled(Production production)
		{
			// With no filter, or a filter holding the any category, every production is enabled.
			if (_categoryFilter == null || _categoryFilter.Contains(IlrCategoryManager.ANY_CATEGORY))
				return true;
			IlrBRLParsingGenerator.Tag tag = production.Tag as IlrBRLParsingGenerator.Tag;
			IlrSentence sentence = tag == null ? null : tag.Element as IlrSentence;
			// Grammar productions, and those of elements other than sentences, carry no sentence
			// and are never filtered out.
			if (sentence == null)
				return true;
			IlrVocabularyElement element = sentence.GetFactType();
			// A sentence is kept when any category of its fact type is the any category or is in
			// the filter. A fact type with no category is dropped once a filter is set.
			foreach (IlrCategory category in _context.GetCategoryManager().GetCategories(element))
				if (category == IlrCategoryManager.ANY_CATEGORY || _categoryFilter.Contains(category))
					return true;
			return false;
		}

		public IlrSyntaxTree Parse(IlrBRLParserInput input, IlrBRLParserConfigurationDef configuration,
			IlrBRLPredictionConfigurationDef predictionConfiguration)
		{
			string text = input.GetText() ?? string.Empty;
			IlrParserProcessor processor = configuration as IlrParserProcessor;
			// These fields are per-call state held on the instance, so two parses running on one
			// instance at once would overwrite each other's filter, markers and variable provider.
			_categoryFilter = input.GetCategoryFilter();
			// With no configuration, the tree is decorated.
			_decorating = configuration == null || configuration.IsDecorating();
			_context.ClearMarkers();
			_context.SetVariableProvider(configuration == null ? null : configuration.GetVariableProvider());
			if (processor != null)
				processor.StartParsing(this, new StringReader(text));
			try
			{
				List<Token> tokens = Tokenize(text);
				// Types must be set before Predict and Recognize, because TokenTerminal.Match
				// reads the concept of a variable or placeholder token.
				TypeTokens(tokens);
				string start = _definition.GetGrammarProperty("start");
				if (predictionConfiguration != null)
					Predict(text, tokens, start, predictionConfiguration);
				List<List<Item>> chart = Recognize(tokens, tokens.Count, start);
				Item result = GetResult(chart, tokens.Count, start);
				IlrSyntaxTree tree = new IlrSyntaxTree(_vocabulary, _definition);
				tree.SetText(text);
				tree.SetSemanticContext(_context);
				List<IlrBRLMarker> markers = new List<IlrBRLMarker>();
				if (result != null)
				{
					// A List production at the root gives the nodes of its children, and only the
					// first is kept. With text → rule, that first node is the single T-rule node.
					tree.SetRoot(BuildNodes(result)[0]);
					Check(tree.GetRoot(), new Dictionary<string, IlrConcept>(), markers);
				}
				else
				{
					markers.Add(SyntaxMarker(text, tokens, chart));
					// chart.Count - 1 is the index of the token the recognizer stopped at. That
					// token and every token after it are flagged as recovered.
					tree.SetRoot(IsErrorRecoveryEnabled() ? RecoveryNode(tokens, chart.Count - 1) : null);
				}
				// With recovery off, a text that does not parse gives a null tree. No tree
				// processor, listener or post-processor then runs.
				if (tree.GetRoot() == null)
					tree = null;
				if (tree != null && configuration != null)
				{
					// Markers a processor puts in the context (the template checks) are reported
					// with the parser's own.
					int known = _context.GetMarkers().Count;
					foreach (IlrBRL.SyntaxTreeProcessor treeProcessor in configuration.GetSyntaxTreeProcessors())
						treeProcessor.Process(tree);
					// The processors' markers are moved out of the context so that re-adding the
					// accepted markers below does not list them twice. A marker the filter rejects
					// is dropped from the context as well.
					while (_context.GetMarkers().Count > known)
					{
						markers.Add(_context.GetMarkers()[known]);
						_context.GetMarkers().RemoveAt(known);
					}
				}
				IlrErrorReporter reporter = new IlrErrorReporter();
				IlrBRLMarkerFilter filter = configuration == null ? null : configuration.GetMarkerFilter();
				foreach (IlrBRLMarker marker in markers)
				{
					if (filter != null && !filter.Accept(marker))
						continue;
					// The context was cleared at the start, so it ends holding exactly the markers
					// the filter accepted.
					_context.AddMarker(marker);
					reporter.AddMarker(marker);
					if (configuration != null && configuration.IsReportingErrors() && configuration is IlrBRLParserConfigurationDef2)
						((IlrBRLParserConfigurationDef2)configuration).MarkerAdded(marker);
				}
				if (tree != null && configuration != null)
				{
					// Listeners and post-processors see the tree only after its markers are in the
					// context.
					if (configuration.GetSyntaxTreeListener() != null)
						configuration.GetSyntaxTreeListener().SyntaxTreeBuilt(tree);
					foreach (Processor postProcessor in configuration.GetPostProcessors())
						postProcessor.Process(this, tree);
				}
				if (processor != null)
				{
					// Errors are reported before StopParsing. A thrown exception instead reaches
					// ParsingAborted and is rethrown with its stack kept.
					processor.ReportErrors(reporter);
					processor.StopParsing(tree);
				}
				return tree;
			}
			catch (Exception e)
			{
				if (processor != null)
					processor.ParsingAborted(e);
				throw;
			}
		}

		#region Tokens

		/// <summary>The deepest node of a tree whose region holds an offset (its end included), or null.</summary>
		public IlrSyntaxTree.Node FindNode(IlrSyntaxTree tree, int offset)
		{
			IlrSyntaxTree.Node found = null;
			// The search descends into the first sub-node whose region holds the offset, end
			// included, so at a boundary the earlier node wins. With sub-nodes at 0–4 and 4–9,
			// offset 4 goes to the first. Nodes with a negative offset have no position and are
			// passed over.
			for (IlrSyntaxTree.Node node = tree == null ? null : tree.GetRoot(); node != null; )
			{
				IlrSyntaxTree.Node next = null;
				if (node.GetOffset() >= 0 && node.GetOffset() <= offset && offset <= node.GetOffset() + node.GetLength())
					found = node;
				foreach (IlrSyntaxTree.Node sub in node.GetSubNodes())
				{
					if (sub.GetOffset() >= 0 && sub.GetOffset() <= offset && offset <= sub.GetOffset() + sub.GetLength())
					{
						next = sub;
						break;
					}
				}
				node = next;
			}
			return found;
		}

		/// <summary>
		/// Splits a text into words, numbers, "strings", 'variables', &lt;placeholders&gt; and
		/// signs.
		/// </summary>
		public static List<Token> Tokenize(string text)
		{
			List<Token> tokens = new List<Token>();
			int i = 0;
			while (i < text.Length)
			{
				char c = text[i];
				int start = i;
				if (char.IsWhiteSpace(c))
				{
					i++;
					continue;
				}
				if (char.IsLetter(c) || c == '_')
				{
					while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_'))
						i++;
					tokens.Add(new Token(TokenKind.Word, text.Substring(start, i - start), start, i - start));
				}
				else if (char.IsDigit(c) || (c == '.' && i + 1 < text.Length && char.IsDigit(text[i + 1]))
					|| (c == '-' && i + 1 < text.Length && char.IsDigit(text[i + 1]) && !AfterOperand(tokens)))
				{
					if (c == '-')
						i++;
					while (i < text.Length && char.IsDigit(text[i]))
						i++;
					// A fraction needs a digit after the dot. "3." gives the number 3 and the sign
					// ".", while ".5" is a number on its own.
					if (i + 1 < text.Length && text[i] == '.' && char.IsDigit(text[i + 1]))
					{
						i++;
						while (i < text.Length && char.IsDigit(text[i]))
							i++;
					}
					tokens.Add(new Token(TokenKind.Number, text.Substring(start, i - start), start, i - start));
				}
				else if (c == '"' || c == '\'')
				{
					// A backslash skips the next character without unescaping it. An unclosed
					// quote runs to the end of the text.
					i++;
					while (i < text.Length && text[i] != c)
						i += text[i] == '\\' ? 2 : 1;
					// A backslash as the last character can move i past the end, hence the clamp.
					i = Math.Min(i + 1, text.Length);
					string content = text.Substring(start, i - start);
					// A string keeps its quotes. A variable loses them, so its text is the bare
					// name used for lookups.
					tokens.Add(c == '"'
						? new Token(TokenKind.String, content, start, i - start)
						: new Token(TokenKind.Variable, content.Trim('\''), start, i - start));
				}
				else if (c == '<' && text.IndexOf('>', i) > i + 1 && text.IndexOf('\n', i, text.IndexOf('>', i) - i) < 0)
				{
					i = text.IndexOf('>', i) + 1;
					// The token text is the trimmed label inside the brackets, while the token's
					// offset and length cover the brackets.
					tokens.Add(new Token(TokenKind.PlaceHolder, text.Substring(start + 1, i - start - 2).Trim(), start, i - start));
				}
				else
				{
					i++;
					// Only "<=", ">=" and "<>" make two-character signs. i < text.Length
					// guarantees two characters remain from start.
					if (i < text.Length && (text.Substring(start, 2) == "<=" || text.Substring(start, 2) == ">=" || text.Substring(start, 2) == "<>"))
						i++;
					tokens.Add(new Token(TokenKind.Sign, text.Substring(start, i - start), start, i - start));
				}
			}
			return tokens;
		}

		/// <summary>Whether the last token ends an operand, so that a minus sign after it subtracts.</summary>
		private static bool AfterOperand(List<Token> tokens)
		{
			if (tokens.Count == 0)
				return false;
			Token last = tokens[tokens.Count - 1];
			return last.Kind == TokenKind.Number || last.Kind == TokenKind.Variable || last.Kind == TokenKind.String || last.Text == ")";
		}

		/// <summary>
		/// Gives variables the concept of their definition (<c>set 'x' to a customer</c>) or of the
		/// external variable of that name, and placeholders the concept their text names.
		/// </summary>
		private void TypeTokens(List<Token> tokens)
		{
			Dictionary<string, IlrConcept> types = new Dictionary<string, IlrConcept>();
			string set = _definition.GetKeyword("set");
			string to = _definition.GetKeyword("to");
			// A definition needs set before the variable, to after it, an article, and at least
			// one label word, which sets the loop bounds. The first definition of a name wins.
			for (int i = 1; i + 3 < tokens.Count; i++)
			{
				if (tokens[i].Kind == TokenKind.Variable && IsWord(tokens[i - 1], set) && IsWord(tokens[i + 1], to)
					&& !types.ContainsKey(tokens[i].Text))
				{
					IlrConcept concept = MatchConceptLabel(tokens, i + 3);
					if (concept != null && IsArticle(tokens[i + 2]))
						types[tokens[i].Text] = concept;
				}
			}
			// The concept applies to every occurrence of the name, even those before its
			// definition. Expression definitions such as set 'x' to 5 give no concept here.
			foreach (Token token in tokens)
			{
				if (token.Kind == TokenKind.Variable)
				{
					IlrConcept concept;
					if (types.TryGetValue(token.Text, out concept))
						token.Concept = concept;
					else
					{
						// A name not defined in the text takes the concept of the external
						// variable of that name. A variable that is unknown or not of a typed kind
						// gets null, which any variable terminal accepts.
						IlrTypeInfo type = _context.GetVariable(token.Text) as IlrTypeInfo;
						token.Concept = type == null ? null : type.GetConcept();
					}
				}
				else if (token.Kind == TokenKind.PlaceHolder)
				{
					string label = token.Text;
					int space = label.IndexOf(' ');
					// "<a customer>" drops its article before the label lookup. An unknown label
					// leaves the concept null.
					if (space > 0 && IsArticleText(label.Substring(0, space)))
						label = label.Substring(space + 1);
					token.Concept = FindConcept(label);
				}
			}
		}

		private bool IsWord(Token token, string word)
		{
			// Keyword matching here ignores case, whatever the definition's keyword case setting.
			return token.Kind == TokenKind.Word && string.Equals(token.Text, word, StringComparison.OrdinalIgnoreCase);
		}

		private bool IsArticle(Token token)
		{
			return token.Kind == TokenKind.Word && IsArticleText(token.Text);
		}

		private bool IsArticleText(string text)
		{
			return string.Equals(text, _definition.GetKeyword("a"), StringComparison.OrdinalIgnoreCase)
				|| string.Equals(text, _definition.GetKeyword("an"), StringComparison.OrdinalIgnoreCase)
				|| string.Equals(text, _definition.GetKeyword("the"), StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>The concept whose label is the longest run of words from the index.</summary>
		private IlrConcept MatchConceptLabel(List<Token> tokens, int index)
		{
			IlrConcept best = null;
			int bestLength = 0;
			foreach (IlrConcept concept in _vocabulary.GetConcepts())
			{
				List<Token> words = Tokenize(concept.GetLabel() ?? string.Empty);
				// The longest label wins; on equal length, the first concept in vocabulary order
				// is kept. A concept with an empty label never matches. Labels are tokenized like
				// the text, so a two-word label needs two word tokens.
				if (words.Count <= bestLength || index + words.Count > tokens.Count)
					continue;
				bool match = true;
				for (int k = 0; k < words.Count && match; k++)
					match = string.Equals(words[k].Text, tokens[index + k].Text, StringComparison.OrdinalIgnoreCase);
				if (match)
				{
					best = concept;
					bestLength = words.Count;
				}
			}
			return best;
		}

		private IlrConcept FindConcept(string label)
		{
			foreach (IlrConcept concept in _vocabulary.GetConcepts())
				if (string.Equals(concept.GetLabel(), label, StringComparison.OrdinalIgnoreCase))
					return concept;
			return null;
		}

		#endregion

		#region Syntax tree

		/// <summary>The nodes a derivation builds: one node, or the nodes of a list production.</summary>
		private List<IlrSyntaxTree.Node> BuildNodes(Item item)
		{
			// Every production must carry a Tag, and the generator gives one to each.
			IlrBRLParsingGenerator.Tag tag = (IlrBRLParsingGenerator.Tag)item.Production.Tag;
			object[] children = item.GetChildren();
			List<IlrSyntaxTree.Node> subNodes = new List<IlrSyntaxTree.Node>();
			foreach (object child in children)
			{
				if (child is Item)
					subNodes.AddRange(BuildNodes((Item)child));
				else
					subNodes.Add(Leaf((Token)child));
			}
			// Tag.List is compared by reference.
			if (tag == IlrBRLParsingGenerator.Tag.List)
				return subNodes;
			IlrSyntaxTree.Node node = new IlrSyntaxTree.Node(tag.Name, tag.Type);
			// A single-token derivation puts the token on the node itself, with no leaf under it.
			// Check reads a declared variable's name from such a node's contents.
			if (children.Length == 1 && children[0] is Token)
			{
				Token token = (Token)children[0];
				node.SetContents(token.Text);
				node.SetPosition(token.Offset, token.Length);
			}
			else
			{
				// The region spans only positioned sub-nodes. With none, the node's position is
				// left unset.
				int start = int.MaxValue, end = -1;
				foreach (IlrSyntaxTree.Node subNode in subNodes)
				{
					node.AddSubNode(subNode);
					if (subNode.GetOffset() >= 0)
					{
						start = Math.Min(start, subNode.GetOffset());
						end = Math.Max(end, subNode.GetOffset() + subNode.GetLength());
					}
				}
				if (end >= 0)
					node.SetPosition(start, end - start);
			}
			if (tag.Element != null)
				node.SetProperty(IlrSyntaxTree.ELEMENT, tag.Element);
			if (tag.Concept != null)
				node.SetProperty(IlrSyntaxTree.CONCEPT, tag.Concept);
			node.SetPlaceHolder(tag.Name == "T-placeholder");
			return new List<IlrSyntaxTree.Node> { node };
		}

		private static IlrSyntaxTree.Node Leaf(Token token)
		{
			IlrSyntaxTree.Node node;
			switch (token.Kind)
			{
				case TokenKind.Variable:
					node = new IlrSyntaxTree.Node("T-variable", IlrSyntaxTreeType.VARIABLE);
					break;
				case TokenKind.Number:
				case TokenKind.String:
					node = new IlrSyntaxTree.Node("T-value", IlrSyntaxTreeType.VALUE);
					break;
				case TokenKind.PlaceHolder:
					node = new IlrSyntaxTree.Node("T-placeholder", IlrSyntaxTreeType.NODE);
					node.SetPlaceHolder(true);
					if (token.Concept != null)
						node.SetProperty(IlrSyntaxTree.CONCEPT, token.Concept);
					break;
				// Words and signs become keyword leaves.
				default:
					node = new IlrSyntaxTree.Node("T-keyword", IlrSyntaxTreeType.KEYWORD);
					break;
			}
			node.SetContents(token.Text);
			node.SetPosition(token.Offset, token.Length);
			return node;
		}

		/// <summary>The tree of a text that does not parse: its tokens under an error node.</summary>
		private static IlrSyntaxTree.Node RecoveryNode(List<Token> tokens, int errorIndex)
		{
			IlrSyntaxTree.Node root = new IlrSyntaxTree.Node("T-error", IlrSyntaxTreeType.ERROR);
			root.SetErrorRecovery(true);
			for (int i = 0; i < tokens.Count; i++)
			{
				IlrSyntaxTree.Node leaf = Leaf(tokens[i]);
				leaf.SetErrorRecovery(i >= errorIndex);
				root.AddSubNode(leaf);
			}
			if (tokens.Count > 0)
				root.SetPosition(tokens[0].Offset, tokens[tokens.Count - 1].End - tokens[0].Offset);
			return root;
		}

		/// <summary>
		/// Checks the variables and values of a tree and decorates its nodes. Definitions are
		/// seen in order, so a variable is known from its definition on.
		/// </summary>
		private void Check(IlrSyntaxTree.Node node, Dictionary<string, IlrConcept> variables, List<IlrBRLMarker> markers)
		{
			IlrSyntaxTree.Node declaration = node.GetName() == "T-definition" ? node.GetSubNode("T-variable-declaration") : null;
			// The binding is taken as the definition's second operand.
			IlrSyntaxTree.Node binding = declaration == null ? null : node.GetOperands()[1];
			// a pattern variable is known in its own where part; an expression one only after it
			if (declaration != null && binding.GetName() == "T-pattern")
				variables[declaration.GetContents()] = binding.GetProperty(IlrSyntaxTree.CONCEPT) as IlrConcept;
			// One dictionary is shared by the whole walk, so a definition is seen by everything
			// after it in the text, then and else parts included.
			foreach (IlrSyntaxTree.Node subNode in node.GetSubNodes())
				Check(subNode, variables, markers);
			if (declaration != null)
				variables[declaration.GetContents()] = binding.GetProperty(IlrSyntaxTree.CONCEPT) as IlrConcept;
			switch (node.GetName())
			{
				case "T-variable":
					string name = node.GetContents();
					// A name defined in the text hides an external variable of the same name. Only
					// external variables are applied to the node.
					IlrBRLVariable variable = variables.ContainsKey(name) ? null : _context.GetVariable(name);
					if (!variables.ContainsKey(name) && variable == null)
					{
						// The suggestions are the names defined so far plus the provider's
						// external names, each quoted.
						List<string> known = new List<string>(variables.Keys);
						if (_context.GetVariableProvider() != null)
							_context.GetVariableProvider().Visit(_vocabulary, new NameCollector(known));
						IlrBRLMarker marker = new IlrBRLMarker("UnknownVariable", "The variable '" + name + "' is not defined.",
							node.GetOffset(), node.GetLength(), IlrBRLMarker.Severity.Error, true, "'" + name + "'", known.Select(k => "'" + k + "'").ToList());
						marker.SetNode(node);
						markers.Add(marker);
					}
					else if (variable != null)
						variable.Apply(_context, node);
					break;
				case "T-value":
					CheckValue(node, markers);
					break;
			}
			// Checks run whatever the decorating setting; only decoration is skipped, and
			// placeholder nodes are never decorated.
			if (node.IsPlaceHolder() || !_decorating)
				return;
			string style = null;
			switch (node.GetSyntaxType())
			{
				case IlrSyntaxTreeType.KEYWORD:
					IlrSyntaxTree.Node parent = node.GetParent();
					// A keyword directly under a vocabulary node is a word of a sentence, a
					// concept label or an instance, and gets the vocabulary style.
					style = parent != null && parent.GetSyntaxType() == IlrSyntaxTreeType.VOCABULARY ? "vocabulary" : "keyword";
					break;
				case IlrSyntaxTreeType.VALUE:
					style = "value";
					break;
				case IlrSyntaxTreeType.VARIABLE:
					style = "variable";
					break;
			}
			if (style != null)
				IlrBRLParsingSemanticContext.Decorate(node, style);
		}

		private void CheckValue(IlrSyntaxTree.Node node, List<IlrBRLMarker> markers)
		{
			IlrConcept concept = node.GetProperty(IlrSyntaxTree.CONCEPT) as IlrConcept;
			IlrValueDescriptor descriptor = IlrBRLDefinitionHelper.GetValueDescriptor(concept, null, _vocabulary);
			if (descriptor == null)
			{
				node.SetProperty(IlrSyntaxTree.VALUE, node.GetContents());
				return;
			}
			try
			{
				object value = descriptor.GetValue(node.GetContents(), _definition);
				// A value the descriptor rejects is reported like one that fails to convert.
				if (!descriptor.CheckValue(node, value))
					throw new FormatException();
				node.SetProperty(IlrSyntaxTree.VALUE, value);
			}
			catch (Exception e)
			{
				// Only these conversion failures become a marker. Any other exception leaves
				// Parse.
				if (!(e is FormatException || e is OverflowException || e is ArgumentException || e is IndexOutOfRangeException))
					throw;
				IlrBRLMarker marker = new IlrBRLMarker("UnrepresentableValue",
					"The value " + node.GetContents() + " cannot be represented as " + concept.GetLabel() + ".",
					node.GetOffset(), node.GetLength(), IlrBRLMarker.Severity.Error, true, node.GetContents(), null);
				marker.SetNode(node);
				markers.Add(marker);
			}
		}

		#endregion

		#region Errors and predictions

		/// <summary>The marker of a text the chart stopped at: an unexpected token, or an
		/// unexpected end of the text.</summary>
		private IlrBRLMarker SyntaxMarker(string text, List<Token> tokens, List<List<Item>> chart)
		{
			// The last chart set is where recognition stopped. When its index equals the token
			// count, every token was read and the text ended too soon.
			int index = chart.Count - 1;
			List<string> expected = new List<string>();
			foreach (Item item in GetScanningItems(chart, index))
			{
				string phrase = Phrase(item, true);
				if (!expected.Contains(phrase))
					expected.Add(phrase);
			}
			// The message lists the first 12 distinct phrases, while the marker keeps them all.
			string list = string.Join(", ", expected.GetRange(0, Math.Min(expected.Count, 12)));
			if (index < tokens.Count)
			{
				Token token = tokens[index];
				return new IlrBRLMarker("UnexpectedToken",
					"Unexpected '" + token.Text + "'" + (list.Length > 0 ? "; expected: " + list + "." : "."),
					token.Offset, token.Length, IlrBRLMarker.Severity.Error, false, token.Text, expected);
			}
			return new IlrBRLMarker("UnexpectedEnd",
				"The text is incomplete" + (list.Length > 0 ? "; expected: " + list + "." : "."),
				text.TrimEnd().Length, 0, IlrBRLMarker.Severity.Error, false, string.Empty, expected);
		}

		/// <summary>The text expected from an item: its next word, or the words up to its next
		/// expression in full mode.</summary>
		private static string Phrase(Item item, bool full)
		{
			StringBuilder phrase = new StringBuilder();
			object[] rhs = item.Production.Rhs;
			// For the rhs "it is not true that" predicate with the dot at 0, full mode gives "it
			// is not true that" and otherwise "it". The first symbol is cast to Terminal, so the
			// item must have a terminal after its dot.
			for (int i = item.Dot; i < rhs.Length; i++)
			{
				IlrBRLParsingGenerator.WordTerminal word = rhs[i] as IlrBRLParsingGenerator.WordTerminal;
				if (word == null)
				{
					if (phrase.Length == 0)
						phrase.Append(((Terminal)rhs[i]).GetText());
					break;
				}
				if (phrase.Length > 0)
					phrase.Append(' ');
				phrase.Append(word.GetText());
				if (!full)
					break;
			}
			return phrase.ToString();
		}

		/// <summary>
		/// Predicts what may come at the configuration's offset: the chart of the tokens before
		/// the offset gives the terminals expected there (the word the offset ends being
		/// completed in completion mode).
		/// </summary>
		private void Predict(string text, List<Token> tokens, string start, IlrBRLPredictionConfigurationDef configuration)
		{
			// The offset is clamped to the text.
			int offset = Math.Min(Math.Max(configuration.GetPredictionOffset(), 0), text.Length);
			int count = 0;
			// count is the number of tokens ending strictly before the offset.
			while (count < tokens.Count && tokens[count].End < offset)
				count++;
			string prefix = string.Empty;
			// A token the offset touches or cuts in two is handled by mode. In completion mode,
			// its part before the offset is the prefix to complete and prediction is made at that
			// token; otherwise the token is taken as typed. With "if the age" and offset 10,
			// completion predicts at "age" with prefix "age"; otherwise prediction is made after
			// it.
			if (count < tokens.Count && tokens[count].Offset < offset)
			{
				if (configuration.IsCompletionMode())
					prefix = text.Substring(tokens[count].Offset, offset - tokens[count].Offset);
				else
					count++;
			}
			List<List<Item>> chart = Recognize(tokens, count, start);
			// A chart shorter than count + 1 means the tokens before the offset already fail, so
			// nothing is predicted.
			if (chart.Count <= count)
				return;
			IlrBRLPredictionEngine engine = new IlrBRLPredictionEngine(configuration, prefix);
			Dictionary<string, IlrConcept> variables = new Dictionary<string, IlrConcept>();
			// Only variables written before the offset are offered, each with the concept typed
			// from the whole text.
			for (int i = 0; i < count; i++)
				if (tokens[i].Kind == TokenKind.Variable && !variables.ContainsKey(tokens[i].Text))
					variables[tokens[i].Text] = tokens[i].Concept;
			foreach (Item item in GetScanningItems(chart, count))
			{
				IlrBRLParsingGenerator.Tag tag = (IlrBRLParsingGenerator.Tag)item.Production.Tag;
				IlrBRLParsingGenerator.TokenTerminal terminal = item.NextSymbol as IlrBRLParsingGenerator.TokenTerminal;
				if (terminal == null)
				{
					string phrase = Phrase(item, configuration.IsFullMode());
					// A word is offered as vocabulary when its production builds a vocabulary
					// node, as a value for true and false, and otherwise as a keyword.
					bool vocabulary = tag != IlrBRLParsingGenerator.Tag.List && tag.Type == IlrSyntaxTreeType.VOCABULARY;
					engine.Add(WithValueEditor(new IlrParserPrediction(phrase,
						vocabulary ? IlrParserPrediction.Kind.Vocabulary : (tag.Type == IlrSyntaxTreeType.VALUE ? IlrParserPrediction.Kind.Value : IlrParserPrediction.Kind.Keyword),
						tag.Element, tag.Concept)));
					continue;
				}
				switch (terminal.Kind)
				{
					case TokenKind.Variable:
						foreach (KeyValuePair<string, IlrConcept> variable in variables)
							if (terminal.Match(new Token(TokenKind.Variable, variable.Key, 0, 0) { Concept = variable.Value }))
								engine.Add(new IlrParserPrediction("'" + variable.Key + "'", IlrParserPrediction.Kind.Variable, null, variable.Value));
						IlrBRLVariableProvider provider = _context.GetVariableProvider();
						if (provider != null)
							provider.Visit(_vocabulary, new PredictionVisitor(engine, terminal));
						break;
					case TokenKind.PlaceHolder:
						// Placeholders are offered only in template mode.
						if (configuration.IsTemplateMode())
							engine.Add(new IlrParserPrediction(terminal.GetText(), IlrParserPrediction.Kind.PlaceHolder, null, terminal.Concept));
						break;
					default:
						// Number and string terminals are offered as values to type.
						engine.Add(WithValueEditor(new IlrParserPrediction(terminal.GetText(), IlrParserPrediction.Kind.Value, null, terminal.Concept)));
						break;
				}
			}
		}

		/// <summary>A value prediction gets the value editor its concept names ("valueEditor") and
		/// the concept's value descriptor ("valueDescriptor").</summary>
		private IlrParserPrediction WithValueEditor(IlrParserPrediction prediction)
		{
			IlrConcept concept = prediction.GetConcept();
			if (prediction.IsValue() && concept != null)
			{
				// A "valueEditor" property that is not a string gives null.
				prediction.SetProperty("valueEditor", concept.GetProperty("valueEditor") as string);
				prediction.SetProperty("valueDescriptor", IlrBRLDefinitionHelper.GetValueDescriptor(concept, null, _vocabulary));
			}
			return prediction;
		}

		/// <summary>Collects the names of the external variables.</summary>
		private sealed class NameCollector : IlrBRLVariableProvider_Constants.Visitor
		{
			private readonly List<string> _names;

			public NameCollector(List<string> names)
			{
				_names = names;
			}

			public bool Visit(IlrBRLVariable variable)
			{
				_names.Add(variable.GetName());
				return true;
			}
		}

		/// <summary>Predicts the external variables a variable terminal accepts.</summary>
		private sealed class PredictionVisitor : IlrBRLVariableProvider_Constants.Visitor
		{
			private readonly IlrBRLPredictionEngine _engine;
			private readonly IlrBRLParsingGenerator.TokenTerminal _terminal;

			public PredictionVisitor(IlrBRLPredictionEngine engine, IlrBRLParsingGenerator.TokenTerminal terminal)
			{
				_engine = engine;
				_terminal = terminal;
			}

			public bool Visit(IlrBRLVariable variable)
			{
				IlrTypeInfo type = variable as IlrTypeInfo;
				// An external variable not of a typed kind has a null concept, so it matches any
				// variable terminal.
				Token token = new Token(TokenKind.Variable, variable.GetName(), 0, 0) { Concept = type == null ? null : type.GetConcept() };
				if (_terminal.Match(token))
					_engine.Add(new IlrParserPrediction("'" + variable.GetName() + "'", IlrParserPrediction.Kind.Variable, null, token.Concept));
				return true;
			}
		}

		#endregion
	}
}
