using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel.Design;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.Rules.Brl;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.Parsing;
using ILOG.Rules.Brl.Parsing.Parser;
using ILOG.Rules.Brl.Parsing.Parser.Earley;
using ILOG.Rules.Brl.Semantic;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Model;
using ILOG.Rules.Vocabulary;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Parser {
	/// <summary>
	/// Parses rule input with a BRL parser.
	/// See <see cref="ILOG.Rules.Brl.Parsing.Parser.IlrParser"/>.
	/// </summary>
	/// <seealso cref="ILOG.Rules.Parser.RuleParser.StartParsing"/>
	/// <seealso cref="ILOG.Rules.Parser.RuleParser.EndParsing"/>
	public class RuleParser {
		/// <summary>
		/// Two parsers are equal when they share a culture LCID and BRL definition name; the hash
		/// uses only the LCID, so equal parsers always hash alike.
		/// </summary>
		public static readonly IEqualityComparer<RuleParser> EqualityComparer
			= new RuleParserEqualityComparer();

		/// <summary>
		/// Framework inner use only
		/// </summary>
		private class RuleParserEqualityComparer : IEqualityComparer<RuleParser> {
			bool IEqualityComparer<RuleParser>.Equals(RuleParser x, RuleParser y) {
				// Compares names, not definition instances, so parsers generated separately from
				// the same definition compare equal.
				return x.Culture.LCID == y.Culture.LCID
					&& x.BrlParser.GetDefinition().GetName()
						== y.BrlParser.GetDefinition().GetName();
			}

			int IEqualityComparer<RuleParser>.GetHashCode(RuleParser obj) {
				return obj.Culture.LCID;
			}
		}

		/// <summary>
		/// Create the rule parser not based on a <see cref="RuleSet"/>.
		/// </summary>
		/// <param name="bomModel">The BOM model for generating a vocabulary</param>
		/// <param name="ruleModel">The rule model</param>
		/// <param name="culture">The culture</param>
		/// <returns></returns>
		public static RuleParser Create(BomModel bomModel, RuleModel ruleModel,
			CultureInfo culture) {
			// Default BRL definition name used when the caller does not pick one.
			return Create(bomModel, ruleModel, culture, "ILOG/Rules/Brl/Bal60/bal");
		}

		/// <summary>
		/// Create the rule parser not based on a <see cref="RuleSet"/> and
		/// with the specified BRL definition.
		/// </summary>
		/// <param name="bomModel">The BOM model for generating a vocabulary</param>
		/// <param name="ruleModel">The rule model</param>
		/// <param name="culture">The culture</param>
		/// <param name="definition">The name of the BRL definition</param>
		/// <returns></returns>
		public static RuleParser Create(
			BomModel bomModel, RuleModel ruleModel,
			CultureInfo culture,
			string definition) {
			// The vocabulary is built from the BOM for this culture, and the parser's Culture
			// later comes back from that vocabulary's locale.
			IlrVocabulary vocabulary =
				VocabularyBuilder.CreateVocabulary(bomModel, culture);
			return Create(vocabulary, ruleModel, definition, false);
		}

		/// <summary>
		/// Create the rule parser with the provided <see cref="IlrVocabulary"/>.
		/// </summary>
		/// <param name="vocabulary">The vocabulary</param>
		/// <param name="ruleModel">The rule model</param>
		/// <param name="definition">The name of the BRL definition</param>
		/// <returns></returns>
		public static RuleParser Create(
			IlrVocabulary vocabulary,
			RuleModel ruleModel,
			string definition) {
			return Create(vocabulary, ruleModel, definition, false);
		}

		/// <summary>
		/// Create the rule parser with the provided <see cref="IlrVocabulary"/>.
		/// </summary>
		/// <param name="vocabulary">The vocabulary</param>
		/// <param name="ruleModel">The rule model</param>
		/// <param name="definition">The name of the BRL definition</param>
		/// <param name="ignoreCase">Ignore case flag</param>
		/// <returns></returns>
		public static RuleParser Create(
			IlrVocabulary vocabulary,
			RuleModel ruleModel,
			string definition,
			bool ignoreCase) {
			// The definition is looked up per name and locale, so callers asking for the same pair
			// can get the same instance, which is why it is locked below.
			IlrBRLDefinition brlDefinition =
				IlrBRLDefinitions.GetDefinition(definition, vocabulary.GetLocale());
			RuleParser parser;
			// The keyword case flag is set on the shared definition only while the parsing tables
			// are generated, then put back, so other parsers built from it do not inherit it; the
			// lock keeps concurrent Create calls from seeing the temporary value.
			lock (brlDefinition) {
				if (ignoreCase) {
					((IlrPropertyBundle)brlDefinition.GetBRLProperties())
						.SetProperty("keywordIgnoreCase", "true");
				}
				IlrBRLParsingGenerator generator = new IlrBRLParsingGenerator(vocabulary, brlDefinition);
				parser = new RuleParser(generator.Generate());
				// The flag is reset to "false", not to its earlier value, and it is not reset if
				// Generate throws.
				if (ignoreCase) {
					((IlrPropertyBundle)brlDefinition.GetBRLProperties())
						.SetProperty("keywordIgnoreCase", "false");
				}
			}
			// Without a rule model no variable provider is set, so parameters are not offered
			// unless VariableProvider is assigned later.
			if (ruleModel != null) {
				parser._variableProvider = new RuleSetParameterVariableProvider(ruleModel);
			}
			// Only the first parser made over a vocabulary with a rule model registers its service
			// container; later calls keep that container and the rule model held in it.
			if (ruleModel != null && !vocabulary.HasProperty(typeof(IServiceContainer).Name)) {

				IServiceContainer serviceContainer = new ServiceContainer();
				serviceContainer.AddService(typeof(RuleModel), ruleModel);

				vocabulary.SetProperty(typeof(IServiceContainer).Name, serviceContainer);
			}
			return parser;
		}

		/// <summary>
		/// Starting to parse a rule input.
		/// </summary>
		public event EventHandler<RuleParserEventArgs> StartParsing;

		/// <summary>
		/// Ending to parse a rule input.
		/// </summary>
		public event EventHandler<RuleParserEventArgs> EndParsing;

		readonly IlrBRLEarleyParser _brlParser;
		IlrBRLVariableProvider _variableProvider;
		bool _isParsing;
		bool _isPredicting;
		private string[] _categoriesFilter;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="brlParser"> The BRL parser.</param> 
		public RuleParser(IlrBRLEarleyParser brlParser) {
			_brlParser = brlParser;
		}

		/// <summary>Get or set a variable provider. Used to have the representation of all parameters
		/// even when the <code>IlrRuleArtifactParserInput</code> is <code>null</code>.
		/// </summary>
		/// <seealso cref="IlrBRLVariableProvider"/>
		/// <seealso cref="IlrRuleArtifactParserInput"/>
		public IlrBRLVariableProvider VariableProvider {
			get { return _variableProvider; }
			set { this._variableProvider = value; }
		}

		public CultureInfo Culture {
			get { return _brlParser.GetVocabulary().GetLocale(); }
		}

		public IlrBRLEarleyParser BrlParser {
			get { return _brlParser; }
		}

		public IlrBRLSemanticContext SemanticContext {
			get { return (IlrBRLSemanticContext)_brlParser.GetContext(); }
		}

		private bool IsParsing {
			get { return _isParsing; }
			set { this._isParsing = value; }
		}

		private bool IsPredicting {
			get { return _isPredicting; }
			set { this._isPredicting = value; }
		}

		/// <summary>
		/// Raises the StartParsing event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnStartParsing(RuleParserEventArgs e) {
			if (StartParsing != null) {
				StartParsing(this, e);
			}
		}

		/// <summary>
		/// Raises the EndParsing event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnEndParsing(RuleParserEventArgs e) {
			if (EndParsing != null) {
				EndParsing(this, e);
			}
		}

		/// <summary>
		/// <p>
		/// Parses the rule parser input with error recovery disabled.
		/// </p>
		/// <param name="input">The rule parser input.</param>
		/// <param name="forceParsing">Parse even if the text did not change.</param>
		/// <returns>
		/// Returns <code>true</code> if the input was parsed.
		/// </returns>
		public bool QuickParse(IRuleParserInput input, bool forceParsing) {
			// Error recovery is turned off for this one parse and restored afterwards; the setting
			// is not restored if Parse throws.
			bool errorRecovery = _brlParser.IsErrorRecoveryEnabled();
			_brlParser.SetErrorRecoveryEnabled(false);

			bool result = Parse(input, forceParsing);

			_brlParser.SetErrorRecoveryEnabled(errorRecovery);
			return result;
		}

		/// <summary>
		/// <p>
		/// Parses the rule parser input.
		/// </p>
		/// <param name="input">The rule parser input.</param>
		/// <param name="forceParsing">Parse even if the text did not change.</param>
		/// <returns>
		/// Returns <code>true</code> if the input was parsed.
		/// </returns>
		public bool Parse(IRuleParserInput input, bool forceParsing) {
			string ruleText = input.RuleText;
			// Parsing is skipped when the text equals the text last parsed, unless forced; a null
			// LastParsedText always triggers a parse.
			if (forceParsing || input.LastParsedText == null
				|| input.LastParsedText != ruleText) {
				// The Earley parser keeps state between calls, so parse and predict on one parser
				// are serialized on it.
				lock (_brlParser) {
					ParseCore(input, ruleText);
				}
				return true;
			}
			return false;
		}

		private void ParseCore(IRuleParserInput input, string ruleText) {
			// Null text is parsed as empty input.
			if (ruleText == null) {
				ruleText = "";
			}

			IlrBRLParserInput inputDef = input.ConvertToBRLParserInput();
			if (inputDef == null) {
				// When the input supplies no BRL input of its own, the category set comes from its
				// category names; otherwise the set is taken from the supplied input so Categories
				// matches what was parsed.
				CategoriesFilter = input.Categories;
				inputDef = new IlrBRLDefaultParserInput(ruleText, this.Culture, BrlParser.GetDefinition());
				((IlrBRLDefaultParserInput)inputDef).SetCategoryFilter(_categories);
			}
			else {
				_categories = inputDef.GetCategoryFilter();
			}

			IlrBRLParserConfigurationDef config = input.ParserConfiguration;
			// Fallback configuration used when the input provides none, carrying this parser's
			// variable provider and the input's error reporting flag.
			if (config == null) {
				IlrBRLDefaultParserConfiguration brlParserConfig = new IlrBRLDefaultParserConfiguration();
				brlParserConfig.SetVariableProvider(_variableProvider);
				brlParserConfig.SetReportingErrors( input.IsReportingErrors );
				config = brlParserConfig;
			}
			_brlParser.Parse(inputDef,
				new BrlConfiguration(this, input, config),
				null);
			// Recorded only after Parse returns, so an exception leaves the old text and the next
			// Parse call retries.
			input.LastParsedText = ruleText;
		}

		private ISet _categories;
		public ISet Categories {
			get {
				return _categories;
			}
		}

		public ISet CreateCategorySet(string[] categoriesFilter) {
			return CreateCategorySet(categoriesFilter, SemanticContext.GetCategoryManager());
		}

		/// <summary>
		/// Null or empty filter means every category. "Any" maps to the any category; unknown names
		/// are dropped and duplicates are added once. For example {"Any", "x", "Any"} with unknown
		/// "x" gives a set holding only the any category.
		/// </summary>
		public static ISet CreateCategorySet(string[] categoriesFilter,
			IlrCategoryManager categoryManager) {
			ISet set = new HashedSet();
			if (categoriesFilter == null || categoriesFilter.Length == 0) {
				set.Add(IlrCategoryManager.ANY_CATEGORY);
			}
			else {
				for (int i = 0; i < categoriesFilter.Length; i++) {
					string category = categoriesFilter[i];
					IlrCategory cat = "Any".Equals(category) ? IlrCategoryManager.ANY_CATEGORY
						: categoryManager.GetCategory(category);
					if (cat != null && !set.Contains(cat)) {
						set.Add(cat);
					}
				}
			}
			return set;
		}

		/// <summary>
		/// The array is copied so later changes to the caller's array are not seen by
		/// CategoriesChanged; the set is rebuilt only when the names differ.
		/// </summary>
		private string[] CategoriesFilter {
			set {
				if (CategoriesChanged(_categoriesFilter, value)) {
					if (value != null) {
						_categoriesFilter = new String[value.Length];
						Array.Copy(value, _categoriesFilter, value.Length);
					}
					else {
						_categoriesFilter = null;
					}
					_categories = CreateCategorySet(_categoriesFilter);
				}
			}
		}

		/// <summary>
		/// Compares element by element with ordinal string equality, so the same names in another
		/// order count as a change.
		/// </summary>
		public static bool CategoriesChanged(string[] oldCategories, string[] newCategories) {
			bool changed = false;
			if (newCategories == null) {
				if (oldCategories != null) {
					changed = true;
				}
			}
			else {
				if (oldCategories == null) {
					changed = true;
				}
				else {
					if (oldCategories.Length != newCategories.Length) {
						changed = true;
					}
					else {
						for (int i = 0; i < newCategories.Length; i++) {
							if (newCategories[i] != oldCategories[i]) {
								changed = true;
								break;
							}
						}
					}
				}
			}
			return changed;
		}

		public void Predict(IRuleParserInput input, IlrBRLPredictionConfigurationDef predictionConfiguration) {
			lock (_brlParser) {
				string ruleText = input.RuleText;
				if (ruleText == null) {
					ruleText = "";
				}
				// Unlike ParseCore, the filter is always refreshed here, even when the input
				// supplies its own BRL input.
				CategoriesFilter = input.Categories;
				IlrBRLParserInput inputDef = input.ConvertToBRLParserInput();
				if (inputDef == null) {
					IlrBRLDefaultParserInput defaultInputDef =
						new IlrBRLDefaultParserInput(ruleText, this.Culture, BrlParser.GetDefinition());

					defaultInputDef.SetCategoryFilter(this.Categories);
					inputDef = defaultInputDef;
				}
				IlrBRLParserConfigurationDef config = input.ParserConfiguration;
				if (config == null) {
					IlrBRLDefaultParserConfiguration brlParserConfig = new IlrBRLDefaultParserConfiguration();
					brlParserConfig.SetVariableProvider(_variableProvider);
					brlParserConfig.SetReportingErrors( input.IsReportingErrors );
					config = brlParserConfig;
				}
				try {
					// While predicting, the start and stop callbacks raise no events and do not
					// touch IsParsing, so prediction runs never look like user parses.
					IsPredicting = true;
					_brlParser.Parse(inputDef,
						new BrlConfiguration(this, input, config),
						predictionConfiguration);
				}
				finally {
					IsPredicting = false;
				}
			}
		}

		public void Predict(IRuleParserInput input, int offset, IlrSyntaxTree.Node node,
			bool templatePrediction, IlrBRLPredictions predictions) {
			lock (_brlParser) {
				IlrConcept[] specificConcept = null;
				// When the caret sits on a placeholder, prediction is narrowed to that
				// placeholder's concept.
				if (node != null && node.IsPlaceHolder()) {
					IlrConcept concept = node.GetPlaceHolderConcept();
					if (concept != null) {
						specificConcept = new[] { concept };
					}
				}
				IlrBRLDefaultPredictionConfiguration predictionConfiguration =
					new IlrBRLDefaultPredictionConfiguration(offset,
				specificConcept,
				false,
				templatePrediction,
				false,
				false);
				predictionConfiguration.SetPredictions(predictions);
				Predict(input,
					predictionConfiguration);
			}
		}

		/// <summary>
		/// Framework inner use only
		/// </summary>
		private class BrlConfiguration : IlrBRLParserConfigurationDef, IlrParserProcessor, IlrBRLParserConfigurationDef2, IEventListener {
			private IlrBRLParserConfigurationDef _defaultConfiguration;
			private IRuleParserInput _input;
			private RuleParser _parser;

			public BrlConfiguration(RuleParser parser, IRuleParserInput input,
				IlrBRLParserConfigurationDef defaultConfiguration) {
				this._defaultConfiguration = defaultConfiguration;
				this._input = input;
				this._parser = parser;
			}

			public IDictionary<string, object> GetExtensionProperties() {
				return _defaultConfiguration.GetExtensionProperties();
			}

			public IlrBRLMarkerFilter GetMarkerFilter() {
				return _defaultConfiguration.GetMarkerFilter();
			}

			public IList<IlrEarleyParser.Processor> GetPostProcessors() {
				return _defaultConfiguration.GetPostProcessors();
			}

			public IList<IlrBRL.SyntaxTreeProcessor> GetSyntaxTreeProcessors() {
				return _defaultConfiguration.GetSyntaxTreeProcessors();
			}

			public IlrBRLSemanticContext.SyntaxTreeListener GetSyntaxTreeListener() {
				return _defaultConfiguration.GetSyntaxTreeListener();
			}

			public IlrBRLVariableProvider GetVariableProvider() {
				return _defaultConfiguration.GetVariableProvider();
			}

			public bool IsDecorating() {
				return _defaultConfiguration.IsDecorating();
			}

			public bool IsReportingErrors() {
				// Errors are reported if either the input or the wrapped configuration asks for
				// them.
				return (_input.IsReportingErrors || _defaultConfiguration.IsReportingErrors());
			}

			public bool PatternModeEnabled() {
				return _defaultConfiguration.PatternModeEnabled();
			}

			public bool UseAutomaticVariables() {
				return _defaultConfiguration.UseAutomaticVariables();
			}

			/// <summary>
			/// The wrapped configuration must also implement IlrParserProcessor and
			/// IlrBRLParserConfigurationDef2, or these casts throw.
			/// </summary>
			void IlrParserProcessor.ParsingAborted(Exception t) {
				((IlrParserProcessor)_defaultConfiguration).ParsingAborted(t);
			}

			void IlrParserProcessor.ReportErrors(IlrErrorReporter reporter) {
				((IlrParserProcessor)_defaultConfiguration).ReportErrors(reporter);
			}

			void IlrParserProcessor.StartParsing(IlrParser parser, System.IO.TextReader input) {
				((IlrParserProcessor)_defaultConfiguration).StartParsing(parser, input);
				if (_parser.IsPredicting) {
					return;
				}
				// The parser's own event is raised before the input's; on stop the order is
				// reversed, so the two nest.
				_parser.IsParsing = true;
				if (_input != null) {
					_parser.OnStartParsing(new RuleParserEventArgs(_input));
					_input.OnStartParsing(_parser);
				}
			}


			void IlrParserProcessor.StopParsing(object res) {
				((IlrParserProcessor)_defaultConfiguration).StopParsing(res);
				if (_parser.IsPredicting) {
					return;
				}
				_parser.IsParsing = false;
				if (_input != null) {
					_input.OnEndParsing(_parser, res as IlrSyntaxTree);
					_parser.OnEndParsing(new RuleParserEventArgs(_input));
				}
			}

			void IlrBRLParserConfigurationDef2.MarkerAdded(IlrBRLMarker marker) {
				((IlrBRLParserConfigurationDef2)_defaultConfiguration).MarkerAdded(marker);
				// Markers become parsing errors only during a real parse, never during prediction,
				// and only when the input reports errors.
				if (_parser.IsParsing && _input != null && _input.IsReportingErrors) {
					_input.OnParsingError(_parser, new DefaultRuleParsingError(marker));
				}
			}
		}
	}
}
