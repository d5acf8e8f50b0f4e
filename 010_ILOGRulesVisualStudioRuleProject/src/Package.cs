/*
 * Hosts rule projects inside the Visual Studio shell as a COM-visible package. The constructor
 * checks the licence and warns the user. SetSite then goes on to Initialize only when access is
 * granted. Initialize registers the project factory, creates and initializes the service managers,
 * and proffers each service with this package as its provider. The host then routes service
 * requests back to QueryService, which hands out those objects and creates some of them on first
 * request. The native package must be supplied through SetNativePackage before PackageGuid, the
 * icon getters, Initialize or QueryService run, because each of them reads it. Close unregisters
 * the factory and closes whatever managers exist.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio;

using EnvDTE;
using System.Windows.Forms;
using ILOG.Rules.VisualStudio.Project;
using ILOG.Rules.VisualStudio.Services;
using ILOG.Rules.Licensing;



using ILOG.Rules.VisualStudio.RuleProject.Automation;
using ILOG.Rules.VisualStudio.RuleProject.RuleParserService;
using ILOG.Rules.VisualStudio.RuleProject.RuleModelService;
using ILOG.Rules.VisualStudio.RuleProject.RuleProjectService;
using ILOG.Rules.VisualStudio.RuleProject.RefactoringService;

namespace ILOG.Rules.VisualStudio.RuleProject {
    /// <summary>
    /// The fixed Guid is the COM class identity of the package. ClassInterfaceType.None exposes
    /// only the interfaces listed on the class, not a generated class interface.
    /// </summary>
    [Guid("09940A61-2CFA-4ec6-BA35-0CC43B7289F0")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Package : IPackage, IProjectPackage, IVsPackage, Microsoft.VisualStudio.OLE.Interop.IServiceProvider, IVsInstalledProduct {
        /// <summary>
        /// Set once in the constructor and never replaced. SetSite reads HasAccess to decide
        /// whether the package initializes, and the About box text appends its AboutMessages.
        /// </summary>
        public LicenseChecker LicenseChecker { get; private set; }

        /// <summary>
        /// Each icon handle stays IntPtr.Zero until its property is first read, and the getter then
        /// loads it from the native resources. Assigning IntPtr.Zero through a setter makes the
        /// next read load it again.
        /// </summary>
        IntPtr rootIconHandle;
        IntPtr rootOpenFolderIconHandle;
        IntPtr folderIconHandle;
        IntPtr folderOpenFolderIconHandle;
        IntPtr referencesIconHandle;
        IntPtr referencesOpenFolderIconHandle;
        IntPtr referenceIconHandle;
        IntPtr brokenReferenceIconHandle;
        IntPtr nonMemberFileIconHandle;
        IntPtr nonMemberFolderIconHandle;
        IntPtr nonMemberOpenFolderIconHandle;
        IntPtr brokenFileIconHandle;

        
        /// <summary>
        /// The native package.
        /// </summary>
        ILOG.Rules.VisualStudio.RuleProject.NativeLibrary.INativePackage nativePackage;

        /// <summary>
        /// The service provider.
        /// </summary>
        ServiceProvider serviceProvider;

        /// <summary>
        /// The extensibility object
        /// </summary> 
        IntPtr extensibility;

        /// <summary>
        /// The cookie provided by VS until we do not register the project factory is unregistered
        /// </summary>
        uint projectFactoryCookie;

        /// <summary>
        /// The projects has been opened.
        /// </summary>
        ArrayList projects;

        /// <summary>
        /// The automation service
        /// </summary>
        AutomationProjects automationProjects;

        /// <summary>
        /// The rule model service
        /// </summary>
        RuleModelProviderService ruleModelService;

        /// <summary>
        /// The parser services
        /// </summary>
        RuleProjectParserManager ruleProjectParserManager;

        /// <summary>
        /// The refactoring services
        /// </summary>
        RefactoringEngineManager refactoringEngineManager;

        /// <summary>
        /// The rule project services
        /// </summary>
        RuleProjectServiceManager ruleProjectServiceManager;

        /// <summary>
        /// The business model service
        /// </summary>
        BusinessModelProviderService businessModelService;
        
        /// <summary>
        /// Default constructor of the package.
        /// </summary>
        public Package() {
            // The list is created before the licence check, so Projects is never null, even when
            // the constructor returns early for lack of access.
            projects = new ArrayList();

            LicenseChecker = new LicenseChecker(LicenseChecker.Module.ILOGEclipseTeamServerModule);
            // Without access, the error is shown and the constructor stops, but the object still
            // exists. SetSite checks HasAccess again and then skips Initialize, so no project type
            // or service is registered.
            if (!LicenseChecker.HasAccess) {
                MessageBox.Show(LicenseChecker.ErrorMessages, LicenseChecker.AccessErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // In the warning period access is still granted: the warning is shown and nothing else
            // changes.
            if (LicenseChecker.IsInWarningPeriod) {
                MessageBox.Show(LicenseChecker.WarningMessages, LicenseChecker.AccessWarningTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        public ILOG.Rules.VisualStudio.RuleProject.NativeLibrary.INativePackage NativePackage {
            get {
                // Null until SetNativePackage is called.
                return nativePackage;
            }
        }

        /// <summary>
        /// The service provider.
        /// </summary>
        public ServiceProvider ServiceProvider {
            get {
                return serviceProvider;
            }
        }

        /// <summary>
        /// The opened projects.
        /// </summary>
        public ArrayList Projects {
            get {
                return projects;
            }
        }
        
        /// <summary>
        /// The automation object of the projects, created on first use.
        /// </summary>
        public AutomationProjects AutomationProjects {
            get {
                // Close sets the field back to null, so a read after Close builds a fresh
                // AutomationProjects.
                if (automationProjects == null) {
                    automationProjects = new AutomationProjects(this);
                }
                return automationProjects;
            }
        }
        
        public EnvDTE.IVsExtensibility Extensibility {
            get {
                // The pointer is filled only by Initialize, which asks the host for
                // IVsExtensibility. This property is therefore meant for use after SetSite has run
                // with licence access. Each read wraps the pointer into a managed object.
                return (EnvDTE.IVsExtensibility) Marshal.GetObjectForIUnknown(extensibility);
            }
        }

        #region Package Members
        
        /// <summary>
        /// Get the package GUID
        /// </summary>
        public Guid PackageGuid {
            get {
                // Delegates to the native package, so SetNativePackage must have been called
                // first.
                return nativePackage.GetPackageGUID();
            }
        }

        /// <summary>
        /// Asks the native package for the icon and returns the fContext member of the returned
        /// SolutionIcon as the handle that the icon getters cache.
        /// </summary>
        IntPtr LoadResourceIcon(ILOG.Rules.VisualStudio.RuleProject.NativeLibrary.SolutionIconID iconId) {
            ILOG.Rules.VisualStudio.RuleProject.NativeLibrary.SolutionIcon tmpIcon = NativePackage.LoadResourceIcon(iconId);
            return tmpIcon.fContext;
        }


        public IntPtr RootIconHandle {
            get {
                if (rootIconHandle == IntPtr.Zero) {
                    rootIconHandle = this.LoadResourceIcon(ILOG.Rules.VisualStudio.RuleProject.NativeLibrary.SolutionIconID.RULE_PROJECT_ICO);
                }
                return rootIconHandle;
            }
            set {
                rootIconHandle = value;
            }
        }

        public IntPtr RootOpenFolderIconHandle {
            get {
                if (rootOpenFolderIconHandle == IntPtr.Zero) {
                    // The same RULE_PROJECT_ICO id is used as for RootIconHandle, so the root node
                    // shows the same picture whether open or closed. It is still a separate load
                    // with its own handle.
                    rootOpenFolderIconHandle = this.LoadResourceIcon(ILOG.Rules.VisualStudio.RuleProject.NativeLibrary.SolutionIconID.RULE_PROJECT_ICO);
                }
                return rootOpenFolderIconHandle;
            }
            set {
                rootOpenFolderIconHandle = value;
            }
        }

        public IntPtr FolderIconHandle {
            get {
                if (folderIconHandle == IntPtr.Zero) {
                    folderIconHandle = this.LoadResourceIcon(ILOG.Rules.VisualStudio.RuleProject.NativeLibrary.SolutionIconID.RULE_FOLDER_ICO);
                }
                return folderIconHandle;
            }
            set {
                folderIconHandle = value;
            }
        }

        public IntPtr FolderOpenFolderIconHandle {
            get {
                if (folderOpenFolderIconHandle == IntPtr.Zero) {
                    folderOpenFolderIconHandle = this.LoadResourceIcon(ILOG.Rules.VisualStudio.RuleProject.NativeLibrary.SolutionIconID.RULE_FOLDER_OPENED_ICO);
                }
                return folderOpenFolderIconHandle;
            }
            set {
                folderOpenFolderIconHandle = value;
            }
        }

        public IntPtr ReferencesIconHandle {
            get {
                if (referencesIconHandle == IntPtr.Zero) {
                    referencesIconHandle = this.LoadResourceIcon(ILOG.Rules.VisualStudio.RuleProject.NativeLibrary.SolutionIconID.RULE_FOLDER_REFERENCES_ICO);
                }
                return referencesIconHandle;
            }
            set {
                referencesIconHandle = value;
            }
        }

        public IntPtr ReferencesOpenFolderIconHandle {
            get {
                if (referencesOpenFolderIconHandle == IntPtr.Zero) {
                    referencesOpenFolderIconHandle = this.LoadResourceIcon(ILOG.Rules.VisualStudio.RuleProject.NativeLibrary.SolutionIconID.RULE_FOLDER_REFERENCES_OPENED_ICO);
                }
                return referencesOpenFolderIconHandle;
            }
            set {
                referencesOpenFolderIconHandle = value;
            }
        }

        public IntPtr ReferenceIconHandle {
            get {
                if (referenceIconHandle == IntPtr.Zero) {
                    referenceIconHandle = this.LoadResourceIcon(ILOG.Rules.VisualStudio.RuleProject.NativeLibrary.SolutionIconID.RULE_FILE_REFERENCE_ICO);
                }
                return referenceIconHandle;
            }
            set {
                referenceIconHandle = value;
            }
        }

        public IntPtr BrokenReferenceIconHandle {
            get {
                if (brokenReferenceIconHandle == IntPtr.Zero) {
                    brokenReferenceIconHandle = this.LoadResourceIcon(ILOG.Rules.VisualStudio.RuleProject.NativeLibrary.SolutionIconID.RULE_FILE_BROKEN_REFERENCE_ICO);
                }
                return brokenReferenceIconHandle;
            }
            set {
                brokenReferenceIconHandle = value;
            }
        }
        
        public IntPtr NonMemberFileIconHandle {
            get {
                if (nonMemberFileIconHandle == IntPtr.Zero) {
                    nonMemberFileIconHandle = this.LoadResourceIcon(ILOG.Rules.VisualStudio.RuleProject.NativeLibrary.SolutionIconID.RULE_FILE_NON_MEMBER_ICO);
                }
                return nonMemberFileIconHandle;
            }
            set {
                nonMemberFileIconHandle = value;
            }
        }

        public IntPtr NonMemberFolderIconHandle {
            get {
                if (nonMemberFolderIconHandle == IntPtr.Zero) {
                    nonMemberFolderIconHandle = this.LoadResourceIcon(ILOG.Rules.VisualStudio.RuleProject.NativeLibrary.SolutionIconID.RULE_FOLDER_NON_MEMBER_ICO);
                }
                return nonMemberFolderIconHandle;
            }
            set {
                nonMemberFolderIconHandle = value;
            }
        }

        public IntPtr NonMemberOpenFolderIconHandle {
            get {
                if (nonMemberOpenFolderIconHandle == IntPtr.Zero) {
                    nonMemberOpenFolderIconHandle = this.LoadResourceIcon(ILOG.Rules.VisualStudio.RuleProject.NativeLibrary.SolutionIconID.RULE_FOLDER_NON_MEMBER_OPEN_ICO);
                }
                return nonMemberOpenFolderIconHandle;
            }
            set {
                nonMemberOpenFolderIconHandle = value;
            }
        }
        
        public IntPtr BrokenFileIconHandle {
            get {
                if (brokenFileIconHandle == IntPtr.Zero) {
                    brokenFileIconHandle = this.LoadResourceIcon(ILOG.Rules.VisualStudio.RuleProject.NativeLibrary.SolutionIconID.RULE_FILE_BROKEN_ICO);
                }
                return brokenFileIconHandle;
            }
            set {
                brokenFileIconHandle = value;
            }
        }

        #endregion

        /// <summary>
        /// Register a new project.
        /// </summary>
        public void ProjectCreated(Project p) {
            // ArrayList accepts duplicates, so reporting the same project twice stores two
            // entries.
            projects.Add(p);
        }

        /// <summary>
        /// Notes that the project is closed.
        /// </summary>
        public void ProjectClosed(Project p) {
            // ArrayList.Remove drops only the first matching entry and does nothing for a project
            // that was never added.
            projects.Remove(p);
        }

        /// <summary>
        /// Set a new native packaage.
        /// </summary>
        public void SetNativePackage(ILOG.Rules.VisualStudio.RuleProject.NativeLibrary.INativePackage package) {
            // Replaces any previous native package. Every later GUID, icon and resource lookup
            // goes through this object.
            nativePackage = package;
        }

        /// <summary>
        /// Returns the class ID of the project for native to registry in there plugin list.
        /// </summary>
        public Guid GetProjectClassID(BaseProject proj) {
            // Only Project instances map to the rule project GUID. Any other BaseProject, or null,
            // since null is not a Project, falls through to ArgumentException.
            if (proj is Project) {
                return nativePackage.GetRuleProjectGUID();
            }
            throw new ArgumentException();
        }
        #region IVsPackage Members

        /// <summary>
        /// Close the session.
        /// </summary>
        public int Close() {

            // A zero cookie means no project type was registered, either because SetSite ran
            // without licence access or because Initialize never ran. Resetting it to zero makes a
            // second Close skip the unregistration.
            if (projectFactoryCookie != 0) {
                IVsRegisterProjectTypes registerProjectTypes = serviceProvider.GetRegisterProjectTypes();
                registerProjectTypes.UnregisterProjectType(projectFactoryCookie);
                projectFactoryCookie = 0;
            }

            
            // Each manager is closed only if it was created. Without licence access none are
            // created, so the null checks let Close succeed anyway.
            if (ruleProjectParserManager != null) {
                ruleProjectParserManager.Close();
            }
            if (refactoringEngineManager != null) {
                refactoringEngineManager.Close();
            }
            if (ruleProjectServiceManager != null) {
                ruleProjectServiceManager.Close();
            }
            if (businessModelService != null) {
                businessModelService.Close();
            }
            if (automationProjects != null) {
                // Cleared after closing so the AutomationProjects property builds a new one if it
                // is read again.
                automationProjects.Close();
                automationProjects = null;
            }

            return VSConstants.S_OK;
        }

        /// <summary>
        /// Tools not supported for the moment, but this interface may be used for future implementation
        /// like attaching the code editor to other languages like VB.
        /// </summary>
        public int CreateTool(ref Guid persistenceSlot) {
            return unchecked((int)0x80040100);
        }

        /// <summary>
        /// Get one of the object supported by the package.
        /// We suppose the name received is the same as the one defined in the extender
        /// no check are done about this.
        /// </summary>
        public int GetAutomationObject(string propName, out object dispatch) {
            // dispatch stays null on every path except a name match. The caller then gets
            // E_INVALIDARG.
            dispatch = null;
            // String == is an exact, case-sensitive comparison against the resource string from
            // the native package. Any other name, including one that differs only in case, is
            // rejected.
            if (propName == NativePackage.GetResourceString(ILOG.Rules.VisualStudio.RuleProject.NativeLibrary.ResourceID.PROJECT_PACKAGE_AUTOMATION_OBJECT)) {
                dispatch = AutomationProjects;
                return VSConstants.S_OK;
            }
            return  VSConstants.E_INVALIDARG;
        }

        /// <summary>
        /// No property pages, so this method is not implemented.
        /// </summary>
        public int GetPropertyPage(ref Guid page, VSPROPSHEETPAGE[] propPage) {
            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// The package can always be closed.
        /// </summary>
        /// <param name="canClose">Always close</param>
        public int QueryClose(out int canClose) {
            // Convert.ToInt32(true) is 1, the non-zero value that lets the shell close the
            // package.
            canClose = Convert.ToInt32(true);
            return VSConstants.S_OK;
        }

        /// <summary>
        /// No configurable options, so nothing to do
        /// </summary>
        public int ResetDefaults(uint flags) {
            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// Initializes references to the host. Without licence access (the constructor has shown
        /// why) the package stays disabled: it registers no project type and proffers no service.
        /// </summary>
        public int SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider provider) {
            // Returning S_OK lets the shell finish loading the package even though it stays
            // inactive.
            if (!LicenseChecker.HasAccess) {
                return VSConstants.S_OK;
            }
            return Initialize(provider);
        }

        /// <summary>
        /// Initializes references to the host, once the licence has granted access.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        int Initialize(Microsoft.VisualStudio.OLE.Interop.IServiceProvider provider) {

            // Wraps the raw host provider. The wrapper supplies the project type registration and
            // proffer interfaces used below, and it is handed to the business model service.
            serviceProvider = new ServiceProvider(provider);

            // Register our project factory
            IVsRegisterProjectTypes registerProjectTypes = serviceProvider.GetRegisterProjectTypes();
            Guid ruleProjectId = nativePackage.GetRuleProjectGUID();
            // The cookie returned here is what Close later passes to UnregisterProjectType. A
            // non-zero value marks the factory as registered.
            registerProjectTypes.RegisterProjectType(ref ruleProjectId, new ProjectFactory(this), out projectFactoryCookie);

            // The business model service is proffered first: the parser manager listens to it.
            businessModelService = new BusinessModelProviderService(serviceProvider);
            // Initialized before being proffered, so the first request routed to QueryService gets
            // an object that is ready to use.
            businessModelService.Initialize();
            // Each ProfferService call passes this package as the provider. Requests for these
            // GUIDs come back through QueryService below.
            IProfferService proffer = serviceProvider.GetProfferService();
            uint dwCookie;
            Guid businessModelServiceGUID = Guids.BusinessModelProviderService;
            proffer.ProfferService(ref businessModelServiceGUID, this, out dwCookie);

            // The managers are built and initialized here, before their services are proffered.
            // QueryService therefore finds them already set after a licensed SetSite.
            ruleProjectParserManager = new RuleProjectParserManager(this);
            ruleProjectParserManager.Initialize();

            refactoringEngineManager = new RefactoringEngineManager(this);
            refactoringEngineManager.Initialize();

            ruleProjectServiceManager = new RuleProjectServiceManager(this);
            ruleProjectServiceManager.Initialize();

            // Proffer services
            Guid ruleModelServiceGUID = nativePackage.GetRuleModelServiceGUID();
            proffer.ProfferService(ref ruleModelServiceGUID, this, out dwCookie);

            Guid ruleParserServiceGUID = nativePackage.GetRuleParserServiceGUID();
            proffer.ProfferService(ref ruleParserServiceGUID, this, out dwCookie);

            Guid refactoringServiceGUID = nativePackage.GetRefactoringServiceGUID();
            proffer.ProfferService(ref refactoringServiceGUID, this, out dwCookie);

            Guid ruleProjectServiceGUID = nativePackage.GetRuleProjectServiceGUID();
            proffer.ProfferService(ref ruleProjectServiceGUID, this, out dwCookie);

            // The GUID comes from the Guid attribute of the interface type. QueryService compares
            // against the same expression, so the two always agree.
            Guid vocabularyServiceGUID = typeof(ILOG.Rules.Vocabulary.IVocabularyProviderService).GUID;
            proffer.ProfferService(ref vocabularyServiceGUID, this, out dwCookie);

            Guid extensibilityServiceGUID = typeof(EnvDTE.IVsExtensibility).GUID;
            Guid iUnknownGUID = Com.IID_IUnknown;
            // Asks the original host provider, not the wrapper, for IVsExtensibility as an
            // IUnknown pointer. The pointer is stored in extensibility for the Extensibility
            // property.
            provider.QueryService(ref extensibilityServiceGUID, ref iUnknownGUID, out extensibility);

            return VSConstants.S_OK;
        }

        /// <summary>
        /// The requested GUID is compared against each proffered service in turn, and the first
        /// match picks the object. Some objects are created on demand. For example, a request for
        /// the rule parser GUID after Initialize returns the same ruleProjectParserManager that
        /// Initialize set up and Close later closes.
        /// </summary>
        public int QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject) {
            Object serviceObject = null;
            
            if (guidService == nativePackage.GetRuleModelServiceGUID()) {
                if (ruleModelService == null) {
                    ruleModelService = new RuleModelProviderService(this.ServiceProvider);
                }
                serviceObject = ruleModelService;
            } else if (guidService == nativePackage.GetRuleParserServiceGUID()) {
                if (ruleProjectParserManager == null) {
                    ruleProjectParserManager = new RuleProjectParserManager(this);
                }
                serviceObject = ruleProjectParserManager;
            } else if (guidService == nativePackage.GetRefactoringServiceGUID()) {
                if (refactoringEngineManager == null) {
                    refactoringEngineManager = new RefactoringEngineManager(this);
                }
                serviceObject = refactoringEngineManager;
            } else if (guidService == nativePackage.GetRuleProjectServiceGUID()) {
                if (ruleProjectServiceManager == null) {
                    ruleProjectServiceManager = new RuleProjectServiceManager(this);
                }
                serviceObject = ruleProjectServiceManager;
            } else if (guidService == Guids.BusinessModelProviderService) {
                // Returned as is, since Initialize both creates and proffers this service.
                serviceObject = businessModelService;
            } else if (guidService == typeof(ILOG.Rules.Vocabulary.IVocabularyProviderService).GUID) {
                if (_vocabularyProviderService == null) {
                    // The vocabulary provider is created only on the first request and reused
                    // after that.
                    _vocabularyProviderService = new RuleParserService.VocabularyProviderService(this);
                }
                serviceObject = _vocabularyProviderService;
            }
            
            // GetIUnknownForObject adds a reference that the finally block releases even if
            // QueryInterface throws. The reference handed out through ppvObject belongs to the
            // caller.
            IntPtr pUnk = Marshal.GetIUnknownForObject(serviceObject);
            int hr = 0;
            try {
                // The HRESULT of QueryInterface becomes the result, so a service object that lacks
                // the requested interface yields a failure code rather than an exception.
                hr = Marshal.QueryInterface(pUnk, ref riid, out ppvObject);
            }
            finally {
                Marshal.Release(pUnk);
            }
            return hr;
        }

        #endregion

        #region IVsInstalledProduct Members

        int IVsInstalledProduct.IdBmpSplash(out uint pIdBmp) {
            // No splash bitmap: the id is zero and the method reports E_NOTIMPL.
            pIdBmp = 0;
            return VSConstants.E_NOTIMPL;
        }

        int IVsInstalledProduct.IdIcoLogoForAboutbox(out uint pIdIco) {
            pIdIco = 201;
            return VSConstants.S_OK;
        }

        int IVsInstalledProduct.OfficialName(out string pbstrName) {
            pbstrName = RuleProjectResources.GetString("InstalledProduct.OfficialName");
            return VSConstants.S_OK;
        }

        int IVsInstalledProduct.ProductDetails(out string pbstrProductDetails) {
            // The About text is the resource string, then a line break, then the licence checker's
            // AboutMessages.
            pbstrProductDetails = RuleProjectResources.GetString("InstalledProduct.ProductDetails") + "\r\n" + LicenseChecker.AboutMessages;
            return VSConstants.S_OK;
        }

        int IVsInstalledProduct.ProductID(out string pbstrPID) {
            pbstrPID = RuleProjectResources.GetString("InstalledProduct.ProductID");
            return VSConstants.S_OK;
        }

        #endregion

        /// <summary>
        /// vocabulary provider service
        /// </summary>
        RuleParserService.VocabularyProviderService _vocabularyProviderService;
        #region Accessors

        public Guid GetCommandGroupGUID() {
            // Delegates to the native package, so SetNativePackage must have been called first.
            return nativePackage.GetCommandGroupGUID();
        }

        #endregion
    }
}
