// Stands in for the Visual Studio shell's service provider (the OLE IServiceProvider handed to a package's SetSite).
using System;
using IServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;

namespace VisualStudioHost
{
	/// <summary>
	/// The IDE's services by GUID: those the host holds, and those packages proffer (asked of the
	/// proffering package in turn).
	/// </summary>
	public class HostServiceProvider : IServiceProvider
	{
		private readonly Dictionary<Guid, object> _services = new Dictionary<Guid, object>();
		private readonly Dictionary<Guid, IServiceProvider> _proffered = new Dictionary<Guid, IServiceProvider>();

		/// <summary>Adds a service the host holds.</summary>
		public void AddService(Guid serviceGuid, object service)
		{
			_services[serviceGuid] = service;
		}

		/// <summary>Routes a service to the package that proffers it.</summary>
		public void AddProfferedService(Guid serviceGuid, IServiceProvider owner)
		{
			_proffered[serviceGuid] = owner;
		}

		public void RemoveProfferedService(Guid serviceGuid)
		{
			_proffered.Remove(serviceGuid);
		}

		/// <summary>The services proffered so far.</summary>
		public ICollection<Guid> ProfferedServices
		{
			get { return _proffered.Keys; }
		}

		public int QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject)
		{
			ppvObject = IntPtr.Zero;
			IServiceProvider owner;
			if (_proffered.TryGetValue(guidService, out owner))
			{
				return owner.QueryService(ref guidService, ref riid, out ppvObject);
			}
			object service;
			if (!_services.TryGetValue(guidService, out service))
			{
				return VSConstants.E_NOINTERFACE;
			}
			IntPtr unknown = Marshal.GetIUnknownForObject(service);
			try
			{
				return Marshal.QueryInterface(unknown, ref riid, out ppvObject);
			}
			finally
			{
				Marshal.Release(unknown);
			}
		}
	}
}
