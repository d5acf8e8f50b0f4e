/*
 * Keeps a Word document's content controls, its custom XML data part and its rule model in step by
 * reacting to events from all three. Register attaches the handlers and Dispose(true) detaches the
 * same set. Added and deleted content controls create, restore or remove rule artifacts, property
 * bindings, rule bodies and ruleflow diagrams. Model changes are written into the data part, and
 * data part node changes are read back into artifact properties. The _updatingDocumentStore and
 * _updatingDocumentModel flags stop each direction from echoing into the other, and Enabled
 * switches every handler off at once.
 */
using ILOG.Rules.Blx.Office;
using ILOG.Rules.ComponentModel;
using ILOG.Rules.Model;
using ILOG.Rules.Office.Common;
using ILOG.Rules.Office.Common.Data;
using ILOG.Rules.Office.Word.Data;
using ILOG.Rules.Office.Word.Utilities;
using ILOG.Rules.Windows.Forms;
using ILOG.Rules.Xml;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;

namespace ILOG.Rules.Office.Word.Services
{
    /// <summary>
    /// Represents a RuleDocumentController.
    /// </summary>
    internal class RuleDocumentController : RuleDocumentServiceBase
    {
        /// <summary>
        /// Artifacts whose top-level control was deleted, keyed by Guid, so that a control added
        /// later with the same Guid gets the same artifact back instead of a fresh one. The buffer
        /// is static, so every controller instance shares it. An entry leaves the buffer only when
        /// a matching control is added.
        /// </summary>
        private static Dictionary<Guid, RuleDocumentArtifact> _removedArtifacts = new Dictionary<Guid, RuleDocumentArtifact>();
        /// <summary>
        /// Ruleflow definitions saved when a diagram control is deleted. They are searched newest
        /// first when a diagram control with the same ruleflow Guid and revision id is added back.
        /// </summary>
        private List<RuleflowRevision> _ruleflowRevisions = new List<RuleflowRevision>();
        /// <summary>
        /// Values kept per control ID when OnContentControlStoreUpdating fails to convert or
        /// validate typed text. OnContentControlExit consumes the entry when the user chooses
        /// Cancel, to put back the last good value.
        /// </summary>
        private Dictionary<string, object> _revertPropertyValues;
        /// <summary>
        /// True while this controller writes a property into the data part, so the node insert,
        /// replace and delete handlers ignore the events caused by that write.
        /// </summary>
        private bool _updatingDocumentStore;
        /// <summary>
        /// True while a data part node change is being copied into an artifact property, so
        /// OnDocumentArtifactPropertyChanged does not write the same value back into the data part.
        /// </summary>
        private bool _updatingDocumentModel;

        public RuleDocumentController(RuleDocumentManager documentManager)
            : base(documentManager)
        {
            _revertPropertyValues = new Dictionary<string, object>();
            // Handlers are active from construction, but nothing fires until Register attaches
            // them.
            Enabled = true;
        }

        /// <inheritdoc />
        public override void Register()
        {
            // Each subscription here has a matching removal in Dispose. A handler added in only
            // one of the two places stays attached after disposal or is never attached.
            Document document = DocumentManager.Document;
            document.ContentControlAfterAdd += OnContentControlAdded;
            document.ContentControlBeforeDelete += OnContentControlBeforeDelete;
            document.ContentControlOnExit += OnContentControlExit;
            document.ContentControlBeforeContentUpdate += OnContentControlContentUpdating;
            document.ContentControlBeforeStoreUpdate += OnContentControlStoreUpdating;
            DocumentManager.DocumentModel.ModelChanged += OnDocumentModelChanged;
            DocumentManager.DocumentModel.ElementPropertyChanged += OnDocumentArtifactPropertyChanged;
            CustomXMLPart dataPart = DocumentManager.DocumentStore.DocumentDataPart;
            dataPart.NodeAfterInsert += OnDocumentDataPartNodeInserted;
            dataPart.NodeAfterReplace += OnDocumentDataNodeReplaced;
            dataPart.NodeAfterDelete += OnDocumentDataPartNodeAfterDelete;
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Only the managed path detaches handlers. The document, model and data part are read
            // again from DocumentManager, so they must still be reachable when Dispose runs.
            if (disposing)
            {
                Document document = DocumentManager.Document;
                document.ContentControlAfterAdd -= OnContentControlAdded;
                document.ContentControlBeforeDelete -= OnContentControlBeforeDelete;
                document.ContentControlOnExit -= OnContentControlExit;
                document.ContentControlBeforeContentUpdate -= OnContentControlContentUpdating;
                document.ContentControlBeforeStoreUpdate -= OnContentControlStoreUpdating;
                DocumentManager.DocumentModel.ModelChanged -= OnDocumentModelChanged;
                DocumentManager.DocumentModel.ElementPropertyChanged -= OnDocumentArtifactPropertyChanged;
                CustomXMLPart dataPart = DocumentManager.DocumentStore.DocumentDataPart;
                dataPart.NodeAfterInsert -= OnDocumentDataPartNodeInserted;
                dataPart.NodeAfterReplace -= OnDocumentDataNodeReplaced;
                dataPart.NodeAfterDelete -= OnDocumentDataPartNodeAfterDelete;
            }
        }

        /// <summary>
        /// Decides what kind of control is going away. A control tied to a model artifact is
        /// checked first, then body, property and diagram controls in that order. Any other control
        /// is ignored.
        /// </summary>
        private void OnContentControlBeforeDelete(ContentControl oldControl, bool inUndoRedo)
        {
            if (!Enabled) return;

            RuleDocumentArtifact removedArtifact = DocumentManager.DocumentModel.GetRuleArtifactForControl(oldControl);
            if (removedArtifact != null)
                OnRuleArtifactRemoved(removedArtifact, inUndoRedo);
            else if (WordAddInUtilities.IsRuleBodyControl(oldControl))
                OnRuleBodyRemoved(oldControl, inUndoRedo);
            else if (WordAddInUtilities.IsRulePropertyControl(oldControl))
                OnRulePropertyBindingRemoved(oldControl, inUndoRedo);
            else if (WordAddInUtilities.IsRuleflowDiagramControl(oldControl))
                OnRulefowDiagramRemoved(oldControl, inUndoRedo);
        }

        /// <summary>
        /// Routes a new control by kind. Rule and ruleflow controls become artifacts only when they
        /// are top level; nested ones only raise a warning and get no artifact. Separately, any
        /// control placed inside a rule body marks the owning rule's body stale and requests a
        /// reparse.
        /// </summary>
        private void OnContentControlAdded(ContentControl newControl, bool inUndoRedo)
        {
            if (!Enabled) return;

            Guid artifactGuid;
            // The out Guid set here is overwritten by the top-level check just below, and that
            // second value is the one passed on.
            if (WordAddInUtilities.IsRuleControl(newControl, out artifactGuid))
            {
                if (WordAddInUtilities.IsTopLevelRuleControl(newControl, out artifactGuid))
                {
                    OnRuleArtifactAdded(newControl, artifactGuid, RuleArtifactType.BalRule, inUndoRedo);
                }
                else
                {
                    String message = WordAddInMessages.GetString("NestedRuleWarning.Message"); 
                    String details = WordAddInMessages.GetString("NestedRuleWarning.Details"); 
                    DocumentManager.AddIn.ReportWarning(null, message, details);
                }
            }
            else if (WordAddInUtilities.IsRuleflowControl(newControl, out artifactGuid))
            {
                if (WordAddInUtilities.IsTopLevelRuleflowControl(newControl, out artifactGuid))
                {
                    OnRuleArtifactAdded(newControl, artifactGuid, RuleArtifactType.Ruleflow, inUndoRedo);
                }
                else
                {
                    String message = WordAddInMessages.GetString("NestedRuleflowWarning.Message");
                    String details = WordAddInMessages.GetString("NestedRuleflowWarning.Details");
                    DocumentManager.AddIn.ReportWarning(null, message, details);
                }
            }
            else if (WordAddInUtilities.IsRuleBodyControl(newControl))
                OnRuleBodyAdded(newControl, inUndoRedo);
            else if (WordAddInUtilities.IsRulePropertyControl(newControl))
                OnRulePropertyBindingAdded(newControl, inUndoRedo);
            else if (WordAddInUtilities.IsRuleflowDiagramControl(newControl))
                OnRulefowDiagramAdded(newControl, inUndoRedo);


            // placing a control into an existing rule body - change rule text
            try
            {
                // Reading ParentContentControl can throw COMException for a detached control. The
                // catch below keeps that from aborting the handler, and the body update is then
                // skipped.
                ContentControl parentControl = newControl.ParentContentControl;
                if (parentControl != null && WordAddInUtilities.IsRuleBodyControl(parentControl))
                {
                    RuleDocumentArtifact bodyArtifact = WordAddInUtilities.GetOwnerRuleArtifact(DocumentManager, parentControl);
                    if (bodyArtifact != null)
                    {
                        // notify the user about this potentially dangerous operation
                        if (!inUndoRedo)
                        {
                            String message = WordAddInMessages.GetString("ControlIxbeLixBodyWarning.Message");
                            String details = WordAddInMessages.GetString("ControlIxbeLixBodyWarning.Details");
                            // The option key and default result are passed along with the message.
                            // Undo and redo skip the warning but still invalidate and reparse the
                            // body.
                            DocumentManager.AddIn.ShowMessageIf(null, message, details,
                             MessageBoxButtons.OK, MessageBoxIcon.Warning, "ShowControlIxbeLixBodyWarning", DialogResult.OK);
                        }

                        // This runs even during undo and redo, so the rule text is reparsed
                        // whenever a control lands in its body.
                        bodyArtifact.InvalidateBody();
                        DocumentManager.Parser.RequestParsing(bodyArtifact);
                    }
                }
            }
            catch (COMException)
            {
                // CAUTION: workaround wrt detached ContentControl given by VSTO - see comments in WordAddInUtilities.GetParentControl
            }
        }

        /// <summary>
        /// Produces the artifact for a new top-level control in one of two ways. If the Guid is in
        /// the removed buffer, the buffered artifact is reused; if the model still holds an
        /// artifact with that Guid, the reused one gets a new Guid in its Uuid property and in the
        /// control's tag. Otherwise a new artifact is built from a sample found by FindArtifact, or
        /// from the manager's RuleCreationInfo, always under a fresh Guid.
        /// </summary>
        private void OnRuleArtifactAdded(ContentControl newControl, Guid artifactGuid, RuleArtifactType artifactType, bool inUndoRedo)
        {
            RuleDocumentModel documentModel = DocumentManager.DocumentModel;
            RuleDocumentArtifact newArtifact;
            // Example: delete a rule control with Guid G, then undo. G is found in the buffer and
            // is no longer in the model, so the same artifact object is added back with G
            // unchanged.
            if (_removedArtifacts.ContainsKey(artifactGuid))
            {
                newArtifact = _removedArtifacts[artifactGuid];
                _removedArtifacts.Remove(artifactGuid);

                // The entry has already left the buffer. When the model still contains G, the
                // buffered artifact is used under a new Guid, so no two artifacts in the model
                // share one.
                if (documentModel.AllArtifacts[artifactGuid] != null)
                {
                    // a new artifact was created by copy/paste, so we create a new artifact and copy the properties
                    artifactGuid = Guid.NewGuid();
                    newArtifact.Properties["Uuid"] = artifactGuid.ToString();
                    newControl.Tag = WordDocumentUtilities.CreateRuleArtifactTag(artifactGuid, artifactType); // update the tag
                }
            }
            else
            {
                // create a new rule artifact instead
                RuleDocumentArtifact sampleArtifact = DocumentManager.AddIn.FindArtifact(artifactGuid);
                RuleTemplateInfo templateInfo = null;
                if (sampleArtifact != null)
                {
                    // The sample's type overrides the type passed in from the control's tag.
                    artifactType = sampleArtifact.ArtifactType;
                    if (sampleArtifact.TemplateInfo != null)
                    {
                        // Template info is copied only if this document's store has the template
                        // id; otherwise the new artifact gets no template.
                        RuleArtifactTemplate artifactTemplate = DocumentManager.DocumentStore.Templates[sampleArtifact.TemplateInfo.TemplateId];
                        if (artifactTemplate != null) templateInfo = sampleArtifact.TemplateInfo.Copy();
                    }
                }
                else
                {
                    RuleCreationInfo creationInfo = DocumentManager.RuleCreationInfo;
                    artifactType = creationInfo.ArtifactType;
                    // The creation template is cast to RuleArtifactTemplate to read its Uuid, so
                    // any other template type throws InvalidCastException here.
                    if (creationInfo.Template != null) templateInfo = new RuleTemplateInfo(((RuleArtifactTemplate)creationInfo.Template).Uuid, creationInfo.Template.FreezeInfoList, true);
                }

                // A new Guid is always taken here, even when the control carried a sample's Guid,
                // so the document artifact never shares its identity with the sample. The tag is
                // rewritten to match.
                artifactGuid = Guid.NewGuid();
                newControl.Tag = WordDocumentUtilities.CreateRuleArtifactTag(artifactGuid, artifactType);

                newArtifact = (RuleDocumentArtifact)documentModel.CreateNewRuleArtifact(artifactType, false);
                if (sampleArtifact != null)
                {
                    // artifact was created by a Send2Word operation: clone basic properties
                    newArtifact.CopyPropertiesFrom(sampleArtifact);

                    // fix ruleflow id in definition, otherwise it trigger duplicated ids in diagram designer
                    if (newArtifact.IsA(RuleArtifactType.Ruleflow))
                    {
                        XmlDocument ruleflowDefinition = RuleDocumentStore.GetRuleflowDefinition(sampleArtifact);
                        if (ruleflowDefinition != null)
                        {
                            XmlElement idElement = RuleDocumentStore.GetRuleflowIdElement(ruleflowDefinition);
                            // The copied definition's id element gets the new Guid before the
                            // definition is stored on the new artifact. If the element is missing,
                            // the definition is stored unchanged.
                            if (idElement != null)
                                idElement.InnerText = XmlConvert.ToString(artifactGuid);
                            RuleDocumentStore.SetRuleflowDefinition(newArtifact, ruleflowDefinition, false);
                        }
                    }
                    
                    String newName = sampleArtifact.Name;
                    // If the sample's package name is not found in this model, the model itself
                    // serves as the package. A unique name is then generated within that package,
                    // so a second copy of a rule does not reuse the first copy's name.
                    object packageObject = documentModel.FindPackage((string)sampleArtifact.Properties["Package"]);
                    if (packageObject == null) packageObject = documentModel;
                    RulePackage package = (RulePackage)packageObject;
                    newArtifact.Name = RuleModelHelper.GenerateUniqueRuleName(documentModel, artifactType, package.FullName, newName, true, DocumentManager.DocumentStore.RuleCulture);
                }
                // The Uuid property is written on every newly built artifact and holds the Guid
                // now carried by the control's tag.
                newArtifact.Properties["Uuid"] = artifactGuid.ToString(); // let's keep the original guid as a custom property

                // apply template
                newArtifact.TemplateInfo = templateInfo;

                // duplicating an existing artifact into the document, which is some defensive programming to make Send2Word safer.
                if (DocumentManager.IsServerDoc)
                {
                    // In a server document the warning is shown after the artifact has been built,
                    // and the artifact is still added below.
                    String message = RsoAddInMessages.GetString("IgnoreNewArtifacts.Text");
                    String details = RsoAddInMessages.GetString("IgnoreNewArtifacts.Details");
                    DocumentManager.AddIn.ShowMessage(null, message, details,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            // create a new artifact
            if (TraceSwitch.TraceVerbose) Trace.WriteLine(String.Format("+Adding rule {0}.", newArtifact.Guid));
            try
            {
                // CAUTION: move this as the very first line to force Modified=False before the parsing step
                documentModel.InUndoRedo = inUndoRedo;
                // OnDocumentModelChanged reads InUndoRedo during this call and skips writing the
                // artifact into the data part when it is true.
                documentModel.AddRuleArtifact(newArtifact);
            }
            finally 
            { 
                // Reset in finally so that an exception from AddRuleArtifact cannot leave the
                // model flagged, which would make OnDocumentModelChanged ignore every later
                // change.
                documentModel.InUndoRedo = false; 
            }

            // Validation and selection tracking run once the artifact is in the model, for reused
            // and new artifacts alike.
            DocumentManager.Validator.ValidateArtifact(newArtifact); // update status if necessary
            DocumentManager.SelectionService.TrackSelection();
        }

        /// <summary>
        /// Buffers the artifact before removing it, so a later add of a control with the same Guid
        /// can restore it with its properties. Bindings are cleared, so a restored artifact regains
        /// them only as property controls are added again.
        /// </summary>
        private void OnRuleArtifactRemoved(RuleDocumentArtifact ruleArtifact, bool inUndoRedo)
        {
            if (TraceSwitch.TraceVerbose) Trace.WriteLine(String.Format("-Removing rule {0}", ruleArtifact.Guid));

            //  put meta-data in buffer for future retrieval - when a new ContentControl is added with the same guid
            _removedArtifacts[ruleArtifact.Guid] = ruleArtifact;

            ruleArtifact.PropertyBindings.Clear();  // remove all bindings
            RuleDocumentModel documentModel = DocumentManager.DocumentModel;
            try
            {
                documentModel.InUndoRedo = inUndoRedo;
                // remove rule artifact from model
                documentModel.RemoveRuleArtifact(ruleArtifact);
            }
            finally 
            { 
                documentModel.InUndoRedo = false; 
                // Invalidate runs in finally, so it happens even if RemoveRuleArtifact throws.
                ruleArtifact.Invalidate(); 
            }

            DocumentManager.SelectionService.TrackSelection();
        }

        /// <summary>
        /// Connects a property control to a rule. With no owning rule, a mapped control inside some
        /// other rule control loses its mapping outside undo/redo, while a mapped control outside
        /// any rule is bound to the artifact its mapping points to. With an owner, the control is
        /// bound only if its mapped name is a known property; otherwise its mapping is deleted
        /// outside undo/redo.
        /// </summary>
        private void OnRulePropertyBindingAdded(ContentControl propertyControl, bool inUndoRedo)
        {
            //get the rule artifact corresponding to added property control
            RuleDocumentArtifact rule = WordAddInUtilities.GetOwnerRuleArtifact(DocumentManager, propertyControl);
            if (rule == null)
            {
                // check if the property control is binded to another artifact node
                if (propertyControl.XMLMapping.XPath != null)
                {
                    Guid containingArtifactGuid;
                    if (WordAddInUtilities.GetParentRuleControl(DocumentManager, propertyControl, false, out containingArtifactGuid) != null)
                    {
                        // During undo and redo the mapping is left as Word restores it, and
                        // nothing is bound.
                        if (inUndoRedo) return;
                        propertyControl.XMLMapping.Delete();  // no property bindings intra-rule-artifacts
                        return;
                    }
                    // The rule is resolved from the control's mapping, so a property control
                    // placed outside its rule still tracks that rule.
                    rule = DocumentManager.DocumentStore.GetMappedRuleArtifact(propertyControl);
                    if (rule != null)
                        rule.PropertyBindings.Add(new RulePropertyBinding(rule, propertyControl));
                }
                return;
            }

            //get the CustomXMlMapping of the property control added
            XmlQualifiedName propertyQName = RuleDocumentStore.GetMappedPropertyName(propertyControl);

            if (TraceSwitch.TraceVerbose) Trace.WriteLine("+Adding rule property " + propertyQName + " on " + rule.Name);

            // A missing name and a name the rule has no descriptor for both lead here, and the
            // control then stays unbound.
            if (propertyQName == null || rule.GetPropertyDescriptor(propertyQName.ToString()) == null)
            {
                if (!inUndoRedo && propertyControl.XMLMapping.IsMapped)
                    propertyControl.XMLMapping.Delete();  // we don't want to bind unmapped properties, users can't map manually
                return;
            }

            // add a binding to the property control
            RulePropertyBinding binding = new RulePropertyBinding(rule, propertyControl);
            rule.PropertyBindings.Add(binding);

            // Outside undo/redo the control is pointed at a node under this rule. A mapped control
            // keeps its current node's name, and an unmapped control with an XPath uses the mapped
            // property name.
            if (!inUndoRedo)
            {
                if (propertyControl.XMLMapping.IsMapped)
                {
                    // if property control exists in the current document part - bizarre use case - but some people may do this
                    bool isSameRule = true;
                    CustomXMLNode propertyNode = propertyControl.XMLMapping.CustomXMLNode;
                    CustomXMLNode parentArtifactNode;
                    // isSameRule starts true, so a node that is not a property node is always
                    // remapped. For a property node, remapping happens only when the node's
                    // artifact Guid differs from this rule's Guid, so a node already under this
                    // rule keeps its mapping.
                    if (RuleDocumentStore.IsPropertyNode(propertyNode, out parentArtifactNode))
                    {
                        Guid parentArtifactGuid = RuleDocumentStore.GetRuleArtifactNodeGuid(parentArtifactNode);
                        isSameRule = (parentArtifactGuid != rule.Guid);
                    }
                    if (isSameRule)
                        RemapPropertyControl(propertyControl, rule, new XmlQualifiedName(propertyNode.BaseName, propertyNode.NamespaceURI));
                }
                else if (propertyControl.XMLMapping.XPath != null)
                {
                    // this is a new property control, let's make a copy the old data
                    RemapPropertyControl(propertyControl, rule, propertyQName);
                }
            }
            
            if (TraceSwitch.TraceVerbose) Trace.WriteLine("+Added rule property " + propertyQName + " on " + rule.Name);
        }

        /// <summary>
        /// Builds the XPath for the property under the rule's artifact node. If the node is absent,
        /// it is created with its default value before SetMapping points the control at it.
        /// </summary>
        private void RemapPropertyControl(ContentControl control, RuleDocumentArtifact rule, XmlQualifiedName propertyQName)
        {
            RuleDocumentStore docStore = DocumentManager.DocumentStore;
            string propertyXPath = docStore.CreateXPathExpression(rule, propertyQName.Name, propertyQName.Namespace);
            CustomXMLNode customNode = docStore.GetPropertyNode(rule, propertyQName.Name, propertyQName.Namespace);
            if (customNode == null)
                docStore.CreatePropertyNode(rule, propertyQName.Name, propertyQName.Namespace, null); // initialize property node - with default value

            control.XMLMapping.SetMapping(propertyXPath, docStore.PrefixMappings, docStore.DocumentDataPart);
        }

        /// <summary>
        /// Only mapped controls can hold a binding. The owning rule is looked up first, then the
        /// artifact the mapping points to, because the owner may already be gone in the same edit.
        /// The binding is removed by control ID.
        /// </summary>
        private void OnRulePropertyBindingRemoved(ContentControl propertyControl, bool inUndoRedo)
        {
            if (propertyControl.XMLMapping.XPath != null)
            {
                RuleDocumentArtifact rule = WordAddInUtilities.GetOwnerRuleArtifact(DocumentManager, propertyControl);
                if (rule == null) // the binding control has been should have been removed in the same edit operation
                    rule = DocumentManager.DocumentStore.GetMappedRuleArtifact(propertyControl);
                if (rule != null)
                    rule.PropertyBindings.Remove(propertyControl.ID);
            }
        }

        /// <summary>
        /// For a BRL rule the body is reparsed, and when a second body control appears for a rule
        /// that already has one, a warning is shown unless the new control sits inside another body
        /// control. A body control with no parent rule control is turned into a rule after a delay,
        /// outside undo/redo.
        /// </summary>
        private void OnRuleBodyAdded(ContentControl newControl, bool inUndoRedo)
        {
            RuleDocumentArtifact rule = WordAddInUtilities.GetOwnerRuleArtifact(DocumentManager, newControl);
            if (rule != null && rule.IsA(RuleArtifactType.BrlRule))
            {
                // restore previous body if necessary
                // handle the case when a rule body and its rule statement are in two non-nested controls
                // the BRL rule is supposed to be the only artifact using the body control - anyway
                if (DocumentManager.AddIn.WordOptions.ShowDuplicatedRuleBodyWarning &&
                    rule.BodyControl != null && newControl.ID != rule.BodyControl.ID)
                {
                    // changing a body control in a brlrule - clear text and notify user
                    // this might have happened with a copy/paste from another document
                    bool shouldNotify = true;
                    ContentControl parentControl = newControl.ParentContentControl;
                    // Walks up the ancestors and stops at the first body control found, because a
                    // body nested in another body is not reported as a duplicate.
                    while (parentControl != null && shouldNotify != false)
                    {
                        if (WordAddInUtilities.IsRuleBodyControl(parentControl))
                            shouldNotify = false;
                        parentControl = parentControl.ParentContentControl;
                    }
                    if (shouldNotify)
                    {
                        String message = WordAddInMessages.GetString("DuplicatedRuleBodyWarning.Message");
                        String details = WordAddInMessages.GetString("DuplicatedRuleBodyWarning.Details");
                        DocumentManager.AddIn.ReportWarning(null, message, details);
                    }
                }
                rule.Invalidate();
                // DelayParsing comes before RequestParsing. The return keeps a BRL body from also
                // being treated as an orphan body below.
                DocumentManager.Parser.DelayParsing();
                DocumentManager.Parser.RequestParsing(rule); 
                return;
            }

            // CAUTION: this is a workaround for the inability to remember BindingSource in a RuleRow
            if (!inUndoRedo)
            {
                Guid parentRuleArtifactGuid;
                ContentControl parentControl = WordAddInUtilities.GetParentRuleControl(DocumentManager, newControl, true, out parentRuleArtifactGuid);
                if (parentControl == null)
                {
                    // The action passes only the control ID, with a delay value of 100. The
                    // handler fetches the control again when it runs.
                    DelayedAction action = new DelayedAction(100, OnCreateRuleFromBody, newControl.ID);
                    action.Execute();
                }
            }
        }

        /// <summary>
        /// Runs from the timer started in OnRuleBodyAdded, with the control ID in the sender's Tag.
        /// The control may have been deleted or wrapped in a rule in the meantime, so it is fetched
        /// again and the parent check is repeated before a rule is created.
        /// </summary>
        private void OnCreateRuleFromBody(System.Object sender, EventArgs e)
        {
            String controlId = (String)((Timer)sender).Tag;
            if (controlId != null)
            {
                ContentControl control = WordUtilities.GetControlFromID(DocumentManager.Document, controlId);
                if (control != null)
                {
                    Guid parentRuleArtifactGuid;
                    ContentControl parentControl = WordAddInUtilities.GetParentRuleControl(DocumentManager, control, true, out parentRuleArtifactGuid);
                    if (parentControl == null)
                        DocumentManager.CreateRuleFromBody(control);
                }
            }
        }

        /// <summary>
        /// Only BRL rules react to losing a body control: the rule is invalidated and then
        /// reparsed.
        /// </summary>
        private void OnRuleBodyRemoved(ContentControl oldControl, bool inUndoRedo)
        {
            RuleDocumentArtifact rule = WordAddInUtilities.GetOwnerRuleArtifact(DocumentManager, oldControl);
            if (rule != null && rule.IsA(RuleArtifactType.BrlRule))
            {
                rule.Invalidate();
                DocumentManager.Parser.RequestParsing(rule);
            }
        }

        /// <summary>
        /// Restores the definition saved when a diagram control with the same ruleflow Guid and
        /// revision id was deleted. The list is searched from the end, so the most recent match
        /// wins, and that single entry is consumed. Example: cutting a diagram with revision r1
        /// saves (F, r1, def); pasting it back finds (F, r1), stores def on the rule and drops the
        /// entry.
        /// </summary>
        private void OnRulefowDiagramAdded(ContentControl newControl, bool inUndoRedo)
        {
            RuleDocumentArtifact rule = WordAddInUtilities.GetOwnerRuleArtifact(DocumentManager, newControl);
            if (rule != null && rule.IsA(RuleArtifactType.Ruleflow))
            {
                // restore previous version if necessary
                
                rule.Invalidate();

                string controlRevisionId = WordDocumentUtilities.GetRuleflowDiagramRevisionId(newControl.Tag);
                Guid ruleflowId = rule.Guid;
                for (int i = _ruleflowRevisions.Count - 1; i >= 0; i--)
                {
                    RuleflowRevision revision = _ruleflowRevisions[i];
                    if (revision.RuleflowId == ruleflowId && revision.RevisionId == controlRevisionId)
                    {
                        _ruleflowRevisions.RemoveAt(i);
                        RuleDocumentStore.SetRuleflowDefinition(rule, revision.Definition, true);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Saves the rule's current definition under its Guid and the diagram's revision id from
        /// the tag. The cast requires Definition to be a byte array.
        /// </summary>
        private void OnRulefowDiagramRemoved(ContentControl oldControl, bool inUndoRedo)
        {
            RuleDocumentArtifact rule = WordAddInUtilities.GetOwnerRuleArtifact(DocumentManager, oldControl);
            if (rule != null && rule.IsA(RuleArtifactType.Ruleflow))
            {
                rule.Invalidate();
                string revisionId = WordDocumentUtilities.GetRuleflowDiagramRevisionId(oldControl.Tag);
                _ruleflowRevisions.Add(new RuleflowRevision(rule.Guid, revisionId, (byte[])rule.Definition));
            }
        }

        /// <summary>
        /// Mirrors model additions and removals into the data part. Nothing is mirrored when the
        /// controller is disabled or while OnRuleArtifactAdded or OnRuleArtifactRemoved has set the
        /// model's InUndoRedo flag.
        /// </summary>
        private void OnDocumentModelChanged(RuleModel sender, RuleModelChangedEventArgs e)
        {
            if (!Enabled || ((RuleDocumentModel)sender).InUndoRedo) return;

            // create/delete custom xml nodes for the new RuleArtifacts
            RuleDocumentArtifact ruleArtifact = e.Element as RuleDocumentArtifact;
            if(ruleArtifact != null)
            {
                if(e.Action == RuleModelChangeAction.ElementAdded)
                    DocumentManager.DocumentStore.AddArtifact(ruleArtifact);
                else if (e.Action == RuleModelChangeAction.ElementRemoved)                
                    DocumentManager.DocumentStore.RemoveArtifact(ruleArtifact);
            }
        }

        /// <summary>
        /// Writes a changed artifact property into its data part node, creating the node when it is
        /// absent. ErrorState changes are never written, and changes made by OnNewCustomXMLNode or
        /// OnDocumentDataPartNodeAfterDelete are skipped through _updatingDocumentModel.
        /// </summary>
        private void OnDocumentArtifactPropertyChanged(object sender, ExtPropertyChangedEventArgs e)
        {
            if (!Enabled || _updatingDocumentModel || e.PropertyName == "ErrorState") return;

            //get the corresponding rule artifact
            RuleDocumentArtifact artifact = sender as RuleDocumentArtifact;
            if (artifact != null)
            {
                RuleDocumentStore docStore = DocumentManager.DocumentStore;
                // The property name is split into local name and namespace to find the node.
                // Values are formatted with the invariant culture, so the data part text does not
                // depend on the rule culture.
                XmlQualifiedName propertyQName = XmlRuleUtilities.GetQualifiedName(e.PropertyName);
                CustomXMLNode propertyNode = docStore.GetPropertyNode(artifact, propertyQName.Name, propertyQName.Namespace);
                String propertyValue = artifact.GetPropertyAsString(e.PropertyName, CultureInfo.InvariantCulture);

                try
                {
                    // Set around the write so that the node insert and replace events it raises do
                    // not copy the value back into the model.
                    _updatingDocumentStore = true;
                
                    if (propertyNode == null)
                        docStore.CreatePropertyNode(artifact, propertyQName.Name, propertyQName.Namespace, propertyValue);
                    else
                        propertyNode.Text = artifact.GetPropertyAsString(e.PropertyName, CultureInfo.InvariantCulture);
                }
                finally 
                { 
                    _updatingDocumentStore = false; 
                }
            }
        }

        /// <summary>
        /// Replaced and inserted nodes are handled alike, and only the new node is examined.
        /// </summary>
        private void OnDocumentDataNodeReplaced(CustomXMLNode oldNode, CustomXMLNode newNode, bool inUndoRedo)
        {
            OnNewCustomXMLNode(newNode, inUndoRedo);
        }

        private void OnDocumentDataPartNodeInserted(CustomXMLNode newNode, bool inUndoRedo)
        {
            OnNewCustomXMLNode(newNode, inUndoRedo);
        }

        /// <summary>
        /// Resets the rule property whose element node was removed, for example by undo or redo, so
        /// the model matches the data part. Only element nodes are handled, and removals of other
        /// node kinds are ignored.
        /// </summary>
        private void OnDocumentDataPartNodeAfterDelete(CustomXMLNode oldNode, CustomXMLNode oldParentNode, 
            CustomXMLNode oldNextSibling, bool inUndoRedo)
        {
            if (!Enabled || _updatingDocumentStore) return;

            // we need to handle custom xml parts removed by undo/redo
            if (oldNode.NodeType == MsoCustomXMLNodeType.msoCustomXMLNodeElement)
            {
                CustomXMLNode propertyNode = oldNode;
                CustomXMLNode artifactNode;
                if (RuleDocumentStore.IsPropertyNode(propertyNode, oldParentNode, out artifactNode))
                {
                    RuleDocumentArtifact rule = DocumentManager.DocumentStore.GetRuleArtifactForNode(artifactNode);
                    if (rule != null)
                    {
                        try
                        {
                            _updatingDocumentModel = true;
                            // Any exception from the reset is swallowed, including the one raised
                            // when no descriptor exists for the node's name.
                            PropertyDescriptor propertyDesc = rule.GetPropertyDescriptor(XmlQualifiedName.ToString(propertyNode.BaseName, propertyNode.NamespaceURI));
                            try { propertyDesc.ResetValue(rule.Properties); }
                            catch { }
                        }
                        finally 
                        { 
                            _updatingDocumentModel = false; 
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A text node stands for its parent element and an element stands for itself; other node
        /// kinds are ignored. If the element is a property of a known rule, its text is converted
        /// with the invariant culture and set on the artifact. Example: text "5" inserted under
        /// property element P of rule R sets R.P to the converted 5, and a conversion failure
        /// leaves R.P unchanged.
        /// </summary>
        private void OnNewCustomXMLNode(CustomXMLNode newNode, bool inUndoRedo)
        {
            if (!Enabled || _updatingDocumentStore) return;

            // CAUTION: this works for VSTO so far
            CustomXMLNode propertyNode = null;
            if (newNode.NodeType == MsoCustomXMLNodeType.msoCustomXMLNodeText)
                propertyNode = newNode.ParentNode;
            else if (newNode.NodeType == MsoCustomXMLNodeType.msoCustomXMLNodeElement)
                propertyNode = newNode;

            CustomXMLNode artifactNode;
            if (propertyNode != null && RuleDocumentStore.IsPropertyNode(propertyNode, out artifactNode))
            {
                RuleDocumentArtifact rule = DocumentManager.DocumentStore.GetRuleArtifactForNode(artifactNode);
                if (rule != null)
                {
                    try
                    {
                        _updatingDocumentModel = true;
                        PropertyDescriptor propertyDesc = rule.GetPropertyDescriptor(XmlQualifiedName.ToString(propertyNode.BaseName, propertyNode.NamespaceURI));
                        try
                        {
                            Object propertyValue = propertyDesc.Converter.ConvertFromInvariantString(null, propertyNode.Text);
                            propertyDesc.SetValue(rule.Properties, propertyValue);
                        }
                        catch { }
                    }
                    finally 
                    { 
                        _updatingDocumentModel = false; 
                    }
                }
            }
        }

        /// <summary>
        /// Validates a mapped text control's value with the rule's culture when the cursor leaves
        /// it. If validation fails, OK sets cancel so the cursor stays in the control. Cancel puts
        /// back a value, taken from _revertPropertyValues if OnContentControlStoreUpdating left one
        /// there, otherwise the current property value.
        /// </summary>
        private void OnContentControlExit(ContentControl control, ref bool cancel)
        {
            if (!Enabled) return;

            // CAUTION: This is needed because property values can be validated only after they have been initialized
            if (control.Type == WdContentControlType.wdContentControlText && control.XMLMapping.IsMapped)
            {
                CustomXMLNode propertyNode = control.XMLMapping.CustomXMLNode;
                CustomXMLNode artifactNode;
                if (RuleDocumentStore.IsPropertyNode(propertyNode, out artifactNode))
                {
                    RuleDocumentArtifact rule = DocumentManager.DocumentStore.GetRuleArtifactForNode(artifactNode);
                    if (rule != null)
                    {
                        PropertyDescriptor propertyDesc = rule.GetPropertyDescriptor(XmlQualifiedName.ToString(propertyNode.BaseName, propertyNode.NamespaceURI));
                        // Read-only properties and names without a descriptor are not validated.
                        if (propertyDesc != null && !propertyDesc.IsReadOnly)
                        {
                            try
                            {
                                // The displayed text is parsed with the rule's culture, unlike the
                                // invariant form kept in the data part.
                                object propertyValue = propertyDesc.Converter.ConvertFromString(null, rule.Culture, control.Range.Text);
                                DocumentManager.DocumentModel.ValidateElementPropertyValue(rule, propertyDesc.Name, propertyValue);
                            }
                            catch (Exception ex)
                            {
                                // The focused window is saved before the message box and restored
                                // after it, whichever answer is given.
                                IntPtr oldForegroundWindowHandle = ILOG.Rules.Windows.Win32.GetFocus();
                                // alert user about incorrect value
                                string message = WordAddInMessages.GetString("InvalidPropertyValue.Message", new object[] { control.Range.Text, propertyNode.BaseName });
                                DialogResult result = DocumentManager.AddIn.ShowMessage(null, message, ex.Message,
                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                                if (result == DialogResult.OK)
                                    cancel = true;
                                else if (result == DialogResult.Cancel)
                                {
                                    Object invalidValue;
                                    if (_revertPropertyValues.TryGetValue(control.ID, out invalidValue))
                                        _revertPropertyValues.Remove(control.ID);
                                    else
                                        invalidValue = propertyDesc.GetValue(rule.Properties);
                                    string revertValue;
                                    // If formatting the revert value fails, its ToString is used
                                    // instead. The range is rewritten only if its text differs,
                                    // which avoids a redundant content change.
                                    try { revertValue = propertyDesc.Converter.ConvertToString(null, rule.Culture, invalidValue); }
                                    catch { revertValue = invalidValue.ToString(); }
                                    if (control.Range.Text != revertValue)
                                        control.Range.Text = revertValue;
                                }
                                ILOG.Rules.Windows.Win32.SetFocus(oldForegroundWindowHandle);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Formats what a mapped text control, or any control receiving empty content, will
        /// display. Non-empty content is read as invariant data part text, while empty content
        /// takes the property's current value, and both are rendered in the rule's culture.
        /// Example: for a decimal property under a French rule culture, stored text 1.5 would
        /// display as 1,5.
        /// </summary>
        private void OnContentControlContentUpdating(ContentControl control, ref string content)
        {
            if (!Enabled) return;

            // property control or empty control
            if (control.Type == WdContentControlType.wdContentControlText || content.Length == 0)
            {
                CustomXMLNode propertyNode = control.XMLMapping.CustomXMLNode;
                CustomXMLNode artifactNode;
                if (RuleDocumentStore.IsPropertyNode(propertyNode, out artifactNode))
                {
                    RuleDocumentArtifact rule = DocumentManager.DocumentStore.GetRuleArtifactForNode(artifactNode);
                    if (rule != null)
                    {
                        PropertyDescriptor propertyDesc = rule.GetPropertyDescriptor(XmlQualifiedName.ToString(propertyNode.BaseName, propertyNode.NamespaceURI));
                        object propertyValue = (content.Length == 0) ? propertyDesc.GetValue(rule.Properties) : propertyDesc.Converter.ConvertFromInvariantString(null, content);
                        content = propertyDesc.Converter.ConvertToString(null, rule.Culture, propertyValue);
                    }
                }
            }
        }

        /// <summary>
        /// The reverse of OnContentControlContentUpdating: text typed in the rule's culture is
        /// parsed, validated and stored in invariant form. For read-only properties the model's
        /// current value is always stored and the edit is discarded. If parsing or validation
        /// throws, the current value is kept in _revertPropertyValues for OnContentControlExit, and
        /// the content is left as typed.
        /// </summary>
        private void OnContentControlStoreUpdating(ContentControl control, ref string content)
        {
            if (!Enabled) return;

            // rule and bind property controls
            CustomXMLNode propertyNode = control.XMLMapping.CustomXMLNode;
            CustomXMLNode artifactNode;
            if (RuleDocumentStore.IsPropertyNode(propertyNode, out artifactNode))
            {
                RuleDocumentArtifact rule = DocumentManager.DocumentStore.GetRuleArtifactForNode(artifactNode);
                if (rule != null)
                {
                    PropertyDescriptor propertyDesc = rule.GetPropertyDescriptor(XmlQualifiedName.ToString(propertyNode.BaseName, propertyNode.NamespaceURI));
                    try
                    {
                        if (propertyDesc.IsReadOnly)
                            content = propertyDesc.Converter.ConvertToInvariantString(null, propertyDesc.GetValue(rule.Properties));
                        else if (control.Type == WdContentControlType.wdContentControlText)
                        {
                            object propertyValue = propertyDesc.Converter.ConvertFromString(null, rule.Culture, content);
                            DocumentManager.DocumentModel.ValidateElementPropertyValue(rule, propertyDesc.Name, propertyValue);
                            content = propertyDesc.Converter.ConvertToInvariantString(null, propertyValue);
                        }
                    }
                    catch (Exception)
                    { 
                        // it will be restore in OnContentControlExit
                        _revertPropertyValues[control.ID] = propertyDesc.Converter.ConvertToInvariantString(propertyDesc.GetValue(rule.Properties));
                    }
                }
            }
        }

        /// <summary>
        /// A saved ruleflow definition keyed by ruleflow Guid and revision id. Equality and hashing
        /// use only those two keys, not the definition bytes.
        /// </summary>
        private class RuleflowRevision
        {
            public RuleflowRevision(Guid ruleflowId, string revisionId, byte[] definition)
            {
                RuleflowId = ruleflowId;
                RevisionId = revisionId;
                Definition = definition;
            }

            public Guid RuleflowId { get; private set; }

            public string RevisionId { get; private set; }

            public byte[] Definition { get; private set; }

            public override bool Equals(object obj)
            {
                RuleflowRevision other = obj as RuleflowRevision;
                return other != null && other.RuleflowId == RuleflowId && other.RevisionId == RevisionId;
            }

            public override int GetHashCode()
            {
                // The hash combines the two key hashes with XOR, which matches the fields compared
                // in Equals.
                return RuleflowId.GetHashCode() ^ RevisionId.GetHashCode();
            }
        }

        /// <summary>
        /// When false, each document, model and data part handler returns without acting. The
        /// constructor sets it to true.
        /// </summary>
        internal bool Enabled { get; set; }
    }
}
