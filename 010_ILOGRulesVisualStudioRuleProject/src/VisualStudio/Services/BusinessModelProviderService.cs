using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using ILOG.Rules.VisualStudio.Hierarchy;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// The business object models of the open projects of the framework: a project's model is made
	/// once the solution has opened the project and goes when it closes; a .bmx document of a project
	/// saved in the IDE is loaded again.
	/// </summary>
	public class BusinessModelProviderService : IBusinessModelProviderService, IVsSolutionEvents, IVsRunningDocTableEvents
	{
		private readonly ServiceProvider _serviceProvider;
		private readonly Dictionary<Guid, BusinessModelProvider> _providers = new Dictionary<Guid, BusinessModelProvider>();
		private uint _solutionEventsCookie;
		private uint _documentEventsCookie;

		public BusinessModelProviderService(ServiceProvider serviceProvider)
		{
			_serviceProvider = serviceProvider;
		}

		public event EventHandler<VsProjectEventArgs> ModelCreated;

		public event EventHandler<VsProjectEventArgs> ModelDisposing;

		/// <summary>Follows the projects the solution opens and the documents the IDE saves.</summary>
		internal void Initialize()
		{
			_serviceProvider.GetSolution().AdviseSolutionEvents(this, out _solutionEventsCookie);
			_serviceProvider.GetRunningDocumentTable().AdviseRunningDocTableEvents(this, out _documentEventsCookie);
		}

		internal void Close()
		{
			_serviceProvider.GetSolution().UnadviseSolutionEvents(_solutionEventsCookie);
			_serviceProvider.GetRunningDocumentTable().UnadviseRunningDocTableEvents(_documentEventsCookie);
		}

		[Obsolete("Ask the rule parser provider of the project for its model.")]
		public IBusinessModelProvider GetModelProvider(Guid projectGuid)
		{
			BusinessModelProvider provider;
			return _providers.TryGetValue(projectGuid, out provider) ? provider : null;
		}

		#region IVsSolutionEvents

		/// <summary>Makes the model of a project of the framework, then tells the listeners.</summary>
		public int OnAfterOpenProject(IVsHierarchy pHierarchy, int fAdded)
		{
			BaseHierarchy hierarchy = pHierarchy as BaseHierarchy;
			if (hierarchy != null)
			{
				Guid projectGuid = VsipUtilities.GetProjectGuid(pHierarchy);
				_providers[projectGuid] = new BusinessModelProvider(hierarchy);
				if (ModelCreated != null)
				{
					ModelCreated(this, new VsProjectEventArgs(projectGuid));
				}
			}
			return VSConstants.S_OK;
		}

		/// <summary>Drops the model of a project, after telling the listeners.</summary>
		public int OnBeforeCloseProject(IVsHierarchy pHierarchy, int fRemoved)
		{
			Guid projectGuid = VsipUtilities.GetProjectGuid(pHierarchy);
			BusinessModelProvider provider;
			if (_providers.TryGetValue(projectGuid, out provider))
			{
				if (ModelDisposing != null)
				{
					ModelDisposing(this, new VsProjectEventArgs(projectGuid));
				}
				provider.Close();
				_providers.Remove(projectGuid);
			}
			return VSConstants.S_OK;
		}

		public int OnAfterLoadProject(IVsHierarchy pStubHierarchy, IVsHierarchy pRealHierarchy) { return VSConstants.S_OK; }
		public int OnQueryCloseProject(IVsHierarchy pHierarchy, int fRemoving, ref int pfCancel) { return VSConstants.S_OK; }
		public int OnQueryUnloadProject(IVsHierarchy pRealHierarchy, ref int pfCancel) { return VSConstants.S_OK; }
		public int OnBeforeUnloadProject(IVsHierarchy pRealHierarchy, IVsHierarchy pStubHierarchy) { return VSConstants.S_OK; }
		public int OnAfterOpenSolution(object pUnkReserved, int fNewSolution) { return VSConstants.S_OK; }
		public int OnQueryCloseSolution(object pUnkReserved, ref int pfCancel) { return VSConstants.S_OK; }
		public int OnBeforeCloseSolution(object pUnkReserved) { return VSConstants.S_OK; }
		public int OnAfterCloseSolution(object pUnkReserved) { return VSConstants.S_OK; }

		#endregion

		#region IVsRunningDocTableEvents

		/// <summary>A document saved: when it is a .bmx item of an open project, the project's model is loaded again, as edited.</summary>
		public int OnAfterSave(uint docCookie)
		{
			uint flags, readLocks, editLocks, itemid;
			string document;
			IVsHierarchy hierarchy;
			IntPtr docData;
			BusinessModelProvider provider;
			_serviceProvider.GetRunningDocumentTable().GetDocumentInfo(docCookie, out flags, out readLocks, out editLocks, out document, out hierarchy, out itemid, out docData);
			if (docData != IntPtr.Zero)
			{
				Marshal.Release(docData);
			}
			return _providers.TryGetValue(VsipUtilities.GetProjectGuid(hierarchy), out provider) ? provider.OnItemChanged(itemid, true) : VSConstants.S_OK;
		}

		public int OnAfterFirstDocumentLock(uint docCookie, uint dwRDTLockType, uint dwReadLocksRemaining, uint dwEditLocksRemaining) { return VSConstants.S_OK; }
		public int OnBeforeLastDocumentUnlock(uint docCookie, uint dwRDTLockType, uint dwReadLocksRemaining, uint dwEditLocksRemaining) { return VSConstants.S_OK; }
		public int OnAfterAttributeChange(uint docCookie, uint grfAttribs) { return VSConstants.S_OK; }
		public int OnBeforeDocumentWindowShow(uint docCookie, int fFirstShow, IVsWindowFrame pFrame) { return VSConstants.S_OK; }
		public int OnAfterDocumentWindowHide(uint docCookie, IVsWindowFrame pFrame) { return VSConstants.S_OK; }

		#endregion
	}
}
