namespace ILOG.Rules.TeamServer.Office2007.Trinity
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.IO.Packaging;
    using System.Text;
    using System.Xml;
    using System.Xml.Schema;

    using ILOG.Rules.BusinessModel;
    using ILOG.Rules.Model;

    public abstract partial class OfficeDocument : RuleArtifactDocument
    {
        public const string RuleDocDataLocationUri = @"/customXml/RuleData";

        public const string RuleDocBomLocationUri = @"/customXml/BusinessObjectModel";

        public const string RuleDocSynchroLocationUri = @"/customXml/Synchronization";

        public const string RuleDocUserSchemaUri = @"/customXml/";

        public const string RuleDocumentDataNamespaceUri = "http://schemas.ilog.com/Rules/3.0/RuleDocumentData";

        public const string RuleDocumentSettingsNamespaceUri = "http://schemas.ilog.com/Rules/3.0/RuleDocumentSettings";

        public const string RuleDocumentSettingsLocationUri = @"/customXml/RuleDocumentSettings";

        internal const string XmlNSBom = "http://schemas.ilog.com/Rules/1.1/BusinessModel";

        internal const string XmlNSRl = "http://schemas.ilog.com/Rules/7.0/RuleLanguage";

        internal const string XmlNSRm = "http://schemas.ilog.com/Rules/1.0/RuleModel";

        internal const string XmlNSRp = "http://schemas.ilog.com/Rules/1.1/Properties";

        internal const string XmlNSSy = "http://schemas.ilog.com/Rules/3.0/OfficeSynchronization";

        private const string _xmlNSUs = "http://www.w3.org/2001/XMLSchema";

        private const string _ruleCultureTag = "RuleCulture";

        private const string _defaultPackageTag = "DefaultPackage";

        internal const string RuleDocumentSettings = "RuleDocumentSettings";

        internal const string XmlNSRlPrefix = "ru";

        internal const string XmlNSRpPrefix = "brprop";

        internal const string XPathNSPrefix = "bom";

        private CultureInfo _culture;

        private List<string> _xmlns;

        private readonly bool _mustSaveSynchronizationData;

        private List<RuleArtifactDescriptor> _synchronizationStatusToModifyArtifactDescriptors;

        private SynchronizationStatusManager _synchronizationStatus;

        protected Guid DataStoreItemId;

        /// <summary>
        /// Adds the document specific settings to the rule document settings store.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected abstract void AddSpecificRuleDocumentSettingsInStore(XmlWriter writer);

        /// <summary>
        /// Gets the streams of the action rules held in the artifact store.
        /// </summary>
        /// <param name="artifactStorePackage">The artifact store package.</param>
        /// <returns>The action rule streams.</returns>
        protected abstract List<Stream> GetBlxStreams(PackagePart artifactStorePackage);

        /// <summary>
        /// Gets the streams of the decision tables held in the artifact store.
        /// </summary>
        /// <param name="artifactStorePackage">The artifact store package.</param>
        /// <returns>The decision table streams.</returns>
        protected abstract List<Stream> GetDtxStreams(PackagePart artifactStorePackage);

        /// <summary>
        /// Gets the streams of the rule flows held in the artifact store.
        /// </summary>
        /// <param name="artifactStorePackage">The artifact store package.</param>
        /// <returns>The rule flow streams.</returns>
        protected abstract List<Stream> GetRfxStreams(PackagePart artifactStorePackage);

        /// <summary>
        /// Initializes a new instance of the <see cref="OfficeDocument"/> class.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="folder">
        /// The folder.
        /// </param>
        /// <param name="type">
        /// The type.
        /// </param>
        protected OfficeDocument(string name, string folder, RuleArtifactContainerType type)
            : base(name, folder, type)
        {
            InitializeCulture();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OfficeDocument"/> class.
        /// </summary>
        /// <param name="descriptor">
        /// The descriptor.
        /// </param>
        protected OfficeDocument(RuleArtifactContainerDescriptor descriptor)
            : base(descriptor)
        {
            InitializeCulture();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OfficeDocument"/> class.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="folder">
        /// The folder.
        /// </param>
        /// <param name="documentStream">
        /// The document stream.
        /// </param>
        /// <param name="useSchemasAndParameters">
        /// if set to <c>true</c> [use schemas and parameters].
        /// </param>
        /// <param name="type">
        /// The type.
        /// </param>
        protected OfficeDocument(string name, string folder, Stream documentStream, bool useSchemasAndParameters, RuleArtifactContainerType type)
            : base(name, folder, type)
        {
            // This overload does not call InitializeCulture first; ReadContent sets the culture
            // itself once the language is known.
            ReadContent(documentStream, useSchemasAndParameters);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OfficeDocument"/> class.
        /// </summary>
        /// <param name="descriptor">
        /// The descriptor.
        /// </param>
        /// <param name="documentStream">
        /// The document stream.
        /// </param>
        /// <param name="useSchemasAndParameters">
        /// if set to <c>true</c> [use schemas and parameters].
        /// </param>
        protected OfficeDocument(RuleArtifactContainerDescriptor descriptor, Stream documentStream, bool useSchemasAndParameters)
            : base(descriptor)
        {
            InitializeCulture();
            ReadContent(documentStream, useSchemasAndParameters);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OfficeDocument"/> class.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="folder">
        /// The folder.
        /// </param>
        /// <param name="model">
        /// The model.
        /// </param>
        /// <param name="rulesetParameters">
        /// The ruleset parameters.
        /// </param>
        /// <param name="userSchemas">
        /// The user schemas.
        /// </param>
        /// <param name="type">
        /// The type.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never),CLSCompliant(false)]
        internal OfficeDocument(string name, string folder, BomModel model, string rulesetParameters, string userSchemas, RuleArtifactContainerType type)
            : base(name, folder, type)
        {            
            UpdateModel(model);
            UpdateRulesetParameters(rulesetParameters);
            UpdateUserSchemas(userSchemas);
            InitializeRuleModel(true);
            // Created from a model rather than a file, so no synchronization data exists and
            // status queries return null.
            _synchronizationStatus = null;
            InitializeCulture();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OfficeDocument"/> class.
        /// </summary>
        /// <param name="descriptor">
        /// The descriptor.
        /// </param>
        /// <param name="model">
        /// The model.
        /// </param>
        /// <param name="rulesetParameters">
        /// The ruleset parameters.
        /// </param>
        /// <param name="userSchemas">
        /// The user schemas.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never), CLSCompliant(false)]
        protected OfficeDocument(RuleArtifactContainerDescriptor descriptor, BomModel model, string rulesetParameters, string userSchemas)
            : base(descriptor)
        {
            UpdateModel(model);
            RulesetParametersDescriptor = rulesetParameters;
            UserSchemasDescriptor = userSchemas;
            InitializeRuleModel(true);
            _synchronizationStatus = null;
            _mustSaveSynchronizationData = false;
            InitializeCulture();
        }

        /// <summary>
        /// Gets Culture.
        /// </summary>
        public CultureInfo Culture
        {
            get
            {
                return _culture;
            }
        }

        public string TemplateFile
        {
            get;
            set;
        }

        public List<string> Xmlns
        {
            get
            {
                if (_xmlns == null)
                {
                    // Built lazily once and then shared, so callers that change the returned list
                    // change it for later readers too.
                    _xmlns = new List<string>
                                       {
                                           XmlNSRl,
                                           XmlNSRm,
                                           XmlNSRp,
                                           RuleDocumentDataNamespaceUri
                                       };
                }

                return _xmlns;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [must save synchronization data].
        /// </summary>
        /// <value>
        /// <c>true</c> if [must save synchronization data]; otherwise, <c>false</c>.
        /// </value>
        protected bool MustSaveSynchronizationData
        {
            get
            {
                return _mustSaveSynchronizationData;
            }
        }

        /// <summary>
        /// Gets the rule artifact store.
        /// </summary>
        /// <param name="package">The package.</param>
        internal static PackagePart GetRuleArtifactStore(Package package)
        {
            // Get default Word document part from package.
            PackagePart documentPart = OpenXmlUtilities.GetMainDocumentPart(package);

            // Use document to get the Rule Document Store package.
            PackagePart dataStorePackage = OpenXmlUtilities.GetCustomXmlPart(documentPart, RuleDocumentDataNamespaceUri);

            return dataStorePackage;
        }

        /// <param name="rulesXmlPart">
        /// The rules xml part.
        /// </param>
        protected virtual bool AddRuleArtifactsInStore(PackagePart rulesXmlPart)
        {
            var serializer = new RuleModelSerializer(RuleModel, null)
                                 {
                                     NamespaceUri = RuleDocumentDataNamespaceUri
                                 };

            // FileMode.Create replaces the whole existing content of the rule data part.
            using (XmlWriter writer = new XmlTextWriter(rulesXmlPart.GetStream(FileMode.Create, FileAccess.Write), null))
            {
                serializer.Serialize(writer, "RuleDocumentData", RuleSchemaWriteMode.Full);
            }

            return true;
        }

        /// <param name="package">
        /// The package.
        /// </param>
        /// <param name="rulesXmlPart">
        /// The rules xml part.
        /// </param>
        protected virtual void LoadRuleArtifactsFromStore(Package package, PackagePart rulesXmlPart)
        {
            var serializer = new RuleModelSerializer(RuleModel, null)
                                 {
                                     NamespaceUri = RuleDocumentDataNamespaceUri
                                 };
            
            using (XmlReader reader = new XmlTextReader(rulesXmlPart.GetStream(FileMode.Open, FileAccess.Read)) { XmlResolver = null })
            {
                // Skips nodes until the reader sits on the root element; the loop stops as soon as
                // either the local name or the namespace matches, so an element with the right
                // name in another namespace also ends the scan.
                while (reader.Read() && ((reader.LocalName != "RuleDocumentData") && (reader.NamespaceURI != RuleDocumentDataNamespaceUri)))
                {
                }

                // Both name and namespace are checked again here, because the loop above also ends
                // at end of stream or on a partial match; in those cases nothing is deserialized
                // and the rule model stays as initialized.
                if ((reader.LocalName == "RuleDocumentData") && (reader.NamespaceURI == RuleDocumentDataNamespaceUri))
                {
                    serializer.DeSerialize(reader, new XmlSchemaResolver(package));
                }
            }
        }

        /// <summary>
        /// Gets the BOM store.
        /// </summary>
        /// <param name="package">The package.</param>
        internal static PackagePart GetBomStore(Package package)
        {
            // Get default Word document part from package.
            PackagePart documentPart = OpenXmlUtilities.GetMainDocumentPart(package);

            // Use document to get the Rule Document Store package.
            PackagePart bomStorePackage = OpenXmlUtilities.GetCustomXmlPart(documentPart, XmlNSBom);

            return bomStorePackage;
        }

        /// <summary>
        /// Gets the user schema parts.
        /// </summary>
        /// <param name="package">The package.</param>
        private static Dictionary<string, PackagePart> GetUserSchemaParts(Package package)
        {
            Dictionary<string, PackagePart> result = new Dictionary<string, PackagePart>();
            PackagePartCollection packageParts = package.GetParts();

            foreach (PackagePart packagePart in packageParts)
            {
                if (string.Compare(packagePart.ContentType, "application/xml", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    using (StreamReader reader = new StreamReader(packagePart.GetStream(FileMode.Open, FileAccess.Read)))
                    {
                        string data = reader.ReadToEnd();
                        // Any XML part that mentions the XML Schema namespace anywhere in its text
                        // is treated as a user schema candidate.
                        if (data.IndexOf(_xmlNSUs) != -1)
                        {
                            // The target namespace is taken from the first default namespace
                            // declaration in the raw text, not from targetNamespace; a part
                            // without xmlns=" is skipped.
                            int beginNamespace = data.IndexOf("xmlns=\"");
                            if (beginNamespace != -1)
                            {
                                // Seven is the length of the text xmlns=" so the index lands on
                                // the first character of the namespace value.
                                beginNamespace += 7;
                                int endNamespace = data.IndexOf('"', beginNamespace);
                                string schemaNamespace = data.Substring(beginNamespace, endNamespace - beginNamespace);
                                // When several schema parts declare the same default namespace,
                                // the first one found is kept.
                                if (!result.ContainsKey(schemaNamespace))
                                {
                                    result.Add(schemaNamespace, packagePart);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the synchronization store.
        /// </summary>
        /// <param name="package">The package.</param>
        internal static PackagePart GetSynchronizationStore(Package package)
        {
            // Get default Word document part from package.
            PackagePart documentPart = OpenXmlUtilities.GetMainDocumentPart(package);

            // Use document to get the Synchronization Store package.
            PackagePart synchronizationStorePackage = OpenXmlUtilities.GetCustomXmlPart(documentPart, XmlNSSy);

            return synchronizationStorePackage;
        }

        /// <param name="stream">
        /// The stream.
        /// </param>
        /// <param name="appName">
        /// The app name.
        /// </param>
        /// <returns>                                      
        ///   <c>true</c> if the document was made by the given application and holds the rule stores, <c>false</c> otherwise.
        /// </returns>
        protected static bool IsValid(Stream stream, string appName)
        {
            bool result = false;

            try
            {
                // ReadWrite is requested even though this only reads, so a read-only stream fails
                // here and the method returns false.
                using (Package package = Package.Open(stream, FileMode.Open, FileAccess.ReadWrite))
                {
                    PackagePart bomPart = GetBomStore(package);
                    PackagePart synchroPart = GetSynchronizationStore(package);
                    PackagePart extendedProperties = OpenXmlUtilities.GetAppPart(package);

                    XmlDocument extendedPropertiesDoc = new XmlDocument(new NameTable());
                    extendedPropertiesDoc.XmlResolver = null;
                    extendedPropertiesDoc.Load(extendedProperties.GetStream(FileMode.Open, FileAccess.Read));

                    XmlNamespaceManager nsm = new XmlNamespaceManager(extendedPropertiesDoc.NameTable);
                    nsm.AddNamespace(
                        "extProps",
                        "http://schemas.openxmlformats.org/officeDocument/2006/extended-properties");
                    if (extendedPropertiesDoc.DocumentElement != null)
                    {
                        XmlNode nodeApp = extendedPropertiesDoc.DocumentElement.SelectSingleNode(
                            "/extProps:Properties/extProps:Application", 
                            nsm);
                        // nodeApp is used without a null check; a missing Application element
                        // throws, and the catch below turns that into false.
                        if (nodeApp.InnerText == appName)
                        {
                            // The document counts as valid only when it was made by the named
                            // application and has the BOM, synchronization and rule data parts.
                            result = synchroPart != null && bomPart != null;
                            if (result)
                            {
                                PackagePart documentPart = OpenXmlUtilities.GetMainDocumentPart(package);
                                PackagePart dataPart = OpenXmlUtilities.GetCustomXmlPart(
                                    documentPart, 
                                    RuleDocumentDataNamespaceUri);
                                result = dataPart != null;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;                
            }

            return result;
        }

        /// <summary>
        /// Saves the document.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="output">The output.</param>
        /// <param name="currentCulture">The current culture.</param>
        public override void Save(Stream input, Stream output, CultureInfo currentCulture)
        {
            // The culture passed in replaces the one derived from the publishing language for this
            // save and afterwards.
            _culture = currentCulture;
            // A null input means there is no existing file to update, so a new document is written
            // instead.
            if (input == null)
            {
                SaveNewDocument(output);
                return;
            }

            UpdateDocument(input, output);
        }

        /// <summary>
        /// Writes a new document: the template file when there is one, otherwise the built-in
        /// empty Word or Excel document, which is then updated in place like an existing one.
        /// </summary>
        /// <param name="output">
        /// The output.
        /// </param>
        protected virtual void SaveNewDocument(Stream output)
        {
            byte[] docBytes;
            if (!string.IsNullOrEmpty(TemplateFile) && File.Exists(TemplateFile))
            {
                docBytes = File.ReadAllBytes(TemplateFile);
            }
            else if (this is WordDocument)
            {
                docBytes = Properties.Resources.EmptyWordDocument;
            }
            else if (this is ExcelDocument)
            {
                docBytes = Properties.Resources.EmptyExcelDocument;
            }
            else
            {
                throw new ArgumentException("No template file has been provided");
            }

            output.Write(docBytes, 0, docBytes.Length);
            output.Seek(0, SeekOrigin.Begin);
            UpdateDocument(output, output);
        }

        /// <param name="output">
        /// The output, which gets a copy of the input first when they differ.
        /// </param>
        /// <param name="input">
        /// The input.
        /// </param>
        protected virtual void UpdateDocument(Stream input, Stream output)
        {
            if (input != output)
            {
                input.CopyTo(output);
                output.Seek(0, SeekOrigin.Begin);
            }
            try
            {
                using (Package outputPackage = Package.Open(output, FileMode.Open, FileAccess.ReadWrite))
                {
                    PackagePart coreProperties = OpenXmlUtilities.GetCorePart(outputPackage);
                    if (coreProperties != null)
                    {
                        XmlDocument docCoreProps = new XmlDocument();

                        using (XmlTextReader reader = new XmlTextReader(coreProperties.GetStream(FileMode.Open, FileAccess.ReadWrite)) { XmlResolver = null })
                        {
                            docCoreProps.Load(reader);
                        }

                        XmlNamespaceManager nsm = new XmlNamespaceManager(docCoreProps.NameTable);
                        nsm.AddNamespace(
                            "coreProps",
                            "http://schemas.openxmlformats.org/package/2006/metadata/core-properties");
                        nsm.AddNamespace("dc", "http://purl.org/dc/elements/1.1/");
                        nsm.AddNamespace("terms", "http://purl.org/dc/terms/");
                        if (docCoreProps.DocumentElement != null)
                        {
                            XmlNode creatorNode = docCoreProps.DocumentElement.SelectSingleNode(
                                "/coreProps:coreProperties/dc:creator", 
                                nsm);
                            XmlNode creatorLastModifiedByNode = docCoreProps.DocumentElement.SelectSingleNode(
                                "/coreProps:coreProperties/coreProps:lastModifiedBy", 
                                nsm);
                            XmlNode creationDateNode = docCoreProps.DocumentElement.SelectSingleNode(
                                "/coreProps:coreProperties/terms:created", 
                                nsm);
                            XmlNode modifiedDateNode = docCoreProps.DocumentElement.SelectSingleNode(
                                "/coreProps:coreProperties/terms:modified", 
                                nsm);

                            if (creationDateNode != null)
                            {
                                // Both dates are set to the current UTC time in round-trip format,
                                // so after each save the created date equals the modified date.
                                creationDateNode.InnerText = DateTime.Now.ToUniversalTime().ToString("o");
                            }

                            if (modifiedDateNode != null)
                            {
                                modifiedDateNode.InnerText = DateTime.Now.ToUniversalTime().ToString("o");
                            }

                            if (creatorLastModifiedByNode != null)
                            {
                                // Both author fields become the current Windows user name;
                                // properties missing from the file are not added.
                                creatorLastModifiedByNode.InnerText = Environment.UserName;
                            }

                            if (creatorNode != null)
                            {
                                creatorNode.InnerText = Environment.UserName;
                            }
                        }

                        using (Stream st = coreProperties.GetStream(FileMode.Open, FileAccess.ReadWrite))
                        {
                            // The part is truncated before writing, since the new XML may be
                            // shorter than the old content and trailing bytes would corrupt it.
                            st.SetLength(0);
                            using (XmlWriter writer = XmlWriter.Create(st))
                            {
                                docCoreProps.Save(writer);
                            }
                        }
                    }                    
                }
            }
            catch (Exception exception)
            {
                // Any failure while updating the core properties is wrapped in a
                // TeamServerException with the inner exception kept.
                throw new TeamServerException(TeamServerResources.GetString("OfficeDocumentUpdateCreatorAndCreationDateError"), exception);
            }
            try
            {
                output.Seek(0, SeekOrigin.Begin);
                using (Package package = Package.Open(output, FileMode.Open, FileAccess.ReadWrite))
                {
                    SaveCustomParts(package);
                }
            }
            catch (Exception exception)
            {
                throw new TeamServerException(TeamServerResources.GetString("OfficeDocumentCustomPartsSavingError"), exception);
            }
        }

        /// <summary>
        /// Writes the rule data and the BOM in their custom XML parts; a document that has none yet
        /// gets its rule document settings (culture identifier, default package, the document's
        /// own settings) and an empty synchronization part. Each part is created when missing.
        /// </summary>
        private void SaveCustomParts(Package package)
        {
            PackagePart mainPart = OpenXmlUtilities.GetMainDocumentPart(package);
            AddRuleArtifactsInStore(GetRuleArtifactStore(package) ?? OpenXmlUtilities.CreateCustomXmlPart(mainPart, RuleDocDataLocationUri, new[] { RuleDocumentDataNamespaceUri }));
            if (BusinessObjectModel != null)
            {
                PackagePart bomPart = GetBomStore(package) ?? OpenXmlUtilities.CreateCustomXmlPart(mainPart, RuleDocBomLocationUri, new[] { XmlNSBom });
                using (XmlWriter writer = new XmlTextWriter(bomPart.GetStream(FileMode.Create, FileAccess.Write), null))
                {
                    BusinessObjectModel.SaveModel(writer);
                }
            }
            if (GetRuleDocumentSettingsStore(package) == null)
            {
                PackagePart settingsPart = OpenXmlUtilities.CreateCustomXmlPart(mainPart, RuleDocumentSettingsLocationUri, new[] { RuleDocumentSettingsNamespaceUri });
                using (XmlWriter writer = new XmlTextWriter(settingsPart.GetStream(FileMode.Create, FileAccess.Write), null))
                {
                    writer.WriteStartElement(RuleDocumentSettings, RuleDocumentSettingsNamespaceUri);
                    writer.WriteElementString(_ruleCultureTag, RuleDocumentSettingsNamespaceUri, Culture.LCID.ToString(CultureInfo.InvariantCulture));
                    writer.WriteElementString(_defaultPackageTag, RuleDocumentSettingsNamespaceUri, Descriptor.DefaultPackage);
                    AddSpecificRuleDocumentSettingsInStore(writer);
                    writer.WriteEndElement();
                }
            }
            if (GetSynchronizationStore(package) == null)
            {
                PackagePart synchroPart = OpenXmlUtilities.CreateCustomXmlPart(mainPart, RuleDocSynchroLocationUri, new[] { XmlNSSy });
                using (XmlWriter writer = new XmlTextWriter(synchroPart.GetStream(FileMode.Create, FileAccess.Write), null))
                {
                    writer.WriteStartElement("Synchronization", XmlNSSy);
                    writer.WriteElementString("PublishItems", XmlNSSy, string.Empty);
                    writer.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Gets the rule document settings store.
        /// </summary>
        /// <param name="package">The package.</param>
        internal static PackagePart GetRuleDocumentSettingsStore(Package package)
        {
            // Get default Word document part from package.
            PackagePart documentPart = OpenXmlUtilities.GetMainDocumentPart(package);

            // Use document to get the Rule Document Settings Store package.
            PackagePart ruleDocumentSettingsStorePackage = OpenXmlUtilities.GetCustomXmlPart(documentPart, RuleDocumentSettingsNamespaceUri);

            return ruleDocumentSettingsStorePackage;
        }

        /// <summary>
        /// Reads the content.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="useSchemasAndParameters">if set to <c>true</c> [use schemas and parameters].</param>
        private void ReadContent(Stream reader, bool useSchemasAndParameters)
        {
            using (Package package = Package.Open(reader, FileMode.Open, FileAccess.Read))
            {
                PackagePart settingsPackagePart = GetRuleDocumentSettingsStore(package);
                Descriptor.PublishingLanguage = GetLanguage(settingsPackagePart);
                InitializeDefaultPackage(settingsPackagePart);

                PackagePart synchroPart = GetSynchronizationStore(package);
                // The settings part takes precedence for the language; the synchronization part is
                // the fallback only when the settings give none.
                if (string.IsNullOrEmpty(Descriptor.PublishingLanguage))
                {
                    // This dereferences synchroPart without a null check, so a document that has
                    // neither settings nor synchronization part fails here.
                    Descriptor.PublishingLanguage = GetLanguageFromSynchroPart(synchroPart);
                }

                // The culture is recomputed after the language is read, so rules are deserialized
                // with the document's language rather than a default.
                InitializeCulture();

                PackagePart bomPart = GetBomStore(package);
                if (bomPart != null)
                {
                    // A fresh model replaces any previous one before the BOM XML fills it.
                    UpdateModel(new BomModel());

                    BomXmlBuilder builder = new BomXmlBuilder(BusinessObjectModel);
                    builder.DeSerialize(new XmlTextReader(bomPart.GetStream()) { XmlResolver = null });
                }

                // The rule model must exist before artifacts are loaded into it, so this call
                // comes after the BOM and before the artifact store.
                InitializeRuleModel(useSchemasAndParameters);

                PackagePart dataStorePackage = GetRuleArtifactStore(package);
                if (dataStorePackage != null)
                {
                    LoadRuleArtifactsFromStore(package, dataStorePackage);
                }

                // Parameters and schemas are written back to the descriptors only after the rules
                // are loaded, because they are read from the loaded rule model.
                if (useSchemasAndParameters)
                {
                    SetRuleSetParameters();
                    SetUserSchemas();
                }

                // The status manager is built while the package is still open, since it reads
                // streams from the synchronization and artifact parts.
                _synchronizationStatus = new SynchronizationStatusManager(this, synchroPart, dataStorePackage);
            }

            // Status is copied onto every descriptor after the package is closed; this relies on
            // the analyzer having read everything it needs in its constructor.
            int count = RuleArtifacts.Count;
            for (int i = 0; i < count; i++)
            {
                RuleArtifactDescriptor descriptor = RuleArtifacts[i].Descriptor;
                SynchronizationStatus status = _synchronizationStatus.GetRuleArtifactStatus(descriptor);
                descriptor.SynchronizationStatus = status.State;
            }
        }

        /// <summary>
        /// Initializes the culture.
        /// </summary>
        private void InitializeCulture()
        {
            InitializeCulture(this);
            // The handler is attached on every call, so a constructor that runs this more than
            // once attaches it more than once; the culture then follows later changes to the
            // publishing language.
            Descriptor.OnModifiedPublishingStringHandler += InitializeCulture;
        }

        /// <summary>
        /// Initializes the culture.
        /// </summary>
        /// <param name="sender">The sender.</param>
        private void InitializeCulture(object sender)
        {
            string language = Descriptor.PublishingLanguage;
            CultureInfo culture = CultureInfo.InvariantCulture;

            // An empty language or "Default" maps to the invariant culture; any other string must
            // be a valid culture name or GetCultureInfo throws.
            if (!string.IsNullOrEmpty(language) && language != "Default")
            {
                culture = CultureInfo.GetCultureInfo(language);
            }

            _culture = culture;
        }

        /// <summary>
        /// Sets the rule set parameters.
        /// </summary>
        private void SetRuleSetParameters()
        {
            RuleSetParameterCollection parameters = RuleModel.Parameters;
            // The descriptor is written only when there is at least one parameter; otherwise any
            // earlier value stays.
            if (parameters != null && parameters.Count > 0)
            {
                XmlDocument xmlDocument = new XmlDocument();

                xmlDocument.AppendChild(xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", "yes"));

                XmlNode node = xmlDocument.AppendChild(xmlDocument.CreateElement("RuleSetParameters"));
                foreach (RuleSetParameter param in parameters)
                {
                    XmlNode parameter = node.AppendChild(xmlDocument.CreateElement("RuleSetParameter"));

                    XmlNode name = parameter.AppendChild(xmlDocument.CreateElement("Name"));
                    name.InnerText = param.Name;

                    XmlNode type = parameter.AppendChild(xmlDocument.CreateElement("Type"));
                    type.InnerText = param.Type;

                    XmlNode mode = parameter.AppendChild(xmlDocument.CreateElement("Mode"));
                    mode.InnerText = param.Mode.ToString();
                }

                using (StringWriter writer = new StringWriter())
                {
                    xmlDocument.Save(writer);
                    RulesetParametersDescriptor = writer.ToString();
                }
            }
        }

        /// <summary>
        /// Sets the user schemas.
        /// </summary>
        private void SetUserSchemas()
        {
            ICollection<XmlSchema> userSchemas = RuleModel.ModelDefinition.ExtensionSchemas;
            // As with parameters, an empty schema set leaves UserSchemasDescriptor untouched.
            if (userSchemas.Count > 0)
            {
                StringBuilder str = new StringBuilder();
                var writerParams = new XmlWriterSettings
                                       {
                                           Encoding = System.Text.Encoding.UTF8,
                                           Indent = true
                                       };

                // A StringBuilder target yields UTF-16 text, so the UTF8 setting does not govern
                // the encoding declared in the result.
                using (XmlWriter writer = XmlWriter.Create(str, writerParams))
                {
                    writer.WriteStartDocument(true);
                    writer.WriteStartElement("UserSchemas");

                    foreach (XmlSchema userSchema in userSchemas)
                    {
                        userSchema.Write(writer);
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }

                UserSchemasDescriptor = str.ToString();
            }
        }

        /// <summary>
        /// Gets the language.
        /// </summary>
        /// <param name="settingsPart">The settings part.</param>
        private static string GetLanguage(PackagePart settingsPart)
        {
            if (settingsPart != null)
            {
                using (XmlReader reader = new XmlTextReader(settingsPart.GetStream(FileMode.Open, FileAccess.Read)) { XmlResolver = null })
                {
                    reader.MoveToContent();

                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name == _ruleCultureTag)
                            {
                                // The RuleCulture element holds a numeric culture identifier, not
                                // a name; a non-numeric value throws here.
                                int codeCulture = Convert.ToInt32(reader.ReadString());
                                CultureInfo culture = CultureInfo.GetCultureInfo(codeCulture);
                                return culture.ToString();
                            }
                        }
                    }
                }

                // A settings part without a RuleCulture element falls back to the current thread
                // culture; only a missing part yields null.
                return CultureInfo.CurrentCulture.ToString();
            }

            return null;
        }

        /// <summary>
        /// Gets the language from synchro part.
        /// </summary>
        /// <param name="synchroPart">The synchro part.</param>
        private static string GetLanguageFromSynchroPart(PackagePart synchroPart)
        {
            using (XmlReader reader = new XmlTextReader(synchroPart.GetStream(FileMode.Open, FileAccess.Read)) { XmlResolver = null })
            {
                reader.MoveToContent();

                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "RuleDocLib")
                        {
                            if (reader.MoveToAttribute("Language"))
                            {
                                // Returns the first RuleDocLib's Language attribute; a RuleDocLib
                                // without the attribute, or no RuleDocLib at all, gives an empty
                                // string.
                                reader.ReadAttributeValue();
                                return reader.Value;
                            }

                            return string.Empty;
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Initializes the default package.
        /// </summary>
        /// <param name="settingsPart">The settings part.</param>
        private void InitializeDefaultPackage(PackagePart settingsPart)
        {
            if (settingsPart != null)
            {
                using (XmlReader reader = new XmlTextReader(settingsPart.GetStream(FileMode.Open, FileAccess.Read)) { XmlResolver = null })
                {
                    reader.MoveToContent();

                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            // Only the first DefaultPackage element is used; without one the
                            // descriptor's default package is left unchanged.
                            if (reader.Name == _defaultPackageTag)
                            {
                                Descriptor.DefaultPackage = reader.ReadString();
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the rule.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="guid">The GUID.</param>
        protected static RuleArtifact FindRule(RuleModel model, Guid guid)
        {
            foreach (RuleArtifact artifact in model.AllArtifacts)
            {
                if (artifact.Guid.Equals(guid))
                {
                    return artifact;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the removed artifacts.
        /// </summary>
        /// <value>
        /// The removed artifacts.
        /// </value>
        public System.Collections.ICollection RemovedArtifacts
        {
            get
            {
                // Null is returned, not an empty collection, when the document was not read from a
                // stream.
                if (_synchronizationStatus != null)
                {
                    return _synchronizationStatus.RemovedArtifacts;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <param name="descriptor">The descriptor.</param>
        [EditorBrowsable(EditorBrowsableState.Never), CLSCompliant(false)]
        public override SynchronizationStatus GetStatus(RuleArtifactDescriptor descriptor)
        {
            if (_synchronizationStatus != null)
            {
                return _synchronizationStatus.GetRuleArtifactStatus(descriptor);
            }

            return null;
        }

        /// <summary>
        /// Determines whether the specified UUID is deleted.
        /// </summary>
        /// <param name="uuid">The UUID.</param>
        /// <returns>
        /// 	<c>true</c> if the specified UUID is deleted; otherwise, <c>false</c>.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]        
        public override bool IsDeleted(Guid uuid)
        {
            // Without a status manager no rule is reported as deleted.
            return _synchronizationStatus != null && _synchronizationStatus.IsDeleted(uuid);
        }

        /// <summary>
        /// Removes the synchronization status.
        /// </summary>
        /// <param name="descriptor">The descriptor.</param>
        public override void RemoveSynchronizationStatus(RuleArtifactDescriptor descriptor)
        {
            // The descriptor is only queued; nothing in the synchronization store changes at this
            // point.
            AddArtifactInSynchronizeStatusToModifyList(descriptor);
        }

        /// <summary>
        /// Sets the new synchronization status.
        /// </summary>
        /// <param name="descriptor">The descriptor.</param>
        public override void SetNewSynchronizationStatus(RuleArtifactDescriptor descriptor)
        {
        }

        /// <summary>
        /// Sets the modified synchronization status.
        /// </summary>
        /// <param name="descriptor">The descriptor.</param>
        public override void SetModifiedSynchronizationStatus(RuleArtifactDescriptor descriptor)
        {
        }

        /// <summary>
        /// Sets the synchronized status.
        /// </summary>
        /// <param name="artifactDescriptor">
        /// The artifact Descriptor.
        /// </param>
        /// <param name="version">
        /// The version.
        /// </param>
        public override void SetSynchronizedStatus(RuleArtifactDescriptor artifactDescriptor, int version)
        {
            AddArtifactInSynchronizeStatusToModifyList(artifactDescriptor);
        }

        /// <summary>
        /// Adds the artifact in synchronize status to modify list.
        /// </summary>
        /// <param name="descriptor">The descriptor.</param>
        protected void AddArtifactInSynchronizeStatusToModifyList(RuleArtifactDescriptor descriptor)
        {
            if (_synchronizationStatusToModifyArtifactDescriptors == null)
            {
                _synchronizationStatusToModifyArtifactDescriptors = new List<RuleArtifactDescriptor>();
            }

            // Each descriptor is queued at most once, compared by Contains.
            if (!_synchronizationStatusToModifyArtifactDescriptors.Contains(descriptor))
            {
                _synchronizationStatusToModifyArtifactDescriptors.Add(descriptor);
            }
        }

        /// <summary>
        /// Called when [exception].
        /// </summary>
        /// <param name="x">The exception.</param>
        internal static void OnException(Exception x)
        {
            // Rethrowing with throw x resets the stack trace to this method.
            throw x;
        }

        private class XmlSchemaResolver : IRuleSchemaResolver
        {
            private readonly Dictionary<string, PackagePart> _schemaParts;

            /// <summary>
            /// Initializes a new instance of the <see cref="XmlSchemaResolver"/> class.
            /// </summary>
            /// <param name="package">
            /// The package.
            /// </param>
            public XmlSchemaResolver(Package package)
            {
                _schemaParts = GetUserSchemaParts(package);
            }

            /// <summary>
            /// Gets the schema with the specified target namespace.
            /// </summary>
            /// <param name="targetNamespace">The target namespace.</param>
            /// <returns>
            /// The schema, or null if not found.
            /// </returns>
            public XmlSchema GetSchema(string targetNamespace)
            {
                PackagePart packagePart;
                // A null namespace is looked up as the empty string, which only matches a part
                // whose default namespace is declared empty.
                _schemaParts.TryGetValue(targetNamespace ?? string.Empty, out packagePart);
                if (packagePart != null)
                {
                    using (XmlReader reader = XmlReader.Create(packagePart.GetStream(FileMode.Open, FileAccess.Read)))
                    {
                        return XmlSchema.Read(reader, null);
                    }
                }

                return null;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private sealed class SynchronizationStatusManager
        {
            private readonly OfficeDocument _document;

            private readonly ILOG.Rules.TeamServer.Office2007.OfficeDocument.OfficeSyncStatusAnalyzer _analyzer;

            /// <summary>
            /// Initializes a new instance of the <see cref="SynchronizationStatusManager"/> class.
            /// </summary>
            /// <param name="document">
            /// The document.
            /// </param>
            /// <param name="syncStorePackage">
            /// The sync store package.
            /// </param>
            /// <param name="artifactStorePackage">
            /// The artifact store package.
            /// </param>
            public SynchronizationStatusManager(OfficeDocument document, PackagePart syncStorePackage, PackagePart artifactStorePackage)
            {
                _document = document;
                Stream synchroStream = null;
                if (syncStorePackage != null)
                {
                    synchroStream = syncStorePackage.GetStream(FileMode.Open, FileAccess.Read);
                }

                List<Stream> blxStreams = null;
                List<Stream> dtxStreams = null;
                List<Stream> rfxStreams = null;
                // The artifact streams are closed in finally even when the analyzer throws, so
                // they are not left open on the package.
                try
                {
                    blxStreams = document.GetBlxStreams(artifactStorePackage);
                    dtxStreams = document.GetDtxStreams(artifactStorePackage);
                    rfxStreams = document.GetRfxStreams(artifactStorePackage);

                    // The repository URL passed to the analyzer is fixed.
                    _analyzer = ILOG.Rules.TeamServer.Office2007.OfficeDocument.OfficeSyncStatusAnalyzer.CreateOfficeSyncStatusAnalyzer(
                        synchroStream,
                        "NoURL",
                        blxStreams,
                        dtxStreams,
                        rfxStreams,
                        document.BusinessObjectModel, 
                        document.RulesetParametersDescriptor, 
                        document.UserSchemasDescriptor);

                }
                finally
                {
                    // Streams are closed in reverse order of opening; the Count checks only skip
                    // empty lists.
                    if (rfxStreams != null && rfxStreams.Count > 0)
                    {
                        foreach (Stream s in rfxStreams)
                        {
                            s.Close();
                        }
                    }

                    if (dtxStreams != null && dtxStreams.Count > 0)
                    {
                        foreach (Stream s in dtxStreams)
                        {
                            s.Close();
                        }
                    }

                    if (blxStreams != null && blxStreams.Count > 0)
                    {
                        foreach (Stream s in blxStreams)
                        {
                            s.Close();
                        }
                    }

                    if (synchroStream != null)
                    {
                        synchroStream.Close();
                    }
                }
            }

            /// <summary>
            /// Determines whether the specified ref GUID is deleted.
            /// </summary>
            /// <param name="refGuid">The ref GUID.</param>
            /// <returns>
            /// 	<c>true</c> if the specified ref GUID is deleted; otherwise, <c>false</c>.
            /// </returns>
            public bool IsDeleted(Guid refGuid)
            {
                foreach (Guid g in _analyzer.RemovedRules)
                {
                    if (refGuid == g)
                    {
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Gets the rule artifact status.
            /// </summary>
            /// <param name="descriptor">The descriptor.</param>
            public SynchronizationStatus GetRuleArtifactStatus(RuleArtifactDescriptor descriptor)
            {
                Guid guid = descriptor.Uuid;
                SynchronizationStatusState state = SynchronizationStatusState.Uninitialized;

                // The three lists are checked in a fixed order and a later match overwrites an
                // earlier one, so a GUID found in several lists ends up Synchronized over Modified
                // over Created; a GUID in none stays Uninitialized.
                foreach (Guid g in _analyzer.AddedRules)
                {
                    if (guid == g)
                    {
                        state = SynchronizationStatusState.Created;
                    }
                }

                foreach (Guid g in _analyzer.ModifiedRules)
                {
                    if (guid == g)
                    {
                        state = SynchronizationStatusState.Modified;
                    }
                }
                
                foreach (Guid g in _analyzer.UnchangedRules)
                {
                    if (guid == g)
                    {
                        state = SynchronizationStatusState.Synchronized;
                    }
                }

                return new SynchronizationStatus(state);
            }

            /// <summary>
            /// Gets the removed artifacts.
            /// </summary>
            /// <value>
            /// The removed artifacts.
            /// </value>
            public System.Collections.ICollection RemovedArtifacts
            {
                get
                {
                    return _analyzer.RemovedRules;
                }
            }
        }
    }
}
