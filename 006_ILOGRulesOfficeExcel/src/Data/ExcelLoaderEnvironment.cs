/*
 * Supplies a rule loader with the vocabulary, rule model and culture given at construction, and
 * hands out rule parsers cached in one provider by culture and definition. Reading the business
 * object model throws.
 */
using System.Globalization;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Model;
using ILOG.Rules.Parser;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Office.Excel.Data
{
	internal class ExcelLoaderEnvironment : ILoaderEnvironment
	{
		private readonly IlrVocabulary _vocabulary;
		private readonly RuleModel _ruleModel;
		private readonly CultureInfo _culture;
		private readonly RuleParserProvider _parserProvider = new RuleParserProvider();

		internal ExcelLoaderEnvironment(IlrVocabulary voc, RuleModel ruleModel, CultureInfo culture)
		{
			_vocabulary = voc;
			_ruleModel = ruleModel;
			_culture = culture;
		}

		public CultureInfo CurrentCulture
		{
			get { return _culture; }
		}

		public BomModel BusinessObjectModel
		{
			get { throw new System.NotSupportedException(); }
		}

		public RuleParser RuleParser
		{
			// Goes through the same cache, using the stored culture and a fixed definition.
			get { return GetRuleParser(_culture, "ILOG/Rules/Brl/Bal60/bal"); }
		}

		public RuleParser GetRuleParser(CultureInfo ci, string definition)
		{
			RuleParser parser;
			// On a miss, the parser is built from the stored vocabulary and rule model and then
			// added, so later requests reuse it.
			if (!_parserProvider.TryGetParser(ci, definition, out parser))
			{
				parser = RuleParser.Create(_vocabulary, _ruleModel, definition);
				_parserProvider.Add(parser);
			}
			return parser;
		}

		public RuleModel RuleModel
		{
			get { return _ruleModel; }
		}
	}
}
