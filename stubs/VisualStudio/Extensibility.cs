// Stands in for the IDE's extensibility service (EnvDTE.IVsExtensibility, asked for as a service): the
// bracket around an automation function, and the automation Properties of an object's browse object.
// Members the package never calls fail with NotSupportedException.
using System;
using EnvDTE;
using static VisualStudioHost.StandIn;

namespace VisualStudioHost
{
	/// <summary>
	/// The extensibility service.
	/// </summary>
	public class Extensibility : IVsExtensibility
	{
		private readonly Dte _dte;
		private int _automationFunctions;

		public Extensibility(Dte dte)
		{
			_dte = dte;
		}

		public void EnterAutomationFunction() { _automationFunctions++; }
		public void ExitAutomationFunction() { _automationFunctions--; }
		public int IsInAutomationFunction() { return _automationFunctions; }

		/// <summary>The properties of a browse object, as its type descriptor gives them.</summary>
		public void get_Properties(ISupportVSProperties pParent, object pdispPropObj, out Properties ppProperties)
		{
			ppProperties = new AutomationProperties(_dte, pParent, pdispPropObj);
		}

		public TextBuffer Get_TextBuffer(object pVsTextStream, IExtensibleObjectSite pParent) { throw NotHeld(); }
		public ConfigurationManager GetConfigMgr(object pIVsProject, uint itemid) { throw NotHeld(); }
		public Document GetDocumentFromDocCookie(int lDocCookie) { throw NotHeld(); }
		public Globals GetGlobalsObject(object ExtractFrom) { throw NotHeld(); }
		public int GetLockCount() { throw NotHeld(); }
		public void GetSuppressUI(ref bool pOut) { throw NotHeld(); }
		public void GetUserControl(out bool fUserControl) { throw NotHeld(); }
		public void IsMethodDisabled(ref Guid pGUID, int dispid) { throw NotHeld(); }
		public void LockServer(bool __MIDL_0010) { throw NotHeld(); }
		public wizardResult RunWizardFile(string bstrWizFilename, IntPtr hwndOwner, ref object[] vContextParams) { throw NotHeld(); }
		public void SetSuppressUI(bool In) { throw NotHeld(); }
		public void SetUserControl(bool fUserControl) { throw NotHeld(); }
		public void SetUserControlUnlatched(bool fUserControl) { throw NotHeld(); }
		public bool TestForShutdown() { throw NotHeld(); }
		public void FireMacroReset() { throw NotHeld(); }
	}
}
