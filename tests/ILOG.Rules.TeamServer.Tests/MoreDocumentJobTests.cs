using System;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Xml;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Dtx.Office;
using ILOG.Rules.TeamServer;
using Excel2003 = ILOG.Rules.TeamServer.Office2003.ExcelDocument;
using WordTrinity = ILOG.Rules.TeamServer.Office2007.Trinity.WordDocument;
using Xunit;

namespace ILOG.Rules.TeamServer.Tests
{
    /// <summary>
    /// An Excel 2003 XML workbook listed and its status written back; the BOM, ruleset
    /// parameters and user schemas of a document refreshed; Word documents of the add-ins'
    /// variant read with their rule text and written back.
    /// </summary>
    public class MoreDocumentJobTests
    {
        private static readonly CultureInfo English = CultureInfo.GetCultureInfo("en-US");

        /// <summary>
        /// The add-in writes the workbook; the document reads its internal sheet and, on save,
        /// rewrites only the status row, which comes first there (the rows after it are copied).
        /// </summary>
        [Fact]
        public void Excel2003WorkbookListsItsTablesAndKeepsTheirStatus()
        {
            RuleArtifactContainerDescriptor descriptor = new RuleArtifactContainerDescriptor(Path.GetTempPath(), "tables.xml", RuleArtifactContainerType.ExcelDocument);
            DecisionTableArtifact table = new Excel2003(descriptor, new BomModel(), null, null).NewDecisionTable;
            table.UpdateName("prices");
            StringWriter text = new StringWriter();
            // No declaration: the StringWriter's declaration would name UTF-16, while the text is
            // later handed over as UTF-8 bytes.
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("Workbook", RuleExcelMLDocumentSerialization.SpreadsheetNamespace);
                // The ss prefix is bound on the root, so the ss:Name attribute below uses it
                // instead of a locally declared prefix.
                writer.WriteAttributeString("xmlns", "ss", null, RuleExcelMLDocumentSerialization.SpreadsheetNamespace);
                writer.WriteElementString("Styles", RuleExcelMLDocumentSerialization.SpreadsheetNamespace, "");
                // With no namespace argument, Worksheet and Table take the default namespace
                // declared on Workbook.
                writer.WriteStartElement("Worksheet");
                writer.WriteAttributeString("ss", "Name", RuleExcelMLDocumentSerialization.SpreadsheetNamespace, RuleExcelMLDocumentSerialization.GlobalVariableSheetName);
                writer.WriteStartElement("Table");
                // The status row is written first here. The next test puts it last.
                RuleExcelMLDocumentSerializer.WriteSynchronizationStatus(writer, new ArtifactSynchronizationStatus().Save);
                RuleExcelMLDocumentSerializer.WriteRow(writer, RuleExcelMLDocumentSerialization.BusinessObjectModelRow, new BomModel().SaveModel);
                RuleExcelMLDocumentSerializer.WriteRow(writer, RuleExcelMLDocumentSerialization.UserSchemasRow, w => w.WriteElementString("UserSchemas", ""));
                RuleExcelMLDocumentSerializer.WriteRow(writer, RuleExcelMLDocumentSerialization.DecisionTableRow, table.Content.WriteTo);
                // Closes Table, Worksheet and Workbook.
                writer.WriteEndDocument();
            }
            string workbook = text.ToString();
            // A reader is read once, so validation and loading each get a new one over the same
            // text.
            Assert.True(Excel2003.IsValid(XmlReader.Create(new StringReader(workbook))));

            Excel2003 document = new Excel2003("tables.xml", Path.GetTempPath(), XmlReader.Create(new StringReader(workbook)), true);
            Assert.Equal(1, document.Count);
            Assert.Equal("prices", document.Find(table.Uuid).Name);
            // The status is set on the document in memory. The save below must carry it into the
            // output.
            document.SetSynchronizedStatus(document.Find(table.Uuid).Descriptor, 3);
            MemoryStream output = new MemoryStream();
            // The original workbook bytes are the source the save copies from, apart from the
            // status row it rewrites.
            document.Save(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(workbook)), output, English);

            Excel2003 reopened = new Excel2003("tables.xml", Path.GetTempPath(), XmlReader.Create(new MemoryStream(output.ToArray())), true);
            Assert.Equal("prices", reopened.Find(table.Uuid).Name);
            // The name and the changed status must both be read back from the output alone.
            Assert.Equal(SynchronizationStatusState.Synchronized, reopened.GetStatus(reopened.Find(table.Uuid).Descriptor).State);
        }

        /// <summary>
        /// Rows before the status row are copied whole when the status is written back.
        /// </summary>
        [Fact]
        public void Excel2003WorkbookKeepsTheRowsBeforeItsStatus()
        {
            DecisionTableArtifact table = new Excel2003(new RuleArtifactContainerDescriptor(Path.GetTempPath(), "tables.xml", RuleArtifactContainerType.ExcelDocument), new BomModel(), null, null).NewDecisionTable;
            table.UpdateName("prices");
            StringWriter text = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("Workbook", RuleExcelMLDocumentSerialization.SpreadsheetNamespace);
                writer.WriteAttributeString("xmlns", "ss", null, RuleExcelMLDocumentSerialization.SpreadsheetNamespace);
                writer.WriteStartElement("Worksheet");
                writer.WriteAttributeString("ss", "Name", RuleExcelMLDocumentSerialization.SpreadsheetNamespace, RuleExcelMLDocumentSerialization.GlobalVariableSheetName);
                writer.WriteStartElement("Table");
                RuleExcelMLDocumentSerializer.WriteRow(writer, RuleExcelMLDocumentSerialization.BusinessObjectModelRow, new BomModel().SaveModel);
                RuleExcelMLDocumentSerializer.WriteRow(writer, RuleExcelMLDocumentSerialization.UserSchemasRow, w => w.WriteElementString("UserSchemas", ""));
                RuleExcelMLDocumentSerializer.WriteRow(writer, RuleExcelMLDocumentSerialization.DecisionTableRow, table.Content.WriteTo);
                // Status row last, after the decision table row.
                RuleExcelMLDocumentSerializer.WriteSynchronizationStatus(writer, new ArtifactSynchronizationStatus().Save);
                writer.WriteEndDocument();
            }
            MemoryStream output = new MemoryStream();
            // Only the table is checked after the save. It must still be found under its uuid once
            // the rows ahead of the status are copied.
            new Excel2003("tables.xml", Path.GetTempPath(), XmlReader.Create(new StringReader(text.ToString())), true).Save(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(text.ToString())), output, English);
            Excel2003 reopened = new Excel2003("tables.xml", Path.GetTempPath(), XmlReader.Create(new MemoryStream(output.ToArray())), true);
            Assert.Equal("prices", reopened.Find(table.Uuid).Name);
        }

        [Fact]
        public void BomParametersAndSchemasOfADocumentAreRefreshed()
        {
            RuleArtifactDocument document = WordDocumentTests.New("2007");
            string parameters = "<RuleSetParameters><RuleSetParameter><Name>age</Name><Type>System.Int32</Type><Mode>InOut</Mode></RuleSetParameter></RuleSetParameters>";
            // The schema is escaped so that it is text inside UserSchema, not nested markup.
            string schemas = "<UserSchemas><UserSchema>" + System.Security.SecurityElement.Escape(
                "<xs:schema targetNamespace='http://shop.example/rules' xmlns='http://shop.example/rules' xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='Region' type='xs:string'/></xs:schema>")
                + "</UserSchema></UserSchemas>";
            // Each update returns true here because each value differs from what the new document
            // holds.
            Assert.True(document.UpdateModel(Model()));
            Assert.True(document.UpdateRulesetParameters(parameters));
            Assert.True(document.UpdateUserSchemas(schemas));
            Assert.Equal(ILOG.Rules.Model.RuleSetParameterModes.InOut, document.RuleModel.Parameters[0].Mode);

            // Save with a null source writes the document from scratch. The reopened copy must
            // carry the model, parameters and schemas.
            RuleArtifactDocument reopened = WordDocumentTests.Open("2007", WordDocumentTests.Save(document, null));
            Assert.NotNull(reopened.BusinessObjectModel.FindType("Shop.Customer"));
            Assert.Contains("age", reopened.RulesetParametersDescriptor);
            Assert.Contains("http://shop.example/rules", reopened.UserSchemasDescriptor);
            // Giving back the parameters the document already holds must return false.
            Assert.False(reopened.UpdateRulesetParameters(reopened.RulesetParametersDescriptor));
        }

        /// <summary>
        /// An Office 2007 package made a document of the add-ins' variant: its rule data in the
        /// 3.0 namespace, its culture as a culture
        /// identifier, and the synchronization part it always carries.
        /// </summary>
        private static byte[] ToTrinity(byte[] saved)
        {
            MemoryStream stream = new MemoryStream();
            // Package.Open needs a writable, seekable stream; the saved bytes are copied into one.
            stream.Write(saved, 0, saved.Length);
            using (Package package = Package.Open(stream, FileMode.Open, FileAccess.ReadWrite))
            {
                PackagePart data = package.GetPart(new Uri("/customXml/RuleData.xml", UriKind.Relative));
                // Only the namespace version changes; the rest of the rule data is kept as
                // written.
                string rules = new StreamReader(data.GetStream()).ReadToEnd().Replace("Rules/7.0/RuleDocumentData", "Rules/3.0/RuleDocumentData");
                // FileMode.Create truncates the part. The culture text below gets shorter
                // (">en_US<" is 7 characters, ">1033<" is 6), and without truncation stale bytes
                // would remain after it.
                using (StreamWriter writer = new StreamWriter(data.GetStream(FileMode.Create)))
                    writer.Write(rules);
                PackagePart settings = package.GetPart(new Uri("/customXml/RuleDocumentSettings.xml", UriKind.Relative));
                string culture = new StreamReader(settings.GetStream()).ReadToEnd().Replace(">en_US<", ">1033<");
                using (StreamWriter writer = new StreamWriter(settings.GetStream(FileMode.Create)))
                    writer.Write(culture);
                PackagePart part = package.CreatePart(new Uri("/customXml/Synchronization.xml", UriKind.Relative), "application/xml");
                using (StreamWriter writer = new StreamWriter(part.GetStream()))
                    writer.Write("<Synchronization xmlns='http://schemas.ilog.com/Rules/3.0/OfficeSynchronization'><PublishItems/></Synchronization>");
                package.GetPart(new Uri("/word/document.xml", UriKind.Relative)).CreateRelationship(part.Uri, TargetMode.Internal, "http://schemas.openxmlformats.org/officeDocument/2006/relationships/customXml");
            }
            // The package is closed before reading the stream, so the changed parts have been
            // written into it.
            return stream.ToArray();
        }

        private const string Bom = "<Model Name='M' xmlns='http://schemas.ilog.com/Rules/1.1/BusinessModel'><Types><Class Name='Shop.Customer'>"
            + "<Properties><Property Name='Visible'>true</Property></Properties><BaseType TypeRef='System.Object'/><Members><Property Name='Age'>"
            + "<Properties><Property Name='Visible'>true</Property></Properties><DeclaredType TypeRef='System.Int32'/>"
            + "<Get Name='get_Age'><Properties><Property Name='Visible'>true</Property></Properties><DeclaredType TypeRef='System.Int32'/></Get><Set Name='set_Age'><Properties><Property Name='Visible'>true</Property></Properties><DeclaredType TypeRef='System.Void'/>"
            + "<Parameters><Parameter Name='value' TypeRef='System.Int32'/></Parameters></Set></Property></Members></Class></Types></Model>";

        private const string RuleText = "if the age of 'the customer' is at least 18 then set the age of 'the customer' to 18;";

        private const string Parameters = "<RuleSetParameters><RuleSetParameter><Name>the customer</Name><Type>Shop.Customer</Type><Mode>In</Mode></RuleSetParameter></RuleSetParameters>";

        /// <summary>
        /// Loads the BOM text above. It defines Shop.Customer with its Age property, as used by the
        /// rule text and parameters.
        /// </summary>
        private static BomModel Model()
        {
            BomModel model = new BomModel();
            model.LoadModel(XmlReader.Create(new StringReader(Bom)));
            return model;
        }

        /// <summary>
        /// A rule whose text is in the Word markup, as a content control of the rule's tag.
        /// </summary>
        [Fact]
        public void TrinityWordDocumentListsItsRulesWithTheirText()
        {
            RuleArtifactDocument document = WordDocumentTests.New("2007");
            document.UpdateModel(Model());
            document.UpdateRulesetParameters(Parameters);
            // The rule is made against the document's model, after the BOM and parameters are set,
            // so its text refers to known names.
            BalArtifact rule = WordDocumentTests.NewRule(document.RuleModel, "threes");
            // An empty line in the middle of the text reads back empty.
            string text = RuleText.Replace(" then", "\n\nthen");
            rule.Content["Body", rule.Content.NamespaceURI].AppendChild(rule.Content.OwnerDocument.CreateCDataSection(text));
            document.AddElement(rule);

            // Saved as an Office 2007 document, then changed into the add-ins' variant before it
            // is read.
            RuleArtifactDocument trinity = WordDocumentTests.Open("Trinity", ToTrinity(WordDocumentTests.Save(document, null)));
            Assert.Equal(1, trinity.Count);
            ILOG.Rules.TeamServer.RuleArtifact read = trinity.Find(rule.Uuid);
            Assert.Equal("threes", read.Name);
            // The text must read back with its blank line intact.
            Assert.Contains(text, read.Content.InnerText);
        }

        /// <summary>
        /// A new document of the add-ins' variant gets its rules written in the Word markup and its
        /// rule data; a rule is then changed, another removed, and the document written back.
        /// </summary>
        [Fact]
        public void TrinityWordDocumentWritesItsRules()
        {
            // Built directly with the BOM and parameters, so there is no UpdateModel call here.
            RuleArtifactDocument document = new WordTrinity(new RuleArtifactContainerDescriptor(Path.GetTempPath(), "rules.docx", RuleArtifactContainerType.WordDocument), Model(), Parameters, null);
            document.CreateContent();
            BalArtifact kept = WordDocumentTests.NewRule(document.RuleModel, "kept");
            BalArtifact dropped = WordDocumentTests.NewRule(document.RuleModel, "dropped");
            foreach (BalArtifact rule in new[] { kept, dropped })
            {
                rule.Content["Body", rule.Content.NamespaceURI].AppendChild(rule.Content.OwnerDocument.CreateCDataSection(RuleText));
                document.AddElement(rule);
            }
            byte[] saved = WordDocumentTests.Save(document, null);

            RuleArtifactDocument reopened = WordDocumentTests.Open("Trinity", saved);
            // Both rules are read back from the written markup.
            Assert.Equal(2, reopened.Count);
            ILOG.Rules.TeamServer.RuleArtifact changed = reopened.Find(kept.Uuid);
            Assert.Contains(RuleText, changed.Content.InnerText);
            // The rule read holds its text as read from the markup; the new text is given as its body.
            XmlElement body = changed.Content.OwnerDocument.CreateElement("Body", changed.Content.NamespaceURI);
            body.AppendChild(changed.Content.OwnerDocument.CreateCDataSection(RuleText.Replace("18;", "21;")));
            changed.Content.AppendChild(body);
            reopened.UpdateElement(changed);
            reopened.RemoveElement(reopened.Find(dropped.Uuid).Descriptor);

            // The earlier bytes are the source for this save. The removed rule must be gone and
            // the kept one must carry the changed text.
            RuleArtifactDocument again = WordDocumentTests.Open("Trinity", WordDocumentTests.Save(reopened, saved));
            Assert.Equal(1, again.Count);
            Assert.Null(again.Find(dropped.Uuid));
            Assert.Contains("to 21;", again.Find(kept.Uuid).Content.InnerText);
        }
    }
}
