using System.Linq;
using System.Windows.Forms;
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
                manager.InsertDecisionTable();
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
                Assert.NotNull(manager.GetRuleWorkbookElement(sheet));
                // Three empty conditions and two empty actions over fifteen rows, each cell joined to the model.
                Assert.Equal(new[] { 15, 3, 5 }, new[] { manager.WorkbookStore.DTEdit.DataSourceCount, manager.WorkbookStore.DTEdit.ConditionCount, manager.WorkbookStore.DTEdit.ColumnsCount });
                Assert.Equal(ILOG.Rules.Dtx.RuleTeamServer.DTGridType.ActionCell, manager.WorkbookStore.GetCellDescriptor(sheet, 10, 5).ElementType);
            }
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
    }
}
