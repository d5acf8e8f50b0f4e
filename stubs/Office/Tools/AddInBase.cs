// Stands in for the VSTO add-in runtime (Microsoft.Office.Tools), in memory.
using System;
using Microsoft.Office.Core;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace Microsoft.Office.Tools
{
	/// <summary>
	/// The base of an add-in's startup class. The host example creates the startup class with a
	/// factory and a service provider that gives the host items (the Application), then calls
	/// Start as the runtime does, and Stop when the host closes.
	/// </summary>
	public class AddInBase
	{
		private readonly IServiceProvider _serviceProvider;
		private readonly CachedDataHost _dataHost = new CachedDataHost();

		protected AddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
		{
			_serviceProvider = serviceProvider;
			Identifier = identifier;
		}

		public event EventHandler Startup;

		public event EventHandler Shutdown;

		public string Identifier { get; private set; }

		/// <summary>The ribbon the add-in gave, as the host loaded it; null when it gave none.</summary>
		public RibbonHost Ribbon { get; private set; }

		protected CachedDataHost DataHost
		{
			get { return _dataHost; }
		}

		/// <summary>
		/// Starts the add-in as the runtime does: Initialize, InitializeDataBindings, then the ribbon
		/// (asked for through RequestService and loaded with its onLoad callback), then Startup.
		/// </summary>
		public void Start(string ribbonId)
		{
			Initialize();
			InitializeDataBindings();
			IRibbonExtensibility ribbon = RequestService(typeof(IRibbonExtensibility).GUID) as IRibbonExtensibility;
			if (ribbon != null)
			{
				Ribbon = new RibbonHost(ribbon, ribbonId);
			}
			FinishInitialization();
		}

		/// <summary>Stops the add-in as the runtime does when the host closes: Shutdown.</summary>
		public void Stop()
		{
			OnShutdown();
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		protected virtual void Initialize()
		{
		}

		protected virtual void InitializeDataBindings()
		{
		}

		protected virtual void FinishInitialization()
		{
			OnStartup();
		}

		protected virtual void OnStartup()
		{
			if (Startup != null)
			{
				Startup(this, EventArgs.Empty);
			}
		}

		protected virtual void OnShutdown()
		{
			if (Shutdown != null)
			{
				Shutdown(this, EventArgs.Empty);
			}
		}

		/// <summary>The add-in's answer to the host's request for a service (the ribbon); none by default.</summary>
		protected virtual object RequestService(Guid serviceGuid)
		{
			return null;
		}

		/// <summary>A host item (such as the Application), from the service provider the host gave.</summary>
		protected T GetHostItem<T>(Type primaryType, string primaryCookie)
		{
			return (T)_serviceProvider.GetService(primaryType);
		}
	}
}
