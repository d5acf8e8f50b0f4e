using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WordApi = Microsoft.Office.Interop.Word;

namespace ILOG.Rules.Office.Word.Tests
{
    /// <summary>Word's part, once a process (Globals.VstoAddIn is set once): starts the add-in as the host does.</summary>
    internal static class Host
    {
        public static readonly WordApi.Application Application = new WordApi.Application();
        public static readonly VstoAddIn AddIn;
        public static readonly List<string> StartupMessages;

        static Host()
        {
            string home = Path.Combine(Path.GetTempPath(), "rso-word-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(home, ".config"));
            ServiceContainer services = new ServiceContainer();
            services.AddService(typeof(WordApi.Application), Application);
            AddIn = new VstoAddIn(new Microsoft.Office.Tools.HostFactory(), services);
            using (User user = new User())
            {
                AddIn.Start("Microsoft.WordApi.Document");
                StartupMessages = user.Seen;
            }
            // What Initialize does past the licence check that rule documents need: the keyboard hook (not installed: that needs Windows).
            typeof(WordAddIn).GetField("_keyboardHook", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(AddIn.WordAddIn, new ILOG.Rules.Windows.WindowsHook(ILOG.Rules.Windows.WindowsHookType.KeyboardDll));
            StartOptions();
        }

        /// <summary>
        /// A first run has no saved outline columns; part 008's StringArrayConverter does not yet turn that null into
        /// the null the rule document pane expects, so the tests start from an empty saved list.
        /// </summary>
        public static void StartOptions()
        {
            WordAddIn.WordOptions.SetOptionQuietly("RuleDocOutline.Details", string.Empty);
            WordAddIn.WordOptions.SetOptionQuietly("RuleDocOutline.ColumnSizes", string.Empty);
        }

        public static WordAddIn WordAddIn
        {
            get { return AddIn.WordAddIn; }
        }

        /// <summary>
        /// Runs a job on the add-in as a granted licence leaves it (Initialize sets Enabled), with the
        /// manager as the one WordAddIn keeps for its active rule document.
        /// </summary>
        public static void Granted(RuleDocumentManager manager, System.Action job)
        {
            System.Reflection.PropertyInfo enabled = typeof(ILOG.Rules.Office.Common.RsoAddIn).GetProperty("Enabled");
            List<RuleDocumentManager> managers = (List<RuleDocumentManager>)typeof(WordAddIn)
                .GetField("_documentManagers", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(WordAddIn);
            enabled.SetValue(WordAddIn, true);
            managers.Add(manager);
            try
            {
                manager.Document.Activate();
                job();
            }
            finally
            {
                managers.Remove(manager);
                enabled.SetValue(WordAddIn, false);
            }
        }

        /// <summary>A new document whose custom XML parts hold the named files of RuleDocument/.</summary>
        public static WordApi.Document Document(params string[] files)
        {
            object missing = Type.Missing;
            WordApi.Document document = Application.Documents.Add(ref missing, ref missing, ref missing, ref missing);
            foreach (string file in files)
                document.CustomXMLParts.Add(File.ReadAllText(Path.Combine("RuleDocument", file)));
            return document;
        }

        /// <summary>A rule document's manager, created as WordAddIn does for a rule document, below the licence check.</summary>
        public static RuleDocumentManager RuleDocument(List<string> seen = null)
        {
            WordApi.Document document = Document("settings.xml", "model.bmx", "data.xml", "templates.xml");
            using (User user = new User())
            {
                RuleDocumentManager manager = new RuleDocumentManager(WordAddIn, document);
                if (seen != null) seen.AddRange(user.Seen);
                return manager;
            }
        }
    }

    /// <summary>Stands for the person at the screen: answers each modal dialog that opens, records its texts.</summary>
    internal sealed class User : IDisposable
    {
        private readonly Timer _timer = new Timer { Interval = 50 };
        private readonly HashSet<Form> _seen = new HashSet<Form>();
        public readonly List<string> Seen = new List<string>();

        public User(System.Action<Form> fill = null)
        {
            _timer.Tick += delegate
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
                    if (form.Visible && form.Modal && !_seen.Contains(form) && !(form is ILOG.Rules.Windows.Forms.ProgressDialog))
                    {
                        _seen.Add(form);
                        Seen.Add(form.GetType().Name + ": " + form.Text + " | " + Texts(form));
                        // Answered once this tick is over, so that a dialog opened by the answer gets its own tick.
                        Form shown = form;
                        form.BeginInvoke((MethodInvoker)delegate
                        {
                            if (fill != null) fill(shown);
                            if (shown.DialogResult == DialogResult.None)
                                shown.DialogResult = DialogResult.OK;
                        });
                    }
            };
            _timer.Start();
        }

        public static string Texts(Control control)
        {
            return string.Join(" | ", control.Controls.Cast<Control>().Select(c => c is TextBoxBase || c is Label ? c.Text : Texts(c)).Where(t => t.Length > 0));
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
