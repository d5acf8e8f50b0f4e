/*
 * Wraps a SpreadsheetML workbook that holds decision tables as a rule artifact container. The
 * constructors pass the workbook to a deserializer, which calls back into this class for the
 * business object model, the synchronization status and each decision table. When asked, it also
 * calls back for the ruleset parameters and user schemas. Those callbacks fill
 * BusinessObjectModel, RuleModel, RuleArtifacts and the descriptor list. Save streams a workbook
 * from input to output node by node with a small RowState machine. It copies everything except the
 * row in ILOGGlobalVariableSheet whose first cell reads SynchronizationStatus, and writes the
 * current status in that row's place. The On*Element overrides keep RuleModel and the stored
 * artifacts in step as tables are added, removed or changed.
 */
using System.Xml;

namespace ILOG.Rules.TeamServer.Office2003
{
    #region Excel Document

    /// <summary>
    /// <para>
    /// <b>Excel document manipulation item class.</b>
    /// </para>
    /// <para>
    /// This class handles Excel XML documents.
    /// </para>
    /// </summary>
    /// <remarks>
    /// An Excel document contains the decision tables, the business object model,
    /// the ruleset parameters, the user schemas and the synchronization status.
    /// </remarks>
    /// <seealso cref="ILOG.Rules.TeamServer.RuleArtifactContainer"/>
    /// <seealso cref="RuleApp"/>
    public sealed class ExcelDocument : OfficeDocument
    {
        /// <overloads>
        /// <summary>
        /// Builds a new Excel document item.
        /// </summary>
        /// </overloads>
        /// <summary>
        /// Builds a new Excel document item with 
        /// the specified <b>name</b> in the specified <b>folder</b> with
        /// the specified content.
        /// </summary>
        /// <param name="name">
        /// the name of the new Excel document item
        /// </param>
        /// <param name="folder">
        /// the name of the folder the new Excel document item is in
        /// </param>
        /// <param name="documentReader">an Excel document</param>
        /// <param name="useSchemasAndParameters">indicates if the schemas and parameters should be used</param>
        /// <seealso cref = "RuleApp.AddDocument(String,Boolean)"/>
        public ExcelDocument(string name, string folder, XmlReader documentReader, bool useSchemasAndParameters)
            : base(name, folder, RuleArtifactContainerType.ExcelDocument)
        {
            // All content comes from documentReader through ReadContent; the flag decides whether
            // parameters and schemas are read or an empty RuleModel is used instead.
            ReadContent(documentReader, useSchemasAndParameters);
        }

        /// <summary>
        /// Builds an Excel document item from the specified descriptor, with
        /// the specified content.
        /// </summary>
        /// <param name="descriptor">
        /// the Excel document item descriptor
        /// </param>
        /// <param name="documentReader">an Excel document</param>
        /// <param name="useSchemasAndParameters">indicates if the schemas and parameters should be used</param>
        /// <seealso cref="RuleApp(RuleAppDescriptor)"/>
        public ExcelDocument(RuleArtifactContainerDescriptor descriptor, XmlReader documentReader, bool useSchemasAndParameters)
            : base(descriptor)
        {
            // Same loading path as the name-and-folder constructor; only the way the base identity
            // is set differs.
            ReadContent(documentReader, useSchemasAndParameters);
        }

        /// <summary>
        /// Builds an Excel document item from the specified
        /// descriptor, with the specified business object model and
        /// parameters.
        /// </summary>
        /// <param name="descriptor">
        /// the Excel document item descriptor
        /// </param>
        /// <param name="model">
        /// a business object model
        /// </param>
        /// <param name="rulesetParameters">parameters declaration</param>
        /// <param name="userSchemas">schemas declaration</param>
        /// <seealso cref="RuleApp(RuleAppDescriptor)"/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CLSCompliant(false)]
        public ExcelDocument(RuleArtifactContainerDescriptor descriptor, ILOG.Rules.BusinessModel.BomModel model, string rulesetParameters, string userSchemas)
            : base(descriptor)
        {
            // No workbook is read here, so no deserializer callbacks run; the model, parameters
            // and schemas are all set before InitializeRuleModel is called.
            UpdateModel(model);
            UpdateRulesetParameters(rulesetParameters);
            UpdateUserSchemas(userSchemas);
            InitializeRuleModel(false);
            // A fresh, empty status object, so that SaveSynchronizationStatus and
            // RemoveSynchronizationStatus have one to work on even though no status was read.
            ArtifactSynchronizationStatus = new ArtifactSynchronizationStatus();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public DecisionTableArtifact NewDecisionTable
        {
            get
            {
                // Each read of this property builds a new decision table; nothing is added to
                // RuleModel or RuleArtifacts, so a caller that wants to keep it must add it
                // itself.
                ILOG.Rules.Model.RuleArtifact ruleArtifact = RuleModel.CreateNewRuleArtifact(ILOG.Rules.Model.RuleArtifactType.DecisionTable);
                // The empty table is bound to the current BusinessObjectModel and RuleModel, so
                // its content resolves against them.
                ILOG.Rules.Dtx.DTDocument document = ILOG.Rules.Dtx.DTDocument.CreateEmptyDocument(new ILOG.Rules.Dtx.DTEnvironment(BusinessObjectModel, RuleModel));
                ILOG.Rules.Dtx.DTUtilities.FillEmptyDTDocument(document, 3, 2, 5);
                // The artifact's properties are taken from the filled document's root element, so
                // both returned parts describe the same table.
                ruleArtifact.Properties.Deserialize(document.DocumentElement);

                return new DecisionTableArtifact(document, ruleArtifact);
            }
        }

        /// <summary>
        /// Copies input to output as UTF-8 and swaps the synchronization marker row of the global
        /// variable sheet for the current status; currentCulture is not used by this method.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Save(System.IO.Stream input, System.IO.Stream output, System.Globalization.CultureInfo currentCulture)
        {
            XmlTextReader reader = null;
            XmlTextWriter writer = null;
            try
            {
                reader = new XmlTextReader(input);
                // With a null XmlResolver the reader does not fetch external DTDs or entities that
                // the input refers to.
                reader.XmlResolver = null;
                writer = new XmlTextWriter(output, System.Text.Encoding.UTF8);
                // Primes the reader onto the first node; the loop only checks ReadState, so every
                // branch must move the reader forward itself.
                reader.Read();
                // Starts outside any row; the state is threaded through both handlers and returned
                // by each call.
                RowState state = RowState.OtherRow;
                while (reader.ReadState == ReadState.Interactive)
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            state = ProcessElement(reader, writer, state);
                            break;
                        case XmlNodeType.EndElement:
                            state = ProcessEndElement(reader, writer, state);
                            break;
                        case XmlNodeType.ProcessingInstruction:
                            // WriteNode copies the node and moves the reader past it, so no extra
                            // Read is needed here.
                            writer.WriteNode(reader, true);
                            break;
                        case XmlNodeType.XmlDeclaration:
                            writer.WriteNode(reader, true);
                            break;
                        case XmlNodeType.EndEntity:
                        default:
                            // Whitespace, text, comments and other node kinds met at this level
                            // are dropped from the output, not copied.
                            reader.Read();
                            break;
                    }
                }
            }
            finally
            {
                // Close also closes the underlying streams, and the finally block runs even if the
                // copy fails partway.
                if (writer != null)
                {
                    writer.Close();
                }
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }

        // "Workbook" / "Worksheet"(not ILOGGlobalVariableSheet) / "Table" / "Row" / "Data"
        private RowState ProcessElement(XmlReader reader, XmlWriter writer, RowState state)
        {
            // Workbook, Table and the global variable worksheet are opened in the output and then
            // entered child by child; any other worksheet and any unlisted element are copied
            // whole.
            switch(reader.Name)
            {
                case "Workbook":
                case "Table":
                    CopyNode(reader, writer);
                    reader.Read();
                    break;
                case "Worksheet":
                    // Name is looked up in the element's own namespace; only the sheet named
                    // ILOGGlobalVariableSheet is walked row by row, and every other worksheet goes
                    // out unchanged through WriteNode.
                    string name = reader["Name", reader.NamespaceURI];
                    if(name == "ILOGGlobalVariableSheet")
                    {
                        CopyNode(reader, writer);
                        reader.Read();
                    }
                    else
                    {
                        writer.WriteNode(reader, true);
                    }
                    break;
                case "Row":
                    // Once the status row has been replaced, every later row is copied whole
                    // without being inspected.
                    if (state == RowState.SynchronizationDone)
                    {
                        writer.WriteNode(reader, true);
                        break;
                    }
                    // The Row start tag is held back and not written until the first Data text
                    // shows whether this is the synchronization row.
                    state = RowState.StartRow;
                    reader.Read();
                    break;
                case "Cell":
                    // In StartRow the Cell start tag is held back as well; in SynchronizationRow
                    // the remaining cells of the marker row are dropped with Skip.
                    switch (state)
                    {
                        case RowState.OtherRow:
                            writer.WriteNode(reader, true);
                            break;
                        case RowState.StartRow:
                            reader.Read();
                            break;
                        case RowState.SynchronizationRow:
                            reader.Skip();
                            break;
                        default:
                            break;
                    }
                    break;
                case "Data":
                    switch (state)
                    {
                        case RowState.OtherRow:
                            writer.WriteNode(reader, true);
                            reader.Read();
                            break;
                        case RowState.StartRow:
                            // ReadString gathers the Data text and leaves the reader on the Data
                            // end tag. For example, a first cell reading SynchronizationStatus
                            // switches the state to SynchronizationRow, so that row's remaining
                            // nodes are consumed without output and the serialized status takes
                            // the row's place.
                            string textContent = reader.ReadString();
                            if(textContent == "SynchronizationStatus")
                            {
                                // after, since it implies a cell reading
                                state = RowState.SynchronizationRow;
                                // The serializer calls SaveSynchronizationStatus with this writer,
                                // so the status is written at exactly the spot where the marker
                                // row stood.
                                ILOG.Rules.Dtx.Office.RuleExcelMLDocumentSerializer.WriteSynchronizationStatus(
                                    writer,
                                    SaveSynchronizationStatus);
                            }
                            else
                            {
                                // The held-back Row, Cell and Data start tags and the first Data
                                // text already read are written now, and WriteNode copies the end
                                // tag that follows. OtherRow then closes Cell and Row at their end
                                // tags.
                                writer.WriteStartElement("Row");
                                writer.WriteStartElement("Cell");
                                writer.WriteStartElement("Data");
                                writer.WriteString(textContent);
                                state = RowState.OtherRow;
                                writer.WriteNode(reader, true);
                            }
                            break;
                        case RowState.SynchronizationRow:
                            // Any further Data of the marker row is discarded.
                            reader.Skip();
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    // Any element not listed above is copied whole, with all of its children.
                    writer.WriteNode(reader, true);
                    break;
            }
            return state;
        }

        //"Table"/ "Row" / "Cell" / "Data" / "Wrokbook" / "Worksheet"
        private static RowState ProcessEndElement(XmlReader reader, XmlWriter writer, RowState state)
        {
            // End tags are written only for start tags this class wrote itself: Workbook, Table,
            // the walked worksheet, and Row, Cell and Data while in OtherRow.
            switch(reader.Name)
            {
                case "Table":
                case "Workbook":
                    writer.WriteEndElement();
                    reader.Read();
                    break;
                case "Cell":
                case "Data":
                    switch (state)
                    {
                        case RowState.OtherRow:
                            writer.WriteEndElement();
                            reader.Read();
                            break;
                        case RowState.SynchronizationRow:
                            // The marker row's Cell and Data start tags were never written, so
                            // their end tags are consumed without output.
                            reader.Read();
                            break;
                        default:
                            break;
                    }
                    break;
                case "Row":
                    switch (state)
                    {
                        case RowState.SynchronizationRow:
                            // The held-back Row start tag of the marker row was never written, so
                            // its end tag is dropped; no branch leads back out of
                            // SynchronizationDone.
                            state = RowState.SynchronizationDone;
                            break;
                        case RowState.SynchronizationDone:
                            writer.WriteEndElement();
                            break;
                        default:
                            // An ordinary row closes the Row start tag written for it and the
                            // state returns to OtherRow.
                            state = RowState.OtherRow;
                            writer.WriteEndElement();
                            break;
                    }
                    // The reader moves past every Row end tag, whatever the state.
                    reader.Read();
                    break;
                case "Worksheet":
                        writer.WriteEndElement();
                        reader.Read();
                    break;
                default:
                    break;
            }

            return state;
        }

        /// <summary>
        /// Writes only the start tag, keeping its prefix, namespace and attributes; the matching
        /// end tag comes from ProcessEndElement, and the caller's Read then descends into the
        /// children.
        /// </summary>
        private static void CopyNode(XmlReader reader, XmlWriter writer)
        {
            // Start element
            writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);

            // Attributes
            if (reader.HasAttributes)
            {
                // With defattr true, default attributes supplied by the reader are written too.
                writer.WriteAttributes(reader, true);
            }

            // Value
            if (reader.HasValue)
            {
                writer.WriteString(reader.Value);
            }
        }

        private void SaveSynchronizationStatus(System.Xml.XmlWriter writer)
        {
            // The language is refreshed from the descriptor just before each save, so the current
            // publishing language is the one written out.
            ArtifactSynchronizationStatus.Language = Descriptor.PublishingLanguage;
            ArtifactSynchronizationStatus.Save(writer);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void CreateContent() { }

        public static bool IsValid(XmlReader reader)
        {
            // A workbook counts as valid only if some Worksheet's first attribute is Name and its
            // value is a sheet that IsInternalSheet accepts.
            bool valid = false;
            try
            {
                reader.MoveToContent();
                // ReadStartElement consumes the root start tag and throws if the content does not
                // begin with an element; the catch turns that into false.
                reader.ReadStartElement();
                // The loop stops at the end of input or just after the first match, so the reader
                // is left partway through and cannot be reused for loading.
                while (reader.Read() && !valid)
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        switch (reader.LocalName)
                        {
                            case "Worksheet":
                                // Only the first attribute is examined; a Worksheet whose Name is
                                // not its first attribute does not count.
                                reader.MoveToFirstAttribute();
                                if (reader.LocalName == "Name")
                                {
                                    // ReadAttributeValue moves onto the attribute's text node, so
                                    // reader.Value is the sheet name.
                                    if (reader.ReadAttributeValue())
                                    {
                                        if (ILOG.Rules.Dtx.Office.RuleExcelMLDocumentSerialization.IsInternalSheet(reader.Value))
                                        {
                                            valid = true;
                                        }
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch
            {
                // Any read error, such as malformed XML, is reported as not valid instead of being
                // thrown.
                return false;
            }
            return valid;
        }

        private void ReadContent(XmlReader reader, bool useSchemasAndParameters)
        {
            ILOG.Rules.Dtx.Office.RuleExcelMLDocumentDeserializer serializer = new ILOG.Rules.Dtx.Office.RuleExcelMLDocumentDeserializer();

            // Empty document have none
            ILOG.Rules.Dtx.Office.RuleExcelMLDocumentDeserializer.ReadTextVariable readSchemas = null;
            ILOG.Rules.Dtx.Office.RuleExcelMLDocumentDeserializer.ReadTextVariable readParameters = null;

            // When the flag is set, ReadSchemas will swap in a RuleModel built from the workbook's
            // schema text and ReadParameters applies the parameter text; otherwise both callbacks
            // stay null.
            if (useSchemasAndParameters)
            {
                readSchemas = ReadSchemas;
                readParameters = ReadParameters;
            }

            if (useSchemasAndParameters == false) //empty document
            {
                // Without schemas, an empty RuleModel replaces the current one before loading, so
                // decision tables read by ReadDTDocument are registered in it.
                ChangeRuleModel(new ILOG.Rules.Model.RuleModel());
            }

            // Read the workbook
            serializer.Load(
                reader,
                ReadBusinessObjectModel,
                ReadSynchronizationStatus,
                ReadDTDocument,
                readParameters,
                readSchemas);
        }

        // Callback function
        private void ReadBusinessObjectModel(System.Xml.XmlTextReader reader)
        {
            // Any previous model is replaced by a fresh empty one before the builder fills it, so
            // a second call does not merge two models.
            UpdateModel(new ILOG.Rules.BusinessModel.BomModel());
            ILOG.Rules.BusinessModel.BomXmlBuilder builder = new ILOG.Rules.BusinessModel.BomXmlBuilder(BusinessObjectModel);
            builder.DeSerialize(reader);
        }

        // Callback function
        private void ReadDTDocument(System.Xml.XmlTextReader reader)
        {
            // The table is loaded against whatever BusinessObjectModel and RuleModel are current
            // when this callback fires.
            ILOG.Rules.Dtx.DTDocument doc = ILOG.Rules.Dtx.DTDocument.CreateEmptyDocument(new ILOG.Rules.Dtx.DTEnvironment(BusinessObjectModel, RuleModel));
            doc.Load(reader);

            ILOG.Rules.Model.RuleArtifact decisionTableRule = RuleModel.CreateNewRuleArtifact(ILOG.Rules.Model.RuleArtifactType.DecisionTable);

            // The deserialize method fill this table so the properties in the rule artifact
            decisionTableRule.Properties.Deserialize(doc.DocumentElement);
            // The model entry is registered before the artifact is built, so RuleModel and
            // RuleArtifacts both end up holding this table.
            AddRuleElementToRuleModel(decisionTableRule, TeamServerResources.GetString("ExcelDocumentDTAlreadyIxbeLixModel"));
            // Add Decision table in the Rule Artifact list
            RuleArtifact dtArtifact = new DecisionTableArtifact(doc, decisionTableRule, Descriptor);
            RuleArtifacts.Add(dtArtifact);

            RuleArtifactDescriptor descriptor = dtArtifact.Descriptor;
            // If no status has been read before this table, the descriptor keeps its default
            // synchronization status.
            if (ArtifactSynchronizationStatus != null)
            {
                // The returned status is dereferenced without a null check.
                SynchronizationStatus status = ArtifactSynchronizationStatus.GetStatus(descriptor.Uuid);
                descriptor.SynchronizationStatus = status.State;
            }

            // Actualize the descriptor list
            Descriptor.RuleArtifactDescriptors.Add(descriptor);
        }

        // Callback function
        private void ReadSynchronizationStatus(System.Xml.XmlTextReader reader)
        {
            // Replaces any earlier status with the one read, then calls
            // InitializeDocumentSynchronizationStatus so the document picks it up.
            ArtifactSynchronizationStatus = new ArtifactSynchronizationStatus(reader);
            InitializeDocumentSynchronizationStatus();
        }

        // Callback function
        private void ReadParameters(System.IO.TextReader reader)
        {
            // The rest of the text is kept as the descriptor and applied to the RuleModel current
            // at this call; ReadSchemas swaps RuleModel for a new one, so the order in which the
            // deserializer calls these two matters.
            RulesetParametersDescriptor = reader.ReadToEnd();
            RuleArtifactDocument.InitRuleSetParameters(RuleModel, RulesetParametersDescriptor);
        }

        // Callback function
        private void ReadSchemas(System.IO.TextReader reader)
        {
            UserSchemasDescriptor = reader.ReadToEnd();
            ILOG.Rules.Model.RuleModelDefinition newRuleModelDefinition = RuleArtifactDocument.InitUserSchemas(UserSchemasDescriptor);
            // The previous RuleModel is discarded, and the new one is built from the schema
            // definition just read.
            ChangeRuleModel(new ILOG.Rules.Model.RuleModel(newRuleModelDefinition));
        }

        // "OnAddingElement" implementation: update the Excel document element
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void OnAddingElement(RuleArtifact artifact)
        {
            // Sync status for these artifact is accessible in descriptor
            // the synchronization document is built at the save

            DecisionTableArtifact ruleArtifact = (DecisionTableArtifact)artifact;
            // The cast above throws for anything but a DecisionTableArtifact; its XML content
            // supplies the properties of a new model entry.
            System.Xml.XmlElement node = ruleArtifact.Content;

            ILOG.Rules.Model.RuleArtifact ruleModelDecisionTable = RuleModel.CreateNewRuleArtifact(ILOG.Rules.Model.RuleArtifactType.DecisionTable);

            // The deserialize method fill this table so the properties in the rule artifact
            ruleModelDecisionTable.Properties.Deserialize(node);
            // As in ReadDTDocument, the model entry is added first and then the artifact is
            // stored.
            AddRuleElementToRuleModel(ruleModelDecisionTable, TeamServerResources.GetString("ExcelDocumentDTAlreadyIxbeLixModel"));
            AddRuleArtifact(ruleArtifact);
        }

        // "OnRemovingElement" implementation: update the Excel document element
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void OnRemovingElement(RuleArtifactDescriptor artifactDescriptor)
        {
            // Only the RuleModel entry is removed here, matched by the artifact's full name; an
            // unknown Uuid or a missing model entry is ignored.
            RuleArtifact ruleArtifact = Find(artifactDescriptor.Uuid);
            if (ruleArtifact != null)
            {
                ILOG.Rules.Model.RuleArtifact decisionTableArtifact = RuleModel.FindRuleArtifact(ruleArtifact.FullName);
                if (decisionTableArtifact != null) { RuleModel.RemoveRuleArtifact(decisionTableArtifact); }
            }
        }

        // "OnUpdatingElement" implementation: update the Excel document element
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void OnUpdatingElement(RuleArtifact artifact)
        {
            // Find returns -1 when no stored artifact matches, and then nothing changes.
            int index = Find(artifact);
            if (index != -1)
            {
                DecisionTableArtifact newArtifact = (DecisionTableArtifact)artifact;
                DecisionTableArtifact oldArtifact = (DecisionTableArtifact)GetRuleArtifact(index);
                // The stored artifact keeps its identity and only takes the new content; RuleModel
                // is not touched here.
                oldArtifact.Content = newArtifact.Content;
            }
        }

        // To overide to remove the information on the synchronization status
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void RemoveSynchronizationStatus(RuleArtifactDescriptor artifactDescriptor)
        {
            // Remove the synchronization status
            ArtifactSynchronizationStatus.RemoveStatus(artifactDescriptor.Uuid);
        }

        #region Internal

        /// <summary>
        /// States of Save's walk through the global sheet. OtherRow copies cells as they come.
        /// StartRow holds back a Row start tag while waiting for the first Data text.
        /// SynchronizationRow discards the marker row. SynchronizationDone copies every later row
        /// whole.
        /// </summary>
        private enum RowState
        {
            OtherRow,
            StartRow,
            SynchronizationRow,
            SynchronizationDone
        }
        #endregion
    }
    #endregion
}
