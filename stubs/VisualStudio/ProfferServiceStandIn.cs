// Stands in for the Visual Studio shell's service proffering (SProfferService).
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace VisualStudioHost
{
	/// <summary>
	/// Lets packages offer services: a proffered service is then answered by the host's provider.
	/// </summary>
	public class ProfferServiceStandIn : IProfferService
	{
		private readonly HostServiceProvider _provider;
		private readonly Dictionary<uint, Guid> _cookies = new Dictionary<uint, Guid>();
		private uint _nextCookie = 1;

		public ProfferServiceStandIn(HostServiceProvider provider)
		{
			_provider = provider;
		}

		public int ProfferService(ref Guid rguidService, IOleServiceProvider psp, out uint pdwCookie)
		{
			pdwCookie = _nextCookie++;
			_cookies[pdwCookie] = rguidService;
			_provider.AddProfferedService(rguidService, psp);
			return VSConstants.S_OK;
		}

		public int RevokeService(uint dwCookie)
		{
			Guid service;
			if (!_cookies.TryGetValue(dwCookie, out service))
			{
				return VSConstants.E_INVALIDARG;
			}
			_cookies.Remove(dwCookie);
			_provider.RemoveProfferedService(service);
			return VSConstants.S_OK;
		}
	}
}
