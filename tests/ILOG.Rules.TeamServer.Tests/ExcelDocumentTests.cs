using System.Globalization;
using System.IO;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.TeamServer;
using Excel2007 = ILOG.Rules.TeamServer.Office2007.ExcelDocument;
using Xunit;

namespace ILOG.Rules.TeamServer.Tests
{
    /// <summary>
    /// Excel rule documents (Office 2007 package): a new workbook with a decision table is saved
    /// and read again.
    /// </summary>
    public class ExcelDocumentTests
    {
        private static readonly CultureInfo English = CultureInfo.GetCultureInfo("en-US");

        [Fact]
        public void DecisionTablesAreSavedAndListedAgain()
        {
            RuleArtifactContainerDescriptor descriptor = new RuleArtifactContainerDescriptor(Path.GetTempPath(), "tables.xlsx", RuleArtifactContainerType.ExcelDocument);
            Excel2007 workbook = new Excel2007(descriptor, new BomModel(), null, null);
            workbook.CreateContent();
            DecisionTableArtifact table = workbook.NewDecisionTable;
            table.UpdateName("prices");
            workbook.AddElement(table);
            MemoryStream output = new MemoryStream();
            workbook.Save(null, output, English);
            byte[] saved = output.ToArray();

            Assert.True(Excel2007.IsValid(new MemoryStream(saved)));
            Excel2007 reopened = new Excel2007("tables.xlsx", Path.GetTempPath(), new MemoryStream(saved), true);
            Assert.Equal(1, reopened.Count);
            Assert.Equal("prices", reopened.Find(table.Uuid).Name);
        }
    
        [Fact]
        public void NewWorkbookSaveFailureIsReported()
        {
            // A workbook saved before is used as the template; writing its shared strings part
            // again fails, and the half-written workbook must not pass for a saved one.
            RuleArtifactContainerDescriptor descriptor = new RuleArtifactContainerDescriptor(Path.GetTempPath(), "tables.xlsx", RuleArtifactContainerType.ExcelDocument);
            Excel2007 blank = new Excel2007(descriptor, new BomModel(), null, null);
            MemoryStream template = new MemoryStream();
            blank.Save(null, template, English);
            string templateFile = Path.GetTempFileName();
            File.WriteAllBytes(templateFile, template.ToArray());

            Excel2007 workbook = new Excel2007(descriptor, new BomModel(), null, null);
            workbook.TemplateFile = templateFile;
            workbook.CreateContent();
            DecisionTableArtifact table = workbook.NewDecisionTable;
            table.UpdateName("prices");
            workbook.AddElement(table);
            try
            {
                Assert.ThrowsAny<System.Exception>(() => workbook.Save(null, new MemoryStream(), English));
            }
            finally
            {
                File.Delete(templateFile);
            }
        }
    }
}
