using System;
using System.Linq;
using System.Xml.Linq;
using ILOG.Rules.Model;
using ILOG.Rules.Office.Word.Services;
using Xunit;
using WordApi = Microsoft.Office.Interop.Word;

namespace ILOG.Rules.Office.Word.Tests
{
    /// <summary>More jobs of the Word add-in (part 007), below the licence check.</summary>
    public class MoreWordJobTests
    {
        private const string ValidRule = "definitions set 'the customer' to a customer; if the age of 'the customer' is at least 18 then set the category of 'the customer' to \"adult\";";

        private static RuleDocumentArtifact Rule(RuleDocumentManager manager, string text)
        {
            RuleDocumentArtifact rule = manager.InsertNewRuleArtifact(RuleCreationInfo.Default, true);
            rule.BodyRange.Text = text;
            manager.Validator.ValidateArtifact(rule);
            return rule;
        }

        /// <summary>The colour that the saved document gives the rule's keyword "then" (none: null).</summary>
        private static string KeywordColour(RuleDocumentManager manager, RuleDocumentArtifact rule)
        {
            object name = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rule-doc-" + Guid.NewGuid().ToString("N") + ".docx"), missing = Type.Missing;
            manager.Document.SaveAs(ref name, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
                ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
            XNamespace w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
            XElement run = XElement.Load((string)name).Descendants(w + "r").Single(r => r.Element(w + "t") != null && r.Element(w + "t").Value.Split(' ').Contains("then"));
            return (string)run.Descendants(w + "color").Attributes(w + "val").SingleOrDefault();
        }

        [Fact]
        public void AppliesAndClearsTheSyntaxStyle()
        {
            RuleDocumentManager manager = Host.RuleDocument();
            RuleDocumentArtifact rule = Rule(manager, ValidRule);
            rule.ControlRange.Select();
            Assert.Contains(rule, manager.GetRuleArtifactsInRange(manager.Application.Selection.Range));
            Assert.True(WordAddInCommands.IsCommandEnabled(manager, "Rso.Format.ApplySyntaxStyle"));
            using (User user = new User())
            {
                manager.ApplySyntaxStyle();
                Assert.Equal("000080", KeywordColour(manager, rule));
                manager.ClearSyntaxStyle();
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
            }
            Assert.Null(KeywordColour(manager, rule));
            Assert.Equal(ValidRule, rule.BodyText.Trim());
            Assert.Empty(rule.ParsingErrors);
        }

        [Fact]
        public void SetsAndAppliesTheDefaultRuleFormatAndText()
        {
            RuleDocumentManager manager = Host.RuleDocument();
            RuleDocumentArtifact rule = Rule(manager, ValidRule);
            object end = manager.Document.Content.End - 1;
            manager.Document.Range(ref end, ref end).Select();
            RuleDocumentArtifact other = Rule(manager, ValidRule);
            // The user makes the first rule's text bold and sets it as the default format.
            rule.BodyRange.Font.Bold = -1;
            Assert.Equal(0, other.BodyRange.Font.Bold);
            using (User user = new User())
            {
                manager.SetAsDefaultRuleFormat(rule);
                Assert.NotEmpty(user.Seen);
            }
            Assert.Contains("pkg:package", manager.DocumentStore.DefaultRuleFormat);
            manager.ApplyDefaultRuleFormat(other);
            Assert.Equal(-1, other.BodyRange.Font.Bold);
            Assert.Equal(ValidRule, other.BodyText.Trim());
            manager.DocumentStore.DefaultRuleText = "if true then ;";
            Assert.Equal("if true then ;", manager.GetDefaultRuleText(RuleArtifactType.BalRule));
        }

        [Fact]
        public void ContextMenuAsksItsSubscribers()
        {
            RuleDocumentManager manager = Host.RuleDocument();
            RuleDocumentArtifact rule = Rule(manager, "if the age of 'the customer' is at least then set");
            // The user right-clicks in the rule's error (Word moves the caret there, then asks the add-in).
            object at = rule.OffsetToPosition(rule.ParsingErrors[0].Offset + 1);
            manager.Document.Range(ref at, ref at).Select();
            manager.OnDocumentSelectionChanged(manager.Application.Selection);
            bool cancel = false;
            manager.OnBeforeContextMenu(manager.Application.Selection, ref cancel);
            // The validator shows its menu of fixes in place of Word's own.
            Assert.True(cancel);
            System.Windows.Forms.ContextMenuStrip menu = (System.Windows.Forms.ContextMenuStrip)typeof(RuleDocumentValidator)
                .GetField("_fixContextMenu", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(manager.Validator);
            Assert.True(menu.Visible);
            Assert.NotEmpty(menu.Items.Cast<System.Windows.Forms.ToolStripItem>().Where(i => i.Enabled && i.Tag is RuleDocumentErrorFix));
            menu.Close();
        }

        [Fact]
        public void CompletionTogglesAreKeptInTheOptions()
        {
            Microsoft.Office.Core.RibbonHost ribbon = ((Microsoft.Office.Tools.AddInBase)Host.AddIn).Ribbon;
            WordAddInOptions options = Host.WordAddIn.WordOptions;
            foreach (string id in new[] { "Rso.Write.TemplateCompletion", "Rso.Write.AutoDisplayCompletion" })
            {
                Func<bool> option = () => id.EndsWith("TemplateCompletion") ? options.TemplateCompletionEnabled : options.AutoDisplayCompletion;
                bool pressed = option();
                // The user clicks the toggle, then clicks it again.
                ribbon.Invoke(id, "onAction", null, !pressed);
                Assert.Equal(!pressed, option());
                ribbon.Invoke(id, "onAction", null, pressed);
                Assert.Equal(pressed, option());
            }
            // The next session reads them: an add-in (its start past the licence check as Host's) shuts down with
            // Word, and the next one reads its options.
            WordAddIn closing = new WordAddIn(Host.AddIn);
            using (new User())
                closing.Initialize();
            typeof(WordAddIn).GetField("_keyboardHook", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(closing, new ILOG.Rules.Windows.WindowsHook(ILOG.Rules.Windows.WindowsHookType.KeyboardDll));
            closing.WordOptions.TemplateCompletionEnabled = options.TemplateCompletionEnabled;
            closing.Dispose();
            Assert.Equal(options.TemplateCompletionEnabled, new WordAddIn(Host.AddIn).WordOptions["TemplateModeEnabled"]);
        }

        [Fact]
        public void ShowsTheVocabularyPane()
        {
            RuleDocumentManager manager = Host.RuleDocument();
            manager.VocabularyPaneVisible = true;
            Assert.True(manager.VocabularyPaneVisible);
            Assert.NotNull(manager.VocabularyBrowser);
            manager.VocabularyPaneVisible = false;
            Assert.False(manager.VocabularyPaneVisible);
        }
        [Fact]
        public void InsertsAPropertyFieldIntoTheText()
        {
            RuleDocumentManager manager = Host.RuleDocument();
            RuleDocumentArtifact rule = Rule(manager, ValidRule);
            System.ComponentModel.PropertyDescriptor pd = rule.GetBrowsableProperties().Cast<System.ComponentModel.PropertyDescriptor>().First(p => !p.IsReadOnly);
            using (User user = new User())
            {
                rule.InsertPropertyBinding(rule.ControlRange, pd.Name, true);
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
            }
            Assert.NotEmpty(rule.PropertyBindings.Cast<RulePropertyBinding>());
            // The ribbon's gallery of properties lists each by its own name, not its qualified name.
            Microsoft.Office.Core.RibbonHost ribbon = ((Microsoft.Office.Tools.AddInBase)Host.AddIn).Ribbon;
            rule.ControlRange.Select();
            manager.OnDocumentSelectionChanged(manager.Application.Selection);
            Host.Granted(manager, () => Assert.Contains(pd.Name.Substring(pd.Name.LastIndexOf(':') + 1), Enumerable.Range(0, (int)ribbon.Invoke("Rso.Format.InsertRuleProperty", "getItemCount"))
                .Select(i => (string)ribbon.Invoke("Rso.Format.InsertRuleProperty", "getItemLabel", null, i))));
        }

        [Fact]
        public void ShowsTheRuleflowThemeDialog()
        {
            RuleDocumentManager manager = Host.RuleDocument();
            string task = typeof(ILOG.Rules.Rfx.Forms.RuleTaskNode).Name;
            ILOG.Rules.Office.Word.Forms.Ruleflow.ColorSchemeIndex before = manager.DocumentStore.RuleflowTheme.ColorIndexes.Single(c => c.Key == task).Value, chosen = 0;
            // The user clicks another colour for rule tasks, then OK.
            using (User user = new User(form =>
            {
                System.Windows.Forms.ToolStripItem colour = form.Controls.Find("_ruleTaskColorIndexPicker", true).Single().Controls.OfType<System.Windows.Forms.ToolStrip>().Single()
                    .Items.Cast<System.Windows.Forms.ToolStripItem>().First(i => !i.Tag.Equals(before));
                chosen = (ILOG.Rules.Office.Word.Forms.Ruleflow.ColorSchemeIndex)colour.Tag;
                colour.PerformClick();
            }))
            {
                manager.RuleflowEditor.ShowRuleflowThemeDialog();
                Assert.Contains(user.Seen, s => s.StartsWith("RuleflowThemeDialog"));
            }
            Assert.Equal(chosen, manager.DocumentStore.RuleflowTheme.ColorIndexes.Single(c => c.Key == task).Value);
            Assert.Contains("Name=\"" + task + "\" ColorIndex=\"" + chosen + "\"", manager.DocumentStore.Settings.GetSettingNode("RuleflowTheme", false).XML);
        }
        [Fact]
        public void ChecksInAndDiscardsTheCheckoutThroughTheServer()
        {
            string root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            System.Collections.Generic.Queue<System.Windows.Forms.DialogResult> answers = new System.Collections.Generic.Queue<System.Windows.Forms.DialogResult>();
            using (ILOG.Rules.TeamServers.StandIns.JavaTeamServer server = new ILOG.Rules.TeamServers.StandIns.JavaTeamServer(root, "rtsAdmin", "secret"))
            using (User user = new User(form =>
            {
                foreach (System.Windows.Forms.TextBox box in form.Controls.Find("_passwordTextBox", true)) box.Text = "secret";
                foreach (System.Windows.Forms.TextBox box in form.Controls.Find("_commentTextBox", true)) box.Text = "Adults are 18.";
                if (form.GetType().DeclaringType == typeof(System.Windows.Forms.MessageBox) && answers.Count > 0) form.DialogResult = answers.Dequeue();
            }))
            {
                WordApi.Document document = Host.Document("model.bmx", "data.xml", "templates.xml");
                document.CustomXMLParts.Add(System.IO.File.ReadAllText("RuleDocument/settings.xml").Replace("</DefaultPackage>",
                    "</DefaultPackage><RuleTeamServer><Url>" + server.Url + "/servlet/OfficeServlet</Url><ArtifactUuid>8a6e0f52-1c3b-4d2e-b7a9-5e4d3c2b1a01</ArtifactUuid>"
                    + "<DataSource>jdbc/ilogDataSource</DataSource><UserName>rtsAdmin</UserName></RuleTeamServer>"));
                RuleDocumentManager manager = new RuleDocumentManager(Host.WordAddIn, document);
                RuleDocumentArtifact rule = manager.InsertNewRuleArtifact(RuleCreationInfo.Default, true);
                rule.Name = "adults" + Guid.NewGuid().ToString("N");
                Assert.NotNull(manager.ServerController);
                // Opened, the server document is saved as a draft, beside an earlier draft of the same name.
                string drafts = ILOG.Rules.Office.Common.Server.RsoServerController.DraftFolder;
                System.IO.Directory.CreateDirectory(drafts);
                System.IO.File.WriteAllText(System.IO.Path.Combine(drafts, rule.Name + ".docx"), "");
                Host.WordAddIn.SaveAsDraft(manager, o => ((RuleDocumentManager)o).DoSaveAsDraft());
                Assert.Equal(System.IO.Path.Combine(drafts, rule.Name + " (1).docx"), document.FullName);
                // The ribbon shows the server's commands and hides the insert commands.
                Microsoft.Office.Core.RibbonHost ribbon = ((Microsoft.Office.Tools.AddInBase)Host.AddIn).Ribbon;
                Host.Granted(manager, () =>
                {
                    Assert.True((bool)ribbon.Invoke("Rso.Server.Group", "getVisible"));
                    Assert.False((bool)ribbon.Invoke("Rso.Write.InsertNewRule", "getVisible"));
                });

                // Changed, then closed with the add-in on Word's DocumentBeforeClose: asked to save, Cancel keeps it open;
                // No asks whether to discard the check-out, and No to that closes it still checked out.
                rule.BodyRange.Text = ValidRule;
                WordApi.ApplicationEvents4_DocumentBeforeCloseEventHandler close = (WordApi.ApplicationEvents4_DocumentBeforeCloseEventHandler)Delegate.CreateDelegate(
                    typeof(WordApi.ApplicationEvents4_DocumentBeforeCloseEventHandler), Host.WordAddIn, "OnDocumentBeforeClose");
                Host.Application.DocumentBeforeClose += close;
                try
                {
                    Host.Granted(manager, () =>
                    {
                        object missing = Type.Missing;
                        answers.Enqueue(System.Windows.Forms.DialogResult.Cancel);
                        document.Close(ref missing, ref missing, ref missing);
                        Assert.Contains(document, Host.Application.Documents.Cast<WordApi.Document>());
                        answers.Enqueue(System.Windows.Forms.DialogResult.No);
                        answers.Enqueue(System.Windows.Forms.DialogResult.No);
                        document.Close(ref missing, ref missing, ref missing);
                        Assert.DoesNotContain(document, Host.Application.Documents.Cast<WordApi.Document>());
                    });
                }
                finally
                {
                    Host.Application.DocumentBeforeClose -= close;
                }
                Assert.True(answers.Count == 0 && user.Seen.Count(s => s.StartsWith("MessageBoxForm")) == 3, string.Join("\n", user.Seen));
                // Its draft opened again is still checked out.
                object draft = document.FullName, none = Type.Missing;
                document = Host.Application.Documents.Open(ref draft, ref none, ref none, ref none, ref none, ref none, ref none, ref none,
                    ref none, ref none, ref none, ref none, ref none, ref none, ref none, ref none);
                manager = new RuleDocumentManager(Host.WordAddIn, document);

                ILOG.Rules.Office.Common.Server.RsoServerRequestResult result = Host.WordAddIn.CheckIn(manager, false);
                Assert.True(result.Success, result.Message + " " + result.Details + "\n" + string.Join("\n", user.Seen));
                Assert.Equal("Adults are 18.", System.IO.File.ReadAllText(System.IO.Path.Combine(root, "office", "8a6e0f52-1c3b-4d2e-b7a9-5e4d3c2b1a01.comment")));
                result = Host.WordAddIn.DiscardCheckOut(manager);
                Assert.True(result.Success, result.Message + " " + result.Details);
                System.IO.File.Delete(System.IO.Path.Combine(drafts, rule.Name + ".docx"));
                System.IO.File.Delete(document.FullName);
            }
        }
        [Fact]
        public void RepairsARuleWhoseBodyWasRemoved()
        {
            RuleDocumentManager manager = Host.RuleDocument();
            RuleDocumentArtifact rule = Rule(manager, ValidRule);
            rule.BodyControl.Delete(false);
            Assert.Null(rule.BodyControl);
            // Content.Text leaves out the content controls' marks, which hold positions: the body is looked for near its offset.
            int at = manager.Document.Content.Text.IndexOf("definitions");
            WordApi.Range body = Enumerable.Range(at - 2, 6).Select(start =>
            {
                object from = start, to = start + ValidRule.Length;
                return manager.Document.Range(ref from, ref to);
            }).FirstOrDefault(r => r.Text == ValidRule);
            Assert.True(body != null, manager.Document.Content.Text);
            Assert.Equal(ValidRule, body.Text);
            body.Select();
            using (User user = new User())
            {
                new MissingRuleBodyFix(rule).ApplyFix();
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
            }
            // The selection became the rule's body control.
            Assert.Equal(ValidRule, rule.BodyControl.Range.Text);
            Assert.Equal(ILOG.Rules.Blx.Office.WordDocumentUtilities.RuleBodyTag, rule.BodyControl.Tag);
            Assert.Empty(rule.ParsingErrors);
        }
        [Fact]
        public void HighlightsTheSyntaxOnAndOff()
        {
            RuleDocumentManager manager = Host.RuleDocument();
            RuleDocumentArtifact rule = Rule(manager, ValidRule);
            using (User user = new User())
            {
                manager.HighlightSyntax = true;
                Assert.Equal("000080", KeywordColour(manager, rule));
                manager.HighlightSyntax = false;
                Assert.Null(KeywordColour(manager, rule));
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
            }
            Assert.False(manager.DocumentStore.HighlightSyntax);
            Assert.Equal(ValidRule, rule.BodyText.Trim());
        }

        [Fact]
        public void SetsTheDefaultRuleTextInItsDialog()
        {
            RuleDocumentManager manager = Host.RuleDocument();
            using (User user = new User())
            {
                manager.SetDefaultRuleText();
                Assert.Contains(user.Seen, s => s.StartsWith("SetDefaultRuleTextDialog"));
            }
        }

        [Fact]
        public void TheDownArrowMovesTheOutlineSelectionToTheNextRule()
        {
            RuleDocumentManager manager = Host.RuleDocument();
            manager.RuleDocPaneVisible = true;
            RuleDocumentArtifact first = Rule(manager, ValidRule);
            object end = manager.Document.Content.End - 1;
            manager.Document.Range(ref end, ref end).Select();
            RuleDocumentArtifact second = Rule(manager, ValidRule);
            ILOG.Rules.Windows.Forms.RichTreeTable outline = (ILOG.Rules.Windows.Forms.RichTreeTable)manager.RuleDocPaneHost.Controls.Find("_outlineTable", true).Single();
            outline.SetSelected(Enumerable.Range(0, outline.RowCount).Single(i => outline.GetValueAt(i) == first), true);
            // The user presses the down arrow in the table, as Windows hands the keystroke to it.
            System.Windows.Forms.Message key = System.Windows.Forms.Message.Create(outline.Handle, 0x100, (IntPtr)System.Windows.Forms.Keys.Down, IntPtr.Zero);
            typeof(System.Windows.Forms.Control).GetMethod("WndProc", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(outline, new object[] { key });
            Assert.Equal(new object[] { second }, outline.GetSelectedRows());
            Assert.Same(second, ((System.Windows.Forms.PropertyGrid)manager.RuleDocPaneHost.Controls.Find("_rulePropertyGrid", true).Single()).SelectedObject);
        }

        [Fact]
        public void MigratesTheRuleflowOfAVersion3Document()
        {
            // A 3.0 rule document: its text and data hold the ruleflow "main", its ruleflow part the definition going from start to end.
            string uuid = "<Uuid xmlns=\"http://schemas.ilog.com/Rules/1.1/Properties\">c47d9e21-5b8a-4f3c-a1d6-2e9b8c7f6a03</Uuid>";
            WordApi.Document document = Host.Document("settings.xml", "model.bmx", "templates.xml");
            document.CustomXMLParts.Add("<RuleDocumentData xmlns=\"" + ILOG.Rules.Office.Common.Data.RsoDataStore.Data30NamespaceUri + "\"><RuleArtifacts><Ruleflow xmlns=\"http://schemas.ilog.com/Rules/3.0/Ruleflow\"><Properties>" + uuid
                + "<Name xmlns=\"http://schemas.ilog.com/Rules/1.1/Properties\">main</Name><Package xmlns=\"http://schemas.ilog.com/Rules/1.1/Properties\">eligibility</Package></Properties></Ruleflow></RuleArtifacts></RuleDocumentData>");
            document.Content.Text = "main";
            object range = document.Content;
            document.ContentControls.Add(WordApi.WdContentControlType.wdContentControlRichText, ref range).Tag = ILOG.Rules.Blx.Office.WordDocumentUtilities.RuleflowTagPrefix + "c47d9e21-5b8a-4f3c-a1d6-2e9b8c7f6a03";
            document.CustomXMLParts.Add("<Ruleflows xmlns=\"http://schemas.ilog.com/Rules/3.0/Ruleflow\"><Ruleflow><Properties>" + uuid + "</Properties><LinkList><Link Source=\"[start]\" Target=\"[end]\" /></LinkList></Ruleflow></Ruleflows>");
            RuleDocumentManager manager;
            using (User user = new User())
            {
                manager = new RuleDocumentManager(Host.WordAddIn, document);
                Assert.True(user.Seen.Count == 1 && user.Seen[0].Contains("migrated"), string.Join("\n", user.Seen));
            }
            // Opened, the ruleflow has its definition, migrated to 7.0 with start and stop tasks.
            RuleDocumentArtifact ruleflow = manager.DocumentModel.SelectRuleflows().Cast<RuleDocumentArtifact>().Single();
            System.Xml.XmlDocument definition = ILOG.Rules.Office.Word.Data.RuleDocumentStore.GetRuleflowDefinition(ruleflow);
            Assert.NotNull(definition);
            Assert.Equal("http://schemas.ilog.com/Rules/7.0/Ruleflow", definition.DocumentElement.NamespaceURI);
            System.Xml.XmlElement transition = definition.SelectNodes("//*[local-name()='Transition']").Cast<System.Xml.XmlElement>().Single();
            Assert.Equal(new[] { "startTaskNode1", "stopTaskNode1" }, new[] { transition.GetAttribute("Source"), transition.GetAttribute("Target") });
        }
    }
}
