using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Brl.Value.Descriptor;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Brl.Converter
{
	/// <summary>
	/// Writes a syntax tree back as text of a language definition: the keywords of the
	/// definition, the templates of the vocabulary sentences and the localized text of the
	/// values. Trees built without text (from the structured form of a rule) convert as well as
	/// parsed ones.
	/// </summary>
	public class IlrBRLConverter
	{
		private static readonly Regex SlotPattern = new Regex(@"\{([^}]*)\}");

		private readonly IlrVocabulary _vocabulary;
		private readonly IlrBRLDefinition _definition;
		/// <summary>
		/// Formatting is kept unless KeepFormatting(false) is called.
		/// </summary>
		private bool _keepFormatting = true;

		public IlrBRLConverter(IlrVocabulary vocabulary, IlrBRLDefinition definition)
		{
			_vocabulary = vocabulary;
			_definition = definition;
		}

		public string Convert(IlrSyntaxTree tree)
		{
			StringBuilder buffer = new StringBuilder();
			// A tree without a root converts to an empty string.
			if (tree.GetRoot() != null)
				Write(tree.GetRoot(), buffer);
			// Trailing newlines left by the last action or clause are dropped.
			string text = buffer.ToString().TrimEnd();
			// Each run of newlines and tabs, with its surrounding spaces, becomes one space:
			// "if\n\tA and\n\tB\nthen" gives "if A and B then".
			return _keepFormatting ? text : Regex.Replace(text, @"[ ]*[\n\t]+[ ]*", " ");
		}

		/// <summary>
		/// Whether the text keeps its line breaks and indentation (the default) or comes on one line.
		/// </summary>
		public void KeepFormatting(bool keepFormatting)
		{
			_keepFormatting = keepFormatting;
		}

		private string Keyword(string key)
		{
			return _definition.GetKeyword(key);
		}

		/// <summary>
		/// Each call writes into a fresh buffer, so the default branch's length test sees only this
		/// node's text.
		/// </summary>
		private string Text(IlrSyntaxTree.Node node)
		{
			StringBuilder buffer = new StringBuilder();
			Write(node, buffer);
			return buffer.ToString();
		}

		private void Write(IlrSyntaxTree.Node node, StringBuilder buffer)
		{
			IList<IlrSyntaxTree.Node> operands = node.GetOperands();
			switch (node.GetName())
			{
				case "T-rule":
					foreach (IlrSyntaxTree.Node part in operands)
						Write(part, buffer);
					break;
				case "T-definitions":
					buffer.Append(Keyword("definitions")).Append('\n');
					foreach (IlrSyntaxTree.Node definition in operands)
						buffer.Append('\t').Append(Text(definition)).Append('\n');
					break;
				case "T-definition":
					// Written as "set 'x' to value;", one per tab-indented line under the
					// definitions keyword.
					buffer.Append(Keyword("set")).Append(' ').Append(Text(operands[0])).Append(' ')
						.Append(Keyword("to")).Append(' ').Append(Text(operands[1])).Append(";");
					break;
				case "T-pattern":
					string label = Label(node.GetProperty(IlrSyntaxTree.CONCEPT) as IlrConcept);
					// The article text is itself looked up as a keyword, so the definition needs
					// "a" and "an" keys.
					buffer.Append(Keyword(Article(label))).Append(' ').Append(label);
					if (operands.Count > 0)
						buffer.Append(' ').Append(Keyword("where")).Append(' ').Append(Text(operands[0]));
					break;
				case "T-if":
					// several conditions (as built for a decision table row) must all hold
					buffer.Append(Keyword("if")).Append("\n\t").Append(Join(operands, " " + Keyword("and") + "\n\t")).Append('\n');
					break;
				case "T-otherwise":
					// Each otherwise condition is negated on its own: "it is not true that A and
					// it is not true that B".
					string not = Keyword("it is not true that") + " ";
					buffer.Append(not).Append(Join(operands, " " + Keyword("and") + " " + not));
					break;
				case "T-condition":
					buffer.Append(Text(operands[0]));
					break;
				case "T-actions":
					foreach (IlrSyntaxTree.Node action in operands)
						buffer.Append(Text(action)).Append('\n');
					break;
				case "T-then":
				case "T-else":
					buffer.Append(Keyword(node.GetName() == "T-then" ? "then" : "else")).Append('\n');
					foreach (IlrSyntaxTree.Node action in operands)
						buffer.Append('\t').Append(Text(action)).Append(action.GetName() == "T-action" ? "\n" : ";\n");
					break;
				case "T-action":
					buffer.Append(Text(operands[0])).Append(";");
					break;
				case "T-assignment":
					buffer.Append(Keyword("set")).Append(' ').Append(Text(operands[0])).Append(' ')
						.Append(Keyword("to")).Append(' ').Append(Text(operands[1]));
					break;
				case "T-and":
				case "T-or":
					buffer.Append(Operand(node, operands[0], false)).Append(' ')
						.Append(Keyword(node.GetName() == "T-and" ? "and" : "or")).Append(' ').Append(Operand(node, operands[1], true));
					break;
				case "T-not":
					buffer.Append(Keyword("it is not true that")).Append(' ').Append(Text(operands[0]));
					break;
				case "T-sentence":
					WriteSentence(node, operands, buffer);
					break;
				case "T-variable":
				case "T-variable-declaration":
					string name = node.GetContents();
					// An already quoted name is kept; x becomes 'x'.
					buffer.Append(name.StartsWith("'") ? name : "'" + name + "'");
					break;
				case "T-value":
					WriteValue(node, buffer);
					break;
				case "T-placeholder":
					IlrConcept concept = node.GetPlaceHolderConcept();
					// Shows "<a person>" from the placeholder's concept, or the raw contents when
					// it has none.
					buffer.Append('<').Append(concept == null ? node.GetContents() : Keyword(Article(Label(concept))) + " " + Label(concept)).Append('>');
					break;
				case "T-instance":
					buffer.Append(node.GetVocabularyElement().GetLabel());
					break;
				case "T-automatic-variable":
					buffer.Append(Keyword("the")).Append(' ').Append(Label(node.GetProperty(IlrSyntaxTree.CONCEPT) as IlrConcept));
					break;
				case "T-expression-binding":
					buffer.Append(Text(operands[0]));
					break;
				default:
					if (node.GetContents() != null)
						buffer.Append(node.GetContents());
					foreach (IlrSyntaxTree.Node subNode in node.GetSubNodes())
						buffer.Append(buffer.Length > 0 ? " " : "").Append(Text(subNode));
					break;
			}
		}

		/// <summary>
		/// The text of an operand of and/or, in parentheses where the text would otherwise group
		/// differently: an or under an and, or a right operand of and/or that is itself one.
		/// </summary>
		private string Operand(IlrSyntaxTree.Node node, IlrSyntaxTree.Node operand, bool right)
		{
			string name = operand.GetName();
			// and(A, or(B, C)) gives "A and (B or C)", and(A, and(B, C)) gives "A and (B and C)",
			// while a left and/or operand of and stays bare.
			bool group = (name == "T-or" && (right || node.GetName() == "T-and")) || (name == "T-and" && right && node.GetName() == "T-and");
			return group ? "(" + Text(operand) + ")" : Text(operand);
		}

		private string Join(IList<IlrSyntaxTree.Node> nodes, string separator)
		{
			List<string> texts = new List<string>();
			foreach (IlrSyntaxTree.Node node in nodes)
				texts.Add(Text(node));
			return string.Join(separator, texts);
		}

		/// <summary>The sentence's template, its slots filled in order by the operands.</summary>
		private void WriteSentence(IlrSyntaxTree.Node node, IList<IlrSyntaxTree.Node> operands, StringBuilder buffer)
		{
			IlrSentence sentence = (IlrSentence)IlrSyntaxTreeHelper.FindVocabularyElement(node, _vocabulary);
			int index = 0;
			// Operands fill slots left to right; the number inside the braces is not used. Slots
			// beyond the operands stay as written, and extra operands are dropped.
			string text = SlotPattern.Replace(sentence.GetTextTemplate(), match => index < operands.Count ? Text(operands[index++]) : match.Value);
			buffer.Append(text);
		}

		private void WriteValue(IlrSyntaxTree.Node node, StringBuilder buffer)
		{
			object value = node.GetProperty(IlrSyntaxTree.VALUE);
			IlrConcept concept = node.GetProperty(IlrSyntaxTree.CONCEPT) as IlrConcept;
			// A null value or a missing descriptor falls back to the node's raw contents.
			IlrValueDescriptor descriptor = value == null ? null : IlrBRLDefinitionHelper.GetValueDescriptor(concept, null, _vocabulary);
			buffer.Append(descriptor != null ? descriptor.GetLocalizedText(value, _definition) : node.GetContents());
		}

		private static string Label(IlrConcept concept)
		{
			// A null or empty label falls back to the name. A null concept gives an empty label,
			// whose article is "a".
			return concept == null ? string.Empty : (string.IsNullOrEmpty(concept.GetLabel()) ? concept.GetName() : concept.GetLabel());
		}

		private static string Article(string label)
		{
			// Only the first letter counts: "hour" gets "a" and "user" gets "an".
			return label.Length > 0 && "aeiouAEIOU".IndexOf(label[0]) >= 0 ? "an" : "a";
		}
	}
}
