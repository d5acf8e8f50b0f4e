using System;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Xml;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Model;
using ILOG.Rules.TeamServer;
using Word2003 = ILOG.Rules.TeamServer.Office2003.WordDocument;
using Word2007 = ILOG.Rules.TeamServer.Office2007.WordDocument;
using WordTrinity = ILOG.Rules.TeamServer.Office2007.Trinity.WordDocument;
using Xunit;

namespace ILOG.Rules.TeamServer.Tests
{
    /// <summary>
    /// Word rule documents (Office 2003 XML, Office 2007 package): a new document is saved, rules
    /// are added, updated and removed, and the document read again lists its rules; each rule
    /// keeps its synchronization status.
    /// </summary>
    public class WordDocumentTests
    {
        /// <summary>
        /// Saving with this culture puts "en_US" into the settings part, which
        /// TrinityDocumentIsRead relies on.
        /// </summary>
        private static readonly CultureInfo English = CultureInfo.GetCultureInfo("en-US");

        private static RuleArtifactContainerDescriptor Descriptor(string name)
        {
            return new RuleArtifactContainerDescriptor(Path.GetTempPath(), name, RuleArtifactContainerType.WordDocument);
        }

        /// <summary>
        /// "2003" gives the XML format and "2007" the package format; any other value gives the
        /// Trinity variant. CreateContent must run before the first save.
        /// </summary>
        internal static RuleArtifactDocument New(string format)
        {
            RuleArtifactDocument document;
            switch (format)
            {
                case "2003": document = new Word2003(Descriptor("rules.xml"), new BomModel(), null, null); break;
                case "2007": document = new Word2007(Descriptor("rules.docx"), new BomModel(), null, null); break;
                default: document = new WordTrinity(Descriptor("rules.docx"), new BomModel(), null, null); break;
            }
            document.CreateContent();
            return document;
        }

        internal static RuleArtifactDocument Open(string format, byte[] content)
        {
            // IsValid reads from its own stream, so this stream still starts at position 0 when
            // the constructor reads it.
            MemoryStream stream = new MemoryStream(content);
            switch (format)
            {
                case "2003":
                    Assert.True(Word2003.IsValid(XmlReader.Create(new MemoryStream(content))));
                    return new Word2003("rules.xml", Path.GetTempPath(), XmlReader.Create(stream), true);
                case "2007":
                    Assert.True(Word2007.IsValid(new MemoryStream(content)));
                    return new Word2007("rules.docx", Path.GetTempPath(), stream, true);
                default:
                    Assert.True(WordTrinity.IsValid(new MemoryStream(content)));
                    return new WordTrinity("rules.docx", Path.GetTempPath(), stream, true);
            }
        }

        /// <summary>
        /// Pass as previous the bytes of the last save, or null for a document that was never
        /// saved. Each call writes into a fresh output stream.
        /// </summary>
        internal static byte[] Save(RuleArtifactDocument document, byte[] previous)
        {
            MemoryStream output = new MemoryStream();
            document.Save(previous == null ? null : new MemoryStream(previous), output, English);
            return output.ToArray();
        }

        /// <summary>
        /// A rule with its properties and an empty body, named <paramref name="name"/>.
        /// </summary>
        internal static BalArtifact NewRule(RuleModel model, string name)
        {
            // The element gets its own owner document. The Office 2007 helper builds the rule XML
            // for every format.
            XmlDocument owner = new XmlDocument();
            XmlElement element = (XmlElement)owner.AppendChild(Word2007.CreateXmlRule(owner, model));
            ILOG.Rules.Model.RuleArtifact artifact = model.CreateNewRuleArtifact(RuleArtifactType.BalRule);
            // The properties come from the element, so the artifact's uuid is the one that Find
            // looks up after reopening.
            artifact.Properties.Deserialize(element);
            BalArtifact rule = new BalArtifact(element, artifact);
            rule.UpdateName(name);
            return rule;
        }

        [Theory]
        [InlineData("2003")]
        [InlineData("2007")]
        public void NewEmptyDocumentIsSavedAndReadAgain(string format)
        {
            RuleArtifactDocument reopened = Open(format, Save(New(format), null));
            Assert.Equal(0, reopened.Count);
        }

        [Theory]
        [InlineData("2003")]
        [InlineData("2007")]
        public void RulesAreAddedUpdatedAndRemoved(string format)
        {
            RuleArtifactDocument document = New(format);
            BalArtifact first = NewRule(document.RuleModel, "first");
            BalArtifact second = NewRule(document.RuleModel, "second");
            document.AddElement(first);
            document.AddElement(second);
            // These bytes are passed as previous to the next save of the reopened document.
            byte[] saved = Save(document, null);

            RuleArtifactDocument reopened = Open(format, saved);
            Assert.Equal(2, reopened.Count);
            Assert.NotNull(reopened.Find(first.Uuid));
            ILOG.Rules.TeamServer.RuleArtifact renamed = reopened.Find(second.Uuid);
            Assert.Equal("second", renamed.Name);

            renamed.UpdateName("renamed");
            reopened.UpdateElement(renamed);
            // RemoveElement takes the descriptor of the reopened copy, not of the rule that was
            // added.
            reopened.RemoveElement(reopened.Find(first.Uuid).Descriptor);
            RuleArtifactDocument again = Open(format, Save(reopened, saved));
            Assert.Equal(1, again.Count);
            Assert.Null(again.Find(first.Uuid));
            Assert.Equal("renamed", again.Find(second.Uuid).Name);
        }
    

        [Theory]
        [InlineData("2003")]
        [InlineData("2007")]
        public void RuleflowsAreAddedWithTheirPicture(string format)
        {
            RuleArtifactDocument document = New(format);
            XmlDocument content = ArtifactFileTests.Ruleflow(Guid.NewGuid().ToString(), "flow");
            ILOG.Rules.Model.RuleArtifact artifact = document.RuleModel.CreateNewRuleArtifact(RuleArtifactType.Ruleflow);
            artifact.Properties.Deserialize(content.DocumentElement);
            RuleflowArtifact ruleflow = new RuleflowArtifact(content, artifact);
            document.AddElement(ruleflow);

            RuleArtifactDocument reopened = Open(format, Save(document, null));
            Assert.Equal(1, reopened.Count);
            Assert.IsType<RuleflowArtifact>(reopened.Find(ruleflow.Uuid));
        }

        /// <summary>
        /// Each ruleflow picture is a package part named /word/media/{uuid}.emf. Removing a
        /// ruleflow must leave the other ruleflow's picture in place.
        /// </summary>
        [Fact]
        public void RemovingARuleflowDropsOnlyItsPicture()
        {
            RuleArtifactDocument document = New("2007");
            RuleflowArtifact[] flows = new RuleflowArtifact[2];
            for (int i = 0; i < flows.Length; i++)
            {
                XmlDocument content = ArtifactFileTests.Ruleflow(Guid.NewGuid().ToString(), "flow" + i);
                ILOG.Rules.Model.RuleArtifact artifact = document.RuleModel.CreateNewRuleArtifact(RuleArtifactType.Ruleflow);
                artifact.Properties.Deserialize(content.DocumentElement);
                flows[i] = new RuleflowArtifact(content, artifact);
                document.AddElement(flows[i]);
            }
            byte[] saved = Save(document, null);
            RuleArtifactDocument reopened = Open("2007", saved);
            reopened.RemoveElement(reopened.Find(flows[0].Uuid).Descriptor);

            using (Package package = Package.Open(new MemoryStream(Save(reopened, saved))))
            {
                Assert.False(package.PartExists(new Uri("/word/media/" + flows[0].Uuid + ".emf", UriKind.Relative)));
                Assert.True(package.PartExists(new Uri("/word/media/" + flows[1].Uuid + ".emf", UriKind.Relative)));
            }
        }

        /// <summary>
        /// rules[0] is new, rules[1] is synchronized at version 2, and rules[2] is synchronized and
        /// then modified. rules[3] is synchronized and later removed, and rules[4] is left
        /// untouched.
        /// </summary>
        [Fact]
        public void EachRuleKeepsItsSynchronizationStatus()
        {
            RuleArtifactDocument document = New("2003");
            BalArtifact[] rules = new BalArtifact[5];
            for (int i = 0; i < rules.Length; i++)
            {
                rules[i] = NewRule(document.RuleModel, "rule" + i);
                document.AddElement(rules[i]);
            }
            document.SetNewSynchronizationStatus(rules[0].Descriptor);
            document.SetSynchronizedStatus(rules[1].Descriptor, 2);
            document.SetSynchronizedStatus(rules[2].Descriptor, 1);
            document.SetModifiedSynchronizationStatus(rules[2].Descriptor);
            document.SetSynchronizedStatus(rules[3].Descriptor, 1);
            byte[] saved = Save(document, null);
            RuleArtifactDocument published = Open("2003", saved);
            // The document has been saved with rules[3] synchronized before the rule is removed,
            // so the removal is recorded as a deletion.
            published.RemoveElement(published.Find(rules[3].Uuid).Descriptor);

            RuleArtifactDocument reopened = Open("2003", Save(published, saved));
            Assert.Equal(4, reopened.Count);
            // A new rule is a modified one of version 0.
            Assert.Equal(SynchronizationStatusState.Modified, reopened.GetStatus(rules[0].Descriptor).State);
            Assert.Equal(SynchronizationStatusState.Synchronized, reopened.GetStatus(rules[1].Descriptor).State);
            Assert.Equal(SynchronizationStatusState.Modified, reopened.GetStatus(rules[2].Descriptor).State);
            // A rule that never got a status reads back as Uninitialized.
            Assert.Equal(SynchronizationStatusState.Uninitialized, reopened.GetStatus(rules[4].Descriptor).State);
            // The removed rule is known as deleted; a rule never published is not.
            Assert.True(reopened.IsDeleted(rules[3].Uuid));
            Assert.False(reopened.IsDeleted(rules[4].Uuid));
        }

        /// <summary>
        /// A document of the Office 2007 add-ins' variant: the parts of an Office 2007 document,
        /// its rule data in the 3.0 namespace, its rule culture as a culture identifier, with the
        /// synchronization part it always carries.
        /// </summary>
        [Fact]
        public void TrinityDocumentIsRead()
        {
            RuleArtifactDocument document = New("2007");
            MemoryStream stream = new MemoryStream();
            byte[] saved = Save(document, null);
            // The bytes are copied into an expandable stream, because the package is opened for
            // writing and its parts grow. A MemoryStream built over the array could not grow.
            stream.Write(saved, 0, saved.Length);
            using (Package package = Package.Open(stream, FileMode.Open, FileAccess.ReadWrite))
            {
                PackagePart main = package.GetPart(new Uri("/word/document.xml", UriKind.Relative));
                PackagePart data = package.GetPart(new Uri("/customXml/RuleData.xml", UriKind.Relative));
                // Both namespace names have the same length; only the version number differs.
                string rules = new StreamReader(data.GetStream()).ReadToEnd().Replace("Rules/7.0/RuleDocumentData", "Rules/3.0/RuleDocumentData");
                // FileMode.Create truncates the part, so a shorter text leaves no tail of the old
                // one. "1033" is one character shorter than "en_US".
                using (StreamWriter writer = new StreamWriter(data.GetStream(FileMode.Create)))
                    writer.Write(rules);
                PackagePart settings = package.GetPart(new Uri("/customXml/RuleDocumentSettings.xml", UriKind.Relative));
                string culture = new StreamReader(settings.GetStream()).ReadToEnd().Replace(">en_US<", ">1033<");
                using (StreamWriter writer = new StreamWriter(settings.GetStream(FileMode.Create)))
                    writer.Write(culture);
                // The Trinity reader expects this part to exist even when nothing has been
                // published.
                PackagePart part = package.CreatePart(new Uri("/customXml/Synchronization.xml", UriKind.Relative), "application/xml");
                using (StreamWriter writer = new StreamWriter(part.GetStream()))
                    writer.Write("<Synchronization xmlns='http://schemas.ilog.com/Rules/3.0/OfficeSynchronization'><PublishItems/></Synchronization>");
                // The synchronization part is linked from the main document part.
                main.CreateRelationship(part.Uri, TargetMode.Internal, "http://schemas.openxmlformats.org/officeDocument/2006/relationships/customXml");
            }
            // ToArray runs after the package is disposed, so it includes the flushed changes.
            RuleArtifactDocument reopened = Open("Trinity", stream.ToArray());
            Assert.Equal(0, reopened.Count);
            // The culture identifier 1033 is read back as the name "en-US".
            Assert.Equal("en-US", reopened.Descriptor.PublishingLanguage);
        }

        [Fact]
        public void ADocumentThatIsNotARuleDocumentIsRefused()
        {
            // A valid package with only a plain main part carries none of the rule data parts, so
            // both Office 2007 readers must refuse it.
            MemoryStream stream = new MemoryStream();
            using (Package package = Package.Open(stream, FileMode.Create))
            {
                PackagePart part = package.CreatePart(new Uri("/word/document.xml", UriKind.Relative), "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml");
                using (StreamWriter writer = new StreamWriter(part.GetStream()))
                    writer.Write("<w:document xmlns:w='http://schemas.openxmlformats.org/wordprocessingml/2006/main'><w:body/></w:document>");
                package.CreateRelationship(part.Uri, TargetMode.Internal, "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument");
            }
            Assert.False(Word2007.IsValid(new MemoryStream(stream.ToArray())));
            Assert.False(WordTrinity.IsValid(new MemoryStream(stream.ToArray())));
            // Plain WordML without rule data is refused by the 2003 reader as well.
            Assert.False(Word2003.IsValid(XmlReader.Create(new StringReader("<w:wordDocument xmlns:w='http://schemas.microsoft.com/office/word/2003/wordml'><w:body/></w:wordDocument>"))));
        }
    }
}
