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
	/// <summary>
	/// Wraps a loader environment and adds the state of one compilation: the rule set builder, the
	/// compiled rules, the inputs and the artifacts.
	/// </summary>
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
		/// The clone shares the builder and the rule, input and artifact lists with the given
		/// environment, so anything compiled through either instance shows up in both; only the
		/// business object model is swapped.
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
			// A custom model passed to the cloning constructor takes precedence; when it is null
			// the wrapped environment's model is used.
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
