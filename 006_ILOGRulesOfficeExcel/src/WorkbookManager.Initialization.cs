using System;
using System.Collections;
using ILOG.Rules.Office.Excel.Data;
using ILOG.Rules.Office.Excel.Services;

namespace ILOG.Rules.Office.Excel
{
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    /// Creation, loading and teardown of a <see cref="WorkbookManager"/>.
    /// </summary>
    public partial class WorkbookManager
    {
        /// <summary>
        /// Creates the manager of a rule workbook with its store and services; <see cref="Initialize"/>
        /// loads the workbook's rule data.
        /// </summary>
        internal WorkbookManager(AddIn addIn, Excel.Workbook workbook)
        {
            this.AddIn = addIn;
            this.Workbook = workbook;
            this.WorkbookFullName = workbook.FullName;
            this._dts = new Hashtable();
            this.WorkbookStore = new WorkbookStore(this);
            this._services.Add(new SelectionService(this));
            this._services.Add(new WorkbookController(this));
            this._services.Add(new CellValueEditor(this));
            this._services.Add(new WorksheetWindowProc(this));
        }

        /// <summary>
        /// Loads the rule data of the workbook, then follows the workbook's and the add-in's
        /// events.
        /// </summary>
        internal void Initialize()
        {
            this.WorkbookModel.ModelChanged += this.OnModelChanged;
            this.LoadingResult = this.WorkbookStore.Load();
            this.InitializaExcelStyles();
            this._services.RegisterAll();
            this.WorkbookStore.DocumentExpressionChanged += this.OnDocumentExpressionChanged;
            this.Workbook.SheetChange += this.OnSheetChanged;
            this.Workbook.SheetCalculate += this.OnSheetCalculate;
            this.Workbook.NewSheet += this.OnWorkbookNewSheet;
            this.AddIn.WorkbookActivated += this.OnWorkbookActivated;
            this.AddIn.WorkbookDeActivated += this.OnWorkbookDeActivated;
            this.AddIn.WorksheetNameChanging += this.OnWorksheetNameChanging;
            this.AddIn.WorksheetMovingOrCopying += this.OnWorksheetMovingOrCopying;
            this.Stamp();
        }

        /// <summary>
        /// Stops following the events and releases the services and the store.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing || this.WorkbookManagerDisposed)
                return;
            this.WorkbookManagerDisposed = true;
            this.AddIn.EditBarEditionValidated -= this.OnEditBarEditionValidated;
            this.AddIn.WorkbookActivated -= this.OnWorkbookActivated;
            this.AddIn.WorkbookDeActivated -= this.OnWorkbookDeActivated;
            this.AddIn.WorksheetNameChanging -= this.OnWorksheetNameChanging;
            this.AddIn.WorksheetMovingOrCopying -= this.OnWorksheetMovingOrCopying;
            this.Workbook.SheetChange -= this.OnSheetChanged;
            this.Workbook.SheetCalculate -= this.OnSheetCalculate;
            this.Workbook.NewSheet -= this.OnWorkbookNewSheet;
            this.WorkbookStore.DocumentExpressionChanged -= this.OnDocumentExpressionChanged;
            this.WorkbookModel.ModelChanged -= this.OnModelChanged;
            this._services.DisposeAll();
            this._services.Clear();
            this.WorkbookStore.Dispose();
            this._dts.Clear();
        }
    }
}
