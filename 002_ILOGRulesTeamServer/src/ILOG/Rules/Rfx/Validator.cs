using System;
using System.Xml;
using ILOG.Rules.Xml;
using ILOG.Rules.Compilers;
using ILOG.Rules.Compilers.Rfx;
using ILOG.Rules.Model;

namespace ILOG.Rules.Rfx
{
	/// <summary>
	/// Checks ruleflow documents against the rules of an environment (its parsers, its rule model):
	/// each error found is raised as a validation event.
	/// </summary>
	public class Validator : RfxValidator
	{
		private readonly ILoaderEnvironment _environment;
		private string _url;

		public Validator(ILoaderEnvironment environment)
		{
			_environment = environment;
		}

		public event EventHandler ValidationStarting;

		/// <summary>
		/// Checks the ruleflow; its errors get <paramref name="url"/> as location when it is given.
		/// </summary>
		public void Validate(string url, XmlDocument ruleflow)
		{
			_url = url;
			OnValidationStarting(EventArgs.Empty);
			CompilerEnvironment environment = new CompilerEnvironment(_environment);
			if (_environment.RuleModel != null)
			{
				foreach (RuleArtifact artifact in _environment.RuleModel.AllArtifacts)
				{
					environment.CompilerInputs.Add(artifact);
					environment.Artifacts.Add(artifact);
				}
			}
			Validate(environment, ruleflow.DocumentElement);
		}

		protected virtual void OnValidationStarting(EventArgs e)
		{
			if (ValidationStarting != null)
				ValidationStarting(this, e);
		}

		protected override void OnValidationEvent(ValidationEventArgs args)
		{
			if (!string.IsNullOrEmpty(_url))
				args.Error.Url = _url;
			base.OnValidationEvent(args);
		}
	}
}
