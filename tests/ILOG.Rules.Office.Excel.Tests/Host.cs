using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Office.Common.Services;
using ILOG.Rules.TeamServer;
using Xunit;
using XL = Microsoft.Office.Interop.Excel;

// One Excel and one add-in per process (see Host): the jobs run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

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
        /// granted (task panes, command service), then takes up the workbook as WorkbookOpen and
        /// WorkbookActivate do; returns the workbook's manager.
        /// </summary>
        public static WorkbookManager Open(XL.Workbook workbook)
        {
            AddIn addIn = UnlicensedAddIn();
            // As Initialize: the task panes, the command service (its global hooks hook nothing where user32 is absent).
            Call(addIn, "CreateTaskPanes");
            Call(addIn, "CreateServices");
            // As OnWorkbookOpen: the add-in's OnWorkbookAdded; then the manager's WorksheetWindowProc service is
            // taken out: on each table-sheet activation it subclasses Excel's sheet window with user32's
            // SetWindowLong, unguarded, which throws EntryPointNotFoundException on Mono.
            Assert.True(addIn.IsILOGDTDocument(workbook));
            Call(addIn, "OnWorkbookAdded", workbook);
            WorkbookManager manager = (WorkbookManager)Call(addIn, "GetWorkbookManager", workbook);
            RsoServiceCollection services = (RsoServiceCollection)typeof(WorkbookManager).GetField("_services", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager);
            ILOG.Rules.Office.Excel.Services.WorksheetWindowProc windowProc = services.OfType<ILOG.Rules.Office.Excel.Services.WorksheetWindowProc>().Single();
            services.Remove(windowProc);
            windowProc.Dispose();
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
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// The ribbon (whose command states the context menus follow) serving the given add-in below the
        /// licence check, as it serves a licensed one, until disposed.
        /// </summary>
        public static IDisposable Ribbon(AddIn addIn)
        {
            FieldInfo field = typeof(VstoAddIn).GetField("_addIn", BindingFlags.Instance | BindingFlags.NonPublic);
            object refused = field.GetValue(VstoAddIn);
            field.SetValue(VstoAddIn, addIn);
            return new Restore(() => field.SetValue(VstoAddIn, refused));
        }

        /// <summary>
        /// Excel's main window, handed to the add-in as the host has it, until disposed: the add-in
        /// finds it with user32's FindWindow, absent under Mono, and keeps it in a cache.
        /// </summary>
        public static IDisposable ExcelWindow()
        {
            Form window = new Form();
            FieldInfo field = typeof(Utilities.ExcelUtilities).GetField("_applicationHwnd", BindingFlags.Static | BindingFlags.NonPublic);
            field.SetValue(null, window.Handle);
            return new Restore(() => { field.SetValue(null, IntPtr.Zero); window.Dispose(); });
        }

        private sealed class Restore : IDisposable
        {
            private readonly Action _restore;
            public Restore(Action restore) { _restore = restore; }
            public void Dispose() { _restore(); }
        }

        /// <summary>A private field of the add-in's own objects (a pane's grid, a dialog's list).</summary>
        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>A rule workbook: settings, the customer business model and rule data holding the given artifacts.</summary>
        public static XL.Workbook RuleWorkbook(params string[] artifacts)
        {
            return ServerWorkbook(string.Empty, artifacts);
        }

        /// <summary>A rule workbook whose settings name its team server (empty: none).</summary>
        public static XL.Workbook ServerWorkbook(string server, params string[] artifacts)
        {
            Start();
            XL.Workbook workbook = App.Workbooks.Add();
            workbook.CustomXMLParts.Add("<RuleDocumentSettings xmlns=\"http://schemas.ilog.com/Rules/3.0/RuleDocumentSettings\"><RuleCulture>en-US</RuleCulture><DefaultPackage>pricing</DefaultPackage>" + server + "</RuleDocumentSettings>");
            workbook.CustomXMLParts.Add(Data("customer.bmx"));
            workbook.CustomXMLParts.Add(Templates());
            workbook.CustomXMLParts.Add("<RuleDocumentData xmlns=\"http://schemas.ilog.com/Rules/7.0/RuleDocumentData\">"
                + "<RuleParameters><RuleParameter Name=\"the customer\" Type=\"ILOG.Rules.Tests.Customer\" Modifiers=\"In\" /></RuleParameters><RuleArtifacts>"
                + string.Concat(artifacts.Select(Data))
                + "</RuleArtifacts></RuleDocumentData>");
            return workbook;
        }

        /// <summary>
        /// A rule workbook as the rule tools write its file (part 002's Excel document, as the synchronization
        /// writes a new one: settings, the customer business model and parameter, the decision-table cell
        /// styles), opened in Excel, with the templates part added.
        /// </summary>
        public static XL.Workbook WrittenRuleWorkbook()
        {
            Start();
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            BomModel model = new BomModel();
            model.LoadModel(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "customer.bmx"));
            ILOG.Rules.TeamServer.Office2007.ExcelDocument document = new ILOG.Rules.TeamServer.Office2007.ExcelDocument(new RuleArtifactContainerDescriptor(Path.GetTempPath(), Path.GetFileName(file), RuleArtifactContainerType.ExcelDocument), model,
                "<RuleSetParameters><RuleSetParameter><Name>the customer</Name><Type>ILOG.Rules.Tests.Customer</Type><Mode>In</Mode></RuleSetParameter></RuleSetParameters>", null);
            document.CreateContent();
            using (FileStream output = File.Create(file))
                document.Save(null, output, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            XL.Workbook workbook = App.Workbooks.Open(file);
            workbook.CustomXMLParts.Add(Templates());
            return workbook;
        }

        /// <summary>The decision tables discounts.dtx (one condition) and categories.dtx (two) offered as templates.</summary>
        private static string Templates()
        {
            return "<RuleDocumentTemplates xmlns=\"http://schemas.ilog.com/Rules/7.0/RuleDocumentTemplates\">" + string.Concat(new[] { "discounts", "categories" }.Select((name, i) => "<DecisionTableTemplate><Properties>"
                + "<Uuid xmlns=\"http://schemas.ilog.com/Rules/1.1/Properties\">6d2e0f1a-2b3c-4d5e-8f9a-0b1c2d3e4f" + (50 + 10 * i) + "</Uuid><Name xmlns=\"http://schemas.ilog.com/Rules/1.1/Properties\">" + name + "</Name></Properties>"
                + Data(name + ".dtx") + "</DecisionTableTemplate>")) + "</RuleDocumentTemplates>";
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
        private readonly HashSet<Form> _seen = new HashSet<Form>();
        public readonly List<string> Seen = new List<string>();

        /// <summary>Answers OK, or as <paramref name="answer"/> does (clicks a button, fills a field) when given.</summary>
        public User(Action<Form> answer = null)
        {
            _timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && !_seen.Contains(f)).ToList())
                {
                    _seen.Add(form);
                    Seen.Add(form.Text + " | " + Texts(form));
                    // Answered after the tick: Mono's timer does not tick again while a box the answer opens is up.
                    form.BeginInvoke((MethodInvoker)delegate
                    {
                        if (answer != null)
                            answer(form);
                        if (form.DialogResult == DialogResult.None)
                            form.DialogResult = DialogResult.OK;
                    });
                }
            };
            _timer.Start();
        }

        /// <summary>Clicks the control of the given name on the form, as the person would.</summary>
        public static void Click(Form form, string name)
        {
            ((Button)form.Controls.Find(name, true).Single()).PerformClick();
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
