using System;
using System.Runtime.InteropServices;
using EnvDTE;
using Microsoft.VisualStudio.Shell.Interop;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// Typed access to the services of the host, through the OLE service provider handed to SetSite.
	/// </summary>
	public class ServiceProvider : System.IServiceProvider
	{
		private readonly IOleServiceProvider _provider;

		public ServiceProvider(IOleServiceProvider provider)
		{
			_provider = provider;
		}

		/// <summary>
		/// Asks the host for the service registered under the given GUID; null when it has none.
		/// </summary>
		public object GetService(Guid guid)
		{
			if (_provider == null)
			{
				return null;
			}
			Guid iid = Com.IID_IUnknown;
			IntPtr pUnk;
			if (Com.Failed(_provider.QueryService(ref guid, ref iid, out pUnk)) || pUnk == IntPtr.Zero)
			{
				return null;
			}
			try
			{
				return Marshal.GetObjectForIUnknown(pUnk);
			}
			finally
			{
				Marshal.Release(pUnk);
			}
		}

		/// <summary>
		/// Asks the host for the service registered under the GUID of the given type.
		/// </summary>
		public object GetService(Type serviceType)
		{
			return GetService(serviceType.GUID);
		}

		public DTE GetDTE()
		{
			return GetService(typeof(DTE)) as DTE;
		}

		public IVsSolution2 GetSolution()
		{
			return GetService(typeof(SVsSolution)) as IVsSolution2;
		}

		public IVsRunningDocumentTable GetRunningDocumentTable()
		{
			return GetService(typeof(SVsRunningDocumentTable)) as IVsRunningDocumentTable;
		}

		public IVsUIShellOpenDocument GetUIShellOpenDocument()
		{
			return GetService(typeof(SVsUIShellOpenDocument)) as IVsUIShellOpenDocument;
		}

		public IVsRegisterProjectTypes GetRegisterProjectTypes()
		{
			return GetService(typeof(SVsRegisterProjectTypes)) as IVsRegisterProjectTypes;
		}

		public IProfferService GetProfferService()
		{
			return GetService(typeof(SProfferService)) as IProfferService;
		}

		public IVsTaskList GetErrorList()
		{
			return GetService(typeof(SVsErrorList)) as IVsTaskList;
		}

		public IVsSolutionBuildManager2 GetSolutionBuildManager()
		{
			return GetService(typeof(SVsSolutionBuildManager)) as IVsSolutionBuildManager2;
		}

		/// <summary>
		/// The automation extenders of the IDE.
		/// </summary>
		public ObjectExtenders GetExtensionManager()
		{
			DTE dte = GetDTE();
			return dte == null ? null : dte.ObjectExtenders;
		}
	}
}
