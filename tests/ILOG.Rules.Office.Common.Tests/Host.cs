using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ILOG.Rules.Model;
using ILOG.Rules.Office.Common;
using ILOG.Rules.Office.Common.Data;
using Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;

// The WinForms dialogs of the tests share one message loop: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ILOG.Rules.Office.Common.Tests
{
    /// <summary>The smallest add-in on the Excel stand-in, as Excel's and Word's add-ins derive from RsoAddIn.</summary>
    internal sealed class TestAddIn : RsoAddIn
    {
        private readonly RsoAddInOptions _options;

        static TestAddIn()
        {
            // Options and drafts go to a home folder of the tests' own.
            string home = Path.Combine(Path.GetTempPath(), "rso-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(home, ".config"));
        }

        public TestAddIn(string name = "TestAddIn")
        {
            Application = new Excel.Application();
            _options = new RsoAddInOptions(this, name);
        }

        public Excel.Application Application { get; private set; }
        public override RsoAddInOptions Options { get { return _options; } }
        public override RsoHelp Help { get { return null; } }
        public override object ApplicationObject { get { return Application; } }
        public override IntPtr GetOwnerWindow(object application) { return (IntPtr)((Excel.Application)application).Hwnd; }
    }

    /// <summary>A rule document's data store, with the BRL templates its add-in builds.</summary>
    internal sealed class TestStore : RsoDataStore
    {
        public TestStore(RsoAddIn addIn, CustomXMLParts parts) : base(addIn, new RuleModel(), parts) { }

        protected override RuleArtifactTemplate CreateTemplate(RuleProperties properties, XmlElement templateElt, RuleArtifact artifact, XmlElement artifactElt)
        {
            return new BrlTemplate(artifact, properties, artifactElt.InnerText, null);
        }

        /// <summary>A workbook whose custom XML parts hold the named files of RuleDocument/.</summary>
        public static Excel.Workbook Workbook(TestAddIn addIn, params string[] files)
        {
            Excel.Workbook workbook = addIn.Application.Workbooks.Add();
            foreach (string file in files)
                workbook.CustomXMLParts.Add(File.ReadAllText(Path.Combine("RuleDocument", file)));
            return workbook;
        }
    }

    /// <summary>Stands for the person at the screen: answers each modal dialog that opens, records its texts.</summary>
    internal sealed class User : IDisposable
    {
        private readonly Timer _timer = new Timer { Interval = 50 };
        private readonly HashSet<Form> _seen = new HashSet<Form>();
        public readonly List<string> Seen = new List<string>();

        public User(Func<Form, bool> answer)
        {
            _timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    if (form.Visible && form.Modal && !_seen.Contains(form) && answer(form))
                    {
                        _seen.Add(form);
                        Seen.Add(form.GetType().Name + ": " + form.Text + " | " + Texts(form));
                        if (form.DialogResult == DialogResult.None)
                            form.DialogResult = form is Windows.Forms.DialogForm ? ((Windows.Forms.DialogForm)form).Apply.DialogResult : DialogResult.OK;
                    }
            };
            _timer.Start();
        }

        /// <summary>Clicks the first button of every dialog that is not a progress dialog.</summary>
        public User() : this(f => !(f is Windows.Forms.ProgressDialog)) { }

        public static string Texts(Control control)
        {
            return string.Join(" | ", control.Controls.Cast<Control>().Select(c => c is TextBoxBase || c is Label ? c.Text : Texts(c)).Where(t => t.Length > 0));
        }

        public static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
