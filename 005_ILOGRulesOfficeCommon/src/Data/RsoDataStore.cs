#region Using declarations

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using ILOG.CoreRuleEngine.Bom;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.BusinessModel.Value;
using ILOG.Rules.Model;
using ILOG.Rules.Utilities;
using ILOG.Rules.Vocabulary;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Vocabulary.Model.Bom.IO;
using ILOG.Rules.Vocabulary.Model.Helper;
using ILOG.Rules.Vocabulary.Model.IO.Xml;
using ILOG.Rules.Xml;
using Microsoft.Office.Core;
using ILOG.Rules.Office.Common.Server;

#endregion

namespace ILOG.Rules.Office.Common.Data
{
    /// <summary>
    /// This class provides methods to load and query data from an office
    /// document. The office document data model is stored using the XML Custom 
    /// parts technology.
    /// </summary>
    public abstract class RsoDataStore
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RsoDataStore"/> class.
        /// </summary>
        /// <param name="addIn">this data store AddIn.</param>
        /// <param name="ruleModel">the office document rule model.</param>
        /// <param name="customXmlParts">The custom XML parts stored in the office document.</param>
        protected RsoDataStore(RsoAddIn addIn, RuleModel ruleModel, CustomXMLParts customXmlParts)
        {
            AddIn = addIn;
            RuleModel = ruleModel;
            CustomXmlParts = customXmlParts;

            // The log only collects messages of Error severity into Errors; every other severity
            // is dropped by OnMessage.
            MessageLog = new ErrorMessageLog();
            MessageLog.MessageEvent += OnMessage;
            Errors = new List<ErrorMessage>();
            // Settings takes this store before ServerController is created, because the controller
            // is built from those settings.
            Settings = new RsoDocumentSettings(this);

            ServerController = RsoServerController.Create(addIn, Settings);
            // A document with no business model part is treated as a Java rule document, even when
            // it holds a business vocabulary or vocabulary part.
            IsJavaRuleDoc = CustomXmlParts.SelectSinglePart(BmxNamespaceUri) == null;
        }

        #endregion

        #region Constants

        /// <summary>
        /// XML namespace URI for office document data part.
        /// </summary>
        public const string DataNamespaceUri = "http://schemas.ilog.com/Rules/7.0/RuleDocumentData";

        /// <summary>
        /// XML namespace for office document data part to upgrade from 3.0 release.
        /// </summary>
        public const string Data30NamespaceUri = "http://schemas.ilog.com/Rules/3.0/RuleDocumentData";

        /// <summary>
        /// XML namespace for office document data part for release 7.0
        /// </summary>
        public const string Data70NamespaceUri = "http://schemas.ilog.com/Rules/7.0/RuleDocumentData";

        /// <summary>
        /// XML namespace URI for business model XML part.
        /// </summary>
        public const string BmxNamespaceUri = "http://schemas.ilog.com/Rules/1.1/BusinessModel";

        /// <summary>
        /// XML namespace URI for vocabulary XML part.
        /// </summary>
        public const string VocxNamespaceUri = "http://schemas.ilog.com/Rules/1.0/Vocabulary";

        /// <summary>
        /// XML namespace URI for business vocabulary XML part.
        /// </summary>
        public const string BomVocNamespaceUri = "http://schemas.ilog.com/Rules/7.0/BusinessDomain";

        #endregion

        #region Message support

        /// <summary>
        /// Gets the message log.
        /// </summary>
        protected ErrorMessageLog MessageLog { get; private set; }

        /// <summary>
        /// Gets the errors.
        /// </summary>
        protected List<ErrorMessage> Errors { get; private set; }

        #endregion

        #region Public properties

        /// <summary>
        /// This data store AddIn.
        /// </summary>
        public RsoAddIn AddIn { get; private set; }

        /// <summary>
        /// Gets the rule document settings.
        /// </summary>
        public RsoDocumentSettings Settings { get; private set; }

        /// <summary>
        /// The templates.
        /// </summary>
        public RuleArtifactTemplateCollection Templates { get; private set; }

        /// <summary>
        /// The Office document custom XML parts collection 
        /// </summary>
        public CustomXMLParts CustomXmlParts { get; private set; }

        /// <summary>
        /// This data store rule model.
        /// </summary>
        public RuleModel RuleModel { get; private set; }

        /// <summary>
        /// This data store rule execution server manager.
        /// </summary>
        public RsoServerController ServerController { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the Office document rules are handled by the .NET rule engine or by the Java one.
        /// </summary>
        /// <value>
        /// <c>false</c> if the Office document rules are handled by the .NET rule engine, <c>true</c> if they
        /// are handled by the Java one.
        /// </value>
        public bool IsJavaRuleDoc { get; private set; }

        /// <summary>
        /// The Rule Designer vocabulary in business terms.
        /// </summary>
        public IlrVocabulary Vocabulary { get; protected set; }
        #endregion

        #region Public methods

        /// <summary>
        /// Caches the data part after the first lookup, so a part replaced later by migration is
        /// not seen through this property.
        /// </summary>
        CustomXMLPart _documentDataPart;

        /// <summary>
        /// Gets the "RuleDocumentData" custom part that contains all informations about the Office document rules.
        /// If the part does not exists in the custom XML part collection, it is created.
        /// </summary>
        public CustomXMLPart DocumentDataPart
        {
            get
            {
                if (_documentDataPart == null)
                {
                    _documentDataPart = CustomXmlParts.SelectSinglePart(DataNamespaceUri);
                    if (_documentDataPart == null)
                   {
                        // An empty namespace on Add gives a part whose namespace comes from the
                        // root element loaded on the next line.
                        _documentDataPart = CustomXmlParts.Add(string.Empty, missing);
                        // The root carries the same URI as DataNamespaceUri, so a later
                        // SelectSinglePart(DataNamespaceUri) finds this part.
                        _documentDataPart.LoadXML(@"<RuleDocumentData xmlns=""http://schemas.ilog.com/Rules/7.0/RuleDocumentData""><RuleArtifacts/></RuleDocumentData>");
                   }
                }
                return _documentDataPart;
            }
        }

        /// <summary>
        /// Searches the custom part matching the specified namespace URI.
        /// </summary>
        /// <param name="namespaceUri">The namespace URI looked for.</param>
        /// <returns>The custom part found or <c>null</c> otherwise.</returns>
        protected CustomXMLPart FindPart(string namespaceUri)
        {
            return CustomXmlParts.SelectSinglePart(namespaceUri);
        }

        /// <summary>
        /// Loads data from the document custom XML parts.
        /// </summary> 
        /// <returns>A value indicating whether loading data succeds or not.</returns>
        virtual public RsoLoadDataResult Load()
        {
            RsoLoadDataResult result = LoadCore();
            OnLoadCompleted(result);
            return result;
        }

        /// <summary>
        /// Core Loads data from the document custom XML parts.
        /// </summary> 
        /// <returns>A value object representing the method result.</returns>
        virtual protected RsoLoadDataResult LoadCore()
        {
            // The order matters: settings supply RuleCulture, which the vocabulary load and the
            // locale check both read.
            bool result = LoadSettings();

            if (result)
                result = LoadVocabulary();

            // Vocabulary or settings failure returns (false, false) without touching document
            // data, so no migration runs.
            if (!result)
                return new RsoLoadDataResult(false, false);

            RsoLoadDataResult loadResult = LoadDocumentData();

            // Templates are only read after document data succeeds; when it fails, the failed
            // loadResult is returned and Templates stays null.
            if (loadResult.Succeded)
                result = LoadTemplates();

            // A template failure also discards the migration flag and reports (false, false).
            if (!result)
                return new RsoLoadDataResult(false, false);

            return loadResult;
        }

        /// <summary>
        /// Called when load completed.
        /// </summary>
        /// <param name="result">The result.</param>
        virtual protected void OnLoadCompleted(RsoLoadDataResult result)
        {
        }


        /// <summary>
        /// Loads rule document settings.
        /// </summary>
        /// <returns><c>true</c> if the settings has been successfuly read from the document, otherwise <c>false</c></returns>
        protected virtual bool LoadSettings()
        {
            return Settings.Load();
        }

        /// <summary>
        /// Loads vocabulary from either a business model part or a vocabulary part or both depending
        /// on what is found in the custom parts collection. It sets the 'Vocabulary' property.
        /// </summary>
        /// <returns><c>true</c> if loading vocabulary succeded otherwise <c>false</c>/></returns>
        protected bool LoadVocabulary()
        {
            IlrVocabulary vocabulary;
            bool result = LoadVocabulary(AddIn, CustomXmlParts, Settings.RuleCulture, out vocabulary);
            Vocabulary = vocabulary;
            return result;
        }

        /// <summary>
        /// Loads vocabulary from either a business model part or a vocabulary part or both depending
        /// on what is found in the custom parts collection.
        /// </summary>
        /// <param name="addIn">The Office <see cref="RsoAddIn"/>.</param>
        /// <param name="parts">The document custom XML part collection</param>
        /// <param name="culture">The locale culture to use.</param>
        /// <param name="vocabulary">[out] The loaded vocabulary.</param>
        /// <returns><c>true</c> if loading vocabulary succeded otherwise <c>false</c>/></returns>
        protected static bool LoadVocabulary
            (RsoAddIn addIn, CustomXMLParts parts, CultureInfo culture, out IlrVocabulary vocabulary)
        {
            vocabulary = null;

            // load verbalizer
            IlrBRLDFRegistry.ResetBRLDFRegistryExceptions();

            // Looked up here but only used after the verbalizer check; a verbalizer failure
            // returns false whatever parts exist.
            CustomXMLPart bmxPart = parts.SelectSinglePart(BmxNamespaceUri);
            IlrBRLDFRegistry.LoadRegisteredVerbalizer(culture);

            ArrayList registryExceptions = IlrBRLDFRegistry.GetBRLDFRegistryExceptions();
            if (registryExceptions != null && registryExceptions.Count > 0)
            {
                string error = RsoAddInMessages.GetString("LoadVerbalizerError.Message", culture.DisplayName);
                string details = registryExceptions.Cast<Exception>().StringConcat(Environment.NewLine, e => e.Message, null).ToString();
                addIn.ReportError(null, error, details);
                return false;
            }

            LoadResult loadResult;

            // load vocabulary 
            if (bmxPart != null)
                loadResult = LoadVocabularyFromBmx(bmxPart, culture);
            else
            {
                CustomXMLPart bomVocPart = parts.SelectSinglePart(BomVocNamespaceUri);
                if (bomVocPart != null)
                    loadResult = LoadVocabularyFromBomVoc(bomVocPart, culture);
                else
                {
                    CustomXMLPart vocxPart = parts.SelectSinglePart(VocxNamespaceUri);
                    if (vocxPart != null)
                        loadResult = LoadVocabularyFromVocx(vocxPart, culture);
                    else
                    {
                        // With no vocabulary part at all, a warning is reported and an empty
                        // vocabulary is built from an empty model, so loading can still succeed.
                        string error = RsoAddInMessages.GetString("RsoMissingVocabulary.Message");
                        addIn.ReportWarning(null, error, null);

                        loadResult = new LoadResult();
                        try
                        {
                            loadResult.Data = VocabularyBuilder.CreateVocabulary(new BomModel(), culture);
                        }
                        catch (Exception e)
                        {
                            loadResult.Error = RsoAddInMessages.GetString("RsoCreateVocabularyError.Message");
                            loadResult.ErrorDetails = e.Message;
                        }
                    }
                }
            }

            // Every branch reports its own error here and leaves vocabulary null.
            if (loadResult.Error != null)
            {
                addIn.ReportError(null, loadResult.Error, loadResult.ErrorDetails);
                return false;
            }

            vocabulary = (IlrVocabulary)loadResult.Data;
            return true;
        }

        /// <summary>
        /// Loads the specified BMX part.
        /// </summary>
        /// <param name="bmxPart">The BMX part to load.</param>
        /// <returns>The loaded business model or the loading issue.</returns>
        protected static LoadResult LoadBmxPart(CustomXMLPart bmxPart)
        {
            if (bmxPart == null)
                throw new ArgumentNullException("bmxPart");

            LoadResult loadResult = new LoadResult();
            BomModel model = new BomModel();
            XmlValidator validator = new XmlValidator();

            // Schema errors go to the validator log instead of being thrown, so they are checked
            // after LoadModel returns.
            XmlReaderSettings readerSettings = validator.CreateReaderSettings();
            readerSettings.Schemas.Add(XmlRuleUtilities.GetBmxSchema());

            XmlReader reader = null;
            try
            {
                reader = XmlReader.Create(new StringReader(bmxPart.DocumentElement.XML), readerSettings);
                model.LoadModel(reader);

                string details = validator.GetErrorLog();
                if (details != null)
                {
                    loadResult.Error = RsoAddInMessages.GetString("RsoInvalidVocabulary.Message");
                    loadResult.ErrorDetails = details;
                }
            }
            catch (BomSerializationException e)
            {
                loadResult.Error = RsoAddInMessages.GetString("RsoInvalidVocabulary.Message");
                // The validator log is preferred over the exception text, because a schema problem
                // is the more useful detail.
                loadResult.ErrorDetails = validator.GetErrorLog() ?? e.Message;
            }
            catch (Exception e)
            {
                loadResult.Error = RsoAddInMessages.GetString("RsoInvalidVocabulary.Message");
                loadResult.ErrorDetails = validator.GetErrorLog() ?? e.Message;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }

            // Data holds the model even when Error is set; callers must check Error before using
            // it.
            loadResult.Data = model;
            return loadResult;
        }

        /// <summary>
        /// Loads the vocabulary from the specified bmx part.
        /// The vocabulary has to be present.
        /// It returns a result object containing either a vocabulary or an error message.
        /// </summary>
        /// <param name="bmxPart">The bmx part from which the vocabulary must be loaded.</param>
        /// <param name="culture">The vocabulary culture.</param>
        /// <returns>The vocabulary or an error.</returns>
        protected static LoadResult LoadVocabularyFromBmx(CustomXMLPart bmxPart, CultureInfo culture)
        {
            LoadResult loadResult = LoadBmxPart(bmxPart);
            if (loadResult.Error == null)
            {
                BomModel model = (BomModel)loadResult.Data;
                try
                {
                    // The boot vocabulary is imported into the model before building the
                    // vocabulary for the requested culture.
                    BomUtilities.ImportBootVocabulary(model, culture);
                    loadResult.Data = VocabularyBuilder.CreateVocabulary(model, culture);
                }
                catch (Exception e)
                {
                    loadResult.Error = RsoAddInMessages.GetString("RsoCreateVocabularyError.Message");
                    loadResult.ErrorDetails = e.Message;
                }
            }

            return loadResult;
        }

        protected static LoadResult LoadVocabularyFromBomVoc(CustomXMLPart bomVocPart, CultureInfo culture)
        {
            // Value extensions are initialized before reading, on every call.
            BomValueExtensionManager.Initialize();
            LoadResult loadResult = new LoadResult();
            try
            {
                XmlSchemaSet schemaSet = new XmlSchemaSet();
                schemaSet.Add(LoadSchema(BomVocNamespaceUri));
                // Validation errors are thrown so the catch below reports them with the common
                // invalid vocabulary message.
                ErrorMessage[] validateResult = XmlValidator.Validate(new StringReader(bomVocPart.XML), schemaSet);
                if (validateResult != null && validateResult.Length > 0)
                    throw new Exception(XmlValidator.GetErrorLog(validateResult));
                // The ObjectModel and Vocabulary children hold the two serialized parts as element
                // text; a missing child ends in the catch below.
                CustomXMLNode objectModel = bomVocPart.DocumentElement.Element("ObjectModel");
                CustomXMLNode vocabulary = bomVocPart.DocumentElement.Element("Vocabulary");
                IlrVocabulary result = IlrBOMVocabularySerializer.ReadBOMVocabulary(new StringReader(objectModel.Text),
                                                                                    new StringReader(vocabulary.Text),
                                                                                    culture,
                    IlrObjectModel_Constants.Platform.DOTNET);
                loadResult.Data = result;
            }
            catch (Exception e)
            {
                loadResult.Error = RsoAddInMessages.GetString("RsoInvalidVocabulary.Message");
                loadResult.ErrorDetails = e.Message;
            }

            return loadResult;
        }

        private static LoadResult LoadVocabularyFromVocx(CustomXMLPart vocxPart, CultureInfo culture)
        {
            if (vocxPart == null)
                throw new ArgumentNullException("vocxPart");

            LoadResult loadResult = new LoadResult(); ;
            try
            {
                // An empty vocabulary of the target culture is created and then filled in place by
                // the serializer.
                IlrVocabulary vocabulary = IlrVocabularyHelper.CreateVocabulary(culture);

                IlrVocabularyXmlDOMSerializer serializer = new IlrVocabularyXmlDOMSerializer();

                using (TextReader reader = new StringReader(vocxPart.XML))
                {
                    serializer.ReadVocabulary(vocabulary, reader, null);
                }
                loadResult.Data = vocabulary;
            }
            catch (Exception e)
            {
                loadResult.Error = RsoAddInMessages.GetString("RsoInvalidVocabulary.Message");
                loadResult.ErrorDetails = e.Message;
            }

            return loadResult;
        }

        bool LoadTemplates()
        {
            // With no templates part the collection is empty and loading succeeds.
            CustomXMLPart templatesPart = CustomXmlParts.SelectSinglePart("http://schemas.ilog.com/Rules/7.0/RuleDocumentTemplates");

            if (templatesPart == null)
            {
                Templates = new RuleArtifactTemplateCollection();
                return true;
            }

            XmlValidator validator = new XmlValidator();

            XmlReaderSettings readerSettings = validator.CreateReaderSettings();
            readerSettings.Schemas = XmlRuleUtilities.GetBuiltIxbeLixSchemaSet();
            readerSettings.Schemas.Add(RuleDocUtilities.GetRuleDocTemplatesSchema());

            XmlDocument templateReader = new XmlDocument();
            using (XmlReader reader = XmlReader.Create(new StringReader(templatesPart.XML), readerSettings))
            {
                templateReader.Load(reader);
                // Schema errors are reported but do not stop loading; templates are still read
                // from the loaded document.
                if (validator.HasError)
                {
                    string msg = RsoAddInMessages.GetString("RsoInvalidRuleDocTemplates.Message");
                    AddIn.ReportErrors(null, msg, validator.GetErrors());
                }
            }

            XmlNamespaceManager ns = new XmlNamespaceManager(templateReader.NameTable);
            ns.AddNamespace("rdt", "http://schemas.ilog.com/Rules/7.0/RuleDocumentTemplates");

            List<RuleArtifactTemplate> templates = new List<RuleArtifactTemplate>();

            RuleModelBuilder builder = new RuleModelBuilder(RuleModel);
            foreach (XmlElement templateElt in templateReader.DocumentElement.SelectNodes(@"./rdt:RuleTemplate|./rdt:DecisionTableTemplate", ns))
            {
                XmlElement artifactElt = null;
                RuleArtifact artifact = null;
                // Only the first Rule or DecisionTable child in its language namespace is read;
                // other template kinds are skipped.
                if (templateElt.LocalName == "RuleTemplate")
                {
                    artifactElt = templateElt.Element("Rule", "http://schemas.ilog.com/Rules/7.0/RuleLanguage");
                    artifact = builder.ReadArtifact(artifactElt, null);
                }
                else if (templateElt.LocalName == "DecisionTableTemplate")
                {
                    artifactElt = templateElt.Element("DecisionTable", "http://schemas.ilog.com/Rules/7.0/DecisionTable");
                    artifact = builder.ReadArtifact(artifactElt, null);
                }


                if (artifact != null && artifactElt != null)
                {
                    // Properties are created for the artifact type namespace and read from the
                    // template element itself, not from the artifact element.
                    var properties = RuleModel.CreateEmptyProperties(artifact.ArtifactType.Namespace);
                    properties.Deserialize(templateElt);

                    RuleArtifactTemplate template = CreateTemplate(properties, templateElt, artifact, artifactElt);
                    // The base CreateTemplate returns null, so without an override Templates ends
                    // up empty.
                    if (template != null)
                        templates.Add(template);
                }
            }

            Templates = new RuleArtifactTemplateCollection(templates);


            return true;
        }

        /// <summary>
        /// Creates the template.
        /// </summary>
        /// <param name="templateProperties">The template properties.</param>
        /// <param name="templateElt">The template element.</param>
        /// <param name="artifact">The template artifcat.</param>
        /// <param name="artifactElt">The artifact element.</param>
        /// <returns>a <see cref="RuleArtifactTemplate"/>.</returns> 
        virtual protected RuleArtifactTemplate CreateTemplate(RuleProperties templateProperties, XmlElement templateElt, RuleArtifact artifact, XmlElement artifactElt)
        {
            // Subclasses build the template; null means the template is left out.
            return null;
        }

        /// <summary>
        /// Load the data from the RuleDocumentData XML Custom Part.
        /// </summary>
        /// <returns>a <code>LoadResult</code> object containing the migration flag.</returns>
        protected RsoLoadDataResult LoadDocumentData()
        {
            // Without a rule model there is nothing to fill, so this counts as success with no
            // migration.
            if (RuleModel == null)
                return new RsoLoadDataResult(true, false);

            CustomXMLPart documentDataPart = CustomXmlParts.SelectSinglePart(Data30NamespaceUri);
            bool migrationPerformed = false;
            if (documentDataPart != null)
            {
                // A part in the old namespace is rewritten and added back under the current one,
                // so the lookup below can find it.
                MigrateDocumentData(documentDataPart);
                migrationPerformed = true;
            }

            documentDataPart = CustomXmlParts.SelectSinglePart(DataNamespaceUri);
            // A document without a data part fails without reporting an error.
            if (documentDataPart == null)
                return new RsoLoadDataResult(false, false);

            bool loaded = true;
            string error;
            string errorDetails;
            if (!TryLoadDocumentData(documentDataPart, out error, out errorDetails))
            {
                AddIn.ReportError(null, error, errorDetails);
                loaded = false;
            }
            else
            {
                OnDocumentDataLoaded(migrationPerformed);
            }

            return new RsoLoadDataResult(loaded, migrationPerformed);
        }

        class XmlSchemaResolver : IRuleSchemaResolver
        {
            private readonly CustomXMLParts _customXmlParts;

            public XmlSchemaResolver(CustomXMLParts customXmlParts)
            {
                _customXmlParts = customXmlParts;
            }

            public XmlSchema GetSchema(string targetNamespace)
            {
                // Schemas referenced by the data are searched among the document's own XML Schema
                // parts, matched on targetNamespace.
                CustomXMLPart part = _customXmlParts.SelectParts("http://www.w3.org/2001/XMLSchema").
                    FirstOrDefault(p => p.DocumentElement.GetAttribute("targetNamespace") == targetNamespace);

                if (part == null)
                    return null;

                using (XmlReader reader = XmlReader.Create(new StringReader(part.XML)))
                {
                    return XmlSchema.Read(reader, null);
                }
            }
        }

        bool TryLoadDocumentData(CustomXMLPart dataPart, out string error, out string errorDetails)
        {
            error = null;

            XmlValidator validator = new XmlValidator();
            XmlSchemaSet schemaSet = new XmlSchemaSet();
            schemaSet.Add(XmlRuleUtilities.GetRulePropertiesSchema());
            schemaSet.Add(LoadSchema(DataNamespaceUri));
            XmlReader reader = validator.CreateReader(new StringReader(dataPart.XML), schemaSet);
            // The document is read to its end only so the validator collects every schema error;
            // nothing is kept.
            while (reader.Read())
            {
            }

            errorDetails = validator.GetErrorLog();
            if (errorDetails != null)
            {
                error = RsoAddInMessages.GetString("RsoInvalidRuleDocData.Message");
                return false;
            }

            // Normalize the locale of all rule artifacts
            if (!NormalizeArtifactsLocale(dataPart))
            {
                error = RsoAddInMessages.GetString("RuleLocaleMismatch.Message", Settings.RuleCulture.DisplayName);
                return false;
            }

            // The part is read again because the locale normalization above may have changed its
            // XML.
            reader = XmlReader.Create(new StringReader(dataPart.XML));
            try
            {
                // EndUpdate in finally always balances this call, even when deserializing throws.
                RuleModel.BeginUpdate();

                RuleModelSerializer ruleModelSerializer = new RuleModelSerializer(RuleModel, null);
                ruleModelSerializer.NamespaceUri = DataNamespaceUri;
                ruleModelSerializer.DeSerialize(reader, new XmlSchemaResolver(CustomXmlParts));
            }
            catch (Exception e)
            {
                error = RsoAddInMessages.GetString("RsoInvalidRuleDocData.Message");
                errorDetails = e.Message;
            }
            finally
            {
                RuleModel.EndUpdate();
                reader.Close();
            }

            return error == null;
        }

        bool NormalizeArtifactsLocale(CustomXMLPart dataPart)
        {
            CultureInfo culture = Settings.RuleCulture;

            // Only direct children of RuleArtifacts are checked; ArtifactRef entries and artifacts
            // with no Properties or Locale are skipped.
            CustomXMLNode residualData = dataPart.DocumentElement.Element("RuleArtifacts");

            // No rules
            if (residualData == null)
                return true;

            // The query is lazy, so each foreach below runs it again over the current part.
            var nodes =
                    from elt in residualData.Elements()
                    where elt.BaseName != "ArtifactRef"
                    where elt.Element("Properties") != null
                    select elt.Element("Properties").Element("Locale") into localeElt
                    where localeElt != null
                    select localeElt;

            // Check that the reload culture is compatible with all locales
            RuleLocaleConverter converter = new RuleLocaleConverter();
            foreach (CustomXMLNode localeNode in nodes)
            {
                object locale = converter.ConvertFromInvariantString(localeNode.Text);
                // A locale is accepted when it equals the culture or the culture's parent; for a
                // culture fr-FR, a locale of fr or fr-FR passes, en-US fails.
                if (!object.Equals(locale, culture) && !object.Equals(culture.Parent, locale))
                    return false;
            }

            // Normalize artifacts locale
            string invariantLocale = converter.ConvertToInvariantString(culture);
            foreach (CustomXMLNode localeNode in nodes)
                localeNode.Text = invariantLocale;

            return true;
        }

        private void MigrateDocumentData(CustomXMLPart dataPart)
        {
            // The old part is parsed, migrated in memory, then deleted and replaced by the
            // migrated XML.
            XDocument root = XDocument.Parse(dataPart.XML);
            RuleDocMigrationTool.MigrateDocumentData(root);

            dataPart.Delete();
            CustomXmlParts.Add(root.ToString(SaveOptions.None), missing);
        }

        /// <summary>
        /// Called when document data loaded.
        /// </summary>
        /// <param name="migrationPerformed">if set to <c>true</c> when migration performed.</param>
        protected virtual void OnDocumentDataLoaded(bool migrationPerformed)
        {
        }

        /// <summary>
        /// Only errors are kept; warnings and information are dropped.
        /// </summary>
        void OnMessage(object sender, ErrorMessageEventArgs e)
        {
            if (e.Message.Severity == ErrorMessageSeverity.Error)
                Errors.Add(e.Message);
        }

        /// <summary>
        /// Loads the XML schema for namespace.
        /// </summary>
        /// <param name="namespaceURI">The namespace URI.</param>
        /// <returns>an <see cref="XmlSchema"/>.</returns>
        internal static XmlSchema LoadSchema(string namespaceURI)
        {
            // The current data schema comes from RuleDocUtilities rather than from the embedded
            // resources.
            if (namespaceURI.Equals("http://schemas.ilog.com/Rules/7.0/RuleDocumentData"))
                return RuleDocUtilities.GetRuleDocDataSchema();

            XmlSchema schema = null;
            using (Stream schemaStream = GetXmlSchemaResourceStream(namespaceURI))
            {
                // An unknown namespace gives no stream, and the method then returns null.
                if (schemaStream != null)
                    schema = XmlSchema.Read(schemaStream, null);
            }
            return schema;

        }

        /// <summary>
        /// Gets the stream representation of XML Schema file corresponding to a namespace URI.
        /// </summary>
        /// <param name="namespaceURI">The namespace URI.</param>
        /// <returns>a <see cref="Stream"/></returns>
        private static Stream GetXmlSchemaResourceStream(string namespaceURI)
        {
            string schemaFileName = null;
            if (namespaceURI.Equals("http://schemas.ilog.com/Rules/3.0/RuleDocumentSettings"))
                schemaFileName = "RuleDocumentSettings.xsd";
            else if (namespaceURI.Equals(BomVocNamespaceUri))
                schemaFileName = "BusinessDomain.xsd";

            if (schemaFileName != null)
            {
                Assembly assembly = typeof(RsoAddIn).Assembly;
                // The resource name is built from the RsoAddIn namespace, so the schema files must
                // stay embedded under its Schemas folder.
                return assembly.GetManifestResourceStream(typeof(RsoAddIn).Namespace + ".Schemas." + schemaFileName);
            }
            return null;
        }

        protected class LoadResult
        {
            /// <summary>
            /// Data is the loaded object; it can still be set when Error is set.
            /// </summary>
            public object Data { get; set; }
            public string Error { get; set; }
            public string ErrorDetails { get; set; }
        }
        #endregion

        /// <summary>
        /// Type.Missing is passed for optional COM arguments in the Office interop calls.
        /// </summary>
        static readonly object missing = Type.Missing;
    }
}
