using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ILOG.Rules.Office.Common.Services;
using Xunit;
using XL = Microsoft.Office.Interop.Excel;

namespace ILOG.Rules.Office.Excel.Tests
{
    /// <summary>
    /// Excel with the add-in started once per process, as the host example does (Globals.VstoAddIn
    /// can be set only once), and the texts of the boxes the start showed.
    /// </summary>
    internal static class Host
    {
        private static readonly object Lock = new object();
        public static XL.Application App;
        public static VstoAddIn VstoAddIn;
        public static List<string> StartMessages;

        public static void Start()
        {
            lock (Lock)
            {
                if (VstoAddIn != null)
                    return;
                string home = Path.Combine(Path.GetTempPath(), "excel-tests-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(home);
                Environment.SetEnvironmentVariable("HOME", home);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(home, ".config"));
                App = new XL.Application();
                ServiceContainer services = new ServiceContainer();
                services.AddService(typeof(XL.Application), App);
                VstoAddIn = new VstoAddIn(new Microsoft.Office.Tools.HostFactory(), services);
                using (User user = new User())
                {
                    VstoAddIn.Start("Microsoft.XL.Workbook");
                    StartMessages = user.Seen;
                }
            }
        }

        /// <summary>
        /// An add-in below the licence check: created as the startup class creates it, not yet
        /// initialized, so still enabled.
        /// </summary>
        public static AddIn UnlicensedAddIn()
        {
            Start();
            return new AddIn();
        }

        /// <summary>
        /// An add-in below the licence check that does what Initialize does once the licence is
        /// granted (the task panes), then takes up the workbook as WorkbookOpen and
        /// WorkbookActivate do; returns the workbook's manager.
        /// </summary>
        public static WorkbookManager Open(XL.Workbook workbook)
        {
            AddIn addIn = UnlicensedAddIn();
            // CreateServices is left out: its CommandService installs global Windows hooks (008 WindowsHook), which Mono lacks.
            Call(addIn, "CreateTaskPanes");
            // As OnWorkbookOpen → OnWorkbookAdded: the manager of a rule workbook, without the
            // WorksheetWindowProc service, which subclasses Excel's sheet window through user32 (absent on Mono).
            Assert.True(addIn.IsILOGDTDocument(workbook));
            WorkbookManager manager = new WorkbookManager(addIn, workbook);
            RsoServiceCollection services = (RsoServiceCollection)typeof(WorkbookManager).GetField("_services", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager);
            services.Remove(services.OfType<ILOG.Rules.Office.Excel.Services.WorksheetWindowProc>().Single());
            ((List<WorkbookManager>)typeof(AddIn).GetField("_workbookManagers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(addIn)).Add(manager);
            manager.Initialize();
            Call(addIn, "OnWorkbookActivate", workbook);
            return addIn.ActiveWorkbookManager;
        }

        public static object Call(object target, string method, params object[] arguments)
        {
            try
            {
                return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, arguments.Select(a => a.GetType()).ToArray(), null).Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>A rule workbook: settings, the customer business model and rule data holding the given artifacts.</summary>
        public static XL.Workbook RuleWorkbook(params string[] artifacts)
        {
            Start();
            XL.Workbook workbook = App.Workbooks.Add();
            workbook.CustomXMLParts.Add("<RuleDocumentSettings xmlns=\"http://schemas.ilog.com/Rules/3.0/RuleDocumentSettings\"><RuleCulture>en-US</RuleCulture><DefaultPackage>pricing</DefaultPackage></RuleDocumentSettings>");
            workbook.CustomXMLParts.Add(Data("customer.bmx"));
            // The decision table discounts.dtx offered as a template.
            workbook.CustomXMLParts.Add("<RuleDocumentTemplates xmlns=\"http://schemas.ilog.com/Rules/7.0/RuleDocumentTemplates\"><DecisionTableTemplate><Properties>"
                + "<Uuid xmlns=\"http://schemas.ilog.com/Rules/1.1/Properties\">6d2e0f1a-2b3c-4d5e-8f9a-0b1c2d3e4f50</Uuid><Name xmlns=\"http://schemas.ilog.com/Rules/1.1/Properties\">discounts</Name></Properties>"
                + Data("discounts.dtx") + "</DecisionTableTemplate></RuleDocumentTemplates>");
            workbook.CustomXMLParts.Add("<RuleDocumentData xmlns=\"http://schemas.ilog.com/Rules/7.0/RuleDocumentData\">"
                + "<RuleParameters><RuleParameter Name=\"the customer\" Type=\"ILOG.Rules.Tests.Customer\" Modifiers=\"In\" /></RuleParameters><RuleArtifacts>"
                + string.Concat(artifacts.Select(Data))
                + "</RuleArtifacts></RuleDocumentData>");
            return workbook;
        }

        public static string Data(string file)
        {
            string text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file));
            return text.StartsWith("<?xml") ? text.Substring(text.IndexOf("?>") + 2).Trim() : text;
        }
    }

    /// <summary>Stands for the person at the screen: answers each modal dialog that opens, records its texts.</summary>
    internal sealed class User : IDisposable
    {
        private readonly Timer _timer = new Timer { Interval = 50 };
        public readonly List<string> Seen = new List<string>();

        public User()
        {
            _timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && f.DialogResult == DialogResult.None).ToList())
                {
                    Seen.Add(form.Text + " | " + Texts(form));
                    form.DialogResult = DialogResult.OK;
                }
            };
            _timer.Start();
        }

        private static string Texts(Control control)
        {
            return string.Join(" | ", control.Controls.Cast<Control>().Select(c => c is TextBoxBase || c is Label ? c.Text : Texts(c)).Where(t => t.Length > 0));
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
