using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ILOG.Rules.Office.Common.Data;
using ILOG.Rules.Office.Excel.Data;
using ILOG.Rules.Windows.Forms;
using Xunit;
using XL = Microsoft.Office.Interop.Excel;

namespace ILOG.Rules.Office.Excel.Tests
{
    /// <summary>More of the add-in's jobs, from below the licence check.</summary>
    public class MoreExcelJobTests
    {
        public MoreExcelJobTests()
        {
            Host.Start();
        }

        [Fact]
        public void InsertsADefaultDecisionTableInANewSheet()
        {
            XL.Workbook workbook = Host.RuleWorkbook();
            using (User user = new User())
            {
                WorkbookManager manager = Host.Open(workbook);
                XL.Worksheet sheet = (XL.Worksheet)workbook.Sheets.Add();
                // From the ribbon's New Decision Table gallery, which lists the workbook's decision table type.
                using (Host.Ribbon(manager.AddIn))
                {
                    Assert.Equal(1, Host.VstoAddIn.Ribbon.Invoke("Rso.Excel.InsertDecisionTable.Menu.Default", "getItemCount"));
                    Host.VstoAddIn.Ribbon.Invoke("Rso.Excel.InsertDecisionTable.Menu.Default", "onAction", null, "", 0);
                }
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
                Assert.NotNull(manager.GetRuleWorkbookElement(sheet));
                // Three empty conditions and two empty actions over fifteen rows, each cell joined to the model.
                Assert.Equal(new[] { 15, 3, 5 }, new[] { manager.WorkbookStore.DTEdit.DataSourceCount, manager.WorkbookStore.DTEdit.ConditionCount, manager.WorkbookStore.DTEdit.ColumnsCount });
                Assert.Equal(ILOG.Rules.Dtx.RuleTeamServer.DTGridType.ActionCell, manager.WorkbookStore.GetCellDescriptor(sheet, 10, 5).ElementType);
            }
        }

        [Fact]
        public void TheOptionsAreKeptForTheNextSession()
        {
            // A started add-in (its panes made as Initialize makes them) keeps the edit bar's state (its default, so the other jobs see no change), then Excel closes.
            AddIn addIn = Host.UnlicensedAddIn();
            Host.Call(addIn, "CreateTaskPanes");
            addIn.Options.SetOptionQuietly("EditBar.Collapsed", true);
            // The rules pane docked at the bottom, its table properties panel 240 wide, is kept as the last workbook closes.
            ((Microsoft.Office.Tools.CustomTaskPane)Host.Call(addIn, "get_RuleDocPane")).DockPosition = Microsoft.Office.Core.MsoCTPDockPosition.msoCTPDockPositionBottom;
            TaskPanel table = Host.Field<TaskPanel>(addIn.RuleDocControl, "_tablePropertiesPanel");
            table.ExpandedSize = 240;
            addIn.SaveTaskPaneSettings();
            addIn.Dispose();
            // The next session's add-in (its edit bar reads the options of the bundle's add-in, which it is once licensed) shows the bar collapsed.
            AddIn next = Host.UnlicensedAddIn();
            using (Host.Ribbon(next))
                Host.Call(next, "CreateTaskPanes");
            Assert.Equal(true, next.Options["EditBar.Collapsed"]);
            Assert.True(next.EditBarControl.Collapsed);
            // It opens at the bottom, its panels side by side, table properties as wide as it was.
            Assert.Equal(Microsoft.Office.Core.MsoCTPDockPosition.msoCTPDockPositionBottom, ((Microsoft.Office.Tools.CustomTaskPane)Host.Call(next, "get_RuleDocPane")).DockPosition);
            Assert.Equal(240, Host.Field<TaskPanel>(next.RuleDocControl, "_tablePropertiesPanel").Width);
            // Back to the defaults, so the other jobs see no change.
            next.Options.ResetAll();
            next.Options.Save();
        }

        [Fact]
        public void AdvancedOptionsRegenerateTheIdentifiers()
        {
            using (User user = new User(form =>
            {
                if (form is RichMessageBox)
                    form.DialogResult = DialogResult.Yes;
                else if (form is Forms.AdvancedOptionsDialog)
                    User.Click(form, "_regenerateGuidsButton");
            }))
            {
                XL.Worksheet sheet;
                WorkbookManager manager = ExcelJobTests.Discounts(user, out sheet);
                RuleWorkbookElement table = manager.GetRuleWorkbookElement(sheet);
                System.Guid old = table.Guid;
                manager.AddIn.ShowAdvancedOptions();
                Assert.True(old != table.Guid, string.Join("\n", user.Seen));
                Assert.Same(table, manager.GetRuleArtifact(table.Guid));
                Assert.Equal(table.Guid, manager.WorkbookStore.GetGuid(sheet.Index));
                Assert.Equal(3, user.Seen.Count);
            }
        }

        [Fact]
        public void MigratesAnOldWorkbookAndSendsAVersion2OneToTheMigrationTool()
        {
            using (Host.ExcelWindow())
            using (User user = new User())
            {
                // A version 2 workbook (it has the global variable sheet) is not taken up: the user is told to migrate it.
                XL.Workbook version2 = Host.App.Workbooks.Add();
                ((XL.Worksheet)version2.Sheets.Add()).Name = "ILOGGlobalVariableSheet";
                AddIn addIn = Host.UnlicensedAddIn();
                Host.Call(addIn, "OnWorkbookAdded", version2);
                Assert.Null(Host.Call(addIn, "GetWorkbookManager", version2));
                Assert.Single(user.Seen);

                // A 3.0 workbook saved to its file: its rule data and the decision tables of Sheet1 and Sheet2 in the 3.0 namespaces.
                XL.Workbook workbook = Host.RuleWorkbook();
                workbook.Sheets.Add(After: workbook.Sheets[1]);
                workbook.CustomXMLParts.SelectByNamespace(RsoDataStore.DataNamespaceUri)[1].Delete();
                string[] tables = { "categories", "discounts" };
                System.Func<int, string> uuid = i => "<Uuid xmlns=\"http://schemas.ilog.com/Rules/1.1/Properties\">270b5d5c-3960-41ee-8d07-7c270f0e160" + (5 + i) + "</Uuid>";
                workbook.CustomXMLParts.Add("<RuleDocumentData xmlns=\"" + RsoDataStore.Data30NamespaceUri + "\"><RuleParameters><RuleParameter Name=\"the customer\" Type=\"ILOG.Rules.Tests.Customer\" Modifiers=\"In\" /></RuleParameters><RuleArtifacts>"
                    + string.Concat(tables.Select((t, i) => "<DecisionTable xmlns=\"http://schemas.ilog.com/Rules/3.0/DecisionTable\"><Properties>" + uuid(i) + "<Name xmlns=\"http://schemas.ilog.com/Rules/1.1/Properties\">Sheet" + (i + 1) + "</Name></Properties></DecisionTable>"))
                    + "</RuleArtifacts></RuleDocumentData>");
                workbook.CustomXMLParts.Add("<WorkbookData xmlns=\"" + WorkbookStore.WorkbookDataNamespaceUri + "\"><sheets>" + string.Concat(tables.Select((t, i) => "<sheet id=\"" + (i + 1) + "\" name=\"Sheet" + (i + 1) + "\"><startColumn>1</startColumn><startRow>1</startRow>" + uuid(i)
                    + Regex.Replace(Host.Data(t + ".dtx").Replace("7.0/DecisionTable", "3.0/DecisionTable"), "<Properties>.*?</Properties>", "", RegexOptions.Singleline) + "<sheetHash /><dtxHash /></sheet>")) + "</sheets></WorkbookData>");
                string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid() + ".xlsx");
                workbook.SaveAs(file);
                workbook.Close();

                // Opened from its file, taken up on WorkbookOpen as the licensed add-in does.
                WorkbookManager manager = null;
                XL.AppEvents_WorkbookOpenEventHandler open = opened => manager = Host.Open(opened);
                Host.App.WorkbookOpen += open;
                try
                {
                    workbook = Host.App.Workbooks.Open(file);
                }
                finally
                {
                    Host.App.WorkbookOpen -= open;
                }
                // The progress box, then the message that the workbook was migrated.
                Assert.True(user.Seen.Count == 3 && user.Seen[2].Contains("migrated"), string.Join("\n", user.Seen));
                Assert.True(manager.LoadingResult.MigrationPerformed);
                // Each table migrated and written into its own sheet.
                Assert.Equal(new[] { "http://schemas.ilog.com/Rules/7.0/DecisionTable", "http://schemas.ilog.com/Rules/7.0/DecisionTable" }, new[] { manager.WorkbookStore.GetDecisionTableNode(1).NamespaceURI, manager.WorkbookStore.GetDecisionTableNode(2).NamespaceURI });
                Assert.Equal(new[] { 4, 3 }, new[] { manager.WorkbookStore.GetMatrix(1).DataSourceCount, manager.WorkbookStore.GetMatrix(2).DataSourceCount });
                System.Func<int, int, int, string> cell = (s, r, c) => System.Convert.ToString(((XL.Range)((XL.Worksheet)workbook.Sheets[s]).Cells[r, c]).Value2);
                Assert.Equal(new[] { "5", "the age of 'the customer' is between <a number> and <a number>", "18", "5" }, new[] { cell(1, 4, 4), cell(2, 1, 1), cell(2, 4, 1), cell(2, 4, 3) });

                // Saved, as the add-in does on WorkbookBeforeSave, and opened again: a rule workbook with both tables.
                bool cancel = false;
                manager.OnDocumentBeforeSave(ref cancel);
                workbook.Save();
                workbook.Close();
                Host.App.WorkbookOpen += open;
                try
                {
                    workbook = Host.App.Workbooks.Open(file);
                }
                finally
                {
                    Host.App.WorkbookOpen -= open;
                }
                Assert.True(user.Seen.Count == 3 && manager.LoadingResult.Succeded && !manager.LoadingResult.MigrationPerformed, string.Join("\n", user.Seen));
                Assert.Equal(new[] { 4, 3 }, new[] { manager.WorkbookStore.GetMatrix(1).DataSourceCount, manager.WorkbookStore.GetMatrix(2).DataSourceCount });
            }
        }

        [Fact]
        public void CopyingFromALineWithoutActionsTakesNoLineAboveTheSelection()
        {
            using (User user = new User())
            {
                // The categories table whose third line ("platinum", over 65) has no actions of its own.
                XL.Workbook workbook = Host.RuleWorkbook();
                string ns = "http://schemas.ilog.com/Rules/7.0/RuleDocumentTemplates", properties = "xmlns=\"http://schemas.ilog.com/Rules/1.1/Properties\"";
                workbook.CustomXMLParts.SelectByNamespace(ns)[1].Delete();
                workbook.CustomXMLParts.Add("<RuleDocumentTemplates xmlns=\"" + ns + "\"><DecisionTableTemplate><Properties><Uuid " + properties + ">6d2e0f1a-2b3c-4d5e-8f9a-0b1c2d3e4f60</Uuid><Name " + properties + ">categories</Name></Properties>"
                    + Host.Data("categories.dtx").Replace("<Param>\"gold\"</Param></Expression><ActionSet><Action DefId=\"A1\"><Expression><Param>20</Param></Expression></Action></ActionSet>", "<Param>\"platinum\"</Param></Expression>")
                    + "</DecisionTableTemplate></RuleDocumentTemplates>");
                XL.Worksheet sheet;
                WorkbookManager manager = ExcelJobTests.Discounts(user, out sheet, "categories", workbook);
                // Its lines 3 and 4 copied from the category column, as Excel runs it, and pasted on line 2.
                bool cancel = false;
                using (Host.Ribbon(manager.AddIn))
                {
                    sheet.get_Range("C5", "C6").Select();
                    manager.AddIn.XLRibbon.OnCommandAction(new Microsoft.Office.Core.RibbonControl("Copy"), ref cancel);
                    Host.App.ActiveWindow.RangeSelection.Copy();
                    ((XL.Range)sheet.Cells[4, 3]).Select();
                    manager.AddIn.XLRibbon.OnCommandAction(new Microsoft.Office.Core.RibbonControl("Paste"), ref cancel);
                }
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
                // The first line has no actions to start from: nothing is pasted, and no "gold" from line 1 above the selection.
                Assert.Equal(new[] { "\"gold\"", "\"silver\"", "\"platinum\"", "\"silver\"" }, Enumerable.Range(3, 4).Select(r => System.Convert.ToString(((XL.Range)sheet.Cells[r, 3]).Value2)));
            }
        }

        [Fact]
        public void CellsWrittenOverTheHeadersAndFirstLineLeaveTheConditionsSecondColumnAConditionColumn()
        {
            using (User user = new User())
            {
                XL.Worksheet sheet;
                // The discounts table (age condition in sheet columns A and B, the action in C), in the workbook with the table cell styles.
                WorkbookManager manager = ExcelJobTests.Discounts(user, out sheet, "discounts", Host.WrittenRuleWorkbook());
                // A block written over the headers and the first line, the action's header left empty (so its value is refused): the body cells are restyled.
                sheet.get_Range("A1", "C3").Value2 = new object[,] { { "the age of 'the customer' is between <a number> and <a number>", null, "" }, { "<a number>", "<a number>", null }, { "0", "16", "0" } };
                Assert.True(user.Seen.Count == 1 && user.Seen[0].Contains("no argument"), string.Join("\n", user.Seen));
                // The age's upper bounds in column B stay condition cells; only column C takes the action style.
                System.Func<int, int, string> style = (r, c) => ((XL.Style)((XL.Range)sheet.Cells[r, c]).Style).Name;
                Assert.Equal(new[] { "Condition", "Condition", "Condition", "Action" }, new[] { style(3, 2), style(4, 2), style(5, 2), style(4, 3) });
            }
        }
    }
}
