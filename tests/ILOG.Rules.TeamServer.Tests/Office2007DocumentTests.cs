using System;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.TeamServer;
using Word2007 = ILOG.Rules.TeamServer.Office2007.WordDocument;
using Xunit;

namespace ILOG.Rules.TeamServer.Tests
{
    /// <summary>
    /// Office 2007 rule documents written and read as files.
    /// </summary>
    public class Office2007DocumentTests
    {
        private static readonly CultureInfo English = CultureInfo.GetCultureInfo("en-US");

        private static Word2007 NewWordDocument()
        {
            RuleArtifactContainerDescriptor descriptor = new RuleArtifactContainerDescriptor(Path.GetTempPath(), "rules.docx", RuleArtifactContainerType.WordDocument);
            Word2007 document = new Word2007(descriptor, new BomModel(), null, null);
            document.CreateContent();
            return document;
        }

        private static MemoryStream Save(RuleArtifactDocument document)
        {
            MemoryStream output = new MemoryStream();
            document.Save(null, output, English);
            return new MemoryStream(output.ToArray());
        }

        [Fact]
        public void NewEmptyWordDocumentIsSavedAsARuleDocument()
        {
            using (MemoryStream saved = Save(NewWordDocument()))
            {
                Assert.True(Word2007.IsValid(saved));
                saved.Position = 0;
                Word2007 reopened = new Word2007("rules.docx", Path.GetTempPath(), saved, true);
                Assert.Equal(0, reopened.Count);
            }
        }

        [Fact]
        public void RulesAddedToAWordDocumentAreReadBack()
        {
            Word2007 document = NewWordDocument();
            BalArtifact rule = document.NewRule;
            rule.UpdateName("discount");
            document.AddElement(rule);
            using (MemoryStream saved = Save(document))
            {
                Word2007 reopened = new Word2007("rules.docx", Path.GetTempPath(), saved, true);
                Assert.Equal(1, reopened.Count);
                Assert.Equal("discount", reopened.GetRuleArtifact(0).Name);
                Assert.Equal(rule.Uuid, reopened.GetRuleArtifact(0).Uuid);
            }
        }

        [Fact]
        public void ADocumentThatIsNotARuleDocumentIsRefused()
        {
            MemoryStream stream = new MemoryStream();
            using (Package package = Package.Open(stream, FileMode.Create))
            {
                PackagePart part = package.CreatePart(new Uri("/word/document.xml", UriKind.Relative), "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml");
                using (StreamWriter writer = new StreamWriter(part.GetStream()))
                    writer.Write("<w:document xmlns:w='http://schemas.openxmlformats.org/wordprocessingml/2006/main'><w:body/></w:document>");
                package.CreateRelationship(part.Uri, TargetMode.Internal, "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument");
            }
            Assert.False(Word2007.IsValid(new MemoryStream(stream.ToArray())));
            Assert.False(Word2007.IsValid(new MemoryStream(new byte[] { 1, 2, 3 })));
        }
    }
}
