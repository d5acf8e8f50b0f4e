/*
 * Serves design-time components as their IUIService by routing dialogs, errors and messages
 * through the RsoAddIn given at construction, with every dialog parented to the add-in's owner
 * window.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ILOG.Rules.Windows.Forms;
using ILOG.Rules.Office.Common.Forms;

namespace ILOG.Rules.Office.Common.Forms.Design
{
	public class RsoUIService : IUIService
	{
		private readonly RsoAddIn _addIn;
		private readonly Hashtable _styles = new Hashtable();

		public RsoUIService(RsoAddIn addIn)
		{
			_addIn = addIn;
		}

		bool IUIService.CanShowComponentEditor(object component)
		{
			return false;
		}

		/// <summary>
		/// Asks the add-in for the owner handle on each call and wraps the raw handle so WinForms
		/// accepts it as a dialog owner.
		/// </summary>
		IWin32Window IUIService.GetDialogOwnerWindow()
		{
			IntPtr hwnd = _addIn.GetOwnerWindow(_addIn.ApplicationObject);
			return new Win32Window(hwnd);
		}

		void IUIService.SetUIDirty()
		{
		}

		bool IUIService.ShowComponentEditor(object component, IWin32Window parent)
		{
			return false;
		}

		DialogResult IUIService.ShowDialog(Form form)
		{
			return form.ShowDialog(((IUIService)this).GetDialogOwnerWindow());
		}

		void IUIService.ShowError(string message)
		{
			_addIn.ReportError(null, message, null);
		}

		void IUIService.ShowError(Exception ex)
		{
            _addIn.ReportException(ex);
		}

		/// <summary>
		/// Passes the exception's full ToString text, stack trace included, alongside the message.
		/// </summary>
		void IUIService.ShowError(Exception ex, string message)
		{
			_addIn.ReportError(null, message, ex.ToString());
		}

		void IUIService.ShowMessage(string message)
		{
			((IUIService)this).ShowMessage(message, null);
		}

		void IUIService.ShowMessage(string message, string caption)
		{
			_addIn.ShowMessage(caption, message, null, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Only this overload returns the user's choice, and it uses the Question icon where the
		/// other ShowMessage overloads use Information.
		/// </summary>
		DialogResult IUIService.ShowMessage(string message, string caption, MessageBoxButtons buttons)
		{
			return _addIn.ShowMessage(caption, message, null, buttons, MessageBoxIcon.Question);
		}

		bool IUIService.ShowToolWindow(Guid toolWindow)
		{
			return false;
		}

		/// <summary>
		/// The same Hashtable starts empty and is returned on every call, so entries that callers
		/// add persist for the service's lifetime.
		/// </summary>
		IDictionary IUIService.Styles
		{
			get { return _styles; }
		}
	}
}
