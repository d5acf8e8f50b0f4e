/*
 * Stores rule-model data as custom XML parts inside Office Open XML packages and reads it back.
 * Saving copies a template or the input stream to the output, stamps the core document properties,
 * then writes user extension schemas, the serialized rule artifacts, the business object model and
 * a settings part holding culture and default package. Loading opens the package read-only, reads
 * settings first so the culture is known, then the model, the rule artifacts and, on request, the
 * ruleset parameter and user schema descriptors. When a synchronization part is present, a nested
 * manager feeds its log and the document's rule, decision table and ruleflow streams to a nested
 * analyzer that sorts each artifact by hash into added, modified, unchanged or removed. The same
 * analyzer can also rewrite that log with new hashes and versions.
 */
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Model;
using ILOG.Rules.Xml;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using ILOG.Rules.TeamServer.Office2007.Properties;
using System.Linq;

namespace ILOG.Rules.TeamServer.Office2007
{
	/// <summary>
	/// Subclasses supply the artifact streams for sync analysis, extra settings elements and
	/// whether external references are serialized. SaveNewDocument falls back to a built-in empty
	/// package only when the instance is a WordDocument or ExcelDocument.
	/// </summary>
	[EditorBrowsable (EditorBrowsableState.Never)]
	public abstract class OfficeDocument : RuleArtifactDocument
	{
		#region Constants

		/// <summary>
		/// Location URIs are used only when a part is created; existing parts are found by the
		/// namespace they declare, through GetCustomXmlPart.
		/// </summary>
		public const string RuleDocDataLocationUri = "/customXml/RuleData";
		public const string RuleDocBomLocationUri = "/customXml/BusinessObjectModel";
		public const string RuleDocSynchroLocationUri = "/customXml/Synchronization";
		/// <summary>
		/// Prefix for user schema parts; GetLocationUri appends text taken from the schema's target
		/// namespace.
		/// </summary>
		public const string RuleDocUserSchemaUri = "/customXml/";

		/// <summary>
		/// Identifies the rule data part when searching the package and is also the namespace of
		/// its RuleDocumentData root element.
		/// </summary>
		public const string RuleDocumentDataNamespaceUri = "http://schemas.ilog.com/Rules/7.0/RuleDocumentData";
		public const string RuleDocumentSettingsNamespaceUri = "http://schemas.ilog.com/Rules/3.0/RuleDocumentSettings";
		public const string RuleDocumentSettingsLocationUri = "/customXml/RuleDocumentSettings";

		/// <summary>
		/// XmlNSBom and XmlNSSy identify the BOM and synchronization parts; XmlNSRl, XmlNSRm and
		/// XmlNSRp make up the default Xmlns list, and XmlNSRl is one of the accepted rule
		/// namespaces in AnalyzeBlx.
		/// </summary>
		internal const string XmlNSBom = "http://schemas.ilog.com/Rules/1.1/BusinessModel";
		internal const string XmlNSRl = "http://schemas.ilog.com/Rules/7.0/RuleLanguage";
		internal const string XmlNSRm = "http://schemas.ilog.com/Rules/1.0/RuleModel";
		internal const string XmlNSRp = "http://schemas.ilog.com/Rules/1.1/Properties";
		internal const string XmlNSSy = "http://schemas.ilog.com/Rules/3.0/OfficeSynchronization";
		/// <summary>
		/// XML Schema namespace; GetUserSchemaParts searches raw part text for it, and new user
		/// schema parts declare it.
		/// </summary>
		const string _xmlNSUs = "http://www.w3.org/2001/XMLSchema";

		/// <summary>
		/// Element names inside the settings part; GetLanguage and InitializeDefaultPackage match
		/// them by name, ignoring namespace.
		/// </summary>
		const string _ruleCultureTag = "RuleCulture";
		const string _defaultPackageTag = "DefaultPackage";

		internal const string RuleDocumentSettings = "RuleDocumentSettings";

		internal const string XmlNSRlPrefix = "ru";
		internal const string XmlNSRpPrefix = "brprop";
		internal const string XPathNSPrefix = "bom";

		#endregion

		#region Constructors

		/// <summary>
		/// Each constructor ends with Culture set from the descriptor's publishing language.
		/// </summary>
		protected OfficeDocument(string name, string folder, RuleArtifactContainerType type)
			: base(name, folder, type)
		{
			InitializeCulture();
		}

		protected OfficeDocument(RuleArtifactContainerDescriptor descriptor)
			: base(descriptor)
		{
			InitializeCulture();
		}

		/// <summary>
		/// ReadContent calls InitializeCulture itself after the settings part has set the
		/// publishing language, so Culture reflects the stored language.
		/// </summary>
		protected OfficeDocument(string name, string folder, Stream documentStream, bool useSchemasAndParameters, RuleArtifactContainerType type)
			: base(name, folder, type)
		{
			AllowBomChanges = true;
			ReadContent(documentStream, useSchemasAndParameters);
		}

		/// <summary>
		/// Culture is computed once before reading and again inside ReadContent once the stored
		/// language is known.
		/// </summary>
		protected OfficeDocument(RuleArtifactContainerDescriptor descriptor, Stream documentStream, bool useSchemasAndParameters)
			: base(descriptor)
		{
			InitializeCulture();
			ReadContent(documentStream, useSchemasAndParameters);
		}

		/// <exclude />
		[EditorBrowsable (EditorBrowsableState.Never)]
		internal OfficeDocument(string name, string folder, BomModel model, string rulesetParameters, string userSchemas, RuleArtifactContainerType type)
			: base(name, folder, type)
		{
			// Builds a document from a supplied model and descriptors instead of a stream;
			// _wasLoadedFromFile stays false, so the Update* overrides below report a change.
			SetModel(model);
			UpdateRulesetParameters(rulesetParameters);
			UpdateUserSchemas(userSchemas);
			
			// Passes the same flag that ReadContent passes as useSchemasAndParameters.
			InitializeRuleModel(true);
			// Without a manager, GetStatus returns null and IsDeleted returns false.
			_synchronizationStatus = null;

			InitializeCulture();
		}

		/// <exclude />
		[CLSCompliant(false)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected OfficeDocument(RuleArtifactContainerDescriptor descriptor, BomModel model, string rulesetParameters, string userSchemas)
			: base(descriptor)
		{
			// Unlike the internal constructor, the descriptors are assigned directly rather than
			// through the Update* overrides.
			SetModel(model);
			RulesetParametersDescriptor = rulesetParameters;
			UserSchemasDescriptor = userSchemas;

			InitializeRuleModel(true);
			_synchronizationStatus = null;

			InitializeCulture();
		}

		#endregion

		#region Fields

		/// <summary>
		/// Item id given to the rule data part; a fresh Guid is made each time
		/// CreateRuleArtifactStore creates that part.
		/// </summary>
		protected Guid _dataStoreItemId;
		/// <summary>
		/// Set only by ReadContent, and only when the loaded package has a synchronization part.
		/// </summary>
		private SynchronizationStatusManager _synchronizationStatus;
		/// <summary>
		/// Path of a package to copy for new documents; ignored when empty or when the file does
		/// not exist.
		/// </summary>
		private string _templateFile;
		private List<string> _xmlns;
		/// <summary>
		/// True once ReadContent ran; while false the Update* overrides always return true.
		/// </summary>
		private bool _wasLoadedFromFile;

		#endregion

		#region Properties

		/// <exclude />
		public CultureInfo Culture { get; private set; }

		/// <summary>
		/// Artifacts of the local rule model flagged as external references;
		/// MustUpdateExternalReferenceArtifact checks their names against the repository.
		/// </summary>
		IEnumerable<ILOG.Rules.Model.RuleArtifact> ExternalReferenceArtifacts
		{
			get { return RuleModel.AllArtifacts.Where(artifact => artifact.IsExternalRef); }
		}

		public string TemplateFile
		{
			get { return _templateFile; }
			set { _templateFile = value; }
		}

		/// <summary>
		/// Namespaces declared on the rule data part when CreateRuleArtifactStore makes it. The
		/// list is built lazily with four entries and returned as is, so callers can add to it
		/// before a save.
		/// </summary>
		public List<string> Xmlns
		{
			get
			{
				if (_xmlns == null)
				{
					_xmlns = new List<string> { XmlNSRl, XmlNSRm, XmlNSRp, RuleDocumentDataNamespaceUri };
				}
				return _xmlns;
			}
		}

		/// <summary>
		/// Gates AddBomStore; the constructors set it to true.
		/// </summary>
		public bool AllowBomChanges { get; set; }

		/// <summary>
		/// When set, repository artifacts that the local model lacks are added to the rule data
		/// part only for the duration of a save.
		/// </summary>
		public RuleModel RepositoryRuleModel { get; set; }

		protected abstract bool MustSaveExternalReference { get; }

		#endregion

		#region Methods

        #region RuleModel

        /// <exclude />
		[EditorBrowsable (EditorBrowsableState.Never)]
		internal static PackagePart GetRuleArtifactStore(Package package)
        {
            // Looks the part up by namespace; callers treat a null result as no such part and
            // create one.
            PackagePart documentMainPart = OpenXmlUtilities.GetMainDocumentPart(package);
            PackagePart rulesXmlPart = OpenXmlUtilities.GetCustomXmlPart(documentMainPart, RuleDocumentDataNamespaceUri);

            return rulesXmlPart;
        }

        private PackagePart CreateRuleArtifactStore(Package package)
        {
            PackagePart documentMainPart = OpenXmlUtilities.GetMainDocumentPart(package);
            _dataStoreItemId = Guid.NewGuid();
            PackagePart rulesXmlPart = OpenXmlUtilities.CreateCustomXmlPart(documentMainPart, RuleDocDataLocationUri, Xmlns.ToArray(), _dataStoreItemId);

            return rulesXmlPart;
        }

        /// <summary>
        /// Serializes the whole rule model into the rule data part. Repository artifacts missing
        /// locally are first cloned into the model, every artifact's Locale is aligned with
        /// Culture, and the model is written through a serializer told which artifacts count as
        /// external. The finally block removes the clones again, so RuleModel has the same
        /// artifacts after the call, even if serialization throws. The result is always true.
        /// </summary>
        protected virtual bool AddRuleArtifactsInStore(PackagePart rulesXmlPart)
        {
            List<ILOG.Rules.Model.RuleArtifact> importedArtifacts = new List<ILOG.Rules.Model.RuleArtifact>();
            try
            {
                if (RepositoryRuleModel != null)
                {
                    foreach (ILOG.Rules.Model.RuleArtifact externalArtifact in RepositoryRuleModel.AllArtifacts)
                    {
                        // A null lookup by Guid means the artifact exists only in the repository
                        // model.
                        if (RuleModel.AllArtifacts[externalArtifact.Guid] == null)
                        {
                            // Gets copied properties instead of sharing the repository artifact's
                            // instances.
                            ILOG.Rules.Model.RuleArtifact ra = new ILOG.Rules.Model.RuleArtifact(externalArtifact.ArtifactType, CloneProperties(externalArtifact));
                            // The clone points at no source file.
                            ra.SourcePath = null;
                            importedArtifacts.Add(ra);
                            RuleModel.AddRuleArtifact(ra);
                        }
                    }
                }

                // Force language update
                foreach (ILOG.Rules.Model.RuleArtifact artifact in RuleModel.AllArtifacts)
                {
                    // Compared by LCID: a stored fr-FR (1036) Locale with Culture en-US (1033) is
                    // overwritten, while a matching LCID keeps the existing value.
                    object l = artifact.Properties["Locale"];
                    if ((l == null) || ((CultureInfo)l).LCID != Culture.LCID)
                    {
                        artifact.Properties["Locale"] = Culture;
                    }
                }
                
                RuleModelSerializer serializer = new RuleModelSerializer(RuleModel, null);
                serializer.NamespaceUri = RuleDocumentDataNamespaceUri;
                // Artifacts with no local RuleArtifacts entry, including the clones added above,
                // count as external references.
                serializer.ExternalRefPredicate = IsExternalReference;
                serializer.SerializeExternalRefs = MustSaveExternalReference;
                // FileMode.Create replaces any earlier content of the part.
                using (XmlWriter writer = new XmlTextWriter(rulesXmlPart.GetStream(FileMode.Create, FileAccess.Write), null))
                {
                    serializer.Serialize(writer, "RuleDocumentData", RuleSchemaWriteMode.External);
                }
            }
            finally
            {
                // Runs on success and failure, undoing the additions made above.
                if (importedArtifacts.Count > 0)
                {
                    foreach (ILOG.Rules.Model.RuleArtifact ra in importedArtifacts)
                    {
                        RuleModel.RemoveRuleArtifact(ra);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Copies an artifact's properties by round trip through XML: they are serialized into a
        /// temporary element whose name and namespace match the artifact kind, then deserialized
        /// into fresh empty properties that RuleModel creates for the artifact type's namespace.
        /// </summary>
        RuleProperties CloneProperties(ILOG.Rules.Model.RuleArtifact artifact)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement e;
            // The first IsA test that matches picks the wrapper element.
            if (artifact.ArtifactType.IsA(RuleArtifactType.BrlRule))
            {
                e = doc.CreateElement("Rule", XmlNSRl);
                e.AppendChild(doc.CreateElement("Properties", XmlNSRl));
            }
            else if (artifact.ArtifactType.IsA(RuleArtifactType.Ruleflow))
            {
                e = doc.CreateElement("Ruleflow", "http://schemas.ilog.com/Rules/7.0/Ruleflow");
                e.AppendChild(doc.CreateElement("Properties", "http://schemas.ilog.com/Rules/7.0/Ruleflow"));
            }
            else if (artifact.ArtifactType.IsA(RuleArtifactType.DecisionTable))
            {
                e = doc.CreateElement("DecisionTable", "http://schemas.ilog.com/Rules/7.0/DecisionTable");
                e.AppendChild(doc.CreateElement("Properties", "http://schemas.ilog.com/Rules/7.0/DecisionTable"));
            }
            else
            {
                // For any other artifact type no wrapper element is built and null is passed to
                // Serialize and Deserialize.
                e = null;
            }
            artifact.Properties.Serialize(e);
            string ns = artifact.ArtifactType.Namespace;
            RuleProperties result = RuleModel.CreateEmptyProperties(ns);
            result.Deserialize(e);
            return result;
        }

        /// <summary>
        /// True when no RuleArtifacts entry has a Uuid equal to the artifact's Guid.
        /// </summary>
        private bool IsExternalReference(ILOG.Rules.Model.RuleArtifact artifact)
        {
            return !RuleArtifacts.Exists(
                delegate(RuleArtifact art)
                {
                    return art.Uuid == artifact.Guid;
                }
            );
        }

        /// <summary>
        /// Deserializes the rule data part into RuleModel, resolving user schemas from the same
        /// package.
        /// </summary>
        protected virtual void LoadRuleArtifactsFromStore(Package package, PackagePart rulesXmlPart)
        {
            RuleModelSerializer rms = new RuleModelSerializer(RuleModel, null);
            rms.NamespaceUri = RuleDocumentDataNamespaceUri;
            using (System.Xml.XmlReader reader = new XmlTextReader(rulesXmlPart.GetStream(FileMode.Open, FileAccess.Read)) { XmlResolver = null })
            {
                while (reader.Read() && (reader.LocalName != "RuleDocumentData" && reader.NamespaceURI != RuleDocumentDataNamespaceUri)) ;
                // Checked again after the scan because the loop also stops at the end of the
                // stream.
                if (reader.LocalName == "RuleDocumentData" && reader.NamespaceURI == RuleDocumentDataNamespaceUri)
                {
                    // Gives the deserializer access to the user schema parts of this package.
                    XmlSchemaResolver resolver = new XmlSchemaResolver(package);
                    rms.DeSerialize(reader, resolver);
                }
            }
        }

        /// <summary>
        /// Maps a schema target namespace to a schema part of the package, collected once at
        /// construction. GetSchema parses the part anew on each call and returns null for an
        /// unknown namespace.
        /// </summary>
        private class XmlSchemaResolver : IRuleSchemaResolver
        {
            private readonly Dictionary<string, PackagePart> _schemaParts;

            public XmlSchemaResolver(System.IO.Packaging.Package package)
            {
                _schemaParts = GetUserSchemaParts(package);
            }

            public System.Xml.Schema.XmlSchema GetSchema(string targetNamespace)
            {
                PackagePart schemaPart;
                // TryGetValue leaves schemaPart null for an unknown namespace.
                _schemaParts.TryGetValue(targetNamespace, out schemaPart);
                if (schemaPart != null)
                {
                    XmlSchema result;
                    using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(schemaPart.GetStream(FileMode.Open, FileAccess.Read)))
                    {
                        result = XmlSchema.Read(reader, null);
                    }
                    return result;
                }

                return null;
            }

        }

        /// <exclude />
		[EditorBrowsable (EditorBrowsableState.Never)]
		internal static PackagePart GetBomStore(Package package)
        {
            // Found by the BOM namespace; null means the package has no model.
            PackagePart documentMainPart = OpenXmlUtilities.GetMainDocumentPart(package);
            PackagePart bomXmlPart = OpenXmlUtilities.GetCustomXmlPart(documentMainPart, XmlNSBom);
            return bomXmlPart;
        }

        /// <summary>
        /// Unlike the rule data part, no item id is passed here.
        /// </summary>
        static PackagePart CreateRuleDocumentSettingsStore(Package package)
        {
            PackagePart documentMainPart = OpenXmlUtilities.GetMainDocumentPart(package);
            PackagePart settingsPart = OpenXmlUtilities.CreateCustomXmlPart(documentMainPart, RuleDocumentSettingsLocationUri, new string[] { RuleDocumentSettingsNamespaceUri });
            return settingsPart;
        }

        private static PackagePart CreateBomStore(Package package)
        {
            PackagePart documentMainPart = OpenXmlUtilities.GetMainDocumentPart(package);
            PackagePart bomXmlPart = OpenXmlUtilities.CreateCustomXmlPart(documentMainPart, RuleDocBomLocationUri, new string[] { XmlNSBom });
            return bomXmlPart;
        }

        /// <summary>
        /// Writes the business object model over the part's content only when a model exists and
        /// AllowBomChanges is true; otherwise the part is left as it was.
        /// </summary>
        private void AddBomStore(PackagePart rulesXmlPart)
        {
            BomModel model = BusinessObjectModel;
            if ((model != null) && AllowBomChanges)
            {
                using (System.Xml.XmlTextWriter writer = new XmlTextWriter(rulesXmlPart.GetStream(FileMode.Create, FileAccess.Write), null))
                {
                    model.SaveModel(writer);
                }
            }
        }

        /// <summary>
        /// Collects parts with content type application/xml whose text contains the XML Schema
        /// namespace. Each is keyed by the value of the first xmlns="..." found. Two parts with the
        /// same key keep the first one found.
        /// </summary>
        private static Dictionary<string, PackagePart> GetUserSchemaParts(System.IO.Packaging.Package package)
        {
            Dictionary<string, PackagePart> schemaParts = new Dictionary<string, PackagePart>();
            PackagePartCollection packageParts = package.GetParts();
            foreach (PackagePart part in packageParts)
            {
                if (string.Compare(part.ContentType, "application/xml", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    using (StreamReader sr = new StreamReader(part.GetStream(FileMode.Open, FileAccess.Read)))
                    {
                        string xml = sr.ReadToEnd();
                        // A plain text search, not XML parsing, so any mention of the XML Schema
                        // namespace qualifies the part.
                        if (xml.IndexOf(_xmlNSUs) != -1)
                        {
                            // The first default namespace declaration anywhere in the text is
                            // taken as the key.
                            int startTargetNamespaceValue = xml.IndexOf("xmlns=\"");
                            if (startTargetNamespaceValue != -1)
                            {
                                // 7 is the length of the text xmlns=" so the index lands on the
                                // value: for xmlns="urn:a" the key becomes urn:a.
                                startTargetNamespaceValue += 7;
                                int endTargetNamespaceValue = xml.IndexOf('\"', startTargetNamespaceValue);
                                string targetNamespace = xml.Substring(startTargetNamespaceValue, endTargetNamespaceValue - startTargetNamespaceValue);
                                // The first part seen for a namespace wins; later ones are not
                                // indexed.
                                if (!schemaParts.ContainsKey(targetNamespace))
                                {
                                    schemaParts.Add(targetNamespace, part);
                                }
                            }
                        }
                    }
                }
            }
            return schemaParts;
        }

        private static void AddUserSchemaInStore(PackagePart part, XmlSchema schema)
        {
            // Serializes the schema into the part's stream.
            using (XmlTextWriter writer = new XmlTextWriter(part.GetStream(FileMode.OpenOrCreate, FileAccess.Write), null))
            {
                schema.Write(writer);
            }
        }

        /// <summary>
        /// Creates a new custom part for a schema, placed at the location GetLocationUri derives
        /// from its target namespace.
        /// </summary>
        private static PackagePart CreateUserSchemaPart(Package package, string targetNamespace)
        {
            PackagePart documentMainPart = OpenXmlUtilities.GetMainDocumentPart(package);
            string locationUri = GetLocationUri(targetNamespace);
            PackagePart schemaPart = OpenXmlUtilities.CreateCustomXmlPart(documentMainPart, locationUri, new string[] { _xmlNSUs });
            return schemaPart;
        }

        static string GetLocationUri(string targetNamespace)
        {
            return RuleDocUserSchemaUri + targetNamespace.Substring(targetNamespace.IndexOf("://") + 4);
        }

        /// <summary>
        /// Accepts a null dictionary and returns null for an unknown namespace.
        /// </summary>
        private static PackagePart GetUserSchemaPart(IDictionary<string, PackagePart> schemaParts, string targetNamespace)
        {
            if ((schemaParts != null) && schemaParts.ContainsKey(targetNamespace))
            {
                return schemaParts[targetNamespace];
            }
            return null;
        }

        /// <summary>
        /// Derives two part names from the schema's location, the definition with a .xml suffix and
        /// a companion with Props.xml, removes the relationship to the definition, then deletes
        /// both parts.
        /// </summary>
        private static void DeleteUserSchemaPart(Package package, string targetNamespace)
        {
            string locationUri = GetLocationUri(targetNamespace);
            string schemaDefLocationUri = locationUri + ".xml";
            string schemaPropsLocationUri = locationUri + "Props.xml";
            OpenXmlUtilities.RemoveRelationship(package, new Uri(schemaDefLocationUri, UriKind.Relative));
            package.DeletePart(new Uri(schemaDefLocationUri, UriKind.Relative));
            package.DeletePart(new Uri(schemaPropsLocationUri, UriKind.Relative));
        }

        /// <exclude />
		[EditorBrowsable (EditorBrowsableState.Never)]
		internal static PackagePart GetSynchronizationStore(Package package)
        {
            PackagePart documentMainPart = OpenXmlUtilities.GetMainDocumentPart(package);
            PackagePart synchroXmlPart = OpenXmlUtilities.GetCustomXmlPart(documentMainPart, XmlNSSy);
            return synchroXmlPart;
        }

        /// <summary>
        /// Reports whether the stream holds a rule document for the given application: the
        /// Application value in the extended properties must equal appName exactly, and both the
        /// BOM part and the rule data part must exist. Any exception, from opening, parsing or
        /// lookup, gives false.
        /// </summary>
        protected static bool IsValid(Stream stream, string appName)
        {
            bool result = false;
            try
            {
                using (Package package = Package.Open(stream, FileMode.Open, FileAccess.ReadWrite))
                {
                    PackagePart bomXmlPart = GetBomStore(package);
                    PackagePart appPart = OpenXmlUtilities.GetAppPart(package);
                    // Entity resolution is switched off while loading the application properties
                    // part.
                    XmlDocument doc = new XmlDocument(new NameTable()) { XmlResolver = null };
                    doc.Load(appPart.GetStream(FileMode.Open, FileAccess.Read));
                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                    nsmgr.AddNamespace("extProps", "http://schemas.openxmlformats.org/officeDocument/2006/extended-properties");
                    if (doc.DocumentElement != null)
                    {
                        XmlNode appNode = doc.DocumentElement.SelectSingleNode("/extProps:Properties/extProps:Application", nsmgr);
                        // Ordinal, case-sensitive comparison with the application name.
                        if (appNode.InnerText == appName)
                        {
                            result = bomXmlPart != null;
                            if (result)
                            {
                                PackagePart documentMainPart = OpenXmlUtilities.GetMainDocumentPart(package);
                                PackagePart rulesXMlPart = OpenXmlUtilities.GetCustomXmlPart(documentMainPart, RuleDocumentDataNamespaceUri);
                                result = rulesXMlPart != null;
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
        #endregion

        #region Save

        /// <summary>
        /// The caller's culture becomes Culture before writing, so Locale properties and the
        /// settings part use it. A null input means a new document built from a template; otherwise
        /// the input package is copied and updated.
        /// </summary>
        public override void Save(Stream input, Stream output, CultureInfo currentCulture)
        {
            Culture = currentCulture;
            if (input == null)
            {
                SaveNewDocument(output);
            }
            else
            {
                UpdateDocument(input, output);
            }
        }

		/// <summary>
		/// Picks package bytes from the template file when it exists, else the built-in empty
		/// package for the subclass; any other subclass without a template gets an
		/// ArgumentException. The bytes go to the output, which is then reopened twice as a
		/// package, first to stamp the core properties and then to add the custom parts.
		/// </summary>
		protected virtual void SaveNewDocument(Stream output)
		{
			byte[] docBytes;
			if ((!string.IsNullOrEmpty(_templateFile)) && File.Exists(_templateFile))
			{
				docBytes = File.ReadAllBytes(_templateFile);
			}
			else
			{
				if (this is WordDocument)
				{
					docBytes = Resources.EmptyWordDocument;
				}
				else if (this is ExcelDocument)
				{
					docBytes = Resources.EmptyExcelDocument;
                }
                else
                {
                    throw new ArgumentException("No template file has been provided");
                }
			}

			output.Write(docBytes, 0, docBytes.Length);
			// Rewinds before each package open, since the write left the position at the end.
			output.Seek(0, SeekOrigin.Begin);
			UpdateCreatorAndCreationDate(output);
			output.Seek(0, SeekOrigin.Begin);
			SaveCustomParts(output);
		}

		/// <summary>
		/// Sets creator and last modifier to the current user name and both created and modified
		/// dates to the current UTC time in round-trip format, which ends in Z. Elements missing
		/// from the core part are skipped, and any failure is rethrown wrapped in a
		/// TeamServerException.
		/// </summary>
		private static void UpdateCreatorAndCreationDate(Stream output)
		{
			try
			{
				using (Package package = Package.Open(output, FileMode.Open, FileAccess.ReadWrite))
				{
					PackagePart corePart = OpenXmlUtilities.GetCorePart(package);
					if (corePart != null)
					{
						XmlDocument xmlDoc = new XmlDocument();
						// The read stream is disposed before the part is reopened for writing.
						using (XmlTextReader reader = new XmlTextReader(corePart.GetStream(FileMode.Open, FileAccess.ReadWrite)) { XmlResolver = null })
						{
							xmlDoc.Load(reader);
						}
						XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
						nsmgr.AddNamespace("coreProps", "http://schemas.openxmlformats.org/package/2006/metadata/core-properties");
						nsmgr.AddNamespace("dc", "http://purl.org/dc/elements/1.1/");
						nsmgr.AddNamespace("terms", "http://purl.org/dc/terms/");
						if (xmlDoc.DocumentElement != null)
						{
							XmlNode creatorNode = xmlDoc.DocumentElement.SelectSingleNode("/coreProps:coreProperties/dc:creator", nsmgr);
							XmlNode lastModifiedByNode = xmlDoc.DocumentElement.SelectSingleNode("/coreProps:coreProperties/coreProps:lastModifiedBy", nsmgr);
							XmlNode creationDateNode = xmlDoc.DocumentElement.SelectSingleNode("/coreProps:coreProperties/terms:created", nsmgr);
							XmlNode modificationDateNode = xmlDoc.DocumentElement.SelectSingleNode("/coreProps:coreProperties/terms:modified", nsmgr);
							if (creationDateNode != null)
							{
								creationDateNode.InnerText = DateTime.Now.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture);
							}
							if (modificationDateNode != null)
							{
								modificationDateNode.InnerText = DateTime.Now.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture);
							}
							if (lastModifiedByNode != null)
							{
								lastModifiedByNode.InnerText = Environment.UserName;
							}
							if (creatorNode != null)
							{
								creatorNode.InnerText = Environment.UserName;
							}
						}
						using (Stream s = corePart.GetStream(FileMode.Open, FileAccess.ReadWrite))
						{
							// Truncating first keeps a shorter rewrite from leaving old bytes at
							// the end.
							s.SetLength(0);
							using (System.Xml.XmlWriter w = XmlWriter.Create(s))
							{
								xmlDoc.Save(w);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				throw new TeamServerException(TeamServerResources.GetString("OfficeDocumentUpdateCreatorAndCreationDateError"), e);
			}
		}

		/// <summary>
		/// Same rewrite as UpdateCreatorAndCreationDate but only touches last modifier and modified
		/// date, so the original creator and creation date survive.
		/// </summary>
		private static void UpdateLastModifiedByAndModificationDate(Stream output)
		{
			try
			{
				using (Package package = Package.Open(output, FileMode.Open, FileAccess.ReadWrite))
				{
					PackagePart corePart = OpenXmlUtilities.GetCorePart(package);
					if (corePart != null)
					{
						XmlDocument xmlDoc = new XmlDocument();
						using (XmlTextReader reader = new XmlTextReader(corePart.GetStream(FileMode.Open, FileAccess.ReadWrite)) { XmlResolver = null })
						{
							xmlDoc.Load(reader);
						}
						XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
						nsmgr.AddNamespace("coreProps", "http://schemas.openxmlformats.org/package/2006/metadata/core-properties");
						nsmgr.AddNamespace("dc", "http://purl.org/dc/elements/1.1/");
						nsmgr.AddNamespace("terms", "http://purl.org/dc/terms/");
						if (xmlDoc.DocumentElement != null)
						{
							XmlNode lastModifiedByNode = xmlDoc.DocumentElement.SelectSingleNode("/coreProps:coreProperties/coreProps:lastModifiedBy", nsmgr);
							XmlNode modificationDateNode = xmlDoc.DocumentElement.SelectSingleNode("/coreProps:coreProperties/terms:modified", nsmgr);
							if (modificationDateNode != null)
							{
								modificationDateNode.InnerText = DateTime.Now.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture);
							}
							if (lastModifiedByNode != null)
							{
								lastModifiedByNode.InnerText = Environment.UserName;
							}
						}
						using (Stream s = corePart.GetStream(FileMode.Open, FileAccess.ReadWrite))
						{
							s.SetLength(0);
							using (System.Xml.XmlWriter w = XmlWriter.Create(s))
							{
								xmlDoc.Save(w);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				throw new TeamServerException(TeamServerResources.GetString("OfficeDocumentUpdateLastModifiedByAndModificationDate"), e);
			}
		}
        
		/// <summary>
		/// The signature is computed from the artifact content's outer XML; ReadContent calls this
		/// for every artifact after loading.
		/// </summary>
		protected static void ComputeSignature(RuleArtifact artifact)
		{
			artifact.Descriptor.Signature = SignatureUtility.ComputeSignature(artifact.Content.OuterXml);
		}

		/// <summary>
		/// Copies the input package to the output in 1 MiB chunks, then updates core properties and
		/// custom parts in place. read starts at the buffer size so the loop runs at least once and
		/// stops when Read returns 0. The output has to support reading, writing and seeking
		/// because it is reopened as a package.
		/// </summary>
		protected virtual void UpdateDocument(Stream input, Stream output)
        {
            const int bufferSize = 1024 * 1024;
			byte[] buffer = new byte[bufferSize];
            int read = bufferSize;
            while (read > 0)
            {
                read = input.Read(buffer, 0, bufferSize);
                output.Write(buffer, 0, read);
            }
            
            // Rewinds before each package open, as in SaveNewDocument.
            output.Seek(0, SeekOrigin.Begin);
            UpdateLastModifiedByAndModificationDate(output);
			output.Seek(0, SeekOrigin.Begin);
            SaveCustomParts(output);
        }
		
        /// <summary>
        /// Write order: extension schemas first, then deletion of schema parts no longer used, then
        /// rule data, BOM and settings. Built-ixbelix schema namespaces are never stored as user
        /// schemas.
        /// </summary>
        private void SaveCustomParts(Stream output)
        {
            try
            {
                using (Package package = Package.Open(output, FileMode.Open, FileAccess.ReadWrite))
                {
                    // Target namespaces of the built-in schema set; schemas in these namespaces
                    // are skipped below.
                    XmlSchemaSet schemaSet = XmlRuleUtilities.GetBuiltIxbeLixSchemaSet();
                    List<string> builtInNamespaces = new List<string>();
                    IEnumerator schemas = schemaSet.Schemas().GetEnumerator();
                    while (schemas.MoveNext())
                    {
                        builtInNamespaces.Add(((XmlSchema)schemas.Current).TargetNamespace);
                    }
                    // Existing schema parts keyed by the namespace text found in each part.
                    Dictionary<string, PackagePart> installedSchemaParts = GetUserSchemaParts(package);
                    List<string> found = new List<string>();
                    foreach (XmlSchema schema in RuleModel.ModelDefinition.ExtensionSchemas)
                    {
                        string targetNamespace = schema.TargetNamespace;
                        if (!builtInNamespaces.Contains(targetNamespace))
                        {
                            // An existing part for the namespace is reused; otherwise a new one is
                            // created.
                            PackagePart schemaPart = GetUserSchemaPart(installedSchemaParts, targetNamespace) ?? CreateUserSchemaPart(package, targetNamespace);
                            found.Add(targetNamespace);
                            if (schemaPart != null)
                            {
                                AddUserSchemaInStore(schemaPart, schema);
                            }
                        }
                    }
                    // Any installed schema part whose key is not among the current extension
                    // namespaces is deleted, including one keyed by a built-in namespace.
                    IEnumerable<string> todelete = installedSchemaParts.Keys.Where(s => !found.Contains(s));
                    foreach (string item in todelete)
                    {
                        DeleteUserSchemaPart(package, item);
                    }
                    // The rule data part is reused when present, else created with a new item id.
                    PackagePart rulesXMlPart = GetRuleArtifactStore(package) ?? CreateRuleArtifactStore(package);
                    if (rulesXMlPart != null)
                    {
                        AddRuleArtifactsInStore(rulesXMlPart);
                    }
                    PackagePart bomXmlPart = GetBomStore(package) ?? CreateBomStore(package);
                    if (bomXmlPart != null)
                    {
                        AddBomStore(bomXmlPart);
                    }
                    // An existing settings part has only its culture rewritten; a new one is
                    // written in full.
                    PackagePart settingsPart = GetRuleDocumentSettingsStore(package);
                    bool update = true;
                    if (settingsPart == null)
                    {
                        update = false;
                        settingsPart = CreateRuleDocumentSettingsStore(package);
                    }
                    if (settingsPart != null)
                    {
                        AddRuleDocumentSettingsInStore(settingsPart, update);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure while opening or writing parts is wrapped in one
                // TeamServerException.
                throw new TeamServerException(TeamServerResources.GetString("OfficeDocumentCustomPartsSavingError"), e);
            }
        }

        /// <summary>
        /// In update mode loads the settings XML, replaces the RuleCulture text and writes the
        /// document back, so DefaultPackage and subclass elements survive. Otherwise writes a new
        /// root with culture, default package and the subclass's own settings. Errors go through
        /// OnException, which rethrows them.
        /// </summary>
        private void AddRuleDocumentSettingsInStore(System.IO.Packaging.PackagePart stylesXmlPart, bool update)
        {
            if (update)
            {
                XmlDocument stylesXmlDocument = new XmlDocument { XmlResolver = null };
                string nsPrefix = "rds";
                XmlNamespaceManager nsManager = new XmlNamespaceManager(stylesXmlDocument.NameTable);
                nsManager.AddNamespace(nsPrefix, RuleDocumentSettingsNamespaceUri);
                try
                {
                    using (Stream outputStream = stylesXmlPart.GetStream(FileMode.Open, FileAccess.Read))
                    {
                        stylesXmlDocument.Load(outputStream);
                    }
                }
                catch (System.Xml.XmlException e)
                {
                    OnException(e);
                }

                // Looks for a RuleCulture child of the RuleDocumentSettings element in the
                // settings namespace; if it is absent the document is written back unchanged.
                XmlElement language = stylesXmlDocument.SelectSingleNode("//" + nsPrefix + ":" + RuleDocumentSettings + "/" + nsPrefix + ":" + _ruleCultureTag, nsManager) as XmlElement;
                if (language != null)
                {
                    language.InnerText = ComputeCompatibleLanguageName();
                }

                try
                {
                    // FileMode.Create truncates the part before the document is saved into it.
                    using (XmlWriter writer = new XmlTextWriter(stylesXmlPart.GetStream(FileMode.Create, FileAccess.Write), null))
                    {
                        stylesXmlDocument.Save(writer);
                    }
                }
                catch (System.Xml.XmlException e)
                {
                    OnException(e);
                }
            }
            else
            {
                try
                {
                    using (System.Xml.XmlWriter xmlWriter = new XmlTextWriter(stylesXmlPart.GetStream(FileMode.Create, FileAccess.Write), null))
                    {
                        xmlWriter.WriteStartDocument();
                        xmlWriter.WriteStartElement(RuleDocumentSettings, RuleDocumentSettingsNamespaceUri);
                        WriteCulture(xmlWriter);
                        WriteDefaultPackage(xmlWriter);
                        AddSpecificRuleDocumentSettingsInStore(xmlWriter);
                        xmlWriter.WriteEndElement();
                    }
                }
                catch (Exception e)
                {
                    OnException(e);
                }
            }
        }

		/// <summary>
		/// Called inside the settings root element, after the culture and default package elements.
		/// </summary>
		protected abstract void AddSpecificRuleDocumentSettingsInStore(System.Xml.XmlWriter writer);

		/// <summary>
		/// Turns a culture name into the stored form, for example fr-FR into fr_FR; the invariant
		/// culture has an empty name and gives an empty string. GetLanguage reverses this.
		/// </summary>
		private string ComputeCompatibleLanguageName()
		{
			return Culture.Name.Replace("-", "_");
		}

        /// <exclude />
		[EditorBrowsable (EditorBrowsableState.Never)]
		internal static PackagePart GetRuleDocumentSettingsStore(Package package)
        {
            PackagePart documentMainPart = OpenXmlUtilities.GetMainDocumentPart(package);
            PackagePart settingsPart = OpenXmlUtilities.GetCustomXmlPart(documentMainPart, RuleDocumentSettingsNamespaceUri);
            return settingsPart;
        }

		private void WriteCulture(XmlWriter writer)
        {
			writer.WriteStartElement(_ruleCultureTag, RuleDocumentSettingsNamespaceUri);
			writer.WriteValue(ComputeCompatibleLanguageName());
            writer.WriteEndElement();
        }

		private void WriteDefaultPackage(XmlWriter writer)
		{
			writer.WriteStartElement(_defaultPackageTag, RuleDocumentSettingsNamespaceUri);
			// The descriptor's default package is written as it is; InitializeDefaultPackage reads
			// it back on load.
			writer.WriteValue(Descriptor.DefaultPackage);
			writer.WriteEndElement();
        }

		/// <summary>
		/// The streams returned by these three are read, rewound and then closed by
		/// SynchronizationStatusManager.
		/// </summary>
		protected abstract List<Stream> GetBlxStreams(PackagePart artifactStorePackage);

		protected abstract List<Stream> GetDtxStreams(PackagePart artifactStorePackage);

		protected abstract List<Stream> GetRfxStreams(PackagePart artifactStorePackage);

		#endregion

		/// <summary>
		/// Two artifacts are equal when their Guids match; names and content are ignored.
		/// </summary>
		class RuleArtifactComparer : IEqualityComparer<ILOG.Rules.Model.RuleArtifact>
		{
			public bool Equals(ILOG.Rules.Model.RuleArtifact x, ILOG.Rules.Model.RuleArtifact y)
			{
				return x.Guid == y.Guid;
			}

			public int GetHashCode(ILOG.Rules.Model.RuleArtifact obj)
			{
				return obj.Guid.GetHashCode();
			}
		}

		/// <summary>
		/// Returns false when the subclass does not save external references or no repository model
		/// is set. Otherwise true when either model holds a Guid the other lacks, or an
		/// external-reference artifact shares a Guid with a repository artifact but has a different
		/// FullName. Local {A, B} against repository {A, C} gives true, because B and C each appear
		/// in one model only.
		/// </summary>
		public override bool MustUpdateExternalReferenceArtifact()
        {
			if (! MustSaveExternalReference)
            {
                return false;
            }

			bool changed = false;
            if (RepositoryRuleModel != null)
            {
                RuleArtifactComparer comparer = new RuleArtifactComparer();
                // Symmetric difference by Guid: local-only artifacts united with repository-only
                // ones.
                changed = (RuleModel.AllArtifacts.Except(RepositoryRuleModel.AllArtifacts, comparer)
                    .Union(RepositoryRuleModel.AllArtifacts.Except(RuleModel.AllArtifacts, comparer))).Any();
                if (!changed)
                {
                    // Pairs every external artifact with every repository artifact, then keeps
                    // pairs with the same Guid but different names.
                    var common = ExternalReferenceArtifacts.SelectMany((art1) => RepositoryRuleModel.AllArtifacts, (art1, art2) => new { art1, art2 })
                        .Where(a => a.art1.Guid == a.art2.Guid && a.art1.FullName != a.art2.FullName)
                        .Select(a => a.art1);
                    changed = common.Any();
                }
            }        
            return changed;
        }
		
		#region Load

        /// <summary>
        /// Loads a package in dependency order: settings set the language, default package and
        /// Culture, then the model is read, the rule model built and the artifacts deserialized.
        /// The synchronization manager is built while the package is still open because it reads
        /// part streams; after the package is closed, statuses and signatures are set for each
        /// RuleArtifacts entry.
        /// </summary>
        private void ReadContent(Stream reader, bool useSchemasAndParameters)
        {
			_wasLoadedFromFile = true;
            using (Package package = Package.Open(reader, FileMode.Open, FileAccess.Read))
			{
				PackagePart settingsPart = GetRuleDocumentSettingsStore(package);
				Descriptor.PublishingLanguage = GetLanguage(settingsPart);
				InitializeDefaultPackage(settingsPart);
				InitializeCulture();
				PackagePart bomPart = GetBomStore(package);
				if (bomPart != null)
				{
					// A fresh model is created only when the package has a BOM part.
					SetModel(new BomModel());
					BomXmlBuilder builder = new BomXmlBuilder(BusinessObjectModel);
					// Entity resolution is off while the model XML is read.
					builder.DeSerialize(new XmlTextReader(bomPart.GetStream()) { XmlResolver = null });
                }
                InitializeRuleModel(useSchemasAndParameters);

				BomModel model = BusinessObjectModel;
				// A non-localizable model gets the boot vocabulary for the culture just read from
				// settings.
				if (!model.Localizable)
				{
					BomUtilities.ImportBootVocabulary(model, Culture);
				}
                // A package without a rule data part leaves the rule model as InitializeRuleModel
                // built it.
                PackagePart artifactStorePart = GetRuleArtifactStore(package);
				if (artifactStorePart != null)
				{
					LoadRuleArtifactsFromStore(package, artifactStorePart);
                }

				// The descriptors are rebuilt from what was just loaded only when the caller asked
				// for schemas and parameters.
				if (useSchemasAndParameters)
				{
					SetRuleSetParameters();
					SetUserSchemas();
				}

				// Synchronization status
				PackagePart synchroPart = GetSynchronizationStore(package);
				if (synchroPart != null)
				{
					// artifactStorePart may be null here; it is passed on to the subclass's stream
					// getters.
					_synchronizationStatus = new SynchronizationStatusManager(
						this,
						synchroPart,
                        artifactStorePart);
				}
			}
			
			// Loading hashes...
			int count = RuleArtifacts.Count;
			// Each descriptor takes the state the analyzer found for its Uuid.
			if (_synchronizationStatus != null)
			{
				for (int i = 0; i < count; i++)
				{
					RuleArtifactDescriptor descriptor = RuleArtifacts[i].Descriptor;
					SynchronizationStatus ras = _synchronizationStatus.GetRuleArtifactStatus(descriptor);
					descriptor.SynchronizationStatus = ras.State;
				}

			}

			// Runs whether or not a synchronization part exists.
			for (int i = 0; i < count; i++)
			{
				RuleArtifact ra = RuleArtifacts[i];
				ComputeSignature(ra);
			}
		}

		/// <summary>
		/// Sets AllowBomChanges, computes Culture, and subscribes the handler so a later publishing
		/// language change recomputes Culture.
		/// </summary>
		private void InitializeCulture()
		{
			AllowBomChanges = true;
			InitializeCulture(this);
			Descriptor.OnModifiedPublishingStringHandler += InitializeCulture;
		}

		/// <summary>
		/// An empty or "Default" language gives the invariant culture; any other value must be a
		/// name GetCultureInfo accepts, or that call throws.
		/// </summary>
		private void InitializeCulture(object sender)
		{
			string lang = Descriptor.PublishingLanguage;
			Culture = CultureInfo.InvariantCulture;
			if (!string.IsNullOrEmpty(lang) && (lang != "Default"))
			{
				Culture = CultureInfo.GetCultureInfo(lang);
			}
		}

		/// <summary>
		/// Rebuilds the ruleset parameters descriptor as RuleSetParameters XML with one
		/// RuleSetParameter element holding Name, Type and Mode per parameter. With no parameters
		/// the descriptor is left unchanged.
		/// </summary>
		void SetRuleSetParameters()
		{
			RuleSetParameterCollection parameters = RuleModel.Parameters;
			if (parameters != null && parameters.Count > 0)
			{
				XmlDocument doc = new XmlDocument();
				doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", "yes"));
				XmlNode rsp = doc.AppendChild(doc.CreateElement("RuleSetParameters"));
				foreach (RuleSetParameter rsparam in parameters)
				{
					XmlNode rspe = rsp.AppendChild(doc.CreateElement("RuleSetParameter"));
					XmlNode n = rspe.AppendChild(doc.CreateElement("Name"));
					n.InnerText = rsparam.Name;
					n = rspe.AppendChild(doc.CreateElement("Type"));
					n.InnerText = rsparam.Type;
					n = rspe.AppendChild(doc.CreateElement("Mode"));
					n.InnerText = rsparam.Mode.ToString();
				}
				using (StringWriter sw = new StringWriter())
				{
					// Saving through a StringWriter makes the declaration report the writer's
					// UTF-16 encoding rather than the UTF-8 given above.
					doc.Save(sw);
					RulesetParametersDescriptor = sw.ToString();
				}
			}
		}

		/// <summary>
		/// Rebuilds the user schemas descriptor as a UserSchemas element wrapping each extension
		/// schema in a UserSchema element; with no extension schemas the descriptor is left
		/// unchanged.
		/// </summary>
		void SetUserSchemas()
		{
			ICollection<XmlSchema> schemas = RuleModel.ModelDefinition.ExtensionSchemas;
			if (schemas.Count > 0)
			{
				StringBuilder stringBuilder = new StringBuilder();
				XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
				xmlWriterSettings.Encoding = Encoding.UTF8;
				xmlWriterSettings.Indent = true;
				using (XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, xmlWriterSettings))
				{
					xmlWriter.WriteStartDocument(true);
					xmlWriter.WriteStartElement("UserSchemas");
					foreach (XmlSchema schema in schemas)
					{
						xmlWriter.WriteStartElement("UserSchema");
						schema.Write(xmlWriter);
						xmlWriter.WriteEndElement();
					}
					xmlWriter.WriteEndElement();
					xmlWriter.WriteEndDocument();
				}
				UserSchemasDescriptor = stringBuilder.ToString();
			}
		}

		/// <summary>
		/// Reads the first RuleCulture element of the settings part. A numeric value is an LCID, so
		/// 1036 gives fr-FR; any other value has underscores turned into hyphens, so fr_FR gives
		/// fr-FR. A part without the element yields the current culture's name, and a missing part
		/// yields null, which InitializeCulture maps to the invariant culture.
		/// </summary>
		static string GetLanguage(PackagePart settingsPart)
		{
			if (settingsPart != null)
			{
				using (XmlReader reader = new XmlTextReader(settingsPart.GetStream(FileMode.Open, FileAccess.Read)) { XmlResolver = null })
				{
					reader.MoveToContent();

					while (reader.Read())
					{
						if (reader.NodeType == XmlNodeType.Element && reader.Name == _ruleCultureTag)
						{
							string cultureName = reader.ReadString();
							int lcid;
							if (int.TryParse(cultureName, out lcid))
							{
								CultureInfo culture = CultureInfo.GetCultureInfo(lcid);
								return culture.ToString();
							}
							return cultureName.Replace("_", "-");
						}
					}
                }

                return CultureInfo.CurrentCulture.ToString();
			}

			return null;
		}

		/// <summary>
		/// Takes the text of the first DefaultPackage element; without the part or the element the
		/// descriptor keeps its value.
		/// </summary>
		private void InitializeDefaultPackage(PackagePart settingsPart)
		{
			if (settingsPart != null)
			{
				using (XmlReader reader = new XmlTextReader(settingsPart.GetStream(FileMode.Open, FileAccess.Read)) { XmlResolver = null })
				{
					reader.MoveToContent();

					while (reader.Read())
					{
						if (reader.NodeType == XmlNodeType.Element && reader.Name == _defaultPackageTag)
						{
							Descriptor.DefaultPackage = reader.ReadString();
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Linear search by Guid over all artifacts of the given model; null when none matches.
		/// </summary>
		protected static ILOG.Rules.Model.RuleArtifact FindRule(RuleModel model, System.Guid guid)
        {
            foreach (ILOG.Rules.Model.RuleArtifact artifact in model.AllArtifacts)
            {
                if (artifact.Guid.Equals(guid))
                {
                    return artifact;
                }
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Null when the document was not loaded with a synchronization part.
        /// </summary>
        [CLSCompliant(false)]
        [EditorBrowsable (EditorBrowsableState.Never)]
		public override SynchronizationStatus GetStatus(RuleArtifactDescriptor descriptor)
		{
			return (_synchronizationStatus != null) ? _synchronizationStatus.GetRuleArtifactStatus(descriptor) : null;
		}

        [EditorBrowsable (EditorBrowsableState.Never)]
		public override bool IsDeleted(Guid uuid)
		{
			return _synchronizationStatus != null && _synchronizationStatus.IsDeleted(uuid);
		}

		/// <summary>
		/// These four status setters do nothing; status comes only from the analysis done at load.
		/// </summary>
		public override void RemoveSynchronizationStatus(RuleArtifactDescriptor descriptor)
		{
		}

		public override void SetNewSynchronizationStatus(RuleArtifactDescriptor descriptor)
		{
		}

		public override void SetModifiedSynchronizationStatus(RuleArtifactDescriptor descriptor)
		{
		}

		public override void SetSynchronizedStatus(RuleArtifactDescriptor artifactDescriptor, int version)
		{
		}

		/// <summary>
		/// These three also report true for a document that was not loaded from a stream, whatever
		/// the base result.
		/// </summary>
		public override bool UpdateModel(BomModel model)
		{
			return base.UpdateModel(model) || !_wasLoadedFromFile;
		}

		public override bool UpdateRulesetParameters(string rulesetParameters)
		{
			return base.UpdateRulesetParameters(rulesetParameters) || !_wasLoadedFromFile;
		}

		public override bool UpdateUserSchemas(string userSchemas)
		{
			return base.UpdateUserSchemas(userSchemas) || !_wasLoadedFromFile;
		}
		
        #region Exception handling
		
		/// <exclude />
		[EditorBrowsable (EditorBrowsableState.Never)]
		internal static void OnException(Exception x)
        {
            throw x;
        }
        
        #endregion

		#endregion

		/// <summary>
		/// Built once per load from the synchronization part. It opens the log stream, asks the
		/// document for its rule, decision table and ruleflow streams, and builds the analyzer from
		/// them plus the model and descriptors. Every stream is closed in the finally block, even
		/// when building the analyzer fails.
		/// </summary>
		[EditorBrowsable (EditorBrowsableState.Never)]
		private sealed class SynchronizationStatusManager
		{
			private readonly OfficeDocument _document;
			private readonly OfficeSyncStatusAnalyzer _analyzer;

			public SynchronizationStatusManager(
				OfficeDocument document,
				PackagePart syncStorePackage,
				PackagePart artifactStorePackage)
			{
				_document = document;

				Stream syncStream = null;
				// Without a log the analyzer sees no earlier entries, so it reports every artifact
				// as added.
				if (syncStorePackage != null)
				{
					syncStream = syncStorePackage.GetStream(FileMode.Open, FileAccess.Read);
				}
				
				List<Stream> blxContainers = null;
				List<Stream> dtxContainers = null;
				List<Stream> rfxContainers = null;
				try
				{
					blxContainers = _document.GetBlxStreams(artifactStorePackage);
					dtxContainers = _document.GetDtxStreams(artifactStorePackage);
					rfxContainers = _document.GetRfxStreams(artifactStorePackage);
					// The fixed server name selects which RuleDocLib entry of the log is used.
					_analyzer = OfficeSyncStatusAnalyzer.CreateOfficeSyncStatusAnalyzer(
						syncStream,
						"NoURL",
						blxContainers,
						dtxContainers,
						rfxContainers,
						_document.BusinessObjectModel,
						_document.RulesetParametersDescriptor,
						_document.UserSchemasDescriptor);
				}
				finally
				{
					if (rfxContainers != null && rfxContainers.Count > 0)
					{
						foreach (Stream containerStream in rfxContainers)
						{
							containerStream.Close();
						}
					}
					if (dtxContainers != null && dtxContainers.Count > 0)
					{
						foreach (Stream containerStream in dtxContainers)
						{
							containerStream.Close();
						}
					}
					if (blxContainers != null && blxContainers.Count > 0)
					{
						foreach (Stream containerStream in blxContainers)
						{
							containerStream.Close();
						}
					}
					if (syncStream != null)
					{
						syncStream.Close();
					}
				}
			}

			/// <summary>
			/// True when the analyzer listed the Guid among removed artifacts, that is logged but
			/// no longer present.
			/// </summary>
			public bool IsDeleted(Guid refGuid)
			{
				foreach (Guid guid in _analyzer.RemovedRules)
				{
					if (refGuid == guid)
					{
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Checks the added, modified and unchanged lists in that order, so a later match
			/// overrides an earlier one; a Uuid in none of them stays Uninitialized.
			/// </summary>
			public SynchronizationStatus GetRuleArtifactStatus(RuleArtifactDescriptor descriptor)
			{
				Guid uuid = descriptor.Uuid;
				SynchronizationStatusState state = SynchronizationStatusState.Uninitialized;
				foreach (Guid guid in _analyzer.AddedRules)
				{
					if (uuid == guid)
					{
						state = SynchronizationStatusState.Created;
					}
				}
				foreach (Guid guid in _analyzer.ModifiedRules)
				{
					if (uuid == guid)
					{
						state = SynchronizationStatusState.Modified;
					}
				}
				foreach (Guid guid in _analyzer.UnchangedRules)
				{
					if (uuid == guid)
					{
						state = SynchronizationStatusState.Synchronized;
					}
				}
				return new SynchronizationStatus(state);
			}
		}

		/// <exclude />
		[EditorBrowsable (EditorBrowsableState.Never)]
		public class OfficeSyncStatusAnalyzer
		{
			/// <summary>
			/// A logged hash and version. Hash is mutable so analysis can set it to null for a
			/// matched artifact or replace it for a changed variable.
			/// </summary>
			private class Pair
			{
				public byte[] Hash;
                public readonly int Version;

				public Pair(byte[] hash, int version)
				{
					Hash = hash;
					Version = version;
				}
			}

			#region Attributes

			public const string LanguageTag = "Language";
			public const string RuleDocLibTag = "RuleDocLib";
			const string _bomTag = "BOM";
			const string _guidTag = "Guid";
			const string _hashTag = "Hash";
			const string _itemTag = "Item";
			const string _publishItemsTag = "PublishItems";
			const string _rulesetParamTag = "RulesetParameters";
			const string _urlTag = "url";
			const string _userSchemaTag = "UserSchemas";
			const string _versionTag = "version";
			#endregion
			#region Fields

			/// <summary>
			/// The four artifact tables map Guid to hash bytes; _log maps Guid to Pair.
			/// </summary>
			Hashtable _addedArtifacts;
			bool _areRuleSetParametersModified;
			bool _areUserSchemasModified;
			bool _isBOMModified;
			string _language;
			Hashtable _log;
			BomModel _model;
			Pair _modelLog;
			Hashtable _modifiedArtifacts;
			Hashtable _removedArtifacts;
			Hashtable _unchangedArtifacts;
			string _ruleSetParameters;
			Pair _ruleSetParametersLog;
			string _teamServerName;
			string _userSchemas;
			Pair _userSchemasLog;
			int _version;

			private OfficeSyncStatusAnalyzer()
			{
				_isBOMModified = false;
				_areRuleSetParametersModified = false;
				_areUserSchemasModified = false;
			}

            /// <summary>
            /// Stores the inputs, then runs the full analysis before returning the analyzer.
            /// </summary>
            public static OfficeSyncStatusAnalyzer CreateOfficeSyncStatusAnalyzer(Stream psxStream, string teamServerName,
				List<Stream> blxContainers, List<Stream> dtxContainers, List<Stream> rfxContainers,
				BomModel model, string ruleSetParameters, string userSchemas)
			{
                OfficeSyncStatusAnalyzer analyzer = new OfficeSyncStatusAnalyzer();
                analyzer._teamServerName = teamServerName;
				analyzer._model = model;
				analyzer._ruleSetParameters = ruleSetParameters;
				analyzer._userSchemas = userSchemas;
				analyzer.Analyze(psxStream, blxContainers, dtxContainers, rfxContainers);
				return analyzer;
			}

			/// <summary>
			/// Parses only the log and returns the Language of the matching RuleDocLib, or null
			/// when it has none.
			/// </summary>
			public static string GetLanguage(Stream psxStream, string teamServerName)
			{
                OfficeSyncStatusAnalyzer analyzer = new OfficeSyncStatusAnalyzer();
                analyzer._teamServerName = teamServerName;
				analyzer.AnalysePSX(psxStream);
				return analyzer._language;
			}

			/// <exclude />
			[EditorBrowsable (EditorBrowsableState.Never)]
			public static bool IsExistingTarget(Stream psxStream, string teamServerName)
			{
				// Compares the url attribute with the server name ignoring case, as the analysis does.
				if (psxStream != null)
				{
					// A null stream already returned false; otherwise the whole log is loaded with
					// entity resolution off.
					XmlDocument document = new XmlDocument { XmlResolver = null };
					document.Load(psxStream);
					foreach (XmlNode node in document.SelectNodes("//PublishItems/RuleDocLib"))
					{
						XmlAttribute urlAttribute = node.Attributes[_urlTag];
						if (urlAttribute != null && string.Compare(teamServerName, urlAttribute.Value, true, CultureInfo.InvariantCulture) == 0)
						{
							return true;
						}
					}
					return false;
				}

				return false;
			}

			/// <summary>
			/// Hashes an element's unindented XML text encoded as UTF-16LE, since Encoding.Unicode
			/// is used; any change in the element's text gives a different hash.
			/// </summary>
			public static byte[] GenerateMD5(XmlElement ruleElement)
			{
				StringWriter stringWriter = new StringWriter(CultureInfo.InvariantCulture);
				XmlTextWriter textWriter = new XmlTextWriter(stringWriter);
				textWriter.Formatting = Formatting.None;
				ruleElement.WriteTo(textWriter);
				stringWriter.Close();
				MD5 md5Crypto = new MD5CryptoServiceProvider();
				return md5Crypto.ComputeHash(Encoding.Unicode.GetBytes(stringWriter.ToString()));
			}

			/// <summary>
			/// These expose the Guid keys of the tables filled by Analyze.
			/// </summary>
			public ICollection ModifiedRules
			{
				get { return _modifiedArtifacts.Keys; }
			}

			public ICollection AddedRules
			{
				get { return _addedArtifacts.Keys; }
			}

			public ICollection UnchangedRules
			{
				get { return _unchangedArtifacts.Keys; }
			}

			public ICollection RemovedRules
			{
				get { return _removedArtifacts.Keys; }
			}

			public int Version
			{
				get { return _version; }
				set { _version = value; }
			}

			public string Language
			{
				get { return _language; }
				set { _language = value; }
			}

			#endregion

			#region Synchronize tracking

			/// <summary>
			/// Logged version of an artifact, or 0 when it has no log entry.
			/// </summary>
			public int QueryVersion(Guid uuid)
			{
				Pair pair = _log[uuid] as Pair;
			    return pair == null ? 0 : pair.Version;
			}

			/// <summary>
			/// These three return -1 when there is no log entry, which is also the version
			/// UpdateBOM and its siblings give a new Pair.
			/// </summary>
			public int BusinessModelVersion
			{
				get
				{
				    return _modelLog != null ? _modelLog.Version : -1;
				}
			}

			public int RuleSetParametersVersion
			{
				get
				{
				    return _ruleSetParametersLog != null ? _ruleSetParametersLog.Version : -1;
				}
			}

			public int UserSchemasVersion
			{
				get
				{
				    return _userSchemasLog != null ? _userSchemasLog.Version : -1;
				}
			}

			public bool IsBomModified
			{
				get { return _isBOMModified; }
			}

			public bool AreRuleSetParametersModified
			{
				get { return _areRuleSetParametersModified; }
			}

			public bool AreUserSchemasModified
			{
				get { return _areUserSchemasModified; }
			}

			/// <summary>
			/// Writes a new log from the old one. It first re-analyzes with the same inputs and
			/// restores the caller-set version and language that the re-analysis overwrote. Other
			/// servers' RuleDocLib entries are copied unchanged; the target entry gets the current
			/// version and language, new hashes for synchronized artifacts and variables, added
			/// artifacts appended, and removed synchronized artifacts dropped. Without a target
			/// entry, a new RuleDocLib holding all added artifacts and variables is written.
			/// </summary>
			public void Save(Stream psxInputStream, XmlTextWriter psxOutputWriter,
				List<Stream> blxContainers, List<Stream> dtxContainers, List<Stream> rfxContainers,
				List<RuleArtifactDescriptor> synchronizedArtifactDescriptors,
				bool mustUpdateBusinessModelVersion, bool mustUpdateRuleSetParametersVersion, bool mustUpdateUserSchemasVersion)
			{
				int version = _version;
				string language = _language;
				if (psxInputStream != null)
				{
					// On analyse à nouveau car les logs ont été altérés par notre analyse de la synchronisation des règles.
					Analyze(psxInputStream, blxContainers, dtxContainers, rfxContainers);
					// Rewinds so the copy pass below reads the log from its start.
					psxInputStream.Seek(0, SeekOrigin.Begin);
				}
				_version = version;
				_language = language;
				psxOutputWriter.WriteStartElement(_publishItemsTag);
				bool processed = false;
				if (psxInputStream != null)
				{
					XmlTextReader reader = new XmlTextReader(psxInputStream) { XmlResolver = null };
					reader.MoveToContent();
					// Steps past the PublishItems root so the loop sees its children.
					reader.ReadStartElement();
					bool writeLogEntries = true;
					bool currentDocLib = false;
					bool isRuleDocLibElement = false;
					bool isBomProcessed = false;
					bool areRuleSetParametersProcessed = false;
					bool areUserSchemasProcessed = false;
					while (reader.Read())
					{
						switch (reader.NodeType)
						{
							case XmlNodeType.Element:
								switch (reader.LocalName)
								{
									case RuleDocLibTag:
									string docLib;
									{
										// Once any RuleDocLib is met, items are no longer treated
										// as ones belonging to no RuleDocLib.
										writeLogEntries = false;
										reader.MoveToAttribute(_urlTag);
										reader.ReadAttributeValue();
										docLib = reader.Value;
										// Case-insensitive match of the url with the server name,
										// as in AnalysePSX.
										currentDocLib = string.Compare(_teamServerName, docLib, true, CultureInfo.InvariantCulture) == 0;
										psxOutputWriter.WriteStartElement(RuleDocLibTag);
										psxOutputWriter.WriteAttributeString(_urlTag, docLib);
										// A missing version attribute is copied as 0, and a
										// missing Language as an empty string.
										int version0 = 0;
                                        if (reader.MoveToAttribute(_versionTag))
										{
											reader.ReadAttributeValue();
											version0 = Convert.ToInt32(reader.Value, CultureInfo.InvariantCulture);
										}
										string language0 = "";
										if (reader.MoveToAttribute(LanguageTag))
										{
											reader.ReadAttributeValue();
											language0 = reader.Value;
										}
										// The target entry takes the analyzer's version and
										// language instead of the stored ones.
										if (currentDocLib)
										{
											version0 = _version;
											language0 = _language;
											processed = true;
										}
										psxOutputWriter.WriteAttributeString(_versionTag, version0.ToString(CultureInfo.InvariantCulture));
										// language0 can only be null here for the target entry
										// when no language is set.
										if (language0 != null)
										{
											psxOutputWriter.WriteAttributeString(LanguageTag, language0);
										}
										isRuleDocLibElement = true;
									}
								    break;
									
                                    // A missing version attribute on an item means version 1.
                                    case _itemTag:
                                        {
									        reader.MoveToAttribute(_guidTag);
									        reader.ReadAttributeValue();
									        Guid guid = new Guid(reader.Value);
									        reader.MoveToAttribute(_hashTag);
									        reader.ReadAttributeValue();
									        string hash = reader.Value;
									        int version0 = 1;
                                            if (reader.MoveToAttribute(_versionTag))
									        {
										        reader.ReadAttributeValue();
										        version0 = Convert.ToInt32(reader.Value, CultureInfo.InvariantCulture);
									        }
									        // Items of the target entry, or items placed before
									        // any RuleDocLib, are updated; other entries are
									        // copied as they are. With _version 5, a modified item
									        // in the synchronized list is written with its new
									        // hash and version 5, while an unsynchronized item
									        // keeps its old hash and version.
									        if (writeLogEntries || currentDocLib)
									        {
										        // Items placed before any RuleDocLib open a target
										        // RuleDocLib for the server; that element gets no
										        // version attribute.
										        if (writeLogEntries && !processed)
										        {
											        psxOutputWriter.WriteStartElement(RuleDocLibTag);
											        psxOutputWriter.WriteAttributeString(_urlTag, _teamServerName);
											        isRuleDocLibElement = true;
										        }
										        processed = true;
										        bool concernedByLog = RuleArtifactDescriptor.Contains(synchronizedArtifactDescriptors, guid);
										        if (concernedByLog && _modifiedArtifacts.ContainsKey(guid))
										        {
											        WriteItem(psxOutputWriter, guid, SignatureUtility.ArtifactHashInfo.HashToString((byte[])_modifiedArtifacts[guid]), _version);
										        }
                                                else if (!concernedByLog || !_removedArtifacts.ContainsKey(guid))
										        {
											        WriteItem(psxOutputWriter, guid, hash, concernedByLog ? _version : version0);
										        }
									        }
									        else
									        {
										        WriteItem(psxOutputWriter, guid, hash, version0);
									        }
								        }
                                        break;

                                    // Model and descriptor entries go through SaveVariable, which
                                    // decides between old and new hash.
                                    case _bomTag:
									    SaveVariable(reader, psxOutputWriter, reader.LocalName, currentDocLib, _modelLog, mustUpdateBusinessModelVersion);
									    isBomProcessed = true;
									    break;
								    
                                    case _rulesetParamTag:
									    SaveVariable(reader, psxOutputWriter, reader.LocalName, currentDocLib, _ruleSetParametersLog, mustUpdateRuleSetParametersVersion);
									    areRuleSetParametersProcessed = true;
                                        break;
								    
                                    case _userSchemaTag:
									    SaveVariable(reader, psxOutputWriter, reader.LocalName, currentDocLib, _userSchemasLog, mustUpdateUserSchemasVersion);
									    areUserSchemasProcessed = true;
									    break;
								}
								break;
							// The first end tag after a RuleDocLib start closes it, since
							// WriteItem and WriteVariable write empty elements. For items that
							// came before any RuleDocLib this is the root's end tag.
							case XmlNodeType.EndElement:
								if (isRuleDocLibElement)
								{
									if (currentDocLib)
									{
										// Added artifacts are logged only when they were
										// synchronized in this publish.
										foreach (Guid guid in _addedArtifacts.Keys)
										{
											bool concernedByLog = RuleArtifactDescriptor.Contains(synchronizedArtifactDescriptors, guid);
											if (concernedByLog)
											{
												WriteItem(psxOutputWriter, guid, SignatureUtility.ArtifactHashInfo.HashToString((byte[])_addedArtifacts[guid]), _version);
											}
										}
										// Variables the old target entry lacked are appended with
										// the current version; missing parameter or schema logs
										// are skipped.
										if(!isBomProcessed)
                                            WriteVariable(psxOutputWriter, _bomTag, SignatureUtility.ArtifactHashInfo.HashToString(_modelLog.Hash), _version);
										if (!areRuleSetParametersProcessed && _ruleSetParametersLog != null)
                                            WriteVariable(psxOutputWriter, _rulesetParamTag, SignatureUtility.ArtifactHashInfo.HashToString(_ruleSetParametersLog.Hash), _version);
										if (!areUserSchemasProcessed && _userSchemasLog != null)
                                            WriteVariable(psxOutputWriter, _userSchemaTag, SignatureUtility.ArtifactHashInfo.HashToString(_userSchemasLog.Hash), _version);
									}
									psxOutputWriter.WriteEndElement();
									isRuleDocLibElement = false;
									currentDocLib = false;
								}
                                break;
						}
					}
				}

				// No target entry and no items outside a RuleDocLib: the target entry is written
				// from scratch with every added artifact, whether synchronized or not.
				if (!processed)
				{
					psxOutputWriter.WriteStartElement(RuleDocLibTag);
					psxOutputWriter.WriteAttributeString(_urlTag, _teamServerName);
                    psxOutputWriter.WriteAttributeString(_versionTag, _version.ToString(CultureInfo.InvariantCulture));
					if (_language != null)
					{
						psxOutputWriter.WriteAttributeString(LanguageTag, _language);
					}
					foreach (Guid guid in _addedArtifacts.Keys)
					{
						WriteItem(psxOutputWriter, guid, SignatureUtility.ArtifactHashInfo.HashToString((byte[])_addedArtifacts[guid]), _version);
					}
                    WriteVariable(psxOutputWriter, _bomTag, SignatureUtility.ArtifactHashInfo.HashToString(_modelLog.Hash), _version);
					if (_ruleSetParametersLog != null)
						WriteVariable(psxOutputWriter, _rulesetParamTag, SignatureUtility.ArtifactHashInfo.HashToString(_ruleSetParametersLog.Hash), _version);
					if (_userSchemasLog != null)
						WriteVariable(psxOutputWriter, _userSchemaTag, SignatureUtility.ArtifactHashInfo.HashToString(_userSchemasLog.Hash), _version);
					psxOutputWriter.WriteEndElement();
				}
				// Closes the PublishItems root.
				psxOutputWriter.WriteEndElement();
			}

            static void WriteItem(XmlWriter writer, Guid guid, string hash, IConvertible version)
			{
				writer.WriteStartElement(_itemTag);
				writer.WriteAttributeString(_guidTag, guid.ToString());
				writer.WriteAttributeString(_hashTag, hash);
				writer.WriteAttributeString(_versionTag, version.ToString(CultureInfo.InvariantCulture));
				writer.WriteEndElement();
			}

			/// <summary>
			/// Copies a model or descriptor entry. For other servers the stored hash and version
			/// are kept. For the target they are replaced by the current hash and version when the
			/// caller asks, or when the log Pair has version -1, which marks one created during
			/// analysis.
			/// </summary>
			private void SaveVariable(XmlReader reader, XmlWriter writer, string variableName, bool isCurrentDocLib, Pair log, bool mustUpdateVersion)
			{
				reader.MoveToAttribute(_hashTag);
				reader.ReadAttributeValue();
				string hash = reader.Value;
				reader.MoveToAttribute(_versionTag);
				reader.ReadAttributeValue();
				int lastVersion = Convert.ToInt32(reader.Value, CultureInfo.InvariantCulture);
				if (! isCurrentDocLib)
				{
					WriteVariable(writer, variableName, hash, lastVersion);
				}
				else
				{
					if (mustUpdateVersion || log.Version == -1)
                        WriteVariable(writer, variableName, SignatureUtility.ArtifactHashInfo.HashToString(log.Hash), _version);
					else
                        WriteVariable(writer, variableName, hash, lastVersion);
				}
			}
			
			private static void WriteVariable(XmlWriter writer, string name, string hash, IConvertible version)
			{
				writer.WriteStartElement(name);
				writer.WriteAttributeString(_hashTag, hash);
				writer.WriteAttributeString(_versionTag, version.ToString(CultureInfo.InvariantCulture));
				writer.WriteEndElement();
			}
			#endregion

			#region Analyze
			/// <summary>
			/// Reads the log, resets the four tables, classifies every artifact of each stream,
			/// finds removed log entries, then compares the model, parameters and schemas with
			/// their log entries.
			/// </summary>
			private void Analyze(Stream psxStream, IEnumerable<Stream> blxContainers, IEnumerable<Stream> dtxContainers, IEnumerable<Stream> rfxContainers)
			{
				AnalysePSX(psxStream);
				_modifiedArtifacts = new Hashtable();
				_addedArtifacts = new Hashtable();
				_removedArtifacts = new Hashtable();
				_unchangedArtifacts = new Hashtable();
				foreach (Stream s in blxContainers)
				{
					AnalyzeBlx(s);
				}
				foreach (Stream s in dtxContainers)
				{
					AnalyzeDtx(s);
				}
				foreach (Stream s in rfxContainers)
				{
					AnalyzeRfx(s);
				}
				FindRemovedArtifacts();
				UpdateBOM();

				UpdateRuleSetParameters();
				UpdateUserSchemas();
			}

			/// <summary>
			/// Skipped when neither a descriptor nor a log entry exists. A first-time descriptor
			/// gets a Pair with version -1; otherwise a differing hash, including null when the
			/// descriptor is gone, replaces the logged one and sets the modified flag.
			/// </summary>
			private void UpdateUserSchemas()
			{
				if (_userSchemas != null || _userSchemasLog != null)
				{
					byte[] hash = _userSchemas == null ? null : SignatureUtility.GetHash(_userSchemas);
					if (_userSchemasLog == null)
					{
						_userSchemasLog = new Pair(hash, -1);
					}
					else
					{
						if (!SignatureUtility.ArtifactHashInfo.IsHashCompatible(_userSchemasLog.Hash, hash))
						{
							_userSchemasLog.Hash = hash;
							_areUserSchemasModified = true;
						}
					}
				}
			}

			/// <summary>
			/// Same rules as UpdateUserSchemas, applied to the ruleset parameters descriptor.
			/// </summary>
			private void UpdateRuleSetParameters()
			{
				if (_ruleSetParameters != null || _ruleSetParametersLog != null)
				{
					byte[] hash = _ruleSetParameters == null ? null : SignatureUtility.GetHash(_ruleSetParameters);
					if (_ruleSetParametersLog == null)
					{
						_ruleSetParametersLog = new Pair(hash, -1);
					}
					else
					{
						if (!SignatureUtility.ArtifactHashInfo.IsHashCompatible(_ruleSetParametersLog.Hash, hash))
						{
							_ruleSetParametersLog.Hash = hash;
							_areRuleSetParametersModified = true;
						}
					}
				}
			}

			/// <summary>
			/// The model is always hashed: without a log entry it gets a Pair with version -1,
			/// otherwise a differing hash replaces the logged one and marks the BOM modified.
			/// </summary>
			private void UpdateBOM()
			{
				string modelString = BomUtilities.ModelToString(_model);
				byte[] hash = SignatureUtility.GetHash(modelString);
				if (_modelLog == null)
				{
					_modelLog = new Pair(hash, -1);
				}
				else
				{
					if (!SignatureUtility.ArtifactHashInfo.IsHashCompatible(_modelLog.Hash, hash))
					{
						_modelLog.Hash = hash;
						_isBOMModified = true;
					}
				}
            }

            /// <summary>
            /// Log entries still holding a hash that were neither added nor modified are ones no
            /// stream contained; unchanged artifacts are skipped because their logged hash was set
            /// to null.
            /// </summary>
            private void FindRemovedArtifacts()
			{
				IEnumerator i = _log.Keys.GetEnumerator();
				while (i.MoveNext())
				{
					if (_log[i.Current] != null && ((Pair)_log[i.Current]).Hash != null
						&& !_addedArtifacts.ContainsKey(i.Current) && !_modifiedArtifacts.ContainsKey(i.Current))
					{
						_removedArtifacts[i.Current] = ((Pair)_log[i.Current]).Hash;
                    }
                }
            }

			/// <summary>
			/// Fills _log from the log, plus version, language and the model, parameter and schema
			/// entries of the matching RuleDocLib. Items before the first RuleDocLib are logged as
			/// the target's; items under other RuleDocLib elements are ignored. A missing version
			/// attribute on the target gives version 0.
			/// </summary>
			private void AnalysePSX(Stream psxStream)
			{
				_log = new Hashtable();
				if (psxStream != null)
				{
					XmlTextReader reader = new XmlTextReader(psxStream) { XmlResolver = null };
					reader.MoveToContent();
					reader.ReadStartElement();
					bool processTargetFound = true;
					bool ruleDocFound = false;
					while (reader.Read())
					{
						switch (reader.NodeType)
						{
							case XmlNodeType.Element:
								switch (reader.LocalName)
								{
									case RuleDocLibTag:
									processTargetFound = false;
									reader.MoveToAttribute(_urlTag);
									reader.ReadAttributeValue();
									string url = reader.Value;
									ruleDocFound = string.Compare(_teamServerName, url, true, CultureInfo.InvariantCulture) == 0;
									if (ruleDocFound)
									{
										if (reader.MoveToAttribute(_versionTag))
										{
											reader.ReadAttributeValue();
											_version = Convert.ToInt32(reader.Value, CultureInfo.InvariantCulture);
										}
										else
										{
											_version = 0;
										}
										if (reader.MoveToAttribute(LanguageTag))
										{
											reader.ReadAttributeValue();
											_language = reader.Value;
										}
									}
								    break;
								
                                    case _itemTag:

									// Items are kept only before any RuleDocLib or inside the
									// matching one.
									if (!processTargetFound && !ruleDocFound) break;

									reader.MoveToAttribute(_guidTag);
									reader.ReadAttributeValue();
									Guid guid = new Guid(reader.Value);
									_log[guid] = ReadPair(reader);
                                    break;
								
                                    case _bomTag:

									if (ruleDocFound)
									{
										_modelLog = ReadPair(reader);
                                    }
                                    break;
								
                                    case _rulesetParamTag:

									if (ruleDocFound)
									{
										_ruleSetParametersLog = ReadPair(reader);
                                    }
                                    break;
								
                                    case _userSchemaTag:

									if (ruleDocFound)
									{
										_userSchemasLog = ReadPair(reader);
									}
                                    break;
								}
							    break;
						}
					}
				}
			}

			/// <summary>
			/// Reads the hash and version attributes of the current element.
			/// </summary>
			static Pair ReadPair(XmlReader reader)
			{
				byte[] hash = ReadHash(reader);
				int version = ReadVersion(reader);
				return new Pair(hash, version);
			}

			static int ReadVersion(XmlReader reader)
			{
				// A missing version attribute means version 1.
				int version = 1;
				if (reader.MoveToAttribute(_versionTag))
				{
					reader.ReadAttributeValue();
					version = Convert.ToInt32(reader.Value, CultureInfo.InvariantCulture);
				}
				return version;
			}

			/// <summary>
			/// Decodes two hex digits per byte, so 0AFF gives bytes 0x0A and 0xFF; an odd final
			/// digit is dropped by the integer division.
			/// </summary>
			static byte[] ReadHash(XmlReader reader)
			{
				reader.MoveToAttribute(_hashTag);
				reader.ReadAttributeValue();
				string s = reader.Value;
				byte[] bytes = new byte[s.Length / 2];
				for (int idx = 0; idx < bytes.Length; idx++)
				{
					bytes[idx] = byte.Parse(s.Substring(idx * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
				}
				return bytes;
			}

			/// <summary>
			/// Classifies every Rule element in any of the three accepted rule namespaces: not in
			/// the log means added, a differing hash means modified, an equal hash means unchanged.
			/// The stream is rewound at the end so Save can analyze it again.
			/// </summary>
			private void AnalyzeBlx(Stream blxStream)
            {
                XmlTextReader blxTextReader = new XmlTextReader(blxStream) { XmlResolver = null };
                // Whitespace is kept in the outer XML text used for hashing.
                blxTextReader.WhitespaceHandling = WhitespaceHandling.All;
                blxTextReader.MoveToContent();
                while (blxTextReader.Read())
                {
                    if (blxTextReader.NodeType == XmlNodeType.Element && blxTextReader.LocalName == "Rule")
                    {
                        // Rule node 
                        if (blxTextReader.NamespaceURI == "http://schemas.ilog.com/Rules/1.1/RuleLanguage" ||
                            blxTextReader.NamespaceURI == "http://schemas.ilog.com/Rules/3.0/RuleLanguage" ||
                            blxTextReader.NamespaceURI == XmlNSRl)
                        {
                            SignatureUtility.ArtifactHashInfo info = new SignatureUtility.ArtifactHashInfo(blxTextReader,
                                blxTextReader.ReadOuterXml());
                            if (!_log.ContainsKey(info.Guid))
                            {
                                _addedArtifacts[info.Guid] = info.Hash;
                            }
                            else
                            {
                                if (!info.IsHashCompatible(((Pair)_log[info.Guid]).Hash))
                                {
                                    _modifiedArtifacts[info.Guid] = info.Hash;
                                }
                                else
                                {
                                    _unchangedArtifacts[info.Guid] = info.Hash;
                                    ((Pair)_log[info.Guid]).Hash = null;
                                }
                            }
                        }
                    }
                }
                blxStream.Seek(0, SeekOrigin.Begin);
            }

			/// <summary>
			/// Only the root element is examined, so each stream holds at most one decision table;
			/// the classification follows AnalyzeBlx.
			/// </summary>
			private void AnalyzeDtx(Stream dtxStream)
            {
                XmlTextReader dtxTextReader = new XmlTextReader(dtxStream) { XmlResolver = null };
                dtxTextReader.WhitespaceHandling = WhitespaceHandling.All;
                dtxTextReader.MoveToContent();
                if (dtxTextReader.LocalName == "DecisionTable")
                {
                    if (dtxTextReader.NamespaceURI == "http://schemas.ilog.com/Rules/1.1/DecisionTable" ||
                        dtxTextReader.NamespaceURI == "http://schemas.ilog.com/Rules/3.0/DecisionTable" ||
                        dtxTextReader.NamespaceURI == "http://schemas.ilog.com/Rules/7.0/DecisionTable")
                    {
                        SignatureUtility.ArtifactHashInfo info = new SignatureUtility.ArtifactHashInfo(dtxTextReader,
                            dtxTextReader.ReadOuterXml());
                        if (!_log.ContainsKey(info.Guid))
                        {
                            _addedArtifacts[info.Guid] = info.Hash;
                        }
                        else
                        {
                            if (!info.IsHashCompatible(((Pair)_log[info.Guid]).Hash))
                            {
                                _modifiedArtifacts[info.Guid] = info.Hash;
                            }
                            else
                            {
                                _unchangedArtifacts[info.Guid] = info.Hash;
                                ((Pair)_log[info.Guid]).Hash = null;
                            }
                        }
                    }
                }
                dtxStream.Seek(0, SeekOrigin.Begin);
            }

			/// <summary>
			/// A Ruleflows root is scanned node by node; any other root is analyzed as a single
			/// ruleflow. The stream is rewound afterwards.
			/// </summary>
			private void AnalyzeRfx(Stream rfxStream)
            {
                XmlTextReader rfxTextReader = new XmlTextReader(rfxStream) { XmlResolver = null };
                rfxTextReader.WhitespaceHandling = WhitespaceHandling.All;
                rfxTextReader.MoveToContent();
                if (rfxTextReader.LocalName == "Ruleflows")
                {
                    while (rfxTextReader.Read())
                    {
                        AnalyzeRuleflowNode(rfxTextReader);
                    }
                }
                else
                {
                    AnalyzeRuleflowNode(rfxTextReader);
                }
                rfxStream.Seek(0, SeekOrigin.Begin);
            }

			/// <summary>
			/// Classifies one Ruleflow element in any of three accepted namespaces, with the same
			/// rules as AnalyzeBlx.
			/// </summary>
			private void AnalyzeRuleflowNode(XmlTextReader reader)
			{
				if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "Ruleflow")
				{
				    // Rule node 
				    if (reader.NamespaceURI == "http://schemas.ilog.com/Rules/1.1/Ruleflow" ||
				        reader.NamespaceURI == "http://schemas.ilog.com/Rules/3.0/Ruleflow" ||
				        reader.NamespaceURI == "http://schemas.ilog.com/Rules/7.0/Ruleflow")
				    {
				        SignatureUtility.ArtifactHashInfo info = new SignatureUtility.ArtifactHashInfo(reader,
				                                                                                       reader.
				                                                                                           ReadOuterXml());
				        if (!_log.ContainsKey(info.Guid))
				        {
				            _addedArtifacts[info.Guid] = info.Hash;
				        }
				        else
				        {
				            if (!info.IsHashCompatible(((Pair) _log[info.Guid]).Hash))
				            {
				                _modifiedArtifacts[info.Guid] = info.Hash;
				            }
				            else
				            {
				                _unchangedArtifacts[info.Guid] = info.Hash;
				                ((Pair) _log[info.Guid]).Hash = null;
				            }
				        }
				    }
				}
			}
			#endregion
		}
	}
}
