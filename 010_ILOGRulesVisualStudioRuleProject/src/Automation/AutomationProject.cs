/*
 * Exposes a rule project to Visual Studio automation as an EnvDTE.Project. Nearly every member
 * calls CheckValidity first, so once Close has run they throw a COMException. Close also closes
 * and drops the lazily built item collection and releases the project reference. Members read
 * shared project state under the project's SyncRoot lock, and reach the DTE, solution, extension
 * manager and running document table through the package's service provider. Save picks one of two
 * paths: a save-as through the project's own Save when the name changes, or a forced save through
 * the running document table. Both paths are bracketed by EnterAutomationFunction and
 * ExitAutomationFunction.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using EnvDTE;
using ILOG.Rules.VisualStudio.Services;

namespace ILOG.Rules.VisualStudio.RuleProject.Automation
{
    /// <summary>
    /// Represents the automation object for the project.
    ///
    /// Implements the Project SmartObject described in the MSDN documentation with a few additions.
    /// </summary>
    [ComVisible( true ), ClassInterface( ClassInterfaceType.None ), Guid( "62DA2EA5-F783-4510-808A-A3CEFE36FDBF" )]
    public class AutomationProject : EnvDTE.Project, EnvDTE.ISupportVSProperties
    {
        /// <summary>
        /// Identifier returned by Kind for every instance of this project type.
        /// </summary>
        public const string KindGuid = "60D1F7EC-5360-4322-B1E0-79C0DF338B36";
        /// <summary>
        /// Extender category id passed to the extension manager by get_Extender and ExtenderNames,
        /// and returned by ExtenderCATID.
        /// </summary>
        public const string CATID = "435390FB-7083-4c7d-8E40-B14FFE09AB40";

        /// <summary>
        /// Set by Close and never reset, so this object cannot be reused after Close.
        /// </summary>
        private bool _closed;
        private ILOG.Rules.VisualStudio.RuleProject.Project _project;
        /// <summary>
        /// Built on first read of ProjectItems. Close closes it and clears it.
        /// </summary>
        private AutomationProjectItems _items;

        /// <summary>
        /// Constructor.
        /// </summary>
        public AutomationProject( ILOG.Rules.VisualStudio.RuleProject.Project project )
        {
            _project = project;
        }

        /// <summary>
        /// Closes the project.
        /// </summary>
        public void Close()
        {
            // Close skips CheckValidity, so calling it twice is harmless: the second call finds
            // _items already null.
            _closed = true;
            if ( _items != null )
            {
                _items.Close();
                _items = null;
            }
            // After this, members depend on CheckValidity throwing first so they never use the
            // null reference.
            _project = null;
        }

        private bool IsValid()
        {
            return !_closed;
        }

        private void CheckValidity()
        {
            if ( !IsValid() )
                throw new COMException( "Closed project.", unchecked( (int)0x80004005 ) );
        }

        #region EnvDTE.Project interface implementation
        public bool Saved
        {
            // Saved is the opposite of IsDirty: true here means no unsaved changes.
            get { CheckValidity(); return !IsDirty; }
            set { CheckValidity(); IsDirty = !value; }
        }

        public string Kind
        {
            get { CheckValidity(); return KindGuid; }
        }

        public EnvDTE.DTE DTE
        {
            get { CheckValidity(); return _project.Package.ServiceProvider.GetDTE(); }
        }

        public string FileName
        {
            get
            {
                CheckValidity();
                // The lock keeps folder and file name consistent with each other, e.g. folder
                // "C:\Rules" and file "P.proj" combine to "C:\Rules\P.proj".
                lock ( _project.SyncRoot )
                {
                    return System.IO.Path.Combine( _project.ProjectFolder, _project.ProjectFilename );
                }
            }
        }

        public string FullName
        {
            // FullName and FileName return the same combined path.
            get { CheckValidity(); return FileName; }
        }

        public string Name
        {
            get { CheckValidity(); lock ( _project.SyncRoot ) return _project.ProjectName; }
            set { CheckValidity(); lock ( _project.SyncRoot ) _project.ProjectName = value; }
        }

        public string UniqueName
        {
            get
            {
                CheckValidity();
                // The unique name comes from the solution service, which looks it up by the
                // project's native object.
                IVsSolution2 solution = _project.Package.ServiceProvider.GetSolution();
                string unqiqueName;
                solution.GetUniqueNameOfProject( _project.NativeProject, out unqiqueName );
                return unqiqueName;
            }
        }

        public bool IsDirty
        {
            // Only an out value of exactly 1 counts as dirty; any other value reads as clean.
            get { CheckValidity(); int isDirty; _project.IsDirty( out isDirty ); return isDirty == 1; }
            // True marks the project dirty, false marks it clean.
            set { CheckValidity(); lock ( _project.SyncRoot ) _project.ProjectHierarchy.IsDirty = value; }
        }

        public EnvDTE.ProjectItem ParentProjectItem
        {
            get { this.CheckValidity(); throw new NotImplementedException(); }
        }

        public EnvDTE.Projects Collection
        {
            // Returns the package's shared projects collection, not a per-project object.
            get { CheckValidity(); return _project.Package.AutomationProjects; }
        }

        public object Object
        {
            get { this.CheckValidity(); throw new NotImplementedException(); }
        }

        /// <summary>
        /// This does not apply to custom project.
        /// </summary>
        public EnvDTE.CodeModel CodeModel
        {
            get { this.CheckValidity(); throw new NotImplementedException(); }
        }

        /// <summary>
        /// Returns the ConfigurationManager object for this project. If the project type does not have configurations
        /// this property may throw a COMException with ErrorCode E_NOTIMPL.
        /// This does not apply to custom project.
        /// </summary>
        public EnvDTE.ConfigurationManager ConfigurationManager
        {
            get { this.CheckValidity(); throw new NotImplementedException(); }
        }

        /// <summary>
        /// Returns the requested Extender object if it is available for this object.
        /// </summary>
        public object get_Extender( string ExtenderName )
        {
            CheckValidity();
            EnvDTE.ObjectExtenders objExtenders = _project.Package.ServiceProvider.GetExtensionManager();
            // The extension manager resolves the extender by this project's CATID, with this
            // object as the one being extended.
            return objExtenders.GetExtender( AutomationProject.CATID, ExtenderName, this );
        }

        /// <summary>
        /// Returns the list of available Extenders for the Project.
        /// </summary>
        public object ExtenderNames
        {
            get
            {
                CheckValidity();
                EnvDTE.ObjectExtenders objExtenders = _project.Package.ServiceProvider.GetExtensionManager();
                return objExtenders.GetExtenderNames( AutomationProject.CATID, this );
            }
        }

        /// <summary>
        /// Returns the CATID for the object that the Extender extends.
        /// </summary>
        public string ExtenderCATID
        {
            get { this.CheckValidity(); return AutomationProject.CATID; }
        }

        /// <summary>
        /// Returns a Properties collection.
        /// </summary>
        public EnvDTE.Properties Properties
        {
            get
            {
                CheckValidity();
                object propertyObject;
                // The root item's browse object is the source of the properties; extensibility
                // get_Properties wraps it into an EnvDTE.Properties collection.
                _project.GetProperty( Microsoft.VisualStudio.VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_BrowseObject, out propertyObject );
                EnvDTE.IVsExtensibility extensibility = _project.Package.Extensibility;
                EnvDTE.Properties properties;
                extensibility.get_Properties( this, propertyObject, out properties );
                return properties;
            }
        }

        /// <summary>
        /// Returns a collection of objects exposed by this object's extender providers.
        /// This does not apply to custom project.
        /// </summary>
        public EnvDTE.Globals Globals
        {
            get { this.CheckValidity(); throw new NotImplementedException(); }
        }

        /// <summary>
        /// Returns  a collection of ProjectItem objects representing the contents of this project.
        /// </summary>
        public EnvDTE.ProjectItems ProjectItems
        {
            get
            {
                CheckValidity();
                // Created once and then reused until Close clears it.
                if ( _items == null )
                {
                    _items = new AutomationProjectItems( _project, this, Microsoft.VisualStudio.VSConstants.VSITEMID_ROOT );
                }
                return _items;
            }
        }

        /// <summary>
        /// Saves the project.
        /// </summary>
        public void Save( string FileName )
        {
            CheckValidity();
            EnvDTE.IVsExtensibility extensibility = _project.Package.Extensibility;
            // The finally block guarantees ExitAutomationFunction runs after the early return on
            // save-as and after any thrown COMException.
            extensibility.EnterAutomationFunction();
            try
            {
                // Captured before FileName is adjusted, so the comparison and the running document
                // table lookup both use the current path.
                string oldFileName = this.FileName;
                // A null, empty or whitespace-only name skips the save-as branch and saves the
                // current file in place.
                if ( FileName != null && FileName.Length > 0 )
                {
                    FileName = FileName.Trim();
                    if ( FileName.Length > 0 )
                    {
                        string extension = System.IO.Path.GetExtension( FileName );
                        // A name without an extension gets the project's extension appended, e.g.
                        // "NewRules" becomes "NewRules" plus Extension.
                        if ( extension.Length == 0 )
                        {
                            lock ( _project.SyncRoot )
                            {
                                FileName += _project.Extension;
                            }
                        }
                        // The comparison ignores case, so "C:\A\P.ext" against "c:\a\p.ext" is
                        // treated as the same file and goes to the in-place save below.
                        if ( FileName.ToLowerInvariant() != oldFileName.ToLowerInvariant() )
                        {
                            // A failed HRESULT becomes a COMException; on success the method
                            // returns without the in-place save.
                            int hr = _project.Save( FileName, 1, 0 );
                            if ( Com.Failed( hr ) )
                                throw new COMException( "SaveAs failed.", hr );
                            return;
                        }
                    }
                }

                IVsRunningDocumentTable runningDocTable = _project.Package.ServiceProvider.GetRunningDocumentTable();
                IVsHierarchy hier;
                uint cookie;
                IntPtr ppunkDocData;
                uint itemid;

                // RDT_NoLock looks up the document entry for the current path without locking it,
                // yielding the item id that SaveDocuments needs.
                int res = runningDocTable.FindAndLockDocument( (uint)_VSRDTFLAGS.RDT_NoLock, oldFileName, out hier, out cookie, out ppunkDocData, out itemid );
                if ( Com.Failed( res ) )
                    throw new COMException( "Save failed.", res );
                // Saves the project root item with the force-save option; a failing HRESULT is
                // rethrown as a COMException.
                res = runningDocTable.SaveDocuments( (uint)__VSRDTSAVEOPTIONS.RDTSAVEOPT_ForceSave, _project.NativeProject, Microsoft.VisualStudio.VSConstants.VSITEMID_ROOT, itemid );
                if ( Com.Failed( res ) )
                    throw new COMException( "Save failed.", res );
            }
            finally
            {
                extensibility.ExitAutomationFunction();
            }
        }

        public void SaveAs( string NewFileName )
        {
            CheckValidity();
            // Blank names are rejected here because Save would otherwise treat them as an in-place
            // save rather than a save-as.
            if ( NewFileName == null || NewFileName.Length == 0 || NewFileName.Trim().Length == 0 )
                throw new COMException( "", unchecked( (int)0x80070057 ) );
            this.Save( NewFileName );
        }

        public void Delete()
        {
            this.CheckValidity(); throw new NotImplementedException();
        }
        #endregion

        #region EnvDTE.ISupportVSProperties
        public void NotifyPropertiesDelete()
        {
            // Only checks validity; nothing else happens on property deletion.
            CheckValidity();
        }

        #endregion
    }
}
