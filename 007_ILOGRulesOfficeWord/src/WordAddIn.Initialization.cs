using System;
using System.Collections;
using ILOG.Rules.Office.Common;
using ILOG.Rules.Windows;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;

namespace ILOG.Rules.Office.Word
{
    /// <summary>
    /// Start and end of the add-in: the licence check, Word's events, the keyboard hook and the
    /// add-in's items in Word's context menus.
    /// </summary>
    partial class WordAddIn
    {
        private const string EditRuleflowTag = "Rso.ContextMenu.EditRuleflow";
        private const string SetAsDefaultRuleFormatTag = "Rso.ContextMenu.SetAsDefaultRuleFormat";
        private const string ApplyDefaultRuleFormatTag = "Rso.ContextMenu.ApplyDefaultRuleFormat";
        private const string TemplateCompletionTag = "Rso.ContextMenu.TemplateCompletion";
        private const string AutoDisplayCompletionTag = "Rso.ContextMenu.AutoDisplayCompletion";

        /// <summary>
        /// Checks the licence, then, only when the add-in is enabled, makes the keyboard hook,
        /// listens to Word and takes up the documents already open.
        /// </summary>
        public override void Initialize()
        {
            _commandBarButtons = new ArrayList();
            try
            {
                base.Initialize();
                if (!Enabled)
                {
                    return;
                }
                _keyboardHook = new WindowsHook(WindowsHookType.KeyboardDll);
                _keyboardHook.HookInvoked += OnGlobalKeyboardMessage;
                _keyboardHook.Install();
                _options.OptionsChanged += OnOptionsChanged;

                Application.DocumentOpen += OnOpenDocument;
                Application.NewDocument += OnNewDocument;
                Application.DocumentBeforeSave += OnDocumentBeforeSave;
                Application.DocumentBeforeClose += OnDocumentBeforeClose;
                Application.DocumentChange += OnDocumentChange;
                Application.WindowSelectionChange += OnWindowSelectionChange;
                Application.WindowBeforeRightClick += OnBeforeRightClick;

                foreach (Document document in Application.Documents)
                {
                    OnDocumentAdded(document);
                }
            }
            catch
            {
                // A start that fails, the licence check's own included, leaves the add-in
                // disabled; VstoAddIn reports the error.
                Enabled = false;
                throw;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing || _keyboardHook == null)
            {
                return;
            }
            _keyboardHook.HookInvoked -= OnGlobalKeyboardMessage;
            _keyboardHook.Dispose();
            _options.OptionsChanged -= OnOptionsChanged;
            _options.Save();

            Application.DocumentOpen -= OnOpenDocument;
            Application.NewDocument -= OnNewDocument;
            Application.DocumentBeforeSave -= OnDocumentBeforeSave;
            Application.DocumentBeforeClose -= OnDocumentBeforeClose;
            Application.DocumentChange -= OnDocumentChange;
            Application.WindowSelectionChange -= OnWindowSelectionChange;
            Application.WindowBeforeRightClick -= OnBeforeRightClick;

            foreach (RuleDocumentManager manager in _documentManagers)
            {
                manager.Dispose();
            }
            _documentManagers.Clear();
            foreach (CommandBarButton button in _commandBarButtons)
            {
                button.Click -= OnEditRuleflow;
                button.Click -= OnSetDefaultRuleFormat;
                button.Click -= OnApplyDefaultRuleFormat;
                button.Click -= OnToggleTemplateCompletion;
                button.Click -= OnToggleCompletionAutoDisplay;
            }
            _commandBarButtons.Clear();
            if (_autoFormatSettings.Disabled)
            {
                _autoFormatSettings.Restore();
            }
        }

        /// <summary>
        /// Adds the add-in's items to the context menu the first time it opens, then shows them
        /// only where they apply: the ruleflow item on a ruleflow, the format items on a rule, the
        /// completion toggles in a rule document, pressed as the options say.
        /// </summary>
        private void UpdateCommandBar(CommandBar commandBar, bool inTable)
        {
            bool firstInit = inTable ? _commandBarTableFirstInit : _commandBarTextFirstInit;
            if (firstInit)
            {
                if (inTable)
                {
                    _commandBarTableFirstInit = false;
                }
                else
                {
                    _commandBarTextFirstInit = false;
                }
                AddButton(commandBar, EditRuleflowTag, OnEditRuleflow).BeginGroup = true;
                AddButton(commandBar, SetAsDefaultRuleFormatTag, OnSetDefaultRuleFormat);
                AddButton(commandBar, ApplyDefaultRuleFormatTag, OnApplyDefaultRuleFormat);
                AddButton(commandBar, TemplateCompletionTag, OnToggleTemplateCompletion).BeginGroup = true;
                AddButton(commandBar, AutoDisplayCompletionTag, OnToggleCompletionAutoDisplay);
            }

            RuleDocumentManager docManager = ActiveDocumentManager;
            bool ruleDoc = WordAddInCommands.IsValidRuleDoc(docManager);
            RuleDocumentArtifact artifact = ruleDoc ? docManager.SelectedRuleArtifact : null;
            bool ruleflow = (artifact != null) && artifact.IsA(ILOG.Rules.Model.RuleArtifactType.Ruleflow);
            SetVisible(commandBar, EditRuleflowTag, ruleflow);
            SetVisible(commandBar, SetAsDefaultRuleFormatTag, (artifact != null) && !ruleflow);
            SetVisible(commandBar, ApplyDefaultRuleFormatTag, ruleDoc);
            SetVisible(commandBar, TemplateCompletionTag, ruleDoc).State =
                _options.TemplateCompletionEnabled ? MsoButtonState.msoButtonDown : MsoButtonState.msoButtonUp;
            SetVisible(commandBar, AutoDisplayCompletionTag, ruleDoc).State =
                _options.AutoDisplayCompletion ? MsoButtonState.msoButtonDown : MsoButtonState.msoButtonUp;
        }

        private CommandBarButton AddButton(CommandBar commandBar, string tag, _CommandBarButtonEvents_ClickEventHandler onClick)
        {
            CommandBarButton button = (CommandBarButton)commandBar.Controls.Add(Type: MsoControlType.msoControlButton, Temporary: true);
            button.Tag = tag;
            button.Caption = WordAddInMessages.GetString(tag.Substring("Rso.".Length) + ".Text");
            button.Click += onClick;
            // The button is kept so that its click handler lives as long as the add-in.
            _commandBarButtons.Add(button);
            return button;
        }

        private static CommandBarButton SetVisible(CommandBar commandBar, string tag, bool visible)
        {
            CommandBarButton button = (CommandBarButton)commandBar.FindControl(Tag: tag);
            button.Visible = visible;
            return button;
        }
    }
}
