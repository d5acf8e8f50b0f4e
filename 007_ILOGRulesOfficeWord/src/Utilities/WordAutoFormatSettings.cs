/*
 * Saves a fixed set of Word AutoFormat and AutoCorrect options, switches them all off, and writes
 * the saved values back. Callers are expected to call Store, then Disable, then Restore. Restore
 * writes back only if the last Store did not fail. Every field starts false, so a Restore with no
 * earlier Store sets each option to false. COM errors in each step are swallowed, so a step that
 * fails partway can leave some options changed and others not.
 */
using System;
using System.Reflection;
using Microsoft.Office.Interop.Word;

namespace ILOG.Rules.Office.Word.Utilities
{
    /// <summary>
    /// Utility class to turn on/off autoformatting inside Word.
    /// </summary>
    class WordAutoFormatSettings
    {
        private readonly Microsoft.Office.Interop.Word.Application _application;
        private bool _autoFormatApplyBulletedLists;
        private bool _autoFormatAsYouTypeApplyBulletedLists;
        private bool _autoFormatReplaceQuotes;
        private bool _autoFormatAsYouTypeReplaceQuotes;
        private bool _autoFormatAsYouTypeApplyFirstIndents;
        private bool _autoFormatAsYouTypeReplaceSymbols;
        private bool _autoFormatAsYouTypeReplaceFractions;
        private bool _correctSentenceCaps;
        private bool _correctInitialCaps;
        private bool _correctTableCells;
        /// <summary>
        /// Set by Store when reading an option throws a COMException. While it is true, Restore
        /// skips the write-back and only clears the Disabled flag.
        /// </summary>
        private bool _initError;
        /// <summary>
        /// True from the start of Disable until the next Restore, even when Disable's writes failed
        /// partway.
        /// </summary>
        private bool _disabled;

        public bool Disabled
        {
          get { return this._disabled; }
        }

        public WordAutoFormatSettings(Microsoft.Office.Interop.Word.Application application)
        {
            this._application = application;
        }

        /// <summary>
        /// Returns true only if every option was read. On a COMException, the fields read before
        /// the failure hold new values and the rest keep their old ones. None of them are used
        /// afterwards, because Restore checks _initError.
        /// </summary>
        public bool Store()
        {
            try
            {
                // Option
                this._autoFormatApplyBulletedLists = this._application.Options.AutoFormatApplyBulletedLists;
                this._autoFormatAsYouTypeApplyBulletedLists =
                    this._application.Options.AutoFormatAsYouTypeApplyBulletedLists;
                this._autoFormatReplaceQuotes = this._application.Options.AutoFormatReplaceQuotes;
                this._autoFormatAsYouTypeReplaceQuotes = this._application.Options.AutoFormatAsYouTypeReplaceQuotes;
                this._autoFormatAsYouTypeApplyFirstIndents = this._application.Options.AutoFormatAsYouTypeApplyFirstIndents;
                this._autoFormatAsYouTypeReplaceSymbols = this._application.Options.AutoFormatAsYouTypeReplaceSymbols;
                this._autoFormatAsYouTypeReplaceFractions = this._application.Options.AutoFormatAsYouTypeReplaceFractions;

                // Auto correct
                this._correctSentenceCaps = this._application.AutoCorrect.CorrectSentenceCaps;
                this._correctInitialCaps = this._application.AutoCorrect.CorrectInitialCaps;
                this._correctTableCells = this._application.AutoCorrect.CorrectTableCells;
                this._initError = false;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                this._initError = true;
            }
            return !this._initError;
        }

        public void Restore()
        {
          // Cleared before the error check, so Disabled reads false after every Restore, even one
          // that writes nothing.
          this._disabled = false;
            if (!this._initError)
            {
                // A COMException ends the write-back at the failing setter, so the options after
                // it keep the values Disable gave them.
                try
                {
                    // Option
                    this._application.Options.AutoFormatApplyBulletedLists = this._autoFormatApplyBulletedLists;
                    this._application.Options.AutoFormatAsYouTypeApplyBulletedLists =
                        this._autoFormatAsYouTypeApplyBulletedLists;
                    this._application.Options.AutoFormatReplaceQuotes = this._autoFormatReplaceQuotes;
                    this._application.Options.AutoFormatAsYouTypeReplaceQuotes =
                        this._autoFormatAsYouTypeReplaceQuotes;
                    this._application.Options.AutoFormatAsYouTypeApplyFirstIndents =
                        this._autoFormatAsYouTypeApplyFirstIndents;
                    this._application.Options.AutoFormatAsYouTypeReplaceSymbols =
                        this._autoFormatAsYouTypeReplaceSymbols;
                    this._application.Options.AutoFormatAsYouTypeReplaceFractions =
                        this._autoFormatAsYouTypeReplaceFractions;

                    // Auto correct
                    SetCorrectSentenceCaps( this._correctSentenceCaps );
                    this._application.AutoCorrect.CorrectInitialCaps = this._correctInitialCaps;
                    this._application.AutoCorrect.CorrectTableCells = this._correctTableCells;
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                }
            }
        }

        public void Disable()
        {
            try
            {
              // Set before any option is written, so Disabled reports true even if a setter below
              // throws.
              this._disabled = true;

                // Option
                this._application.Options.AutoFormatApplyBulletedLists = false;
                this._application.Options.AutoFormatAsYouTypeApplyBulletedLists = false;
                this._application.Options.AutoFormatReplaceQuotes = false;
                this._application.Options.AutoFormatAsYouTypeReplaceQuotes = false;
                this._application.Options.AutoFormatAsYouTypeApplyFirstIndents = false;
                this._application.Options.AutoFormatAsYouTypeReplaceSymbols = false;
                this._application.Options.AutoFormatAsYouTypeReplaceFractions = false;

                // Auto correct
                SetCorrectSentenceCaps(false);
                this._application.AutoCorrect.CorrectInitialCaps = false;
                this._application.AutoCorrect.CorrectTableCells = false;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
            }
        }

        /// <summary>
        /// Sets SentenceCaps on the AutoCorrect dialog through late-bound InvokeMember, then calls
        /// Execute to apply the dialog's settings. Restore and Disable both call it inside their
        /// try blocks, so if it throws, the two AutoCorrect setters after it are skipped.
        /// </summary>
        public void SetCorrectSentenceCaps(Boolean enabled)
        {
            Dialog dlg = this._application.Dialogs[WdWordDialog.wdDialogToolsAutoCorrect];
            dlg.GetType().InvokeMember("SentenceCaps",
                BindingFlags.SetProperty, null, dlg, new object[] { enabled });
            dlg.Execute();
        }
    }
}
