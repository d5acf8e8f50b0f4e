using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace ILOG.Rules.VisualStudio.Project
{
	/// <summary>
	/// The build configurations of a project, created by the project on first use.
	/// </summary>
	public class ConfigurationProvider : IVsCfgProvider
	{
		private readonly BaseProject _project;
		private readonly List<IConfiguration> _configurations = new List<IConfiguration>();

		public ConfigurationProvider(BaseProject project)
		{
			_project = project;
		}

		/// <summary>
		/// The configuration with the given name and platform, created when missing.
		/// </summary>
		public IConfiguration GetConfiguration(string name, string platform)
		{
			foreach (IConfiguration config in _configurations)
			{
				if (config.Name == name && config.Platform == platform)
				{
					return config;
				}
			}
			IConfiguration created = _project.CreateConfiguration(name, platform);
			_configurations.Add(created);
			return created;
		}

		public IEnumerator Configurations
		{
			get { return _configurations.GetEnumerator(); }
		}

		public int GetCfgs(uint celt, IVsCfg[] rgpcfg, uint[] pcActual, uint[] prgfFlags)
		{
			if (pcActual != null && pcActual.Length > 0)
			{
				pcActual[0] = (uint)_configurations.Count;
			}
			if (rgpcfg != null)
			{
				for (int i = 0; i < celt && i < _configurations.Count && i < rgpcfg.Length; i++)
				{
					rgpcfg[i] = _configurations[i] as IVsCfg;
				}
			}
			return VSConstants.S_OK;
		}
	}
}
