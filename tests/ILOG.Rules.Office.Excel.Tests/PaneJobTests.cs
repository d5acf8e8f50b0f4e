using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ILOG.Rules.Office.Common.Data;
using ILOG.Rules.Office.Excel.Data;
using Microsoft.Office.Core;
using Xunit;
using XL = Microsoft.Office.Interop.Excel;

namespace ILOG.Rules.Office.Excel.Tests
{
    /// <summary>The table's dialogs, context menu and task panes, from below the licence check.</summary>
    public class PaneJobTests
    {
        public PaneJobTests()
        {
            Host.Start();
        }

        private static string Cell(XL.Worksheet sheet, int row, int column)
        {
            return System.Convert.ToString(((XL.Range)sheet.Cells[row, column]).Value2);
        }

        [Fact]
        public void CopyingATableSheetCopiesItsDecisionTable()
        {
            using (User user = new User())
            {
                XL.Worksheet sheet;
                WorkbookManager manager = ExcelJobTests.Discounts(user, out sheet);
                // Excel's Move or Copy command as the ribbon relays it; Excel copies the sheet, activates the copy and recalculates.
                bool cancel = false;
                using (Host.Ribbon(manager.AddIn))
                    manager.AddIn.XLRibbon.OnCommandAction(new RibbonControl("SheetMoveOrCopy"), ref cancel);
                sheet.Copy(After: sheet);
                XL.Worksheet copy = (XL.Worksheet)manager.Workbook.ActiveSheet;
                // The copy is checked only after the after-calculate handler runs, the last step
                // of Excel's sequence.
                Host.Call(manager.AddIn, "OnApplicationAfterCalculate");
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
                RuleWorkbookElement table = manager.GetRuleWorkbookElement(copy);
                Assert.NotNull(table);
                // A distinct Guid: the copy is a table of its own, not a second view of the
                // source.
                Assert.NotEqual(manager.GetRuleWorkbookElement(sheet).Guid, table.Guid);
                // Activating the copy makes it the table in DTEdit, so the counts below are the
                // copy's.
                manager.AddIn.OnSheetActivate(copy);
                Assert.Equal(3, manager.WorkbookStore.DTEdit.DataSourceCount);
                Assert.Equal("set the discount of 'the customer' to <a number>", manager.WorkbookStore.DTEdit.Document.ActionDefinitions[0].ExpressionDefinition.ExpressionText);
            }
        }

        [Fact]
        public void EditsAColumnsExpression()
        {
            using (User user = new User(form =>
            {
                // Single fails if the editor form gains or loses a text box.
                if (form is ILOG.Rules.Dtx.Forms.DTColumnExpressionEditorForm)
                    form.Controls.OfType<TextBox>().Single().Text = "set the age of 'the customer' to <a number>";
            }))
            {
                XL.Worksheet sheet;
                WorkbookManager manager = ExcelJobTests.Discounts(user, out sheet);
                ((XL.Range)sheet.Cells[1, 3]).Select();
                manager.EditColumnExpression();
                // One dialog: the expression editor.
                Assert.Single(user.Seen);
                Assert.Equal("set the age of 'the customer' to <a number>", manager.WorkbookStore.DTEdit.Document.ActionDefinitions[0].ExpressionDefinition.ExpressionText);
                // Row 4's parameter 5 survives the change of expression.
                Assert.Equal(new[] { "set the age of 'the customer' to <a number>", "5" }, new[] { Cell(sheet, 1, 3), Cell(sheet, 4, 3) });
            }
        }

        [Fact]
        public void CopiesTheTableToANewSheetAndInsertsACopyInAnotherThroughTheRibbonsDialog()
        {
            // The first entry of the sorted list: the new worksheet to copy to, then Sheet1's table to insert a copy of.
            using (Host.ExcelWindow())
            using (User user = new User(form => form.Controls.Find("_sheetListBox", true).OfType<ListBox>().Single().SelectedIndex = 0))
            {
                XL.Worksheet sheet;
                WorkbookManager manager = ExcelJobTests.Discounts(user, out sheet);
                ((XL.Range)sheet.Cells[4, 3]).Value2 = "7";
                using (Host.Ribbon(manager.AddIn))
                    manager.AddIn.XLRibbon.OnCopyDecisionTableToWorksheet(new RibbonControl("CopyDecisionTableToWorksheet"));
                XL.Worksheet copy = (XL.Worksheet)manager.Workbook.ActiveSheet;
                Assert.NotEqual(manager.GetRuleWorkbookElement(sheet).Guid, manager.GetRuleWorkbookElement(copy).Guid);
                Assert.Equal(new[] { "the age of 'the customer' is between <a number> and <a number>", "7" }, new[] { Cell(copy, 1, 1), Cell(copy, 4, 3) });

                XL.Worksheet other = (XL.Worksheet)manager.Workbook.Sheets.Add();
                // Called directly so the add-in treats the new sheet as active before the insert.
                manager.AddIn.OnSheetActivate(other);
                using (Host.Ribbon(manager.AddIn))
                    manager.AddIn.XLRibbon.OnInsertCopiedDecisionTable(new RibbonControl("InsertCopiedDecisionTable"));
                Assert.NotNull(manager.GetRuleWorkbookElement(other));
                // The inserted copy has the three rows and keeps the edited 7.
                Assert.Equal(3, manager.WorkbookStore.DTEdit.DataSourceCount);
                Assert.Equal("7", Cell(other, 4, 3));
                // One dialog for each ribbon command, known by its title.
                Assert.True(user.Seen.Count == 2 && user.Seen.All(s => s.StartsWith("Copy Decision Table") || s.StartsWith("Insert Decision Table")), string.Join("\n", user.Seen));
            }
        }

        /// <summary>The add-in's items of the cell context menu: whether each is visible and enabled.</summary>
        private static string[] ContextMenu(WorkbookManager manager, XL.Worksheet sheet, int row, int column)
        {
            XL.Range cell = (XL.Range)sheet.Cells[row, column];
            using (Host.Ribbon(manager.AddIn))
            {
                // The cell is selected first, as a right-click does, before the handler updates
                // the Cell command bar.
                cell.Select();
                // The handler is non-public, so it is invoked by reflection with sheet, target and
                // cancel false, as a right-click would pass them.
                typeof(AddIn).GetMethod("OnBeforeRightClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager.AddIn, new object[] { sheet, cell, false });
            }
            CommandBar bar = Host.App.CommandBars["Cell"];
            return new[] { ExcelRibbon.ControlId.InsertPopup, ExcelRibbon.ControlId.InsertRowAfter, ExcelRibbon.ControlId.InsertColumnAfter, ExcelRibbon.ControlId.DeleteRows }
                .Select(id => bar.FindControl(Tag: manager.AddIn.XLRibbon.GetControlTag(id), Recursive: true))
                .Select(c => (c.Visible ? "visible" : "hidden") + (c.Enabled ? " enabled" : " disabled")).ToArray();
        }

        [Fact]
        public void TheCellContextMenuOffersTheTableCommandsInTheTableOnly()
        {
            using (User user = new User())
            {
                XL.Worksheet sheet;
                WorkbookManager manager = ExcelJobTests.Discounts(user, out sheet);
                Assert.Equal(new[] { "visible enabled", "visible enabled", "visible enabled", "visible enabled" }, ContextMenu(manager, sheet, 4, 1));
                // Excel's own item is still found by its tag and keeps its caption.
                Assert.Equal("Insert Sheet Rows", Host.App.CommandBars["Cell"].FindControl(Tag: "Rso.Excel.ExcelInsertSheetRows", Recursive: true).Caption);
                // The ribbon's Insert and Delete menus follow their items.
                using (Host.Ribbon(manager.AddIn))
                    Assert.Equal(new object[] { true, true }, new[] { "Rso.Excel.Insert", "Rso.Excel.Delete" }.Select(id => Host.VstoAddIn.Ribbon.Invoke(id, "getEnabled")));
                // Below the table: Excel's own items, not the table's.
                Assert.Equal("hidden", ContextMenu(manager, sheet, 20, 1)[0].Split(' ')[0]);
                using (Host.Ribbon(manager.AddIn))
                    Assert.Equal(new object[] { false, false }, new[] { "Rso.Excel.Insert", "Rso.Excel.Delete" }.Select(id => Host.VstoAddIn.Ribbon.Invoke(id, "getEnabled")));
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
            }
        }

        [Fact]
        public void ThePropertyPaneShowsTheTableAndEditsTheSelectedCell()
        {
            using (User user = new User())
            {
                XL.Worksheet sheet;
                WorkbookManager manager = ExcelJobTests.Discounts(user, out sheet);
                Forms.RuleDocControl pane = manager.AddIn.RuleDocControl;
                // The same element instance, not a copy.
                Assert.Same(manager.GetRuleWorkbookElement(sheet), Host.Field<PropertyGrid>(pane, "_tablePropertyGrid").SelectedObject);
                ((XL.Range)sheet.Cells[4, 3]).Select();
                object cell = Host.Field<PropertyGrid>(pane, "_propertyGrid").SelectedObject;
                // Set through the property descriptor, as the PropertyGrid sets it.
                System.ComponentModel.TypeDescriptor.GetProperties(cell)["Comment"].SetValue(cell, "for adults");
                // Row 4 is action set 1, and definition 0 is its only action, the discount.
                Assert.Equal("for adults", manager.WorkbookStore.GetActionSetAt(1).GetActionForDefinition(0).Comment);
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
            }
        }

        [Fact]
        public void TheRulesPanesPanelsFoldAndKeepTheirSizesDockedAtTheBottomAndBack()
        {
            using (User user = new User())
            {
                XL.Worksheet sheet;
                WorkbookManager manager = ExcelJobTests.Discounts(user, out sheet);
                Forms.RuleDocControl pane = manager.AddIn.RuleDocControl;
                ILOG.Rules.Windows.Forms.TaskPanel table = Host.Field<ILOG.Rules.Windows.Forms.TaskPanel>(pane, "_tablePropertiesPanel");
                ILOG.Rules.Windows.Forms.TaskPanel selection = Host.Field<ILOG.Rules.Windows.Forms.TaskPanel>(pane, "_selectionPropertiesPanel");
                // The pane that Office shows the control in.
                Microsoft.Office.Tools.CustomTaskPane office = manager.AddIn.CustomTaskPanes.Cast<Microsoft.Office.Tools.CustomTaskPane>().Single(p => p.Control == pane);
                // Heights while docked at the right, the reference for the return there.
                int[] heights = { table.Height, selection.Height };
                // A click on the caption folds or unfolds the panel.
                System.Action click = () => Host.Call(table, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                // Docked at the bottom, as Office docks it when the user drags it there: the panels side by side.
                office.DockPosition = MsoCTPDockPosition.msoCTPDockPositionBottom;
                int width = table.Width;
                click();
                string sizes = "bottom: " + width + " folded " + table.Size;
                // When docked at the bottom, folding narrows the panel to its caption size plus
                // one pixel.
                Assert.True(!table.IsExpanded && table.Width == table.CaptionSize + 1, sizes);
                click();
                Assert.True(table.IsExpanded && table.Width == width, sizes + " unfolded " + table.Size);

                // Docked at the right again: stacked, each panel about as high as before, folding to its caption.
                office.DockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;
                sizes += "; right: " + table.Size + ", " + selection.Size + " of " + pane.Size + " (before: " + string.Join(", ", heights) + ")";
                // Two pixels of slack for the relayout after the dock change.
                Assert.True(System.Math.Abs(table.Height - heights[0]) <= 2 && System.Math.Abs(selection.Height - heights[1]) <= 2, sizes);
                click();
                // When docked at the right, folding shrinks the height to caption size plus one.
                Assert.True(!table.IsExpanded && table.Height == table.CaptionSize + 1, sizes + " folded " + table.Size);
                click();
                Assert.True(table.IsExpanded && System.Math.Abs(table.Height - heights[0]) <= 2, sizes + " unfolded " + table.Size);
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
            }
        }

        [Fact]
        public void ThePreconditionsPaneSetsTheTablesPreconditions()
        {
            using (User user = new User())
            {
                XL.Worksheet sheet;
                WorkbookManager manager = ExcelJobTests.Discounts(user, out sheet);
                Forms.PreconditionsControl pane = manager.AddIn.PreconditionsControl;
                // The editor stays read-only until the Edit link is clicked.
                Assert.True(pane.PreconditionEditor.ReadOnly);
                Host.Call(pane, "_editLinkLabel_LinkClicked", pane, new LinkLabelLinkClickedEventArgs(null));
                pane.PreconditionEditor.Text = "the category of 'the customer' is \"adult\"";
                // The Enter link commits the text to the model and marks the table element
                // modified.
                Host.Call(pane, "_enterLinkLabel_LinkClicked", pane, new LinkLabelLinkClickedEventArgs(null));
                Assert.Equal("the category of 'the customer' is \"adult\"", manager.WorkbookStore.DTEdit.Document.Preconditions.ExpressionText);
                Assert.True(manager.GetRuleWorkbookElement(sheet).IsModified);
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
            }
        }

        [Fact]
        public void TheRulesPaneShowsTheRulesOfTheSelectedRows()
        {
            using (User user = new User())
            {
                XL.Worksheet sheet;
                WorkbookManager manager = ExcelJobTests.Discounts(user, out sheet);
                // Whole rows 4 and 5 yield two rules, in row order: discounts 5 and then 20.
                sheet.get_Range("A4", "A5").EntireRow.Select();
                object[] rules = Host.Field<ListBox>(manager.AddIn.ShowRulesControl.BlxEditor, "_ruleList").Items.Cast<object>().ToArray();
                string[] bodies = rules.Select(r => (string)r.GetType().GetProperty("Body").GetValue(r)).ToArray();
                Assert.True(bodies.Length == 2, string.Join("\n", bodies) + string.Join("\n", user.Seen));
                Assert.Contains("18", bodies[0]);
                Assert.Contains("set the discount of 'the customer' to 5", bodies[0]);
                Assert.Contains("set the discount of 'the customer' to 20", bodies[1]);
            }
        }

        [Fact]
        public void TheEditBarShowsTheSelectedCellAndEditsAColumnsExpression()
        {
            using (User user = new User())
            {
                XL.Worksheet sheet;
                WorkbookManager manager = ExcelJobTests.Discounts(user, out sheet);
                Forms.EditBarControl bar = manager.AddIn.EditBarControl;
                ((XL.Range)sheet.Cells[4, 1]).Select();
                Assert.Equal("the age of 'the customer' is between 18 and 64", bar.Text);
                ((XL.Range)sheet.Cells[1, 3]).Select();
                bar.Text = "set the age of 'the customer' to <a number>";
                // On a header cell the validated text replaces the column's expression.
                bar.ValidateEdition();
                Assert.Equal("set the age of 'the customer' to <a number>", manager.WorkbookStore.DTEdit.Document.ActionDefinitions[0].ExpressionDefinition.ExpressionText);
                Assert.Equal(new[] { "set the age of 'the customer' to <a number>", "5" }, new[] { Cell(sheet, 1, 3), Cell(sheet, 4, 3) });
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
            }
        }

        [Fact]
        public void TheEditBarEditsTheValuesOfTheSelectedCell()
        {
            using (User user = new User())
            {
                XL.Worksheet sheet;
                WorkbookManager manager = ExcelJobTests.Discounts(user, out sheet, "categories");
                Forms.EditBarControl bar = manager.AddIn.EditBarControl;
                // The lower cell of the age 0–64, merged over the rows of both categories.
                ((XL.Range)sheet.Cells[4, 1]).Select();
                Assert.Equal("the age of 'the customer' is between 0 and 64", bar.Text);
                bar.Text = "the age of 'the customer' is between 21 and 60";
                bar.ValidateEdition();
                ((XL.Range)sheet.Cells[4, 4]).Select();
                bar.Text = "set the discount of 'the customer' to 8";
                bar.ValidateEdition();
                // Excel keeps a merged range's value in its top-left cell. The edit made through
                // row 4 therefore reads back in row 3.
                ILOG.Rules.Dtx.DTExpressionInstance condition = manager.WorkbookStore.GetCellAt(1, 0).Condition.Expression;
                Assert.Equal(new[] { "21", "60", "8" }, new[] { condition.GetParameterText(0), condition.GetParameterText(1), manager.WorkbookStore.GetActionSetAt(1).GetActionForDefinition(0).Expression.GetParameterText(0) });
                // The edit only changed the parameters of the column's expression: the instance
                // holds no text of its own.
                Assert.Null(condition.ExpressionText);
                Assert.Equal(new[] { "21", "60", "8" }, new[] { Cell(sheet, 3, 1), Cell(sheet, 3, 2), Cell(sheet, 4, 4) });
                // With a row more the age cell is merged over three rows: two cells inside it select it whole.
                manager.AddRowAfter();
                sheet.get_Range("A4", "A5").Select();
                // Two cells inside the merged range select it as a whole, so the bar shows the age
                // condition, not an empty cell.
                Assert.Equal("the age of 'the customer' is between 21 and 60", bar.Text);
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
            }
        }

        [Fact]
        public void TheVocabularyPaneShowsTheWorkbooksVocabulary()
        {
            using (User user = new User())
            {
                XL.Worksheet sheet;
                WorkbookManager manager = ExcelJobTests.Discounts(user, out sheet);
                // The pane must show the manager's own vocabulary instance.
                Assert.Same(manager.Vocabulary, manager.AddIn.VocabularyControl.Vocabulary);
                TreeView tree = Host.Field<TreeView>(manager.AddIn.VocabularyControl, "_treeView");
                string[] texts = Texts(tree.Nodes).ToArray();
                Assert.True(texts.Any(t => t.Contains("customer")), string.Join("\n", texts));
                Assert.True(texts.Any(t => t.Contains("discount")), string.Join("\n", texts));
            }
        }

        private static System.Collections.Generic.IEnumerable<string> Texts(TreeNodeCollection nodes)
        {
            // Depth first: each node comes before its children.
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n.Text }.Concat(Texts(n.Nodes)));
        }

        [Fact]
        public void CopiesAndPastesCellsOfTheTable()
        {
            using (User user = new User())
            {
                XL.Worksheet sheet;
                WorkbookManager manager = ExcelJobTests.Discounts(user, out sheet);
                bool cancel = false;
                using (Host.Ribbon(manager.AddIn))
                {
                    // Copy as Excel runs it: the ribbon's command first, then Excel's own copy.
                    ((XL.Range)sheet.Cells[5, 3]).Select();
                    manager.AddIn.XLRibbon.OnCommandAction(new RibbonControl("Copy"), ref cancel);
                    Host.App.ActiveWindow.RangeSelection.Copy();
                    ((XL.Range)sheet.Cells[3, 3]).Select();
                    manager.AddIn.XLRibbon.OnCommandAction(new RibbonControl("Paste"), ref cancel);
                }
                // cancel is shared by both commands, so this holds if either one set it. The paste
                // must still reach both the sheet and the model.
                Assert.True(cancel);
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
                Assert.Equal(new[] { "20", "20" }, new[] { Cell(sheet, 3, 3), Cell(sheet, 5, 3) });
                // Row 3 is action set 0. It takes the 20 copied from row 5.
                Assert.Equal("20", manager.WorkbookStore.GetActionSetAt(0).GetActionForDefinition(0).Expression.GetParameterText(0));
            }
        }

        [Fact]
        public void AfterACopyExcelsInsertCellsDialogIsOfferedBelowTheTableButNotInIt()
        {
            using (User user = new User())
            {
                XL.Worksheet sheet;
                WorkbookManager manager = ExcelJobTests.Discounts(user, out sheet);
                ((XL.Range)sheet.Cells[5, 3]).Copy();
                System.Func<int, bool> insertDialog = row =>
                {
                    ((XL.Range)sheet.Cells[row, 1]).Select();
                    return manager.AddIn.XLRibbon.GetCommandEnabled(new RibbonControl("CellsInsertDialog"));
                };
                using (Host.Ribbon(manager.AddIn))
                    Assert.Equal(new[] { true, false }, new[] { insertDialog(20), insertDialog(4) });
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
            }
        }

        [Fact]
        public void SavesAServerWorkbooksDraftThenChecksInAndDiscardsTheCheckoutThroughTheServer()
        {
            // A unique root for each run, so server files do not carry over between runs.
            string root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString("N"));
            using (ILOG.Rules.TeamServers.StandIns.JavaTeamServer server = new ILOG.Rules.TeamServers.StandIns.JavaTeamServer(root, "rtsAdmin", "secret"))
            using (User user = new User(form =>
            {
                // Find searches all children, so the boxes are filled in on whichever form has
                // them.
                foreach (TextBox box in form.Controls.Find("_passwordTextBox", true)) box.Text = "secret";
                foreach (TextBox box in form.Controls.Find("_commentTextBox", true)) box.Text = "Seniors get 20.";
            }))
            {
                XL.Workbook workbook = Host.ServerWorkbook("<RuleTeamServer><Url>" + server.Url + "/servlet/OfficeServlet</Url><ArtifactUuid>6d2e0f1a-2b3c-4d5e-8f9a-0b1c2d3e4f51</ArtifactUuid>"
                    + "<DataSource>jdbc/ilogDataSource</DataSource><UserName>rtsAdmin</UserName></RuleTeamServer>");
                WorkbookManager manager = Host.Open(workbook);
                // Opening saved the workbook as a draft, and told the user where.
                Assert.True(manager.IsServerDoc && manager.ServerController.SavedAsDraft);
                // The draft lies in the controller's draft folder, and the user is told its name.
                Assert.Equal(ILOG.Rules.Office.Common.Server.RsoServerController.DraftFolder, workbook.Path);
                Assert.True(System.IO.File.Exists(workbook.FullName));
                Assert.Contains(user.Seen, s => s.Contains(ILOG.Rules.Office.Common.Server.RsoServerController.DraftFolderName));
                manager.InsertDecisionTableFromTemplate(manager.WorkbookStore.Templates.Cast<RuleArtifactTemplate>().Single(t => t.Name == "categories"));

                ILOG.Rules.Office.Common.Server.RsoServerRequestResult result = manager.AddIn.CheckIn(manager, false);
                Assert.True(result.Success, result.Message + " " + result.Details + "\n" + string.Join("\n", user.Seen));
                // The server keeps the check-in comment in a file named after the artifact's UUID,
                // under its root's office folder.
                Assert.Equal("Seniors get 20.", System.IO.File.ReadAllText(System.IO.Path.Combine(root, "office", "6d2e0f1a-2b3c-4d5e-8f9a-0b1c2d3e4f51.comment")));
                // Discarding the checkout must still succeed after the check-in.
                result = manager.AddIn.DiscardCheckOut(manager);
                Assert.True(result.Success, result.Message + " " + result.Details);
            }
        }
    }
}
