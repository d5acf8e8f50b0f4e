using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ILOG.Rules.Office.Common.Data;
using ILOG.Rules.Office.Excel.Data;
using Xunit;
using XL = Microsoft.Office.Interop.Excel;

namespace ILOG.Rules.Office.Excel.Tests
{
    /// <summary>The Excel add-in's start through the host, then its jobs from below the licence check.</summary>
    public class ExcelJobTests
    {
        /// <summary>
        /// xUnit makes a new instance for each fact, so every test starts from a started host.
        /// </summary>
        public ExcelJobTests()
        {
            Host.Start();
        }

        [Fact]
        public void LicenceGateRefusesThroughTheHostAndLeavesTheAddInDisabled()
        {
            // A second start, after the constructor's, must still be refused and leave the add-in
            // disabled.
            Host.Start();
            Assert.Contains(Host.StartMessages, s => s.Contains("refused"));
            Assert.False(Host.VstoAddIn.AddIn.Enabled);
            // The ribbon's getEnabled callback is asked as Office would ask it. A disabled add-in
            // must grey out its commands too.
            Assert.False((bool)Host.VstoAddIn.Ribbon.Invoke("Rso.Excel.InsertDecisionTable", "getEnabled"));
            // A rule workbook opened now is not taken up: the disabled add-in does not recognise it.
            XL.Workbook workbook = Host.RuleWorkbook("discounts.dtx");
            Assert.False(Host.VstoAddIn.AddIn.IsILOGDTDocument(workbook));
        }

        /// <summary>A start that fails in the licence check: finding Excel's window throws.</summary>
        private sealed class WindowlessAddIn : AddIn
        {
            public override System.IntPtr GetOwnerWindow(object application)
            {
                throw new System.InvalidOperationException("No window.");
            }
        }

        [Fact]
        public void StartThatFailsLeavesTheAddInDisabled()
        {
            AddIn addIn = new WindowlessAddIn();
            // Initialize must let the exception through, and Enabled must stay false after a start
            // that fails midway.
            Assert.Throws<System.InvalidOperationException>(() => addIn.Initialize());
            Assert.False(addIn.Enabled);
        }

        [Fact]
        public void RecognisesARuleWorkbook()
        {
            AddIn addIn = Host.UnlicensedAddIn();
            // A blank workbook from Workbooks.Add must not be taken for a rule workbook.
            Assert.True(addIn.IsILOGDTDocument(Host.RuleWorkbook()));
            Assert.False(addIn.IsILOGDTDocument(Host.App.Workbooks.Add()));
        }

        /// <summary>A rule workbook's manager, with the template discounts (or the given one) inserted as a decision table in the active sheet.</summary>
        internal static WorkbookManager Discounts(User user, out XL.Worksheet sheet, string template = "discounts", XL.Workbook workbook = null)
        {
            workbook = workbook ?? Host.RuleWorkbook();
            WorkbookManager manager = Host.Open(workbook);
            // On a loading failure the message lists the dialogs the user saw.
            Assert.True(manager.LoadingResult.Succeded, string.Join("\n", user.Seen));
            // Single throws when no template has that name or several do, so a renamed template
            // fails here.
            manager.InsertDecisionTableFromTemplate(manager.WorkbookStore.Templates.Cast<RuleArtifactTemplate>().Single(t => t.Name == template));
            sheet = (XL.Worksheet)workbook.ActiveSheet;
            return manager;
        }

        private static string Cell(XL.Worksheet sheet, int row, int column)
        {
            // Value2 is the raw value, without number format. Convert.ToString turns an empty
            // cell's null into "", which the row assertions compare against.
            return System.Convert.ToString(((XL.Range)sheet.Cells[row, column]).Value2);
        }

        [Fact]
        public void CreatesADecisionTableInASheetFromATemplate()
        {
            using (User user = new User())
            {
                XL.Worksheet sheet;
                WorkbookManager manager = Discounts(user, out sheet);
                // user.Seen records every dialog shown, so zero means the job ran without any
                // message or form.
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
                Assert.Equal("the age of 'the customer' is between <a number> and <a number>", Cell(sheet, 1, 1));
                Assert.Equal("set the discount of 'the customer' to <a number>", Cell(sheet, 1, 3));
                // Rows start at 3 as action set 0, so row 4 is action set 1. Its between
                // parameters 18 and 64 are in columns 1 and 2, and its discount 5 is in column 3.
                Assert.Equal(new[] { "18", "64", "5" }, new[] { Cell(sheet, 4, 1), Cell(sheet, 4, 2), Cell(sheet, 4, 3) });
                // Three data rows in the template: sheet rows 3 to 5.
                Assert.Equal(3, manager.WorkbookStore.DTEdit.DataSourceCount);
                Assert.NotNull(manager.GetRuleWorkbookElement(sheet));
            }
        }

        [Fact]
        public void AnEditedCellChangesTheModelAndSavingWritesItToTheCustomXmlPartAndClosingAsksToSave()
        {
            // The lambda captures answer itself, not its value. Setting it before each Close
            // changes what the next message box returns.
            DialogResult answer = DialogResult.OK;
            // Only forms nested in MessageBox get the answer. Any other form is left as shown and
            // counted in user.Seen.
            using (User user = new User(form => { if (form.GetType().DeclaringType == typeof(MessageBox)) form.DialogResult = answer; }))
            {
                XL.Worksheet sheet;
                WorkbookManager manager = Discounts(user, out sheet);
                ((XL.Range)sheet.Cells[4, 3]).Value2 = "7";
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
                string xml = manager.WorkbookStore.DTEdit.Document.DocumentElement.OuterXml;
                // The conditions' 18 and 64 must be followed by action A1 holding 7. On failure
                // only the document from its Contents element on is shown.
                Assert.True(xml.Contains("<Param>18</Param><Param>64</Param></Expression><ActionSet><Action DefId=\"A1\"><Expression><Param><![CDATA[7]]></Param>"), xml.Substring(xml.IndexOf("<Contents")));

                // Saving, as the add-in does on WorkbookBeforeSave: the table goes to the workbook's data part.
                bool cancel = false;
                manager.OnDocumentBeforeSave(ref cancel);
                Assert.False(cancel);
                // Office collections are one-based, so index 1 is the first custom XML part in the
                // workbook data namespace. The data must hold the action's expression and the
                // edited 7.
                string data = manager.Workbook.CustomXMLParts.SelectByNamespace(WorkbookStore.WorkbookDataNamespaceUri)[1].XML;
                Assert.Contains("set the discount of 'the customer' to", data);
                Assert.Contains("<Param><![CDATA[7]]></Param>", data);

                // Closing it, with the add-in on WorkbookBeforeClose: asked to save, Cancel keeps it open, No closes it.
                XL.AppEvents_WorkbookBeforeCloseEventHandler close = (XL.AppEvents_WorkbookBeforeCloseEventHandler)System.Delegate.CreateDelegate(typeof(XL.AppEvents_WorkbookBeforeCloseEventHandler), manager.AddIn, "OnWorkbookBeforeClose");
                Host.App.WorkbookBeforeClose += close;
                try
                {
                    answer = DialogResult.Cancel;
                    // Cancel on the save prompt must keep the workbook open.
                    manager.Workbook.Close();
                    Assert.Contains(manager.Workbook, Host.App.Workbooks.Cast<XL.Workbook>());
                    answer = DialogResult.No;
                    manager.Workbook.Close();
                    Assert.DoesNotContain(manager.Workbook, Host.App.Workbooks.Cast<XL.Workbook>());
                }
                finally
                {
                    Host.App.WorkbookBeforeClose -= close;
                }
                // Two dialogs: one save prompt for each close attempt.
                Assert.True(user.Seen.Count == 2, string.Join("\n", user.Seen));
            }
        }

        [Fact]
        public void InsertsARowAfterTheSelectedOneAndAnOtherwiseRow()
        {
            using (User user = new User())
            {
                XL.Worksheet sheet;
                WorkbookManager manager = Discounts(user, out sheet);
                ((XL.Range)sheet.Cells[4, 1]).Select();
                manager.AddRowAfter();
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
                Assert.Equal(4, manager.WorkbookStore.DTEdit.DataSourceCount);
                // Adding after row 4 leaves an empty row 5 and pushes the 65 row down to 6.
                Assert.Equal(new[] { "18", "", "65" }, new[] { Cell(sheet, 4, 1), Cell(sheet, 5, 1), Cell(sheet, 6, 1) });

                ((XL.Range)sheet.Cells[6, 1]).Select();
                manager.AddOtherwiseRow();
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
                Assert.Equal(5, manager.WorkbookStore.DTEdit.DataSourceCount);
                // Lowercased, so the check does not depend on how the document cases the otherwise
                // marker.
                Assert.Contains("otherwise", manager.WorkbookStore.DTEdit.Document.DocumentElement.OuterXml.ToLowerInvariant());
            }
        }

        /// <summary>The problem list of the decision-table pane, as it shows the table's check.</summary>
        private static string[] Problems(WorkbookManager manager)
        {
            Forms.RuleDocControl pane = manager.AddIn.RuleDocControl;
            pane.UpdateErrorTable(manager);
            // The error table is private to the pane, so it is read by reflection. A renamed field
            // fails here.
            object table = typeof(Forms.RuleDocControl).GetField("_errorTable", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pane);
            // dynamic, as the tree model's type is used only through its two calls.
            dynamic model = table.GetType().GetProperty("TreeModel").GetValue(table);
            int count = model.GetChildCount(null);
            // A null parent means the top-level entries, one per problem.
            return Enumerable.Range(0, count).Select(i => ((Forms.DecisionTableError)model.GetChild(null, i)).Description).ToArray();
        }

        [Fact]
        public void ChecksTheTableForOverlapsAndGapsAndListsThem()
        {
            using (User user = new User())
            {
                XL.Worksheet sheet;
                WorkbookManager manager = Discounts(user, out sheet);
                // The fresh template has neither overlaps nor gaps.
                Assert.Empty(Problems(manager).Where(p => p.ToLowerInvariant().Contains("overlap") || p.ToLowerInvariant().Contains("gap")));

                ((XL.Range)sheet.Cells[4, 1]).Value2 = "10";   // 10–64 overlaps 0–17
                manager.CheckOverlapping = true;
                string[] problems = Problems(manager);
                Assert.True(problems.Any(p => p.ToLowerInvariant().Contains("overlap")), string.Join("\n", problems));

                ((XL.Range)sheet.Cells[4, 1]).Value2 = "20";   // 18 and 19 fall in no row
                manager.CheckContiguity = true;
                // Either wording counts for a gap.
                Assert.Contains(Problems(manager), p => p.ToLowerInvariant().Contains("gap") || p.ToLowerInvariant().Contains("missing"));
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
            }
        }

        [Fact]
        public void ACellValueThatDoesNotParseIsListedAsAnError()
        {
            using (User user = new User())
            {
                XL.Worksheet sheet;
                // The workbook from its file, with the decision-table cell styles the rule tools write into it.
                WorkbookManager manager = Discounts(user, out sheet, "discounts", Host.WrittenRuleWorkbook());
                Assert.Empty(Problems(manager));
                ((XL.Range)sheet.Cells[5, 3]).Value2 = "twenty";
                Assert.NotEmpty(Problems(manager));

                // The value fixed, the action cell takes the Action style's fill (FFFFCC) again, no longer the error's.
                ((XL.Range)sheet.Cells[5, 3]).Value2 = "20";
                Assert.Empty(Problems(manager));
                // The Action style's fill, RGB FFFFCC, reads back in Excel's 0xBBGGRR order as
                // 0xCCFFFF. The fixed cell must lose the error fill once the problem list is
                // empty.
                Assert.Equal(0xCCFFFF, System.Convert.ToInt32(((XL.Range)sheet.Cells[5, 3]).Interior.Color));
            }
        }

        [Fact]
        public void AFixedCellTakesTheDefaultActionFillInAWorkbookWithoutTheTableStyles()
        {
            using (User user = new User())
            {
                XL.Worksheet sheet;
                WorkbookManager manager = Discounts(user, out sheet);
                ((XL.Range)sheet.Cells[5, 3]).Value2 = "twenty";
                Assert.NotEmpty(Problems(manager));
                ((XL.Range)sheet.Cells[5, 3]).Value2 = "20";
                Assert.Empty(Problems(manager));
                // The default fill of action cells, 376091, as Excel's colour (0xBBGGRR).
                Assert.Equal(0x916037, System.Convert.ToInt32(((XL.Range)sheet.Cells[5, 3]).Interior.Color));
            }
        }

        [Fact]
        public void DeletesTheSelectedRowAndInsertsColumnsAfterTheSelectedOneAndBeforeTheFirst()
        {
            using (User user = new User())
            {
                XL.Worksheet sheet;
                WorkbookManager manager = Discounts(user, out sheet, "categories");
                ((XL.Range)sheet.Cells[4, 4]).Select();
                // Deleting row 4 leaves the categories template's four rows as three. The next
                // row's age 65 and discount 20 move up into row 4.
                manager.DeleteRows();
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
                Assert.Equal(3, manager.WorkbookStore.DTEdit.DataSourceCount);
                Assert.Equal(new[] { "65", "20" }, new[] { Cell(sheet, 4, 1), Cell(sheet, 4, 4) });

                ((XL.Range)sheet.Cells[3, 1]).Select();
                // A new condition after the age column pushes the action from column 4 to column
                // 5.
                manager.AddColumnAfter();
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
                Assert.Equal(3, manager.WorkbookStore.DTEdit.ConditionCount);
                Assert.Equal("set the discount of 'the customer' to <a number>", Cell(sheet, 1, 5));

                // Before the first condition column: the new condition comes first in the sheet and in the model.
                ((XL.Range)sheet.Cells[3, 1]).Select();
                manager.AddColumnBefore();
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
                Assert.Equal(4, manager.WorkbookStore.DTEdit.ConditionCount);
                // Index 1: the new condition took index 0, so the age condition comes second in
                // the model.
                Assert.Equal("the age of 'the customer' is between <a number> and <a number>", manager.WorkbookStore.DTEdit.Document.ConditionDefinitions[1].ExpressionDefinition.ExpressionText);
                // The new column's header is empty. The age moves to column 2 and row 4's 65 with
                // it, and the action is pushed from column 5 to 6.
                Assert.Equal(new[] { "", "the age of 'the customer' is between <a number> and <a number>", "65", "set the discount of 'the customer' to <a number>" }, new[] { Cell(sheet, 1, 1), Cell(sheet, 1, 2), Cell(sheet, 4, 2), Cell(sheet, 1, 6) });
            }
        }
    }
}
