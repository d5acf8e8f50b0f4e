using System.Collections.Generic;
using ILOG.J2CsMapping.Collections;
using ILOG.Rules.Brl;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.Parsing;
using ILOG.Rules.Brl.Parsing.Parser.Prediction;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Dt.Error;
using ILOG.Rules.Dt.Expression;
using ILOG.Rules.Dt.Model;
using ILOG.Rules.Dt.Model.Expression;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Vocabulary.Model.Helper;

namespace ILOG.Rules.Dt
{
	/// <summary>
	/// Makes and reads the expressions of a decision table against the vocabulary of its
	/// context: column definitions, cells, the otherwise cell and the preconditions. Syntax
	/// trees are built from what the vocabulary reading found: sentences, place holders,
	/// values, variables and concept instances; a text that cannot be read gives a tree whose
	/// single node is an error recovery.
	/// </summary>
	public class IlrDTExpressionManager
	{
		/// <summary>The name of the business rule language the expressions are written in.</summary>
		public const string BAL_DEFINITION = "ILOG/Rules/Brl/Bal60/bal";

		private readonly DTContext _context;
		private string _preconditionText;
		private IlrSyntaxTree _preconditionsTree;
		private IlrDTErrorManagerImpl _errorManager = new IlrDTErrorManagerImpl();
		private ExpressionParser _parser;
		private IlrVocabulary _parserVocabulary;
		private IlrDTExpressionInstance _otherwise;
		private readonly Dictionary<IlrConcept, ISet> _predictions = new Dictionary<IlrConcept, ISet>();

		public IlrDTExpressionManager(DTContext context, string preconditionText)
		{
			_context = context;
			_preconditionText = preconditionText;
		}

		public DTContext GetDTContext()
		{
			return _context;
		}

		public IlrBRLDefinition GetBALDefinition()
		{
			IlrVocabulary vocabulary = _context.GetVocabulary();
			return IlrBRLDefinitions.GetDefinition(BAL_DEFINITION, vocabulary == null ? _context.GetDTRuleElement().GetLocale() : vocabulary.GetLocale());
		}

		public void SetPreconditionText(string text)
		{
			_preconditionText = text;
			_preconditionsTree = null;
			_errorManager = new IlrDTErrorManagerImpl();
		}

		/// <summary>The tree of the preconditions, or null when there are none.</summary>
		public IlrSyntaxTree GetPreconditionsTree()
		{
			if (_preconditionsTree == null && !string.IsNullOrEmpty(_preconditionText))
			{
				_preconditionsTree = ParseSyntaxTree(_preconditionText);
				if (_preconditionsTree != null && _preconditionsTree.HasErrorRecovery())
					_errorManager.AddError(new ExpressionError(ExpressionError.ERROR, "The preconditions '" + _preconditionText + "' do not match the vocabulary.", _preconditionText));
			}
			return _preconditionsTree;
		}

		/// <summary>The errors of the preconditions.</summary>
		public IlrDTErrorManager GetErrorManager()
		{
			GetPreconditionsTree();
			return _errorManager;
		}

		/// <summary>The parser input of preconditions text, in the business action language of the vocabulary.</summary>
		public IlrBRLDefaultParserInput InitPreconditionParserInput(string text, System.Globalization.CultureInfo locale)
		{
			IlrBRLDefinition definition = GetBALDefinition();
			IlrVocabulary vocabulary = _context.GetVocabulary();
			return new IlrBRLDefaultParserInput(text, locale ?? (vocabulary == null ? _context.GetDTRuleElement().GetLocale() : vocabulary.GetLocale()), definition);
		}

		/// <summary>The parser configuration of preconditions: errors reported, variables from the given provider.</summary>
		public IlrBRLDefaultParserConfiguration InitPreconditionParserConfiguration(IlrBRLVariableProvider variableProvider)
		{
			IlrBRLDefaultParserConfiguration configuration = new IlrBRLDefaultParserConfiguration();
			configuration.SetVariableProvider(variableProvider);
			configuration.SetReportingErrors(true);
			return configuration;
		}

		/// <summary>The completion configuration at an offset of an expression, for the given concepts (null: any).</summary>
		public IlrBRLDefaultPredictionConfiguration InitExpressionPredictionConfiguration(int offset, IlrConcept[] expectedConcepts)
		{
			return new IlrBRLDefaultPredictionConfiguration(offset, expectedConcepts, false, false, false, false);
		}

		/// <summary>Forgets the parameter predictions made so far.</summary>
		public void ResetCachedPredictions()
		{
			_predictions.Clear();
		}

		/// <summary>Forgets all readings and predictions, so that a changed vocabulary is read again.</summary>
		public void Invalidate()
		{
			_parser = null;
			_preconditionsTree = null;
			_errorManager = new IlrDTErrorManagerImpl();
			ResetCachedPredictions();
		}

		/// <summary>The cell that holds when no other cell of its partition does.</summary>
		public IlrDTExpressionInstance GetOtherwiseExpression()
		{
			if (_otherwise == null)
				_otherwise = new ExpressionInstance(new ExpressionDefinition(this, string.Empty, null, true, null));
			return _otherwise;
		}

		/// <summary>A column definition, condition or action according to what its text reads as.</summary>
		public ExpressionDefinition CreateDefinitionExpression(string text, IList<string> defaultValues)
		{
			return new ExpressionDefinition(this, text, defaultValues, false, null);
		}

		public IlrDTExpressionDefinition NewConditionExpressionDefinition(string text, IlrSyntaxTree syntaxTree, IList<string> defaultValues)
		{
			return new ExpressionDefinition(this, text, defaultValues, true, null);
		}

		public IlrDTExpressionInstance NewExpressionInstance(IlrDTExpressionDefinition definition)
		{
			return new ExpressionInstance(definition);
		}

		public IlrDTExpressionInstance NewExpressionInstance(IlrDTExpressionDefinition definition, IList<string> parameters)
		{
			return new ExpressionInstance(definition, parameters);
		}

		/// <summary>
		/// A cell whose text replaces its column's: a full expression, or for a condition a
		/// predicate on the column's tested value ("is less than &lt;a number&gt;").
		/// </summary>
		public IlrDTExpressionInstance NewExpressionInstance(string text, bool condition, IList<string> defaultValues, IlrDTExpressionDefinition columnDefinition)
		{
			IlrConcept subject = condition && columnDefinition != null ? columnDefinition.GetHolderRoleConcept() : null;
			return new ExpressionInstance(new ExpressionDefinition(this, text, defaultValues, condition, subject,
				subject == null ? null : ((ExpressionDefinition)columnDefinition).GetSubjectNode().Text));
		}

		/// <summary>
		/// The texts a parameter can take (<see cref="IlrParserPrediction"/>s): the labels of the
		/// instances of its concept, or true and false; kept per concept until
		/// <see cref="ResetCachedPredictions"/>.
		/// </summary>
		public ISet PredictParameter(IlrDTExpressionParameter parameter, bool all)
		{
			IlrConcept concept = ((ExpressionParameter)parameter).GetPlaceHolder().GetConcept();
			if (concept == null)
				return new HashedSet();
			ISet result;
			if (!_predictions.TryGetValue(concept, out result))
			{
				result = new HashedSet();
				if (IlrVocabularyHelper.IsBoolean(concept))
				{
					result.Add(new IlrParserPrediction("true"));
					result.Add(new IlrParserPrediction("false"));
				}
				foreach (IlrConceptInstance instance in concept.GetVocabulary().GetConceptInstances(concept))
					result.Add(new IlrParserPrediction(instance.GetLabel()));
				_predictions[concept] = result;
			}
			return result;
		}

		/// <summary>Reads an expression; null when it does not match the vocabulary.</summary>
		internal ExpressionParser.Node ReadExpression(string text, bool condition, IlrConcept subject)
		{
			ExpressionParser parser = GetParser();
			if (parser == null || text.Trim().Length == 0)
				return null;
			ExpressionParser.Node node = parser.Parse(text, false);
			if (node == null && !condition)
				node = parser.Parse(text, true);
			if (node == null && subject != null)
				node = parser.ParsePredicate(text, subject);
			return node;
		}

		/// <summary>Reads a value of the concept; null when the text is none.</summary>
		internal ExpressionParser.Node ReadTerm(string text, IlrConcept concept)
		{
			ExpressionParser.Node node = ReadExpression(text, true, null);
			return node != null && (concept == null || node.Concept == null || IlrVocabularyHelper.IsSubConceptOf(node.Concept, concept, concept.GetVocabulary())) ? node : null;
		}

		/// <summary>The syntax tree of a text, or null for an empty text.</summary>
		public IlrSyntaxTree ParseSyntaxTree(string text)
		{
			if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
				return null;
			IlrSyntaxTree tree = new IlrSyntaxTree(_context.GetVocabulary(), GetBALDefinition());
			tree.SetText(text);
			ExpressionParser.Node node = ReadExpression(text, false, null);
			if (node == null)
			{
				IlrSyntaxTree.Node error = new IlrSyntaxTree.Node("T-error", IlrSyntaxTreeType.ERROR);
				error.SetContents(text);
				error.SetPosition(0, text.Length);
				error.SetErrorRecovery(true);
				tree.SetRoot(error);
			}
			else
				tree.SetRoot(ToTreeNode(node));
			return tree;
		}

		private static IlrSyntaxTree.Node ToTreeNode(ExpressionParser.Node node)
		{
			IlrSyntaxTree.Node result;
			if (node.Sentence != null)
			{
				result = new IlrSyntaxTree.Node("T-sentence", IlrSyntaxTreeType.VOCABULARY);
				result.SetProperty(IlrSyntaxTree.ELEMENT, node.Sentence);
				foreach (ExpressionParser.Node argument in node.Arguments)
				{
					if (argument != null && argument.Text.Length > 0)
						result.AddSubNode(ToTreeNode(argument));
				}
			}
			else if (node.IsPlaceHolder)
			{
				result = new IlrSyntaxTree.Node("T-placeholder", IlrSyntaxTreeType.VALUE);
				result.SetPlaceHolder(true);
			}
			else if (node.IsLiteral)
			{
				result = new IlrSyntaxTree.Node("T-value", IlrSyntaxTreeType.VALUE);
				if (node.Concept != null)
					result.SetProperty(IlrSyntaxTree.VALUE, ExpressionParameter.ReadValue(node.Text, node.Concept));
			}
			else
			{
				IlrConceptInstance instance = node.Concept == null ? null : ExpressionParser.FindInstance(node.Concept.GetVocabulary(), node.Text);
				result = instance != null ? new IlrSyntaxTree.Node("T-instance", IlrSyntaxTreeType.VOCABULARY) : new IlrSyntaxTree.Node("T-variable", IlrSyntaxTreeType.VARIABLE);
				if (instance != null)
					result.SetProperty(IlrSyntaxTree.ELEMENT, instance);
			}
			result.SetContents(node.Text);
			result.SetPosition(node.Offset, node.Text.Length);
			if (node.Concept != null)
				result.SetProperty(IlrSyntaxTree.CONCEPT, node.Concept);
			return result;
		}

		private ExpressionParser GetParser()
		{
			IlrVocabulary vocabulary = _context.GetVocabulary();
			if (_parser == null || _parserVocabulary != vocabulary)
			{
				_parserVocabulary = vocabulary;
				IlrDTVariableManager variables = _context.GetVariableManager();
				_parser = vocabulary == null ? null : new ExpressionParser(vocabulary, variables == null ? (System.Func<string, IlrConcept>)null : variables.GetVariableConcept);
			}
			return _parser;
		}
	}
}
