// Stands in for the Visual Studio shell's project type registry (SVsRegisterProjectTypes).
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace VisualStudioHost
{
	/// <summary>
	/// The project factories registered by packages, by project type GUID.
	/// </summary>
	public class RegisterProjectTypes : IVsRegisterProjectTypes
	{
		private readonly Dictionary<uint, KeyValuePair<Guid, IVsProjectFactory>> _factories = new Dictionary<uint, KeyValuePair<Guid, IVsProjectFactory>>();
		private uint _nextCookie = 1;

		public int RegisterProjectType(ref Guid rguidProjType, IVsProjectFactory pVsPF, out uint pdwCookie)
		{
			pdwCookie = _nextCookie++;
			_factories[pdwCookie] = new KeyValuePair<Guid, IVsProjectFactory>(rguidProjType, pVsPF);
			return VSConstants.S_OK;
		}

		public int UnregisterProjectType(uint dwCookie)
		{
			return _factories.Remove(dwCookie) ? VSConstants.S_OK : VSConstants.E_INVALIDARG;
		}

		/// <summary>The factory registered for a project type, or null.</summary>
		public IVsProjectFactory GetFactory(Guid projectType)
		{
			foreach (KeyValuePair<Guid, IVsProjectFactory> entry in _factories.Values)
			{
				if (entry.Key == projectType)
				{
					return entry.Value;
				}
			}
			return null;
		}
	}
}
