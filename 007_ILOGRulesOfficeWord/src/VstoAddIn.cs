/*
 * Hosts a Word add-in: Initialize fetches the Word Application host item, publishes this instance
 * and the factory through Globals, and builds the task pane collection. FinishInitialization then
 * attaches the Startup and Shutdown handlers and raises startup. Startup builds the WordAddIn and
 * its handle, Shutdown disposes the add-in, and the ribbon is built separately, on demand, when
 * the host asks for ribbon extensibility.
 */
using System;
using System.Diagnostics;
using ILOG.Rules.Office.Common;
using ILOG.Rules.Office.Word.Utilities;
using Microsoft.Office.Core;

namespace ILOG.Rules.Office.Word
{
    /// <summary>
    /// Word add-in: the class the host starts. It creates the <see cref="WordAddIn"/>, which checks
    /// the licence in its Initialize, and the ribbon.
    /// </summary>
    [global::System.Security.Permissions.PermissionSetAttribute(global::System.Security.Permissions.SecurityAction.Demand, Name="FullTrust")]
    [global::Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute(0)]
    public sealed class VstoAddIn : Microsoft.Office.Tools.AddInBase
    {
        #region Fields

        /// <summary>
        /// Assigned in the Startup handler and set back to null in the Shutdown handler after
        /// disposal.
        /// </summary>
        private WordAddIn _wordAddIn = null;
        private WordRibbon _wordRibbon = null;
        private WordAddInHandle _addInHandle = null;
        /// <summary>
        /// Built on first read of the EventLog property.
        /// </summary>
        private EventLog _eventLog = null;

        internal Microsoft.Office.Tools.CustomTaskPaneCollection CustomTaskPanes;

        internal Microsoft.Office.Interop.Word.Application Application;

        #endregion

        #region Constructor

        public VstoAddIn(Microsoft.Office.Tools.Word.ApplicationFactory factory, IServiceProvider serviceProvider)
            : base(factory, serviceProvider, "AddIn", "VstoAddIn")
        {
            // Must be set here, because Initialize reads Globals.Factory to create the task pane
            // collection.
            Globals.Factory = factory;
        }

        #endregion

        #region Initialization

        protected override void Initialize()
        {
            base.Initialize();
            this.Application = base.GetHostItem<Microsoft.Office.Interop.Word.Application>(typeof(Microsoft.Office.Interop.Word.Application), "Application");
            Globals.VstoAddIn = this;
            global::System.Windows.Forms.Application.EnableVisualStyles();
            this.CustomTaskPanes = Globals.Factory.CreateCustomTaskPaneCollection(null, null, "CustomTaskPanes", "CustomTaskPanes", this);
        }

        protected override void FinishInitialization()
        {
            // The handlers are attached before OnStartup so the Startup event reaches
            // ThisAddIn_Startup.
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
            this.OnStartup();
        }

        protected override void OnShutdown()
        {
            base.OnShutdown();
            ((System.IDisposable)(this.CustomTaskPanes)).Dispose();
        }

        protected override object RequestService(Guid serviceGuid)
        {
            // For ribbon extensibility one WordRibbon is created on the first request and the same
            // instance is returned on later requests; every other service goes to the base class.
            if (serviceGuid == typeof(IRibbonExtensibility).GUID)
            {
                if (_wordRibbon == null)
                {
                    _wordRibbon = new WordRibbon(this);
                }
                return _wordRibbon;
            }
            return base.RequestService(serviceGuid);
        }

        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            // The null check stops a second Startup from building another WordAddIn.
            if (_wordAddIn == null)
            {
                try
                {
                    _wordAddIn = new WordAddIn(this);
                    _addInHandle = new WordAddInHandle(_wordAddIn);
                    // If construction or Initialize throws, the error is shown with Word's window
                    // handle and the exception text; fields assigned before the throw keep their
                    // values.
                    _wordAddIn.Initialize();
                }
                catch (Exception xcp)
                {
                    string message = RsoAddInMessages.GetString("RsoInitalizationFailed.Message");
                    RsoAddIn.ReportError(WordUtilities.GetHwnd(this.Application), null, message, xcp.ToString());
                }
            }
        }

        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
            // Clearing the ribbon makes a later ribbon request build a new one.
            _wordRibbon = null;
            if (_wordAddIn != null)
            {
                _wordAddIn.Dispose();
                _wordAddIn = null;
            }
        }

        #endregion

        #region Public properties of the bundle

        internal WordAddIn WordAddIn
        {
            get { return _wordAddIn; }
        }

        /// <summary>
        /// Hides the base Ribbon member and returns the WordRibbon that RequestService built, or
        /// null.
        /// </summary>
        internal new WordRibbon Ribbon
        {
            get { return _wordRibbon; }
        }

        internal WordAddInHandle AddInHandle
        {
            get { return _addInHandle; }
        }

        internal EventLog EventLog
        {
            get
            {
                if (_eventLog == null)
                {
                    // Writes to the local machine's Application log under the source name
                    // WordAddIn.
                    _eventLog = new EventLog("Application", ".", "WordAddIn");
                }
                return _eventLog;
            }
        }

        #endregion
    }
}
