using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ILOG.Rules.Brl;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.Parsing;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Model;
using ILOG.Rules.Parser;
using ILOG.Rules.Rf.Model;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Rf.Parsing
{
	/// <summary>
	/// Parsing of ruleflow bodies: the parse of a body with the parser of its kind, and the
	/// variables of the select grammar.
	/// </summary>
	public static class IlrRFParsingHelper
	{
		/// <summary>
		/// The text of a body, parsed with the rules of the given categories.
		/// </summary>
		private sealed class BodyInput : SimpleParserInput
		{
			private readonly RuleParser _parser;
			private readonly ILOG.J2CsMapping.Collections.Generics.ISet<string> _categoryFilter;

			public BodyInput(RuleParser parser, string text, bool isReportingErrors, ILOG.J2CsMapping.Collections.Generics.ISet<string> categoryFilter)
				: base(text, isReportingErrors)
			{
				_parser = parser;
				_categoryFilter = categoryFilter;
			}

			public override IlrBRLParserInput ConvertToBRLParserInput()
			{
				if (_categoryFilter == null)
				{
					return null;
				}
				IlrBRLDefaultParserInput input = new IlrBRLDefaultParserInput(RuleText, _parser.Culture, _parser.BrlParser.GetDefinition());
				input.SetCategoryFilter(RuleParser.CreateCategorySet(_categoryFilter.ToArray(), _parser.SemanticContext.GetCategoryManager()));
				return input;
			}
		}

		/// <summary>
		/// A variable provider that gives the variables of another one, then those of a second.
		/// </summary>
		private sealed class JoinedVariableProvider : IlrBRLVariableProvider
		{
			private readonly IlrBRLVariableProvider _first;
			private readonly IlrBRLVariableProvider _second;

			public JoinedVariableProvider(IlrBRLVariableProvider first, IlrBRLVariableProvider second)
			{
				_first = first;
				_second = second;
			}

			public IlrBRLVariable GetVariable(IlrVocabulary vocabulary, string name)
			{
				IlrBRLVariable variable = _first == null ? null : _first.GetVariable(vocabulary, name);
				return variable ?? _second.GetVariable(vocabulary, name);
			}

			public bool Visit(IlrVocabulary vocabulary, IlrBRLVariableProvider_Constants.Visitor visitor)
			{
				return (_first == null || _first.Visit(vocabulary, visitor)) && _second.Visit(vocabulary, visitor);
			}
		}

		/// <summary>
		/// Parses the body with the parser and variables the environment gives for its kind and the
		/// locale; with errors, the parsing errors are added to it.
		/// </summary>
		public static IlrSyntaxTree Parse(IlrRFEnvironment environment, IlrRFBody body, CultureInfo locale,
			ILOG.J2CsMapping.Collections.Generics.ISet<string> categoryFilter, List<RuleParsingError> errors)
		{
			RuleParser parser = new RuleParser(environment.GetParser(body.GetKind(), locale));
			parser.VariableProvider = environment.GetVariableProvider(body.GetKind(), locale);
			BodyInput input = new BodyInput(parser, body.GetText() ?? "", errors != null, categoryFilter);
			parser.Parse(input, true);
			if (errors != null)
			{
				errors.AddRange(input.Errors);
			}
			return input.SyntaxTree;
		}

		/// <summary>
		/// The variables of the select grammar: those of the given provider, and the rule being
		/// selected, as a variable of the given type named after it ("rule" for ILOG.Rules.Rule).
		/// </summary>
		public static IlrBRLVariableProvider BuildSelectVariableProvider(IlrBRLVariableProvider provider, string typeName)
		{
			string name = typeName.Substring(typeName.LastIndexOf('.') + 1).ToLowerInvariant();
			return new JoinedVariableProvider(provider, new RuleSetParameterVariableProvider(
				new RuleSetParameter[] { new RuleSetParameter(name, typeName, RuleSetParameterModes.In) }));
		}
	}
}
