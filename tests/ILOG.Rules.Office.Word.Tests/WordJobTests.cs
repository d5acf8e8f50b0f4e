using System.Collections.Generic;
using System.Linq;
using ILOG.Rules.Licensing;
using ILOG.Rules.Office.Word.Services;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ILOG.Rules.Office.Word.Tests
{
    /// <summary>The Word add-in (part 007): its licence gate through the host's start, then its jobs below the check.</summary>
    public class WordJobTests
    {
        [Fact]
        public void LicenceGateThroughTheHostLeavesTheAddInDisabled()
        {
            // The host's start ends at a refused licence check, yet the ribbon and the add-in
            // object still exist.
            Assert.NotNull(((Microsoft.Office.Tools.AddInBase)Host.AddIn).Ribbon);
            Assert.NotNull(Host.WordAddIn);
            Assert.False(Host.WordAddIn.Enabled);
            // The refusal is recorded among the startup messages, with the access-error title.
            Assert.Contains(Host.StartupMessages, s => s.Contains(LicenseChecker.AccessErrorTitle) && s.Contains("refused"));
            // A rule document opened while disabled gets no manager, and the ribbon's commands stay off.
            Host.Document("settings.xml", "model.bmx", "data.xml");
            Assert.Null(Host.WordAddIn.ActiveDocumentManager);
            // While the add-in is disabled, the ribbon reports its commands as off.
            Assert.False((bool)((Microsoft.Office.Tools.AddInBase)Host.AddIn).Ribbon.Invoke("Rso.Write.InsertNewRule", "getEnabled"));
        }

        [Fact]
        public void ShowsTheAboutBoxFromTheRibbon()
        {
            Microsoft.Office.Core.RibbonHost ribbon = ((Microsoft.Office.Tools.AddInBase)Host.AddIn).Ribbon;
            Assert.Equal("About", ribbon.Invoke("Rso.Customize.About", "getLabel"));
            using (User user = new User())
            {
                ribbon.Invoke("Rso.Customize.About", "onAction");
                // The About box still opens while the licence is refused, and it reports the
                // refusal.
                Assert.Contains(user.Seen, s => s.StartsWith("AboutBox") && s.Contains("refused"));
            }
        }

        /// <summary>A start that fails in the licence check: finding Word's window (what needs Windows itself) throws.</summary>
        private sealed class WindowlessWordAddIn : WordAddIn
        {
            public WindowlessWordAddIn() : base(Host.AddIn) { }

            /// <summary>
            /// Throwing here makes the start fail inside the licence check.
            /// </summary>
            public override System.IntPtr GetOwnerWindow(object application)
            {
                throw new System.InvalidOperationException("No window.");
            }
        }

        [Fact]
        public void StartThatFailsLeavesTheAddInDisabled()
        {
            WordAddIn addIn = new WindowlessWordAddIn();
            // Initialize lets the exception through, and Enabled stays false.
            Assert.Throws<System.InvalidOperationException>(() => addIn.Initialize());
            Assert.False(addIn.Enabled);
        }

        [Fact]
        public void RuleDocumentManagerRegistersItsServices()
        {
            List<string> seen = new List<string>();
            // seen collects the dialogs shown while the manager is built; it must stay empty.
            RuleDocumentManager manager = Host.RuleDocument(seen);
            Assert.True(seen.Count == 0, string.Join("\n", seen));
            Assert.True(manager.Enabled);
            Assert.NotNull(manager.GetService(typeof(RuleSelectionService)));
            Assert.NotNull(manager.GetService(typeof(RuleDocumentParser)));
            Assert.NotNull(manager.GetService(typeof(RuleDocumentEditor)));
            Assert.NotNull(manager.GetService(typeof(RuleDocumentController)));
            Assert.NotNull(manager.GetService(typeof(RuleDocumentValidator)));
            Assert.NotNull(manager.GetService(typeof(RuleflowEditorService)));
            Assert.NotNull(manager.GetService(typeof(RuleDocumentCommands)));
            // A new document starts with no artifacts.
            Assert.Empty(manager.DocumentModel.SortedArtifacts);
        }
        [Fact]
        public void InsertsANewRuleWithItsContentControls()
        {
            RuleDocumentManager manager = Host.RuleDocument();
            RuleDocumentArtifact rule;
            using (User user = new User())
            {
                rule = manager.InsertNewRuleArtifact(RuleCreationInfo.Default, true);
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
            }
            Assert.NotNull(rule);
            // After one insertion, the model holds exactly this one artifact.
            Assert.Same(rule, manager.DocumentModel.SortedArtifacts.Single());
            Assert.NotNull(rule.BodyControl);
            Assert.NotNull(rule.Range);
        }

        [Fact]
        public void ParsesARuleAndFindsItsSyntaxErrors()
        {
            RuleDocumentManager manager = Host.RuleDocument();
            RuleDocumentArtifact rule = manager.InsertNewRuleArtifact(RuleCreationInfo.Default, true);
            using (User user = new User())
            {
                rule.BodyRange.Text = "if the age of 'the customer' is at least then set";
                manager.Validator.ValidateArtifact(rule);
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
            }
            Assert.NotEmpty(rule.ParsingErrors);
            Assert.NotEmpty(manager.Validator.Errors);

            rule.BodyRange.Text = "definitions set 'the customer' to a customer; if the age of 'the customer' is at least 18 then set the category of 'the customer' to \"adult\";";
            manager.Validator.ValidateArtifact(rule);
            Assert.True(rule.ParsingErrors.Count == 0, string.Join("\n", rule.ParsingErrors.Select(e => e.Message)));
        }
        [Fact]
        public void InsertsARuleflowAndChecksIt()
        {
            RuleDocumentManager manager = Host.RuleDocument();
            using (User user = new User())
            {
                RuleDocumentArtifact ruleflow = manager.InsertNewRuleArtifact(RuleCreationInfo.DefaultRuleflow, true);
                Assert.True(ruleflow.IsA(ILOG.Rules.Model.RuleArtifactType.Ruleflow), string.Join("\n", user.Seen));
                Assert.True(manager.DocumentStore.ContainsRuleflowDefinition(ruleflow));
                // The diagram editor overlays Word's text-area window; the stand-in has no native window, so it does not open.
                manager.RuleflowEditor.StartEdit(ruleflow);
                Assert.False(manager.RuleflowEditor.IsEditing);
                manager.Validator.ValidateRuleflow(ruleflow);
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
            }
        }

        [Fact]
        public void SavesARuleDocumentAndReadsItBack()
        {
            RuleDocumentManager manager = Host.RuleDocument();
            RuleDocumentArtifact rule = manager.InsertNewRuleArtifact(RuleCreationInfo.Default, true);
            rule.Name = "adults";
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rule-doc-" + System.Guid.NewGuid().ToString("N") + ".docx");
            object name = file, missing = System.Type.Missing;
            manager.Document.SaveAs(ref name, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
                ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);

            Microsoft.Office.Interop.Word.Document again = Host.Application.Documents.Open(ref name, ref missing, ref missing, ref missing, ref missing,
                ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
            // The reopened document carries the rule's data and its content control. (Loading it again into a
            // RuleDocumentManager is refused: part 008 writes the boolean property Active as "True", which the
            // data schema rejects.)
            Microsoft.Office.Core.CustomXMLPart data = again.CustomXMLParts.Cast<Microsoft.Office.Core.CustomXMLPart>()
                .Single(p => p.NamespaceURI == ILOG.Rules.Office.Common.Data.RsoDataStore.DataNamespaceUri);
            Assert.Contains(">adults<", data.XML);
            Assert.Contains(rule.Guid.ToString(), string.Join(" ", again.ContentControls.Cast<Microsoft.Office.Interop.Word.ContentControl>().Select(c => c.Tag)));
        }
        [Fact]
        public void InsertsANewRuleFromATemplate()
        {
            RuleDocumentManager manager = Host.RuleDocument();
            // The test document is expected to hold exactly one template.
            ILOG.Rules.Office.Common.Data.BrlTemplate template = (ILOG.Rules.Office.Common.Data.BrlTemplate)manager.DocumentStore.Templates.Cast<object>().Single();
            using (User user = new User())
            {
                RuleDocumentArtifact rule = manager.InsertNewRuleArtifact(new RuleCreationInfo(template), true);
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
                Assert.NotNull(rule.TemplateInfo);
                Assert.Contains("at least 18", rule.BodyText);
                // A second rule at the end of the document.
                object end = manager.Document.Content.End - 1;
                manager.Document.Range(ref end, ref end).Select();
                manager.InsertNewRuleArtifact(RuleCreationInfo.Default, true);
                // Saved, then reopened: the rule made from the template still knows its template.
                object name = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rule-doc-" + System.Guid.NewGuid().ToString("N") + ".docx"), missing = System.Type.Missing;
                // Word's DocumentBeforeSave, as the add-in passes it on once the licence is granted.
                ((System.EventHandler<RuleDocumentEventArgs>)typeof(WordAddIn).GetField("DocumentSaving", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .GetValue(Host.WordAddIn))(Host.WordAddIn, new RuleDocumentEventArgs(manager));
                // The saving event was raised first, as Word raises DocumentBeforeSave before the
                // file is written.
                manager.Document.SaveAs(ref name, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
                    ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
                Microsoft.Office.Interop.Word.Document again = Host.Application.Documents.Open(ref name, ref missing, ref missing, ref missing, ref missing,
                    ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
                RuleDocumentManager reopened = new RuleDocumentManager(Host.WordAddIn, again);
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
                Assert.Equal(2, reopened.DocumentModel.SortedArtifacts.Count());
                // The rule is matched by Guid rather than by its place in the sorted list.
                Assert.Equal(template.Uuid, reopened.DocumentModel.SortedArtifacts.Single(r => r.Guid == rule.Guid).TemplateInfo.TemplateId);
            }
        }
        [Fact]
        public void SyntaxCheckerStepsToARuleError()
        {
            RuleDocumentManager manager = Host.RuleDocument();
            RuleDocumentArtifact rule = manager.InsertNewRuleArtifact(RuleCreationInfo.Default, true);
            rule.BodyRange.Text = "if the age of 'the customer' is at least then set";
            using (User user = new User())
            {
                manager.Validator.StartSyntaxChecker();
                Assert.Equal(RuleSyntaxCheckerState.Active, manager.Validator.SyntaxCheckerState);
                RuleSyntaxChecker checker = System.Windows.Forms.Application.OpenForms.OfType<RuleSyntaxChecker>().Single();
                Assert.True(checker.Visible);
                Assert.NotEmpty(rule.ParsingErrors);
                Assert.True(user.Seen.Count == 0, string.Join("\n", user.Seen));
                // Next Rule past the document's only rule ends the walk: the checker closes and reports the check complete.
                checker.Controls.Find("_gotoNextRuleButton", true).OfType<System.Windows.Forms.Button>().Single().PerformClick();
                // Exactly one message is shown: the completion box with the add-in's dialog
                // caption.
                Assert.True(user.Seen.Count == 1 && user.Seen[0].StartsWith("MessageBoxForm: " + ILOG.Rules.Office.Common.RsoAddInMessages.GetString("RsoDialogCaption")), string.Join("\n", user.Seen));
            }
            // The checker form has closed once the walk ends.
            Assert.Empty(System.Windows.Forms.Application.OpenForms.OfType<RuleSyntaxChecker>());
        }
    }
}
