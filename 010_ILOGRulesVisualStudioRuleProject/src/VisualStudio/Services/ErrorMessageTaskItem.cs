using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// An error message in the IDE's error list; double-clicking it opens the file at its line.
	/// </summary>
	public class ErrorMessageTaskItem : IVsTaskItem
	{
		private readonly IVsUIShellOpenDocument _openDocument;
		private readonly string _owner;
		private readonly ErrorMessage _error;

		/// <param name="owner">The provider of the task, e.g. the project's type name.</param>
		public ErrorMessageTaskItem(IVsUIShellOpenDocument openDocument, string owner, ErrorMessage error)
		{
			_openDocument = openDocument;
			_owner = owner;
			_error = error;
		}

		public ErrorMessage Error
		{
			get { return _error; }
		}

		/// <summary>
		/// Out parameters must be assigned even when reporting not implemented.
		/// </summary>
		public int ImageListIndex(out int pIndex)
		{
			pIndex = 0;
			return VSConstants.E_NOTIMPL;
		}

		public int SubcategoryIndex(out int pIndex)
		{
			pIndex = 0;
			return VSConstants.E_NOTIMPL;
		}

		public int get_Priority(VSTASKPRIORITY[] ptpPriority)
		{
			// Warning maps to normal, Info to low, and any other severity to high. Only the first
			// element of the caller's array is written.
			ptpPriority[0] = _error.Severity == ErrorMessageSeverity.Warning ? VSTASKPRIORITY.TP_NORMAL
				: _error.Severity == ErrorMessageSeverity.Info ? VSTASKPRIORITY.TP_LOW : VSTASKPRIORITY.TP_HIGH;
			return VSConstants.S_OK;
		}

		public int put_Priority(VSTASKPRIORITY tpPriority)
		{
			return VSConstants.E_NOTIMPL;
		}

		public int Category(VSTASKCATEGORY[] pCat)
		{
			pCat[0] = VSTASKCATEGORY.CAT_BUILDCOMPILE;
			return VSConstants.S_OK;
		}

		public int Document(out string pbstrMkDocument)
		{
			// Origin is used only when Url is null; an empty Url is not replaced.
			pbstrMkDocument = _error.Url ?? _error.Origin;
			return VSConstants.S_OK;
		}

		public int Line(out int piLine)
		{
			piLine = Math.Max(0, _error.Line - 1);
			return VSConstants.S_OK;
		}

		public int Column(out int piCol)
		{
			piCol = Math.Max(0, _error.Column - 1);
			return VSConstants.S_OK;
		}

		public int get_Checked(out int pfChecked)
		{
			pfChecked = 0;
			return VSConstants.S_OK;
		}

		public int put_Checked(int fChecked)
		{
			return VSConstants.E_NOTIMPL;
		}

		public int get_Text(out string pbstrName)
		{
			pbstrName = _error.MessageText;
			return VSConstants.S_OK;
		}

		public int put_Text(string bstrName)
		{
			return VSConstants.E_NOTIMPL;
		}

		public int OnDeleteTask()
		{
			return VSConstants.E_NOTIMPL;
		}

		public int OnFilterTask(int fVisible)
		{
			// Filtering needs no action, so it always succeeds.
			return VSConstants.S_OK;
		}

		/// <summary>
		/// Fails with E_FAIL when there is no file or no open-document service. The frame is shown
		/// only when opening succeeded; otherwise the open result is returned.
		/// </summary>
		public int NavigateTo()
		{
			string file;
			Document(out file);
			if (string.IsNullOrEmpty(file) || _openDocument == null)
			{
				return VSConstants.E_FAIL;
			}
			Guid logicalView = VSConstants.LOGVIEWID_Primary;
			Microsoft.VisualStudio.OLE.Interop.IServiceProvider sp;
			IVsUIHierarchy hierarchy;
			uint itemid;
			IVsWindowFrame frame;
			int hr = _openDocument.OpenDocumentViaProject(file, ref logicalView, out sp, out hierarchy, out itemid, out frame);
			if (Com.Succeeded(hr) && frame != null)
			{
				hr = frame.Show();
			}
			return hr;
		}

		public int NavigateToHelp()
		{
			return VSConstants.E_NOTIMPL;
		}

		/// <summary>
		/// The list's navigation request goes through the same path as NavigateTo.
		/// </summary>
		public int OnNavigateTo()
		{
			return NavigateTo();
		}

		public int CanDelete(out int pfCanDelete)
		{
			pfCanDelete = 0;
			return VSConstants.S_OK;
		}

		public int IsReadOnly(VSTASKFIELD field, out int pfReadOnly)
		{
			// Every field is read-only, in line with the put_ methods that return E_NOTIMPL.
			pfReadOnly = 1;
			return VSConstants.S_OK;
		}

		public int HasHelp(out int pfHasHelp)
		{
			pfHasHelp = 0;
			return VSConstants.S_OK;
		}
	}
}
