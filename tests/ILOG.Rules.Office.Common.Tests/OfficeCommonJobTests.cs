using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ILOG.Rules.Licensing;
using ILOG.Rules.Model;
using ILOG.Rules.Office.Common;
using ILOG.Rules.Office.Common.Data;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Office.Common.Server;
using Microsoft.Office.Core;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace ILOG.Rules.Office.Common.Tests
{
    /// <summary>One test for each job of the Office add-in base (part 005) on the Office stand-in.</summary>
    public class OfficeCommonJobTests
    {
        /// <summary>
        /// The artifact these tests read from the data parts has this UUID.
        /// </summary>
        private static readonly Guid RuleUuid = new Guid("8a6e0f52-1c3b-4d2e-b7a9-5e4d3c2b1a01");

        [Fact]
        public void LicenceGateLeavesTheAddInDisabledAndReportsTheRefusal()
        {
            TestAddIn addIn = new TestAddIn();
            // The add-in is enabled before Initialize runs the licence check.
            Assert.True(addIn.Enabled);
            using (User user = new User())
            {
                addIn.Initialize();
                // The licence is refused, so Initialize leaves the add-in disabled and shows the
                // refusal.
                Assert.False(addIn.Enabled);
                Assert.Contains(user.Seen, s => s.Contains(LicenseChecker.AccessErrorTitle) && s.Contains("refused"));
            }
        }

        [Fact]
        public void LoadsRuleDocumentDataFromCustomXmlPartsAndWritesItBack()
        {
            TestAddIn addIn = new TestAddIn();
            Excel.Workbook workbook = TestStore.Workbook(addIn, "settings.xml", "model.bmx", "data70.xml", "templates.xml");
            TestStore store = new TestStore(addIn, workbook.CustomXMLParts);
            RsoLoadDataResult result;
            using (User user = new User())
            {
                result = store.Load();
                // A load from valid parts shows nothing to the user.
                Assert.Empty(user.Seen);
            }
            Assert.True(result.Succeded);
            Assert.Equal("en-US", store.Settings.RuleCulture.Name);
            Assert.Equal("eligibility", store.Settings.DefaultPackage);
            Assert.NotNull(store.Vocabulary);
            Assert.Equal("adults", store.RuleModel.AllArtifacts[RuleUuid].Name);
            Assert.Equal("age check", store.Templates.Single().Name);

            // Write back: a setting and the rule model, then read them again from the parts.
            store.Settings.GetSettingNode("DefaultPackage", true).Text = "pricing";
            store.RuleModel.AllArtifacts[RuleUuid].Name = "grown-ups";
            StringWriter text = new StringWriter();
            // The model is serialized in the data namespace so the store finds it as its data
            // part. Disposing the writer flushes it before text is read.
            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(text))
                new RuleModelSerializer(store.RuleModel, null) { NamespaceUri = RsoDataStore.DataNamespaceUri }.Serialize(writer, "RuleDocumentData");
            // The old data part is deleted first, so the next load reads only the rewritten data.
            store.DocumentDataPart.Delete();
            workbook.CustomXMLParts.Add(text.ToString());

            // A fresh store over the same parts proves the values come from the parts, not from
            // the first store.
            TestStore again = new TestStore(addIn, workbook.CustomXMLParts);
            Assert.True(again.Load().Succeded);
            Assert.Equal("pricing", again.Settings.DefaultPackage);
            Assert.Equal("grown-ups", again.RuleModel.AllArtifacts[RuleUuid].Name);
        }

        [Fact]
        public void MigratesRuleDocumentDataFrom30To70()
        {
            TestAddIn addIn = new TestAddIn();
            Excel.Workbook workbook = TestStore.Workbook(addIn, "settings.xml", "model.bmx", "data30.xml");
            TestStore store = new TestStore(addIn, workbook.CustomXMLParts);
            RsoLoadDataResult result;
            using (User user = new User())
            {
                result = store.Load();
                Assert.Empty(user.Seen);
            }
            Assert.True(result.Succeded);
            Assert.True(result.MigrationPerformed);
            // Migration removes the 3.0 part and writes the data in the 7.0 rule language.
            Assert.Null(workbook.CustomXMLParts.SelectSinglePart(RsoDataStore.Data30NamespaceUri));
            Assert.Contains("http://schemas.ilog.com/Rules/7.0/RuleLanguage", store.DocumentDataPart.XML);
            Assert.Equal("adults", store.RuleModel.AllArtifacts[RuleUuid].Name);
        }

        [Fact]
        public void OptionsFileIsSavedAndReadAgain()
        {
            TestAddIn addIn = new TestAddIn("OptionsTest");
            addIn.Options["CheckInSuccess"] = false;
            addIn.Options["DraftName"] = "budget";
            addIn.Options.Save();
            // The same name makes the second add-in read the options file the first one saved.
            RsoAddInOptions read = new TestAddIn("OptionsTest").Options;
            // The default passed is true, so false shows the saved value was read.
            Assert.False((bool)read.GetOption("CheckInSuccess", typeof(bool), true));
            Assert.Equal("budget", read["DraftName"]);
        }

        [Fact]
        public void SavesADocumentAsDraft()
        {
            TestAddIn addIn = new TestAddIn();
            Excel.Workbook workbook = addIn.Application.Workbooks.Add();
            string draft = null;
            using (User user = new User())
            {
                addIn.SaveAsDraft(workbook, doc =>
                {
                    // The draft name is built inside the save callback and lies in the draft
                    // folder.
                    draft = RsoServerController.GenerateDraftDocumentName("Pricing.xlsx", ".xlsx", false);
                    ((Excel.Workbook)doc).SaveAs(draft);
                });
                // The user is told the name of the draft folder.
                Assert.Contains(user.Seen, s => s.Contains(RsoServerController.DraftFolderName));
            }
            Assert.Equal(RsoServerController.DraftFolder, Path.GetDirectoryName(draft));
            Assert.True(File.Exists(draft));
            // After SaveAs the workbook's full name is the draft path.
            Assert.Equal(draft, workbook.FullName);
        }

        [Fact]
        public void AboutBoxAndFormsOpenWithTheirFields()
        {
            TestAddIn addIn = new TestAddIn();
            using (User user = new User())
            {
                addIn.Initialize();
                addIn.ShowAboutBox();
                // After the refused licence check, the about box reports the refusal for RSO.
                Assert.Contains(user.Seen, s => s.StartsWith("AboutBox") && s.Contains("Licence for module RSO: refused."));
            }
            using (RsoDialog dialog = new RsoDialog(addIn, true))
            {
                dialog.Show();
                Assert.Equal(RsoUITheme.DialogFont, dialog.Font);
                Assert.NotNull(dialog.Apply);
                dialog.Close();
            }
            using (Form form = new Form())
            using (RsoPropertyGrid grid = new RsoPropertyGrid { Dock = DockStyle.Fill })
            {
                form.Controls.Add(grid);
                // A new rule model is selected so the grid has an item to show.
                grid.PropertyGrid.SelectedObject = new RuleModel();
                form.Show();
                Assert.NotEmpty(grid.ToolStrip.Items);
                Assert.NotNull(grid.PropertyGrid.SelectedGridItem);
                form.Close();
            }
        }
    }
}
