/*
 * Keeps track of which rule artifact, and which part of it, the Word selection is in, and raises
 * RuleSelectionChanged when that changes. Register hooks the manager's selection event and the
 * document's content-control enter, exit and before-delete events. Each of these routes ends in
 * OnContentControlSelectionChanged, which maps the control to an artifact and then narrows the
 * part to body, ruleflow diagram or property. The three selection fields are the shared state:
 * they are saved before being recomputed so that the event can report the previous values. After
 * every change notification, the add-in's contextual help keyword is reset from the new state.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml;
using ILOG.Rules.Model;
using ILOG.Rules.Office.Common;
using ILOG.Rules.Office.Word.Data;
using ILOG.Rules.Office.Word.Utilities;
using Microsoft.Office.Interop.Word;
using WdSelectionType = Microsoft.Office.Interop.Word.WdSelectionType;

namespace ILOG.Rules.Office.Word.Services
{
    /// <summary>
    ///   The rule selection service for a document manager.
    /// </summary>
    internal class RuleSelectionService : RuleDocumentServiceBase
    {
        /// <summary>
        ///   Contains the currently selected artifact, or null if there is
        ///   no artifact in the current selection.
        /// </summary>
        private RuleDocumentArtifact _selectedArtifact;

        /// <summary>
        ///   Contains enum value identifying the part of the artifact that is currently
        ///   selected.
        /// </summary>
        private RuleSelectionPart _selectedPart = RuleSelectionPart.None;

        /// <summary>
        ///   Contains the currently selected content control, or null
        ///   if there is no currently selected control.
        /// </summary>
        private ContentControl _selectedControl;

        /// <summary>
        ///   The RuleSelectionChanged event.
        /// </summary>
        public event EventHandler<RuleSelectionEventArgs> RuleSelectionChanged;

        /// <summary>
        /// Attaches no handlers; selection tracking only starts once Register is called.
        /// </summary>
        public RuleSelectionService(RuleDocumentManager docManager)
            : base(docManager)
        {
        }

        /// <inheritdoc />
        public override void Register()
        {
            // These four subscriptions are what keep the selection fields current, and Dispose
            // detaches exactly the same four.
            DocumentManager.DocumentSelectionChanged += OnDocumentSelectionChanged;
            DocumentManager.Document.ContentControlOnEnter += OnContentControlEnter;
            DocumentManager.Document.ContentControlOnExit += OnContentControlExit;
            DocumentManager.Document.ContentControlBeforeDelete += OnContentControlBeforeDelete;
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Handlers are detached only on the disposing path; the finalizer path leaves them
            // attached.
            if (disposing)
            {
                DocumentManager.DocumentSelectionChanged -= OnDocumentSelectionChanged;
                DocumentManager.Document.ContentControlOnEnter -= OnContentControlEnter;
                DocumentManager.Document.ContentControlOnExit -= OnContentControlExit;
                DocumentManager.Document.ContentControlBeforeDelete -= OnContentControlBeforeDelete;
            }
        }

        /// <summary>
        ///   Gets or sets the rule selection part.
        /// </summary>
        public RuleSelectionPart SelectedPart
        {
            get { return _selectedPart; }
            // Writing the part directly neither raises RuleSelectionChanged nor refreshes the help
            // keyword.
            set { this._selectedPart = value; }
        }

        /// <summary>
        ///   Gets the currently selected rule artifact, or null if there is
        ///   no selected rule artifact.
        /// </summary>
        public RuleDocumentArtifact SelectedArtifact
        {
            get { return _selectedArtifact; }
        }

        /// <summary>
        ///   Gets the currently selected content control, or null if
        ///   there is no currently selected content control.
        /// </summary>
        public ContentControl SelectedControl
        {
            get { return _selectedControl; }
        }

        /// <summary>
        ///   Gets the selected rule property descriptor, or null
        ///   if the currently selected rule part does not correspond
        ///   to a mapped property.
        /// </summary>
        public PropertyDescriptor SelectedProperty
        {
            get
            {
                // Only the RuleProperty part maps to a property. The mapped name taken from the
                // selected control is used as a key into the artifact's TypeDescriptor property
                // collection, and a name that the collection lacks yields null.
                if (_selectedPart == RuleSelectionPart.RuleProperty)
                {
                    XmlQualifiedName propName =
                        RuleDocumentStore.GetMappedPropertyName(
                            _selectedControl);
                    return propName != null
                        ? TypeDescriptor.GetProperties(_selectedArtifact)[
                              propName.ToString()]
                        : null;
                }
                else
                    return null;
            }
        }

        /// <summary>
        ///   Gets the ID of the currently selected control, or null if there is no
        ///   currently selected control.
        /// </summary>
        public string SelectedControlID
        {
            get
            {
                string id = null;
                if (_selectedControl != null)
                {
                    try
                    {
                        // If reading ID from the COM object fails, the property returns null, the
                        // same as when no control is selected.
                        id = _selectedControl.ID; //:exception:
                    }
                    catch (COMException)
                    {
                    }
                }
                return id;
            }
        }

        /// <summary>
        ///   Tracks the selection in the Word document, and updates the SelectedArtifact
        ///   and SelectedPart properties accordingly.
        /// </summary>
        public void TrackSelection()
        {
            // Reads the live application selection instead of waiting for an event; the enter and
            // exit handlers rely on this.
            OnDocumentSelectionChanged(DocumentManager.Application.Selection, true);
        }

        private void OnDocumentSelectionChanged(object sender,
                                                DocumentSelectionEventArgs e)
        {
            OnDocumentSelectionChanged(e.Selection, true);
        }

        private void OnDocumentSelectionChanged(Selection selection, bool forceUpdate)
        {

            // ParentContentControl is null when the selection lies outside every content control,
            // which leads to the no-artifact path.
            ContentControl newControl = selection.ParentContentControl;
            OnContentControlSelectionChanged(newControl, selection);
        }

        private void OnContentControlSelectionChanged(ContentControl newControl, Selection selection)
        {
            // The old values are saved both for the event arguments and for the change test at the
            // end.
            RuleDocumentArtifact previousArtifact = _selectedArtifact;
            RuleSelectionPart previousPart = _selectedPart;
            ContentControl previousControl = _selectedControl;

            _selectedControl = newControl;
            if (newControl != null)
            {
                Guid ruleArtifactId;
                // Walks outward from newControl to the enclosing rule control and returns that
                // control's artifact id. If no rule control is found, the artifact becomes null
                // even though _selectedControl still holds newControl.
                ContentControl ruleControl =
                    WordAddInUtilities.GetParentRuleControl(
                        DocumentManager, newControl, true,
                        out ruleArtifactId);
                _selectedArtifact = ruleControl != null
                                       ? DocumentManager.GetRuleArtifact(
                                             ruleArtifactId)
                                       : null;
            }
            else
                _selectedArtifact = null;

            // Starts from the coarse part and is narrowed below only when the control itself
            // belongs to the same artifact.
            _selectedPart = _selectedArtifact != null
                              ? RuleSelectionPart.RuleArtifact
                              : RuleSelectionPart.None;

            // If a control was entered...
            if (_selectedArtifact != null)
            {
                // The owner of the entered control can differ from the enclosing artifact, for
                // example when the control belongs to a nested artifact. In that case each branch
                // below leaves the part at RuleArtifact, because it requires ownerArtifact ==
                // _selectedArtifact.
                RuleDocumentArtifact ownerArtifact =
                    WordAddInUtilities.GetOwnerRuleArtifact(
                        DocumentManager, newControl);
                // This control may also be a rule owner, in which case an inner artifact
                // becomes selected. Check whether this is the case.
                if (ownerArtifact != null)
                {
                    if (WordAddInUtilities.IsRuleBodyControl(newControl))
                    {
                        // A body part is recognised only for artifacts that are a BRL rule (IsA),
                        // whereas the diagram part needs ArtifactType to be exactly Ruleflow.
                        if (ownerArtifact.IsA(RuleArtifactType.BrlRule) &&
                            ownerArtifact == _selectedArtifact)
                            _selectedPart = RuleSelectionPart.RuleBody;
                    }
                    else if (WordAddInUtilities.IsRuleflowDiagramControl(
                        newControl))
                    {
                        if (ownerArtifact.ArtifactType ==
                            RuleArtifactType.Ruleflow &&
                            ownerArtifact == _selectedArtifact)
                            _selectedPart = RuleSelectionPart.RuleflowDiagram;
                    }
                    else if (WordAddInUtilities.IsRulePropertyControl(
                        newControl))
                    {
                        if (ownerArtifact == _selectedArtifact)
                            _selectedPart = RuleSelectionPart.RuleProperty;
                    }
                }
            }
            else if (selection != null && selection.Type != WdSelectionType.wdSelectionIP)
            {
                // No selection or more than one selected artifacts.
                RuleDocumentArtifact[] artifacts =
                    DocumentManager.GetRuleArtifactsInRange(DocumentManager.Application.Selection.Range);
                // This is reached when no enclosing rule artifact was found and the selection is
                // more than an insertion point. Artifacts in the range are collected, and only a
                // single match is adopted, with its Control becoming the selected control. Zero
                // matches, or two or more, leave the artifact null and the part None.
                if (artifacts.Length == 1)
                {
                    _selectedArtifact = artifacts[0];
                    _selectedPart = RuleSelectionPart.RuleArtifact;
                    _selectedControl = _selectedArtifact.Control;
                }
            }

            // Controls are compared by ID, not by reference, and the artifact is not compared on
            // its own. A change therefore means a different control ID or a different part.
            if (!AreSameControls(previousControl, _selectedControl) ||
                _selectedPart != previousPart)
                OnRuleSelectionChanged(previousArtifact, previousPart,
                                       previousControl);
        }

        /// <summary>
        ///   RuleSelectionChanged implementation.
        /// </summary>
        private  void OnRuleSelectionChanged(RuleDocumentArtifact previousArtifact, RuleSelectionPart previousPart, ContentControl previousControl)
        {
            try
            {
                // With no subscribers, no arguments are built, but the finally block still updates
                // the help keyword.
                if (RuleSelectionChanged != null)
                {
                    RuleSelectionEventArgs e = new RuleSelectionEventArgs(
                        previousArtifact, previousPart, previousControl);
                    RuleSelectionChanged(this, e); //:exception:
                }
            }
            finally
            {
                // Because this runs in finally, the keyword reflects the new selection even when a
                // subscriber throws; the exception still propagates to the caller.
                DocumentManager.AddIn.Help.ContextualHelpKeyword =
                    GetContextualHelpKeyword(_selectedArtifact,
                                             _selectedPart);
            }
        }

        private static string GetContextualHelpKeyword(
            RuleDocumentArtifact artifact, RuleSelectionPart selectionPart)
        {
            // The artifact is only read in the RuleArtifact case. For example, a BRL rule maps to
            // the rule keyword, any other artifact type maps to the ruleflow keyword, and None
            // maps to null.
            switch (selectionPart)
            {
                case RuleSelectionPart.RuleArtifact:
                    return artifact.IsA(
                            RuleArtifactType.BrlRule)
                             ? "ilog.rules.office.word.selection.rule"
                             : "ilog.rules.office.word.selection.ruleflow";
                case RuleSelectionPart.RuleBody:
                    return "ilog.rules.office.word.selection.rulebody";
                case RuleSelectionPart.RuleProperty:
                    return
                        "ilog.rules.office.word.selection.ruleproperty";
                case RuleSelectionPart.RuleflowDiagram:
                    return
                        "ilog.rules.office.word.selection.ruleflowdiagram";
                default:
                    return null;
            }
        }

        private static bool AreSameControls(ContentControl control1,
                                            ContentControl control2)
        {
            string id1, id2;
            try
            {
                // A COM failure on either ID is treated as a difference, which forces a change
                // notification. Two null controls compare as equal because both IDs are null.
                id1 = control1 != null ? control1.ID : null;
            }
            catch (COMException)
            {
                return false;
            }
            try
            {
                id2 = control2 != null ? control2.ID : null;
            }
            catch (COMException)
            {
                return false;
            }
            return id1 == id2;
        }

        #region Content control event handlers

        private void OnContentControlExit(ContentControl control,
                                          ref bool cancel)
        {
            // The control argument is ignored; the live selection is re-read so that the outcome
            // matches the selection-changed path.
            TrackSelection();
        }

        private void OnContentControlEnter(ContentControl control)
        {
            TrackSelection();
        }

        private void OnContentControlBeforeDelete(
            ContentControl oldControl, bool InUndoRedo)
        {
            // Acts only when the control being deleted is the selected one. Selection moves to its
            // parent control, and the null selection skips the range-scan fallback.
            if (SelectedControlID == oldControl.ID)
            {
                ContentControl parentControl =
                    oldControl.ParentContentControl;
                OnContentControlSelectionChanged(parentControl, null);
            }
        }

        #endregion Content control event handlers
    }
}
