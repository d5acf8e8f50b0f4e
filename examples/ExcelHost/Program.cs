using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelHost
{
    /// <summary>Does Excel's part for the Excel add-in on the Office stand-in: starts it, opens a rule workbook, stops it.</summary>
    public static class Program
    {
        public static void Main()
        {
            // The person at the screen: closes each modal box the add-in opens, after printing it.
            Timer user = new Timer { Interval = 100 };
            user.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    Console.WriteLine("Message box: " + form.Text + " | " + Texts(form));
                    form.DialogResult = DialogResult.OK;
                }
            };
            user.Start();

            Excel.Application excel = new Excel.Application();
            ServiceContainer host = new ServiceContainer();
            host.AddService(typeof(Excel.Application), excel);
            ILOG.Rules.Office.Excel.VstoAddIn addIn = new ILOG.Rules.Office.Excel.VstoAddIn(new Microsoft.Office.Tools.HostFactory(), host);
            addIn.Start("Microsoft.Excel.Workbook");
            Console.WriteLine("Add-in started; ribbon loaded: " + (addIn.Ribbon != null));

            // A rule workbook holding the decision table discounts.dtx in its rule data.
            string path = Path.Combine(Path.GetTempPath(), "discounts.xlsx");
            string table = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "discounts.dtx"));
            Excel.Workbook book = excel.Workbooks.Add();
            book.CustomXMLParts.Add("<RuleDocumentData xmlns=\"http://schemas.ilog.com/Rules/7.0/RuleDocumentData\"><RuleArtifacts>"
                + table.Substring(table.IndexOf("<DecisionTable"))
                + "</RuleArtifacts></RuleDocumentData>");
            book.SaveAs(path);
            book.Close();

            Excel.Workbook opened = excel.Workbooks.Open(path);
            Console.WriteLine("Opened " + opened.Name + " with " + opened.CustomXMLParts.Count + " custom XML part(s).");
            // What Excel sees: the licence refused, so the add-in stays disabled and its ribbon buttons greyed.
            Console.WriteLine("Ribbon 'Insert decision table' enabled: " + addIn.Ribbon.Invoke("Rso.Excel.InsertDecisionTable", "getEnabled"));
            addIn.Stop();
            user.Dispose();
            Console.WriteLine("Add-in stopped.");
        }

        private static string Texts(Control control)
        {
            return string.Join(" ", control.Controls.Cast<Control>().Select(c => c is Label || c is TextBoxBase ? c.Text : Texts(c)).Where(t => t.Length > 0));
        }
    }
}
