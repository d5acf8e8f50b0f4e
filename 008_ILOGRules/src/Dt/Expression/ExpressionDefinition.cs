using System.Collections.Generic;
using System.Text.RegularExpressions;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Dt.Error;
using ILOG.Rules.Dt.Model;
using ILOG.Rules.Dt.Model.Expression;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Dt.Expression
{
	/// <summary>
	/// The expression of a decision table column, such as "the age of 'the customer' is between
	/// &lt;min&gt; and &lt;max&gt;": its place holders, in text order, with their default
	/// values and the concepts of the roles they fill, its top sentence and the concept of the
	/// value it tests (its holder role). Read lazily from the vocabulary; <see cref="Reset"/>
	/// reads it again.
	/// </summary>
	public class ExpressionDefinition : IlrDTExpressionDefinition
	{
		private static readonly Regex PlaceHolderRegex = new Regex("<[^<>]*>");

		private readonly IlrDTExpressionManager _manager;
		private readonly string _text;
		private readonly IList<string> _defaultValues;
		private readonly bool _condition;
		private readonly IlrConcept _subject;
		private readonly string _subjectText;
		private bool _read;
		private ExpressionParser.Node _root;
		private List<IlrDTExpressionPlaceHolder> _placeHolders;
		private IlrDTErrorManagerImpl _errorManager;
		private IlrSyntaxTree _syntaxTree;

		/// <param name="manager">The expression manager of the table.</param>
		/// <param name="text">The expression text.</param>
		/// <param name="defaultValues">The default values of the place holders, or null.</param>
		/// <param name="condition">Whether the expression is a condition (else a condition or an action).</param>
		/// <param name="subject">For a predicate written without its value ("is less than &lt;a number&gt;"), the concept of that value.</param>
		/// <param name="subjectText">The text of that value, which a rule puts before the predicate.</param>
		public ExpressionDefinition(IlrDTExpressionManager manager, string text, IList<string> defaultValues, bool condition, IlrConcept subject, string subjectText = null)
		{
			_subjectText = subjectText;
			_manager = manager;
			_text = text ?? string.Empty;
			_defaultValues = defaultValues;
			_condition = condition;
			_subject = subject;
		}

		public IlrDTExpressionManager GetManager()
		{
			return _manager;
		}

		public bool IsCondition()
		{
			return _condition;
		}

		public string GetExpressionText()
		{
			return _text;
		}

		public DTContext GetDTContext()
		{
			return _manager.GetDTContext();
		}

		/// <summary>Forgets what was read, so the next use reads the text again.</summary>
		public void Reset()
		{
			_read = false;
			_root = null;
			_placeHolders = null;
			_errorManager = null;
			_syntaxTree = null;
		}

		public IlrSyntaxTree GetSyntaxTree()
		{
			if (_syntaxTree == null)
				_syntaxTree = _manager.ParseSyntaxTree(_text);
			return _syntaxTree;
		}

		public IlrDTErrorManager GetErrorManager()
		{
			Read();
			return _errorManager;
		}

		public IList<IlrDTExpressionPlaceHolder> GetPlaceHolders()
		{
			Read();
			return _placeHolders;
		}

		public int GetPlaceHolderCount()
		{
			return GetPlaceHolders().Count;
		}

		/// <summary>
		/// The concept of the tested value: the holder role's value of the top predicate, else
		/// the concept of the whole expression.
		/// </summary>
		public IlrConcept GetHolderRoleConcept()
		{
			ExpressionParser.Node subject = GetSubjectNode();
			return subject == null ? null : subject.Concept;
		}

		internal ExpressionParser.Node GetRoot()
		{
			Read();
			return _root;
		}

		/// <summary>The read text of the tested value: the holder role of the top predicate, else the top.</summary>
		internal ExpressionParser.Node GetSubjectNode()
		{
			Read();
			if (_root != null && _root.Sentence != null && _root.Sentence.GetCategory() == IlrSentenceCategory.PREDICATE_LITERAL)
				return _root.Arguments[0];
			return _root;
		}

		public IlrSentence GetSentence()
		{
			Read();
			return _root == null ? null : _root.Sentence;
		}

		public bool IsExpressionValid()
		{
			Read();
			return _root != null && _errorManager.IsEmpty();
		}

		private void Read()
		{
			if (_read)
				return;
			_read = true;
			_errorManager = new IlrDTErrorManagerImpl();
			_placeHolders = new List<IlrDTExpressionPlaceHolder>();
			_root = _manager.ReadExpression(_text, _condition, _subject);
			List<ExpressionParser.Node> nodes = new List<ExpressionParser.Node>();
			if (_root != null)
				_root.CollectPlaceHolders(nodes);
			else if (_text.Trim().Length > 0)
				_errorManager.AddError(new ExpressionError(ExpressionError.ERROR, "The expression '" + _text + "' does not match the vocabulary.", _text));
			// Place holders the reading did not reach keep their text but have no concept.
			MatchCollection matches = PlaceHolderRegex.Matches(_text);
			for (int i = 0; i < matches.Count; i++)
			{
				ExpressionParser.Node node = nodes.Find(n => n.Offset == matches[i].Index);
				string defaultValue = _defaultValues != null && i < _defaultValues.Count ? _defaultValues[i] : null;
				_placeHolders.Add(new ExpressionPlaceHolder(matches[i].Value, defaultValue,
					node == null ? null : node.Concept, node == null ? null : node.Cardinality));
			}
		}

		/// <summary>
		/// A text of this definition as a whole expression: when it was read as a predicate
		/// without its value (that value's node has no text), the value's text comes first.
		/// </summary>
		internal string Complete(string text)
		{
			Read();
			return _subjectText != null && _root != null && _root.Arguments[0].Text.Length == 0 ? _subjectText + " " + text : text;
		}

		/// <summary>The text with the place holders replaced by the given texts; a null text keeps its place holder.</summary>
		internal string Substitute(IList<string> texts)
		{
			int i = 0;
			return PlaceHolderRegex.Replace(_text, m =>
			{
				string text = i < texts.Count ? texts[i] : null;
				i++;
				return text ?? m.Value;
			});
		}

		public override string ToString()
		{
			return _text;
		}
	}
}
