using System;
using System.Linq;
using System.Windows.Forms;
using ILOG.Rules.Office.Word.Forms;
using ILOG.Rules.Office.Word.Services;
using Xunit;
using WordApi = Microsoft.Office.Interop.Word;

namespace ILOG.Rules.Office.Word.Tests
{
    /// <summary>Jobs of the Word add-in (part 007) done through its dialogs, panes and editors, below the licence check.</summary>
    public class EditingJobTests
    {
        private const string ValidRule = "definitions set 'the customer' to a customer; if the age of 'the customer' is at least 18 then set the category of 'the customer' to \"adult\";";

        [Fact]
        public void SavesARuleToTheGallery()
        {
            RuleDocumentManager manager = Host.RuleDocument();
            RuleDocumentArtifact rule = manager.InsertNewRuleArtifact(RuleCreationInfo.Default, true);
            rule.BodyRange.Text = ValidRule;
            WordApi.Template normal = Host.Application.NormalTemplate;
            string name = "adults " + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (User user = new User(form =>
            {
                form.Controls.Find("_nameTextBox", true).Single().Text = name;
                ((SaveIxbeLixGalleryDialog)form).Apply.PerformClick();
            }))
            {
                manager.SaveIxbeLixGallery(rule);
                Assert.True(user.Seen.Count == 1 && user.Seen[0].StartsWith("SaveIxbeLixGalleryDialog"), string.Join("\n", user.Seen));
            }
            object key = name;
            WordApi.BuildingBlock entry = normal.BuildingBlockEntries.Item(ref key);
            Assert.Contains("definitions set", entry.Value);
        }

        [Fact]
        public void SavingARuleUnderANameTheChosenTemplateHoldsAsksFirst()
        {
            RuleDocumentManager manager = Host.RuleDocument();
            RuleDocumentArtifact rule = manager.InsertNewRuleArtifact(RuleCreationInfo.Default, true);
            rule.BodyRange.Text = ValidRule;
            // A template other than Normal that holds an entry "adults".
            WordApi.Template template = Host.Application.Templates.Add("Rules " + Guid.NewGuid().ToString("N") + ".dotx", WordApi.WdTemplateType.wdAttachedTemplate);
            object description = string.Empty;
            template.BuildingBlockEntries.Add("adults", WordApi.WdBuildingBlockTypes.wdTypeCustom1, "Rules", rule.BodyRange, ref description, WordApi.WdDocPartInsertOptions.wdInsertParagraph);
            using (User user = new User(form =>
            {
                if (!(form is SaveIxbeLixGalleryDialog))
                    return;
                ComboBox saveIn = (ComboBox)form.Controls.Find("_saveInComboBox", true).Single();
                saveIn.SelectedIndex = saveIn.Items.Count - 1;
                form.Controls.Find("_nameTextBox", true).Single().Text = "adults";
                ((SaveIxbeLixGalleryDialog)form).Apply.PerformClick();
            }))
            {
                manager.SaveIxbeLixGallery(rule);
                // The dialog, then the box asking whether to replace the entry.
                Assert.True(user.Seen.Count == 2, string.Join("\n", user.Seen));
            }
        }

        [Fact]
        public void EditsARuleWithTheCompletionMenu()
        {
            RuleDocumentManager manager = Host.RuleDocument();
            Host.WordAddIn.WordOptions.AutoDisplayCompletion = true;
            ILOG.Rules.Blx.Forms.RuleCompletionMenu[] others = Application.OpenForms.OfType<ILOG.Rules.Blx.Forms.RuleCompletionMenu>().ToArray();
            RuleDocumentArtifact rule = manager.InsertNewRuleArtifact(RuleCreationInfo.Default, true);
            string before = rule.BodyText;
            // A new rule's first place holder is selected and the completion menu lists what may stand there.
            Assert.True(manager.Editor.IsInCompletion, before);
            ILOG.Rules.Blx.Forms.PredictionsView predictions = Application.OpenForms.OfType<ILOG.Rules.Blx.Forms.RuleCompletionMenu>().Except(others).Single(m => m.Visible).PredictionsView;
            // The user picks "true" in the list and double-clicks it.
            predictions.SelectedNode = predictions.Nodes.Cast<TreeNode>().Single(n => n.Text == "true");
            typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(predictions, new object[] { EventArgs.Empty });
            Assert.False(manager.Editor.IsInCompletion);
            Assert.DoesNotContain("<condition>", rule.BodyText);
            Assert.Matches(@"^if\s+true\s+then", rule.BodyText);
        }

        [Fact]
        public void PutsARuleflowPictureBackIntoTheDocument()
        {
            RuleDocumentManager manager = Host.RuleDocument();
            RuleDocumentArtifact ruleflow = manager.InsertNewRuleArtifact(RuleCreationInfo.DefaultRuleflow, true);
            string before = ruleflow.DiagramControl.Tag;
            using (User user = new User())
            {
                manager.RuleflowEditor.UpdateRuleflowDiagram(ruleflow);
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
            }
            // The diagram control is replaced by one of a new revision, holding the picture of the diagram.
            Assert.NotEqual(before, ruleflow.DiagramControl.Tag);
            Assert.NotNull(ILOG.Rules.Blx.Office.WordDocumentUtilities.GetRuleflowDiagramRevisionId(ruleflow.DiagramControl.Tag));
            Assert.NotNull(ruleflow.DiagramShape);
            Assert.Contains("<a:blip r:embed=", ruleflow.DiagramControl.Range.WordOpenXML);
            Assert.Single(manager.Document.ContentControls.Cast<WordApi.ContentControl>(), c => ILOG.Rules.Blx.Office.WordDocumentUtilities.IsRuleflowDiagramTag(c.Tag));
        }

        [Fact]
        public void EditsARuleflowInItsEditor()
        {
            RuleDocumentManager manager = Host.RuleDocument();
            RuleDocumentArtifact ruleflow = manager.InsertNewRuleArtifact(RuleCreationInfo.DefaultRuleflow, true);
            RuleflowEditorService service = manager.RuleflowEditor;
            System.Reflection.BindingFlags own = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            ILOG.Rules.Rfx.Forms.RuleTaskNode task;
            using (User user = new User())
            {
                // As StartEditCore does once it has Word's window (user32's FindWindow, GetParent, SetParent, absent
                // under Mono): the editor loads the ruleflow and is followed, the pane shows the toolbox.
                typeof(RuleflowEditorService).GetField("_editedRuleflow", own).SetValue(service, ruleflow);
                typeof(RuleflowEditorService).GetMethod("LoadRuleflow", own).Invoke(service, new object[] { ruleflow });
                ILOG.Rules.Office.Word.Forms.Ruleflow.RsoRuleflowEditor editor = service.Editor;
                // While it is edited, the ruleflow ribbon served to the second add-in hides Word's own controls.
                Host.Granted(manager, () => Assert.False(((ILOG.Rules.Office.Common.IRsoRibbonHandler)Host.WordAddIn.AddInHandle)
                    .GetMsoVisible(new Microsoft.Office.Core.RibbonControl("FileSave", manager.Document.ActiveWindow, null))));
                editor.Selection.SelectionChanged += (EventHandler<ILOG.Diagrammer.Design.SelectionChangedEventArgs>)Delegate.CreateDelegate(
                    typeof(EventHandler<ILOG.Diagrammer.Design.SelectionChangedEventArgs>), service, "OnEditorSelectionChanged");
                editor.ValidationEnded += (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), service, "OnEditorValidationEnded");
                editor.Validate();
                editor.ResetZoom();
                Control pane = (Control)typeof(RuleflowEditorService).GetProperty("PaneControl", own).GetValue(service);
                manager.RuleDocPaneHost.Control = pane;
                pane.GetType().GetMethod("StartEdit").Invoke(pane, new object[] { ruleflow });
                // The new ruleflow checks clean.
                service.StartCheck(null);
                Assert.True(user.Seen.Count == 1 && user.Seen[0].Contains("The ruleflow check is complete."), string.Join("\n", user.Seen));

                // The user double-clicks the rule task in the toolbox, then joins the start node to it.
                ToolboxPanel toolbox = (ToolboxPanel)pane.Controls.Find("_toolbox", true).Single();
                toolbox.SelectedItem = toolbox.ToolboxItems.Single(i => i.TypeName == typeof(ILOG.Rules.Rfx.Forms.RuleTaskNode).FullName);
                typeof(ToolboxPanel).GetMethod("OnButtonDoubleClick", own).Invoke(toolbox, new object[] { toolbox, EventArgs.Empty });
                task = editor.Tasks.OfType<ILOG.Rules.Rfx.Forms.RuleTaskNode>().Single();
                editor.Selection.SetSelectedObjects(new ILOG.Diagrammer.GraphicObject[] { editor.FirstStartTask, task });
                Assert.True(editor.Execute(ILOG.Rules.Office.Word.Forms.Ruleflow.RsoRuleflowEditorCommands.AddTransition, true));

                // Half a second later the editor has validated the flow; the user checks it: the checker tells that
                // the task does not lead to the stop node, and applying its suggestion adds that transition.
                editor.Validate();
                service.StartCheck(null);
                Form checker = Application.OpenForms.OfType<ILOG.Rules.Office.Word.Forms.Ruleflow.RuleflowCheckerDialog>().Single();
                Assert.Contains("The stop node cannot be reached from the node", checker.Controls.Find("_errorLabel", true).Single().Text);
                Assert.Equal("Connect to the stop node", ((ListBox)checker.Controls.Find("_suggestionsListBox", true).Single()).SelectedItem.ToString());
                ((Button)checker.Controls.Find("_applyButton", true).Single()).PerformClick();
                Assert.Contains(task.GetLinks(ILOG.Diagrammer.LinkType.Start), l => l.End is ILOG.Rules.Rfx.Forms.StopTaskNode);
                // Then that the task selects no rule: its suggestion selects the Rules row of the pane's grid, where
                // the user enters a package.
                Assert.Contains("selects no rule", checker.Controls.Find("_errorLabel", true).Single().Text);
                Assert.Equal("Edit Rules...", ((ListBox)checker.Controls.Find("_suggestionsListBox", true).Single()).SelectedItem.ToString());
                ((Button)checker.Controls.Find("_applyButton", true).Single()).PerformClick();
                GridItem rules = ((ILOG.Rules.Office.Common.Forms.RsoPropertyGrid)pane.Controls.Find("_selectionPropertyGrid", true).Single()).PropertyGrid.SelectedGridItem;
                Assert.Equal("Rules", rules.PropertyDescriptor.Name);
                object[] args = { "eligibility", null };
                Assert.True((bool)rules.GetType().GetMethod("SetValue", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).Invoke(rules, args), (string)args[1]);
                checker.Close();

                // Ending the edit stores the diagram's ruleflow (StopEdit then gives Word's window back).
                service.CommitChanges();
                Assert.True(user.Seen.Count == 1, string.Join("\n", user.Seen));
            }
            System.Xml.XmlElement body = ILOG.Rules.Office.Word.Data.RuleDocumentStore.GetRuleflowDefinition(ruleflow).DocumentElement["Body"];
            Assert.Equal(task.TaskIdentifier, body["TaskList"]["RuleTask"].GetAttribute("Identifier"));
            Assert.Equal("eligibility", body["TaskList"]["RuleTask"]["RuleList"]["Package"].GetAttribute("Name"));
            Assert.Equal(2, body["TransitionList"].ChildNodes.Cast<System.Xml.XmlElement>().Count(t => t.GetAttribute("Source") == task.Identifier || t.GetAttribute("Target") == task.Identifier));
        }

        [Fact]
        public void EditsARulePropertyInThePane()
        {
            RuleDocumentManager manager = Host.RuleDocument();
            manager.RuleDocPaneVisible = true;
            RuleDocumentArtifact rule = manager.InsertNewRuleArtifact(RuleCreationInfo.Default, true);
            // The user puts the cursor in the rule; Word reports the new selection.
            rule.ControlRange.Select();
            manager.OnDocumentSelectionChanged(manager.Application.Selection);
            PropertyGrid grid = (PropertyGrid)manager.RuleDocPaneHost.Controls.Find("_rulePropertyGrid", true).Single();
            Assert.Same(rule, grid.SelectedObject);
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null) root = root.Parent;
            GridItem name = Items(root).Single(i => i.PropertyDescriptor != null && i.PropertyDescriptor.Name.EndsWith(":Name"));
            // The user selects the row, types a name and presses Enter: the grid's entry sets the value.
            grid.SelectedGridItem = name;
            object[] args = { "adults", null };
            Assert.True((bool)name.GetType().GetMethod("SetValue", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).Invoke(name, args), (string)args[1]);
            Assert.Equal("adults", rule.Name);
            Assert.Contains(">adults<", manager.Document.CustomXMLParts.Cast<Microsoft.Office.Core.CustomXMLPart>()
                .Single(p => p.NamespaceURI == ILOG.Rules.Office.Common.Data.RsoDataStore.DataNamespaceUri).XML);
        }

        private static System.Collections.Generic.IEnumerable<GridItem> Items(GridItem item)
        {
            return new[] { item }.Concat(item.GridItems.Cast<GridItem>().SelectMany(Items));
        }

        [Fact]
        public void RepairsABrokenRuleDocumentThroughTheWizard()
        {
            // Broken while the add-in was off: the data keep a rule whose text was cut out, and a rule's content
            // control was pasted in without its data.
            Guid stored = Guid.NewGuid(), stray = Guid.NewGuid();
            WordApi.Document document = Host.Document("settings.xml", "model.bmx", "templates.xml");
            document.CustomXMLParts.Add(System.IO.File.ReadAllText("RuleDocument/data.xml").Replace("<RuleArtifacts />",
                "<RuleArtifacts><Rule xmlns=\"http://schemas.ilog.com/Rules/7.0/RuleLanguage\"><Properties><Uuid xmlns=\"http://schemas.ilog.com/Rules/1.1/Properties\">"
                + stored + "</Uuid><Name xmlns=\"http://schemas.ilog.com/Rules/1.1/Properties\">kept rule</Name></Properties></Rule></RuleArtifacts>"));
            document.Content.Text = "pasted rule";
            object range = document.Content;
            document.ContentControls.Add(WordApi.WdContentControlType.wdContentControlRichText, ref range).Tag = "urn:ILOG.RuleDoc.3:Rule_" + stray;
            RuleDocumentManager manager;
            // The user goes past the welcome page (Next), deletes the pasted rule through the table's context menu,
            // keeps "Add to the document" for the stored one and clicks Finish.
            using (User user = new User(form =>
            {
                form.AcceptButton.PerformClick();
                ListView table = (ListView)form.Controls.Find("_recoverTable", true).Single();
                table.Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == stray.ToString()).Selected = true;
                table.ContextMenuStrip.Show(table, 10, 10);
                table.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "Delete").PerformClick();
                form.AcceptButton.PerformClick();
            }))
            {
                manager = new RuleDocumentManager(Host.WordAddIn, document);
                Assert.True(user.Seen.Count == 1 && user.Seen[0].StartsWith("RuleDocumentRepairWizard"), string.Join("\n", user.Seen));
                Assert.Contains("do not match", user.Seen[0]);
            }
            Assert.True(manager.Enabled);
            Assert.Equal(stored, manager.DocumentModel.SortedArtifacts.Single().Guid);
            Assert.NotNull(manager.DocumentModel.SortedArtifacts.Single().BodyControl);
            Assert.Equal(new[] { stored }, ILOG.Rules.Office.Word.Utilities.WordAddInUtilities.GetTopLevelRuleArtifactControls(document).Keys);
        }

        [Fact]
        public void AdvancedOptionsRegenerateTheIdentifiersAndResetTheOptions()
        {
            RuleDocumentManager manager = Host.RuleDocument();
            RuleDocumentArtifact rule = manager.InsertNewRuleArtifact(RuleCreationInfo.Default, true);
            Guid before = rule.Guid;
            WordAddInOptions options = Host.WordAddIn.WordOptions;
            options.IncrementalLayout = true;
            // The dialog as WordAddIn.ShowAdvancedOptions opens it for the active rule document; the user clicks both
            // buttons, says Yes to the prompt, then closes the dialog.
            using (User user = new User(form =>
            {
                if (form is AdvancedOptionsDialog)
                {
                    ((Button)form.Controls.Find("_regenerateGuidsButton", true).Single()).PerformClick();
                    ((Button)form.Controls.Find("_resetOptionsButton", true).Single()).PerformClick();
                }
                else if (form is ILOG.Rules.Windows.Forms.DialogForm && ((ILOG.Rules.Windows.Forms.DialogForm)form).Buttons == MessageBoxButtons.YesNo)
                    ((ILOG.Rules.Windows.Forms.DialogForm)form).Apply.PerformClick();
            }))
            using (AdvancedOptionsDialog dialog = new AdvancedOptionsDialog(Host.WordAddIn, manager))
            {
                dialog.ShowDialog();
                Assert.True(user.Seen.Count == 4, string.Join("\n", user.Seen));
                Assert.Contains("default values", user.Seen[0]);
            }
            Host.StartOptions();
            Assert.NotEqual(before, manager.DocumentModel.SortedArtifacts.Single().Guid);
            Assert.False(options.IncrementalLayout);
        }
    }
}
