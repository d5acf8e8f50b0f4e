// Stands in for the business model package (the IBusinessModelProviderService the rule project package asks
// the host for): one business object model per rule project, empty or read from a .bmx file.
using System;
using System.Collections.Generic;
using System.Globalization;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.VisualStudio.Services;

namespace VisualStudioHost
{
	/// <summary>
	/// The business object models of the projects.
	/// </summary>
	public class BusinessModelProviderService : IBusinessModelProviderService
	{
		private readonly Dictionary<Guid, BusinessModelProvider> _providers = new Dictionary<Guid, BusinessModelProvider>();

		public event EventHandler<VsProjectEventArgs> ModelCreated;

		public event EventHandler<VsProjectEventArgs> ModelDisposing;

		/// <summary>Makes the model of a project (the model is given, or empty) and tells the listeners.</summary>
		public BusinessModelProvider CreateModel(Guid projectGuid, BomModel model)
		{
			BusinessModelProvider provider = new BusinessModelProvider(model ?? new BomModel());
			_providers[projectGuid] = provider;
			if (ModelCreated != null)
			{
				ModelCreated(this, new VsProjectEventArgs(projectGuid));
			}
			return provider;
		}

		/// <summary>Drops the model of a project, after telling the listeners.</summary>
		public void DisposeModel(Guid projectGuid)
		{
			if (ModelDisposing != null)
			{
				ModelDisposing(this, new VsProjectEventArgs(projectGuid));
			}
			_providers.Remove(projectGuid);
		}

		[Obsolete("Ask the rule parser provider of the project for its model.")]
		public IBusinessModelProvider GetModelProvider(Guid projectGuid)
		{
			BusinessModelProvider provider;
			return _providers.TryGetValue(projectGuid, out provider) ? provider : null;
		}
	}
}
