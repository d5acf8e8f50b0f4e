/*
 * Wraps an ILoaderEnvironment and forwards the culture, parser lookup and rule model to it. It
 * adds a rule-set builder and lists of compiler inputs, produced artifacts and compiled rules. The
 * constructor that takes another CompilerEnvironment shares that environment's lists and starts
 * from its builder, and it may swap in its own business model. The ByKey properties build a new
 * dictionary from the lists on every read.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;

using ILOG.Rules;
using ILOG.Rules.Xml;
using ILOG.Rules.Parser;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Model;

namespace ILOG.Rules.Compilers
{
	public class CompilerEnvironment : ILoaderEnvironment
	{
		private ILoaderEnvironment _env;
		private IRuleSetBuilder _builder;

		private readonly IList<Rule> _compiledRules = new List<Rule>();
		private readonly IList<RuleArtifact> _inputs = new List<RuleArtifact>();
		private readonly IList<RuleArtifact> _artifacts = new List<RuleArtifact>();

		public CompilerEnvironment(BomModel bomModel, RuleModel ruleModel)
			: this(new LoaderEnvironment(bomModel, ruleModel))
		{
		}

		public CompilerEnvironment(ILoaderEnvironment env)
		{
			if (env == null)
			{
				throw new ArgumentNullException("env");
			}
			_env = env;
		}

		private BomModel _customBomModel;
		/// <summary>
		/// The lists are shared references, so an add through either environment shows in both. The
		/// builder is copied once, so a later set on either environment is not seen by the other.
		/// </summary>
		public CompilerEnvironment(BomModel customBomModel, CompilerEnvironment env)
			: this((ILoaderEnvironment)env)
		{
			_customBomModel = customBomModel;
			_builder = env.RuleSetBuilder;
			_compiledRules = env.CompiledRules;
			_inputs = env._inputs;
			_artifacts = env._artifacts;
		}

		public IList<RuleArtifact> CompilerInputs
		{
			get { return _inputs; }
		}

		public IList<RuleArtifact> Artifacts
		{
			get { return _artifacts; }
		}

		public IList<Rule> CompiledRules
		{
			get { return _compiledRules; }
		}

		/// <summary>
		/// The artifacts by uuid; of two artifacts with one uuid, the later.
		/// </summary>
		public IDictionary<Guid, RuleArtifact> ArtifactsByKey
		{
			get
			{
				// The dictionary is built fresh on each read, so changing it does not touch the
				// artifact list.
				Dictionary<Guid, RuleArtifact> result = new Dictionary<Guid, RuleArtifact>();
				foreach (RuleArtifact artifact in _artifacts)
				{
					result[artifact.Guid] = artifact;
				}
				return result;
			}
		}

		/// <summary>
		/// The compiled rows of each decision table, by the table's uuid.
		/// </summary>
		public IDictionary<Guid, IList<Rule>> CompiledDecisionTablesByKey
		{
			get
			{
				Dictionary<Guid, IList<Rule>> result = new Dictionary<Guid, IList<Rule>>();
				foreach (Rule rule in _compiledRules)
				{
					if (rule.DecisionTable != null)
					{
						IList<Rule> rows;
						// Rows are grouped in compiled order. Example: rows r1 and r2 of table T
						// and r3 of table U give {T: [r1, r2], U: [r3]}.
						if (!result.TryGetValue(rule.DecisionTable.Uuid, out rows))
						{
							result[rule.DecisionTable.Uuid] = rows = new List<Rule>();
						}
						rows.Add(rule);
					}
				}
				return result;
			}
		}

		/// <summary>
		/// The compiled business rules (rules that are no decision table row), by uuid.
		/// </summary>
		public IDictionary<Guid, Rule> CompiledBrlRulesByKey
		{
			get
			{
				Dictionary<Guid, Rule> result = new Dictionary<Guid, Rule>();
				foreach (Rule rule in _compiledRules)
				{
					if (rule.DecisionTable == null)
					{
						// Of two rules with one uuid, the later one is kept.
						result[rule.Uuid] = rule;
					}
				}
				return result;
			}
		}

		public IRuleSetBuilder RuleSetBuilder
		{
			get { return _builder; }
			set { _builder = value; }
		}

		public CultureInfo CurrentCulture
		{
			get { return _env.CurrentCulture; }
		}

		public BomModel BusinessObjectModel
		{
			// The custom model, when one is given, takes precedence over the wrapped environment's
			// model.
			get { return _customBomModel != null ? _customBomModel : _env.BusinessObjectModel; }
		}

		public RuleParser GetRuleParser(CultureInfo ci, string definition)
		{
			return _env.GetRuleParser(ci, definition);
		}

		public RuleModel RuleModel
		{
			get { return _env.RuleModel; }
		}
	}
}
