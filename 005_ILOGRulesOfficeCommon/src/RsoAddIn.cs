#region Using directives

using ILOG.Rules.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using ILOG.Rules.Office.Common.Server;
using ILOG.Rules.Utilities;
using ILOG.Rules.Office.Common.Forms;
using System.Drawing.Printing;
using ILOG.Rules.Licensing;
using Microsoft.Win32;

#endregion

namespace ILOG.Rules.Office.Common
{
	/// <summary>
	/// Represents an application add-in.
	/// </summary>
	public abstract class RsoAddIn
	{
		/// <summary>
		/// The progress dialog progress increment.
		/// </summary>
		public const int ProgressIncrement = 20;
		
		/// <summary>
		/// Created on first use of ProgressDialog and kept for the life of the add-in, so the theme
		/// settings and the started/stopped handlers are attached only once.
		/// </summary>
		private ProgressDialog _progressDialog;
		/// <summary>
		/// Set only by IsLicenseAvailable; ShowAboutBox reads it, so the about box needs a licence
		/// check to have run first.
		/// </summary>
		private LicenseChecker _licenseChecker;

		/// <summary>
		/// Invoked when any registered command is executing.
		/// </summary>
		public EventHandler<RsoCommandExcecutingEventArgs> CommandExecuting;

		/// <summary>
		/// Invoked when any registered command was executed.
		/// </summary>
		public EventHandler<RsoCommandExcecutedEventArgs> CommandExecuted;

		/// <summary>
		/// Gets this addin options.
		/// </summary>
		public abstract RsoAddInOptions Options
		{
			get;
		}

		/// <summary>
		/// Gets the addin object used to intergate contextual help.
		/// </summary>
		public abstract RsoHelp Help
		{
			get;
		}

		/// <summary>
		/// Gets the application object.
		/// </summary>
		public abstract object ApplicationObject
		{
			get;
		}

		/// <summary>
		/// Gets the owner window that must be used to display modal dialogs.
		/// </summary>
		/// <param name="application">the application object</param>
		/// <returns>the window handle of the owner window</returns>
		public abstract IntPtr GetOwnerWindow(object application);

		/// <summary>
		/// Creates a new <see cref="RsoAddIn"/> instance.
		/// </summary>
		protected RsoAddIn()
		{
			// Starts enabled until Initialize runs the licence check and may switch it off.
			Enabled = true;
		}

		/// <summary>
		/// Executes any initialization lately: checks the license availability.
		/// </summary>
		public virtual void Initialize()
		{
			// Can show a licence error or warning dialog, so call this only once an owner window
			// is available.
			Enabled = IsLicenseAvailable();
		}

		/// <summary>
		/// Raises a warning message box.
		/// </summary>
		/// <param name="caption">caption to show in the dialog caption</param>
		/// <param name="message">text for the body area of the message box</param>
		/// <param name="details">text to show in the details section of the message box</param>
		/// <returns>the standard Windows Forms dialog result</returns>
		public DialogResult ReportWarning(string caption, string message, string details)
		{
			return ShowMessage(GetOwnerWindow(ApplicationObject), caption, message, details, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Raises a warning message box.
		/// </summary>
		/// <param name="owner">the owner window</param>
		/// <param name="caption">caption to show in the dialog caption</param>
		/// <param name="message">text for the body area of the message box</param>
		/// <param name="details">text to show in the details section of the message box</param>
		/// <returns>the standard Windows Forms dialog result</returns>
		public static DialogResult ReportWarning(IntPtr owner, string caption, string message, string details)
		{
			return ShowMessage(owner, caption, message, details, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Raises an error message box.
		/// </summary>
		/// <param name="caption">caption to show in the dialog caption</param>
		/// <param name="message">text for the body area of the message box</param>
		/// <param name="details">text to show in the details section of the message box</param>
		/// <returns>the standard Windows Forms dialog result</returns>
		public DialogResult ReportError(string caption, string message, string details)
		{
			return ShowMessage(GetOwnerWindow(ApplicationObject), caption, message, details, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Raises an error message box.
		/// </summary>
		/// <param name="caption">caption to show in the dialog caption</param>
		/// <param name="message">text for the body area of the message box</param>
		/// <param name="errors">errors to show in the details section of the message box</param>
		/// <returns>the standard Windows Forms dialog result</returns>
		public DialogResult ReportErrors(string caption, string message, IEnumerable<ErrorMessage> errors)
		{
			// Joins each message text on its own line; a null list gives no details section.
			string details = errors == null ? null : errors.StringConcat(Environment.NewLine, m => m.MessageText, new StringBuilder(1024)).ToString();
			MessageBoxIcon icon = MessageBoxIcon.Warning;
			// A null list is shown as an error, and so is any Error or Fatal entry; a list of only
			// lesser severities, including an empty list, stays a warning.
			if (null == errors || errors.Any(e => e.Severity == ErrorMessageSeverity.Error || e.Severity == ErrorMessageSeverity.Fatal))
			{
				icon = MessageBoxIcon.Error;
			}
			return ShowMessageCore(GetOwnerWindow(ApplicationObject), caption, message, details, MessageBoxButtons.OK, icon);
		}

		/// <summary>
		/// Raises an error message box.
		/// </summary>
		/// <param name="owner">the owner window</param>
		/// <param name="caption">caption to show in the dialog caption</param>
		/// <param name="message">text for the body area of the message box</param>
		/// <param name="details">text to show in the details section of the message box</param>
		/// <returns>the standard Windows Forms dialog result</returns>
		public static DialogResult ReportError(IntPtr owner, string caption, string message, string details)
		{
			return ShowMessage(owner, caption, message, details, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Raises a message box.
		/// </summary>
		/// <param name="caption">caption to show in the dialog caption</param>
		/// <param name="message">text for the body area of the message box</param>
		/// <param name="details">text to show in the details section of the message box</param>
		/// <param name="buttons">standard message box buttons to present to the end-user</param>
		/// <param name="messageIcon">small icon to present in the dialog</param>
		/// <returns>the standard Windows Forms dialog result</returns>
		public DialogResult ShowMessage(
			string caption,
			string message,
			string details,
			MessageBoxButtons buttons,
			MessageBoxIcon messageIcon)
		{
			return ShowMessageCore(GetOwnerWindow(ApplicationObject), caption, message, details, buttons, messageIcon);
		}

		/// <summary>
		/// Raises a message box.
		/// </summary>
		/// <param name="owner">the owner window</param>
		/// <param name="caption">caption to show in the dialog caption</param>
		/// <param name="message">text for the body area of the message box</param>
		/// <param name="details">text to show in the details section of the message box</param>
		/// <param name="buttons">standard message box buttons to present to the end-user</param>
		/// <param name="messageIcon">small icon to present in the dialog</param>
		/// <returns>the standard Windows Forms dialog result</returns>
		public static DialogResult ShowMessage(
			IntPtr owner,
			string caption,
			string message,
			string details,
			MessageBoxButtons buttons,
			MessageBoxIcon messageIcon)
		{
			return ShowMessageCore(owner, caption, message, details, buttons, messageIcon);
		}

		/// <summary>
		/// Raises a message box.
		/// </summary>
		/// <param name="owner">the owner window</param>
		/// <param name="config">the message box configuration instance.</param>
		/// <returns>the standard Windows Forms dialog result</returns>
		public static DialogResult ShowMessage(IntPtr owner, RichMessageBoxConfiguration config)
		{
			return ShowMessageCore(owner, config);
		}

		/// <summary>
		/// Common path for every message box: builds a configuration from the separate arguments.
		/// </summary>
		private static DialogResult ShowMessageCore(
			IntPtr owner,
			string caption,
			string message,
			string details,
			MessageBoxButtons buttons,
			MessageBoxIcon messageIcon)
		{
			RichMessageBoxConfiguration config = new RichMessageBoxConfiguration
				{
					Caption = caption,
					Message = message,
					Details = details,
					Buttons = buttons,
					Icon = messageIcon
				};
			return ShowMessageCore(owner, config);
		}

		private static DialogResult ShowMessageCore(IntPtr owner, RichMessageBoxConfiguration config)
		{
			// A null caption becomes the shared add-in caption; an empty string is kept as it is.
			if (null == config.Caption)
				config.Caption = RsoAddInMessages.GetString("RsoDialogCaption");

			using (RichMessageBox box = new RichMessageBox())
			{
				box.StartPosition = FormStartPosition.CenterParent;
				box.Font = RsoUITheme.DialogFont;
                box.BackColor = RsoUITheme.DialogBackground;
				// The expanded or collapsed details state is carried from one box to the next
				// through a static that is never saved, so it resets each session.
				box.ShowDetails = RsoAddInOptions.ShowMessageDetails;
                DialogResult result = box.ShowMessage(new Win32Window(owner), config);
				// Read back after the box closes so that the user's last choice applies to the
				// next message.
				RsoAddInOptions.ShowMessageDetails = box.ShowDetails;
				box.Hide();
				return result;
			}
		}

		/// <summary>
		/// Raises a message box if a given property is true.
		/// </summary>
		/// <param name="caption">caption to show in the dialog caption</param>
		/// <param name="message">text for the body area of the message box</param>
		/// <param name="details">text to show in the details section of the message box</param>
		/// <param name="buttons">standard message box buttons to present to the end-user</param>
		/// <param name="messageIcon">small icon to present in the dialog</param>
		/// <param name="promptOptionName">user options name indicating if the prompt must be displayed</param>
		/// <param name="defaultResult">value returned if the prompt should not be displayed</param>
		/// <returns>the standard Windows Forms dialog result</returns>
		public DialogResult ShowMessageIf(
			string caption,
			string message,
			string details,
			MessageBoxButtons buttons,
			MessageBoxIcon messageIcon,
			string promptOptionName,
			DialogResult defaultResult)
		{
			RichMessageBoxConfiguration config = new RichMessageBoxConfiguration
				{
					Caption = caption,
					Message = message,
					Details = details,
					Buttons = buttons,
					Icon = messageIcon
				};
			return ShowMessageIf(config, promptOptionName, defaultResult);
		}

		/// <summary>
		/// Raises a message box if a given property is true.
		/// </summary>
		/// <param name="config">the message box configuration instance.</param>
		/// <param name="promptOptionName">user options name indicating if the prompt must be displayed</param>
		/// <param name="defaultResult">value returned if the prompt should not be displayed</param>
		/// <returns>the standard Windows Forms dialog result</returns>
		public DialogResult ShowMessageIf(RichMessageBoxConfiguration config, string promptOptionName, DialogResult defaultResult)
		{
			// A missing option means the prompt is shown; the box is skipped only after the user
			// has turned it off.
			if ((bool)Options.GetOption(promptOptionName, typeof(bool), true))
			{
				using (RichMessageBox dialog = RsoUITheme.CreateMessageBox())
				{
					if (null == config.Caption)
						config.Caption = RsoAddInMessages.GetString("RsoDialogCaption");
					// Asks the box to offer a "don't show again" choice, whose answer is read
					// below.
					dialog.PromptShowAgain = true;
					
					DialogResult result = dialog.ShowMessage(new Win32Window(GetOwnerWindow(ApplicationObject)), config);
					if (!dialog.ShowAgain)
					{
						// Stored through the indexer, so OptionsChanged is raised, but the value
						// reaches the file only when Options.Save runs.
						Options[promptOptionName] = false;
					}

					return result;
				}
			}
			return defaultResult;
		}

		/// <summary>
		/// Reports the stack trace for a given exception.
		/// </summary>
		/// <param name="x">the exception instance</param>
		public void ReportException(Exception x)
		{
			// A null caption falls back to the default dialog caption.
			ReportError(null, RsoAddInMessages.GetString("RsoUnexpectedError.Message", x.Message), x.StackTrace);
		}

		/// <summary>
		/// Prompts the end-user to confirm that any changes must be saved.
		/// </summary>
		/// <param name="elementName">the name of the element to be saved</param>
		/// <param name="useStdMessageBox">indicates if the standard message box or the IR dialog should be used</param>
		/// <returns>the standard <see cref="DialogResult"/></returns>
		public DialogResult PromptSave(string elementName, bool useStdMessageBox)
		{
			string text = RsoAddInMessages.GetString("PromptSave.Message", elementName);
			// The plain Windows message box uses the Question icon, the themed box a Warning icon;
			// both offer Yes, No and Cancel.
			if (useStdMessageBox)
			{
				Win32Window owner = new Win32Window(GetOwnerWindow(ApplicationObject));
				// Without the host's window (no handle, as Word's under Mono), the message shows unowned.
				return MessageBox.Show(owner.Handle != IntPtr.Zero ? owner : null, text, RsoAddInMessages.GetString("RsoDialogCaption"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			}
			else
			{
				return ShowMessage(null, text, null, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Gets the progress dialog.
		/// </summary>
		public ProgressDialog ProgressDialog
		{
			get
			{
				if (_progressDialog == null)
				{
					_progressDialog = new ProgressDialog();
					// A slight transparency lets the Office window show through while work runs.
					_progressDialog.Opacity = 0.9;
					_progressDialog.Font = RsoUITheme.DialogFont;
					_progressDialog.BackColor = RsoUITheme.DialogBackground;
					_progressDialog.MessageIcon = Properties.Resources.ProgressDialogIcon;
					_progressDialog.ProgressStarted += OnProgressStarted;
					_progressDialog.ProgressStopped += OnProgressStopped;
				}
				return _progressDialog;
			}
		}

		/// <summary>
		/// Invoked when progress started.
		/// </summary>
		protected virtual void OnProgressStarted(object sender, EventArgs e)
		{
			// This method intentionally left empty.
		}

		/// <summary>
		/// Invoked when progress stopped.
		/// </summary>
		protected virtual void OnProgressStopped(object sender, EventArgs e)
		{
			// This method intentionally left empty.
		}

		/// <summary>
		/// Gets the vocabulary pane icon.
		/// </summary>
		public Bitmap VocabularyPaneIcon
		{
			get { return Properties.Resources.VocabularyPaneIcon; }
		}

		/// <summary>
		/// Indicates if this add-in is enabled.
		/// </summary>
		public bool Enabled
		{
			get;
			protected set;
		}

        /// <summary>
        /// Get license acceptance result.
        /// Descendant class should use IsLicenseAvailable() to check license availability.
        /// </summary>
        /// <returns>true if license available to run the add-in, otherwise false.</returns>
        public bool IsLicenseAvailable()
        {
            // A new checker is built on every call and replaces the one kept for the about box.
            _licenseChecker = new ILOG.Rules.Licensing.LicenseChecker(LicenseChecker.Module.RSO);
            bool result = _licenseChecker.HasAccess;
            if (!result)
            {
                ShowMessage(LicenseChecker.AccessErrorTitle, _licenseChecker.ErrorMessages, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // The warning period is checked only once access has been granted; without access
                // just the error is shown.
                if (_licenseChecker.IsInWarningPeriod)
                {
                    ShowMessage(LicenseChecker.AccessWarningTitle, _licenseChecker.WarningMessages, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            return result;
        }

        /// <summary>
        /// Opens the about box
        /// </summary>
        public void ShowAboutBox()
        {
            using (AboutBox dialog = new AboutBox())
            {
                // Throws if no licence check has run yet, because the checker is still null.
                dialog.Message = _licenseChecker.AboutMessages;
                IntPtr owner = GetOwnerWindow(ApplicationObject);
                dialog.ShowDialog(new Win32Window(owner));
            }
        }

		/// <summary>
		/// Prompts the end-user to confirm the check-in operation.
		/// </summary>
		/// <returns>the standard Windows Forms dialog result</returns>
		public DialogResult PromptCheckIn()
		{
			string text = RsoAddInMessages.GetString("CheckIn.Prompt");
			return ShowMessage(null, text, null, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
		}

		/// <summary>
		/// Prompts the end-user to confirm the check-out discarding.
		/// </summary>
		/// <returns>the standard Windows Forms dialog result</returns>
		public DialogResult PromptDiscardCheckout()
		{
			Win32Window owner = new Win32Window(GetOwnerWindow(ApplicationObject));
			// Without the host's window (no handle), the message shows unowned.
			return MessageBox.Show(owner.Handle != IntPtr.Zero ? owner : null,
			                       "The edited artifact is still checked out to you.\n" +
			                       "Would you like to discard the check out to allow others to edit the artifact?",
			                       RsoAddInMessages.GetString("RsoDialogCaption"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
		}

		/// <summary>
		/// Handles draft save.
		/// </summary>
		/// <param name="document">the document to save</param>
		/// <param name="saveHandler">handler to call.</param>
		public void SaveAsDraft(object document, Action<object> saveHandler)
		{
			try
			{
				// The folder is created before the handler runs so that the handler can write into
				// it.
				string draftFolder = RsoServerController.DraftFolder;
				if (!Directory.Exists(draftFolder))
				{
					Directory.CreateDirectory(draftFolder);
				}
				saveHandler(document);
				string linkText = RsoServerController.DraftFolderName;
				string text = RsoAddInMessages.GetString("SavedAsDraft.Message", linkText);
				RichMessageBoxConfiguration config = new RichMessageBoxConfiguration
					{
						Message = text,
						Buttons = MessageBoxButtons.OK,
						Icon = MessageBoxIcon.Information,
						LinkArea = new LinkArea(text.IndexOf(linkText), linkText.Length),
						LinkHandler = OnOpenDraftFolder
					};
				// The confirmation can be turned off for good through the "SavedAsDraftInfo"
				// option.
				ShowMessageIf(config, "SavedAsDraftInfo", DialogResult.OK);
			}
			catch (Exception x)
			{
				// Any failure while creating the folder, saving or showing the message is reported
				// instead of being passed to Office.
				ReportException(x);
			}
		}

		private static void OnOpenDraftFolder(object sender, LinkLabelLinkClickedEventArgs args)
        {
            Process.Start("explorer.exe", RsoServerController.DraftFolder);
		}

		/// <summary>
		/// Processes command executing.
		/// </summary>
		/// <param name="commandId">the command Id</param>
		/// <returns>false if command executing canceled, true otherwise</returns>
		public virtual bool OnCommandExecuting(string commandId)
		{
			// The delegate is copied first so that it cannot change between the null check and the
			// call.
			var handler = CommandExecuting;
			if (handler != null)
			{
				var e = new RsoCommandExcecutingEventArgs(commandId);
				handler(this, e);
				// Any handler that sets Cancel stops the command; with no handlers the command
				// always goes ahead.
				return !e.Cancel;
			}
			return true;
		}

		/// <summary>
		/// Processes command executed.
		/// </summary>
		/// <param name="commandId">the command Id</param>
		/// <returns>false if the default handlers should be skipped.</returns>
		public virtual bool OnCommandExecuted(string commandId)
		{
			var handler = CommandExecuted;
			if (handler != null)
			{
				var e = new RsoCommandExcecutedEventArgs(commandId);
				handler(this, e);
				// Returns false when a handler asks for the default handling to be skipped.
				return !e.CancelDefault;
			}
			return true;
		}
	}
}
