using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ILOG.Rules.Brl;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Dt.Model;
using ILOG.Rules.Dt.Model.Expression;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Vocabulary.Model.Bom;
using ILOG.Rules.Vocabulary.Model.Helper;

namespace ILOG.Rules.Dt.Expression
{
	/// <summary>
	/// Services on decision table expressions: collection literals ("{a, b}"), default place
	/// holders, the kind of tested value, comparison and migration of cells.
	/// </summary>
	public static class ExpressionHelper
	{
		private const string Marker = "<...>";

		/// <summary>The separator of collection items, the "CollectionSeparator" preference (",").</summary>
		public static string GetCollectionSeparator(DTContext context)
		{
			IlrDTResourceManager resources = context == null ? null : context.GetResourceManager();
			return resources == null ? "," : resources.GetPreference("CollectionSeparator", ",");
		}

		/// <summary>
		/// The form of a collection literal, the "CollectionTemplate" preference ("{&lt;...&gt;}"):
		/// the items stand at "&lt;...&gt;".
		/// </summary>
		public static string GetCollectionTemplate(DTContext context)
		{
			IlrDTResourceManager resources = context == null ? null : context.GetResourceManager();
			return resources == null ? "{" + Marker + "}" : resources.GetPreference("CollectionTemplate", "{" + Marker + "}");
		}

		public static string AddCollectionDecorations(DTContext context, string text)
		{
			string template = GetCollectionTemplate(context);
			return template.IndexOf(Marker) < 0 ? "{" + text + "}" : template.Replace(Marker, text);
		}

		/// <summary>Removes the delimiters of the collection template around the text, when present.</summary>
		public static string RemoveCollectionDecorations(DTContext context, string text)
		{
			string template = GetCollectionTemplate(context);
			int index = template.IndexOf(Marker);
			string first = index >= 0 ? template.Substring(0, index) : "{";
			string last = index >= 0 ? template.Substring(index + Marker.Length) : "}";
			text = text.Trim();
			if (text.StartsWith(first) && text.EndsWith(last) && text.Length >= first.Length + last.Length)
				text = text.Substring(first.Length, text.Length - first.Length - last.Length).Trim();
			return text;
		}

		/// <summary>
		/// The items of a collection literal "{a, "b, c"}": the texts between the commas outside
		/// quotes, trimmed; an empty collection has none.
		/// </summary>
		public static IList<string> SplitCollection(string text)
		{
			List<string> items = new List<string>();
			text = text.Trim();
			if (text.StartsWith("{") && text.EndsWith("}"))
				text = text.Substring(1, text.Length - 2);
			if (text.Trim().Length == 0)
				return items;
			StringBuilder item = new StringBuilder();
			char quote = '\0';
			foreach (char c in text)
			{
				if (quote != '\0')
				{
					if (c == quote)
						quote = '\0';
				}
				else if (c == '"' || c == '\'')
					quote = c;
				else if (c == ',')
				{
					items.Add(item.ToString().Trim());
					item.Length = 0;
					continue;
				}
				item.Append(c);
			}
			items.Add(item.ToString().Trim());
			return items;
		}

		/// <summary>Whether the node is a condition: a predicate sentence, or a value of the boolean concept.</summary>
		public static bool IsPredicate(IlrSyntaxTree.Node node)
		{
			if (node == null)
				return false;
			IlrSentence sentence = node.GetVocabularyElement() as IlrSentence;
			if (sentence != null && sentence.GetCategory() == IlrSentenceCategory.PREDICATE_LITERAL)
				return true;
			IlrConcept concept = node.GetProperty(IlrSyntaxTree.CONCEPT) as IlrConcept;
			return concept != null && IlrVocabularyHelper.IsBoolean(concept);
		}

		/// <summary>The text of a new, empty condition or action column.</summary>
		public static string GetDefaultPlaceHolder(IlrDTExpressionManager manager, bool condition)
		{
			return condition ? "<a condition>" : "<an action>";
		}

		/// <summary>
		/// How the tested number varies: ":discrete" when the member that gives it has an integer
		/// type, ":continuous" for a floating-point type, null for anything else.
		/// </summary>
		public static string GetExpressionType(ExpressionDefinition definition)
		{
			IlrConcept holder = definition.GetHolderRoleConcept();
			if (holder == null || !IlrVocabularyHelper.IsNumber(holder))
				return null;
			ExpressionParser.Node subject = definition.GetSubjectNode();
			IlrBOMVocabulary vocabulary = holder.GetVocabulary() as IlrBOMVocabulary;
			if (subject == null || subject.Sentence == null || vocabulary == null)
				return null;
			ILOG.CoreRuleEngine.Bom.IlrMember member = vocabulary.GetMember(subject.Sentence.GetFactType());
			ILOG.CoreRuleEngine.Bom.IlrType type = member == null ? null : member.GetMemberType();
			if (type == null)
				return null;
			if (IlrBOMVocabularyHelper.IsInteger(type))
				return ":discrete";
			return IlrBOMVocabularyHelper.IsFloat(type) ? ":continuous" : null;
		}

		/// <summary>The item texts of a collection parameter, or its text alone; null when it has no text.</summary>
		public static IList<string> GetParameterValues(IlrDTExpressionParameter parameter)
		{
			string text = parameter.GetText();
			if (text == null)
				return null;
			return IsCollection(parameter) ? SplitCollection(text) : new List<string> { text };
		}

		public static bool IsCollection(IlrDTExpressionParameter parameter)
		{
			return parameter.GetCardinality() == IlrCardinality.MULTIPLE_LITERAL;
		}

		/// <summary>
		/// Compares the values of two literal parameters; numbers compare by value whatever their
		/// type. Throws <see cref="ArgumentException"/> when they cannot be compared.
		/// </summary>
		public static int Compare(IlrDTExpressionParameter parameter1, IlrDTExpressionParameter parameter2)
		{
			object v1 = parameter1 == null ? null : parameter1.GetValue();
			object v2 = parameter2 == null ? null : parameter2.GetValue();
			if (v1 == null || v2 == null)
				throw new ArgumentException("Only literal parameters can be compared.");
			if ((v1 is long || v1 is double) && (v2 is long || v2 is double))
				return Convert.ToDouble(v1).CompareTo(Convert.ToDouble(v2));
			if (v1.GetType() == v2.GetType() && v1 is IComparable)
				return ((IComparable)v1).CompareTo(v2);
			throw new ArgumentException("The parameters '" + v1 + "' and '" + v2 + "' cannot be compared.");
		}

		/// <summary>
		/// Moves a cell to a new column definition: when the new definition has as many place
		/// holders, each of a concept that accepts the old one's, the cell keeps its parameter
		/// texts on the new definition; else it stays on its old definition.
		/// </summary>
		public static IlrDTExpressionInstance MigrateExpression(IlrDTExpressionInstance instance, IlrDTExpressionDefinition oldDefinition, IlrDTExpressionDefinition newDefinition)
		{
			IList<IlrDTExpressionPlaceHolder> oldPlaceHolders = instance.GetDefinition().GetPlaceHolders();
			IList<IlrDTExpressionPlaceHolder> newPlaceHolders = newDefinition.GetPlaceHolders();
			bool compatible = oldPlaceHolders.Count == newPlaceHolders.Count;
			for (int i = 0; compatible && i < newPlaceHolders.Count; i++)
			{
				IlrConcept oldConcept = oldPlaceHolders[i].GetConcept();
				IlrConcept newConcept = newPlaceHolders[i].GetConcept();
				compatible = oldPlaceHolders[i].GetCardinality() == newPlaceHolders[i].GetCardinality()
					&& (oldConcept == null || newConcept == null || IlrVocabularyHelper.IsSubConceptOf(oldConcept, newConcept, newConcept.GetVocabulary()));
			}
			List<string> texts = new List<string>();
			foreach (IlrDTExpressionParameter p in instance.GetParameters())
				texts.Add(p.GetText());
			return new ExpressionInstance(compatible ? newDefinition : instance.GetDefinition(), texts);
		}

		public static IList<IlrBRLTemplateInfo> ComputeFreezeForConditionExpressionInstance(ExpressionInstance instance)
		{
			return ComputeFreeze(instance);
		}

		public static IList<IlrBRLTemplateInfo> ComputeFreezeForActionExpressionInstance(ExpressionInstance instance)
		{
			return ComputeFreeze(instance);
		}

		/// <summary>
		/// The regions of a cell that come from its definition and cannot be edited: every
		/// sentence of the read definition, as a path of role positions from the top
		/// ("/expression", "/expression/role[1]", ...); the place holders stay editable.
		/// </summary>
		private static IList<IlrBRLTemplateInfo> ComputeFreeze(ExpressionInstance instance)
		{
			List<IlrBRLTemplateInfo> result = new List<IlrBRLTemplateInfo>();
			ExpressionDefinition definition = instance.GetDefinition() as ExpressionDefinition;
			ExpressionParser.Node root = definition == null ? null : definition.GetRoot();
			if (root != null)
				Freeze(root, "/expression", result);
			return result;
		}

		private static void Freeze(ExpressionParser.Node node, string path, List<IlrBRLTemplateInfo> result)
		{
			if (node.Sentence == null)
				return;
			result.Add(new IlrBRLTemplateInfo(path));
			for (int i = 0; i < node.Arguments.Length; i++)
			{
				if (node.Arguments[i] != null)
					Freeze(node.Arguments[i], path + "/role[" + i + "]", result);
			}
		}
	}
}
