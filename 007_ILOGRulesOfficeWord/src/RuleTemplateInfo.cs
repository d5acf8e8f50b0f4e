using System;
using System.Collections.Generic;
using System.Linq;
using ILOG.Rules.Office.Common.Data;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Parser;
using ILOG.Rules.Brl;

namespace ILOG.Rules.Office.Word
{
	/// <summary>
	/// Stores template information on a parsed rule:
	/// * IsValid tells whether the rule was valid at the end of its last parsing.
	/// * The freeze informations used by the freeze algorithm.
	/// </summary>
	public class RuleTemplateInfo
	{
		private IlrBRLTemplateInfo[] _freezeInfos;
		private IlrSyntaxTree _syntaxTree;
		private IlrSyntaxTreeTemplateMatcherProcessor _templateMatcher;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="templateId">template id</param>
		/// <param name="freezeInfos">list of template infos for freeze</param>
		/// <param name="isValid">whether the rule is valid</param>
		public RuleTemplateInfo(Guid templateId, IEnumerable<IlrBRLTemplateInfo> freezeInfos, bool isValid)
		{
			TemplateId = templateId;
			// Infos are copied to an array so that later changes to the caller's sequence do not
			// affect this object.
			_freezeInfos = freezeInfos != null ? freezeInfos.ToArray() : null;
			IsValid = isValid;
		}

		/// <summary>
		/// Gets the id of the template
		/// </summary>
		public Guid TemplateId
		{
			get;
			private set;
		}

		/// <summary>
		/// Returns if the rule is rightfully typed
		/// </summary>
		public bool IsValid { get; private set; }

		/// <summary>
		/// Gets a IlrSyntaxTreeTemplateMatcherProcessor if this RuleTemplateInfo enables using a template
		/// to retrieve data from the rule (and avoid destroying it)
		/// You have to parse the rule before call this method.
		/// </summary>
		/// <param name="rule">the rule.</param>
		/// <returns>the template matcher if the use of template is possible, null else.</returns>
		public IlrSyntaxTreeTemplateMatcherProcessor GetTemplateMatcher(RuleDocumentArtifact rule)
		{
			// The syntax tree is computed once and cached. A valid rule reuses its current tree or
			// reparses its text. An invalid rule parses its template definition instead.
			if (_syntaxTree == null)
			{
				string toParse = null;
				if (IsValid)
				{
					_syntaxTree = rule.SyntaxTree;
					if (_syntaxTree == null)
						toParse = rule.RuleText;
				}
				else
				{
					RuleArtifactTemplate template = rule.DocumentManager.DocumentStore.Templates[TemplateId];
					if (template != null)
					{
						toParse = template.Definition as string;
					}
				}

				if (toParse != null)
				{
					SimpleParserInput parserInput = new SimpleParserInput(toParse, true);
					rule.DocumentManager.Parser.GetRuleParser(rule).Parse(parserInput, false);
					// Only a syntactically valid parse is cached. On failure the tree stays null,
					// so the next call tries again.
					if (parserInput.SyntaxTree != null && parserInput.IsSyntaxValid)
						_syntaxTree = parserInput.SyntaxTree;
				}
			}

			// Without a tree or with no freeze infos, template matching is not possible.
			if (_syntaxTree == null || _freezeInfos == null || _freezeInfos.Length == 0)
				return null;

			// The matcher is kept so that OnEndParsing can read back the updated tree and infos.
			_templateMatcher = new IlrSyntaxTreeTemplateMatcherProcessor(_syntaxTree, GetFreezeInfos());
			return _templateMatcher;
		}

		/// <summary>
		/// Notifies the end of the parsing of the rule.
		/// </summary>
		/// <param name="rule">the associated rule</param>
		public void OnEndParsing(RuleDocumentArtifact rule)
		{
			// The matcher's results are adopted only if the rule parsed without error. The matcher
			// is discarded either way.
			IsValid = rule.ErrorState == RuleArtifactErrorState.NoError;
			if (IsValid && _templateMatcher != null)
			{
				_syntaxTree = _templateMatcher.GetSyntaxTree();
				SetFreezeInfos(_templateMatcher.GetTemplateInfos());
			}
			_templateMatcher = null;
		}

		/// <summary>
		/// Get the template infos to manage rule template. 
		/// </summary>
		/// <returns>Freeze management informations</returns>
		public IlrBRLTemplateInfo[] GetFreezeInfos()
		{
			// A copy is returned so callers cannot change the stored infos.
			return _freezeInfos != null ? _freezeInfos.ToArray() : null;
		}

		/// <summary>
		/// Set the template infos to manage template
		/// </summary>
		/// <param name="freezeInfos">Freeze management informations</param>
		public void SetFreezeInfos(IEnumerable<IlrBRLTemplateInfo> freezeInfos)
		{
			_freezeInfos = freezeInfos != null ? freezeInfos.ToArray() : null;
		}

		/// <summary>
		/// Returns a copy of this RuleTemplateInfo.
		/// </summary>
		/// <returns>the same object with values copied.</returns>
		public RuleTemplateInfo Copy()
		{
			// The cached syntax tree is shared by reference. The freeze infos are copied by the
			// constructor. Any pending matcher is not carried over.
			return new RuleTemplateInfo(TemplateId, _freezeInfos, IsValid) {_syntaxTree = _syntaxTree};
		}
	}
}
