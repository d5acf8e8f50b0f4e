/*
 * Keeps the rule-document data of one Word document in its custom XML parts and keeps the
 * in-memory rule model in step with them. Loading goes through LoadCore: after the base load it
 * reads the ruleflow theme, then the ruleflow definitions (migrating definitions stored in older
 * namespaces), the ruleflow select vocabulary and the template infos, and the load fails as soon
 * as one of those last three reports failure. After a successful load, OnLoadCompleted stores each
 * artifact's state and subscribes to the add-in's save event. On save, modified owned artifacts
 * are stamped with a date and an author, all ruleflow definitions are rewritten into one part, and
 * template infos are rebuilt when a modified BRL rule has one. The public services find, create
 * and map artifact and property nodes through XPath built with a prefix adapter over the part's
 * own mappings, and read or write document-level setting nodes.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Linq;

using ILOG.Rules.Brl;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Office.Common;
using ILOG.Rules.Office.Common.Data;
using ILOG.Rules.Vocabulary;
using ILOG.Rules.Vocabulary.Model;

using COM = Microsoft.Office.Core;
using CustomXMLPart = Microsoft.Office.Core.CustomXMLPart;
using RuleArtifact = ILOG.Rules.Model.RuleArtifact;
using WordInterop = Microsoft.Office.Interop.Word;
using System.Text;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Office.Word.Data
{
   /// <summary>
   /// Manages all the data that are shared between rule documents.
   /// </summary>
   internal sealed partial class RuleDocumentStore : RsoDataStore
   {
      /// <summary>
      /// The base store receives the add-in, a new rule document model for this manager and the
      /// document's custom XML part collection. The trace switch is named after the runtime type
      /// and defaults to Warning, so the verbose traces in AddArtifact and RemoveArtifact stay
      /// silent unless the options raise the level.
      /// </summary>
      public RuleDocumentStore(RuleDocumentManager documentManager)
         : base(documentManager.AddIn, new RuleDocumentModel(documentManager), documentManager.Document.CustomXMLParts)
      {
         _documentManager = documentManager;
         _traceSwitch = documentManager.AddIn.WordOptions.CreateTraceSwitch(GetType().Name, TraceLevel.Warning);
      }


      #region Public properties

      /// <summary>
      /// Both values come from the base settings. RuleCulture is also the culture in which the
      /// select vocabulary is built or loaded.
      /// </summary>
      public System.Globalization.CultureInfo RuleCulture => Settings.RuleCulture;
      public string DefaultPackage => Settings.DefaultPackage;

      /// <summary>
      /// Null until LoadRuleflowTheme runs during load. Undo and redo later copy a restored theme
      /// into this same instance through UpdateTheme instead of replacing it, so holders of the
      /// reference stay current.
      /// </summary>
      public Forms.Ruleflow.RuleflowTheme RuleflowTheme
      {
         get { return _ruleflowTheme; }
      }

      /// <summary>
      /// Null until LoadRuleflowSelectVocabulary succeeds. A failed vocabulary load leaves the
      /// earlier value in place.
      /// </summary>
      public IlrVocabulary RuleflowSelectVocabulary { get; private set; }

      #endregion

      #region Data management

      /// <summary>
      /// The base result is returned untouched when the base load failed. Otherwise the theme is
      /// loaded first; its errors are reported but never fail the load. The three loaders then run
      /// in order, and the || short-circuits: the first one to return false skips the rest, and the
      /// result becomes a failure that keeps the base MigrationPerformed flag.
      /// </summary>
      protected override ILOG.Rules.Office.Common.Data.RsoLoadDataResult LoadCore()
      {
         ILOG.Rules.Office.Common.Data.RsoLoadDataResult result = base.LoadCore();
         if (result.Succeded)
         {
            LoadRuleflowTheme();
            if (!LoadRuleflowDefinitions() || !LoadRuleflowSelectVocabulary() || !LoadTemplateInfos())
            {
               return new ILOG.Rules.Office.Common.Data.RsoLoadDataResult(false, result.MigrationPerformed);
            }
         }
         return result;
      }

      protected override void OnLoadCompleted(ILOG.Rules.Office.Common.Data.RsoLoadDataResult result)
      {
         base.OnLoadCompleted(result);
         // Each artifact's state is stored only after a successful load. The save handler stores
         // it again for every modified artifact.
         if (result.Succeded)
         {
            foreach (RuleDocumentArtifact rule in _documentManager.DocumentModel.SortedArtifacts)
            {
               rule.StoreState();
            }
            ((WordAddIn)AddIn).DocumentSaving += OnDocummentSaving;
         }
      }

      /// <summary>
      /// Ruleflow definitions already in the 7.0 namespace are loaded as they are. The first older
      /// definition found tries to build a migration loader from the business model part, and each
      /// older definition is migrated with it. If that part is missing, replaceDefinitions turns
      /// false and that and every later definition is loaded as it stands. This method always
      /// returns true.
      /// </summary>
      private bool LoadRuleflowDefinitions()
      {
         // Built lazily, at most once, from the first definition outside the 7.0 namespace. It
         // stays null when the business model part is absent or fails to load.
         ILOG.Rules.Xml.DocumentLoader rfxModel = null;

         // Starts true so the first old definition enters the migration branch. If the business
         // model part exists but fails to load, the flag ends true while rfxModel stays null, so
         // each later old definition enters the branch again and retries building the loader.
         bool replaceDefinitions = true;
         foreach (RuleDocumentArtifact rule in RuleModel.SelectArtifacts(ILOG.Rules.Model.RuleArtifactType.Ruleflow, true))
         {
            // The node is found by matching the artifact Guid against Uuids in the 7.0 ruleflow
            // part, or in the 3.0 part when there is no 7.0 part. A ruleflow with no matching node
            // keeps whatever definition it already had.
            COM.CustomXMLNode definition = GetRuleflowDefinitionNode(rule.Guid);
            if (definition != null)
            {
               // Example: a definition in the 3.0 namespace fails this test while
               // replaceDefinitions is still true, so it goes to migration. Once no business model
               // part has been found, the same definition is parsed as it stands.
               if (definition.NamespaceURI == "http://schemas.ilog.com/Rules/7.0/Ruleflow" || !replaceDefinitions)
               {
                  InitializeRuleflowDefinition(rule, definition.XML);
               }
               else
               {
                  if (rfxModel == null)
                  {
                     replaceDefinitions = false;

                     CustomXMLPart bmxPart = CustomXmlParts.SelectSinglePart("http://schemas.ilog.com/Rules/1.1/BusinessModel");
                     if (bmxPart != null)
                     {
                        var bmxResult = LoadBmxPart(bmxPart);
                        if (bmxResult.Error == null)
                        {
                           // The migration loader resolves types against the business model read
                           // from the part and against this document's rule model.
                           // RfxMigrationTool is registered as its single migration step.
                           var loaderEnv = new ILOG.Rules.Xml.LoaderEnvironment((BomModel)bmxResult.Data, _documentManager.DocumentModel);
                           rfxModel = new ILOG.Rules.Xml.DocumentLoader { Environment = loaderEnv };
                           rfxModel.Register(new RfxMigrationTool());
                        }
                     }
                     replaceDefinitions = bmxPart != null;
                  }
                  // This definition is migrated with the loader and the next ruleflow taken; without
                  // a loader, or when the migration gives no document, it is loaded as it stands.
                  if (rfxModel != null)
                  {
                     var oldDefinition = new XmlDocument();
                     // A null XmlResolver keeps external references in the stored XML from being
                     // resolved while it is parsed.
                     oldDefinition.XmlResolver = null;
                     oldDefinition.LoadXml(definition.XML);
                     ILOG.Rules.Xml.DocumentLoaderResult migrated = rfxModel.Migrate(oldDefinition);
                     if (migrated.Completed)
                     {
                        // The migrated document has its Properties trimmed to the Uuid, is
                        // compressed and is stored without a validation pass.
                        SetRuleflowDefinition(rule, migrated.Document, false);
                        // continue to the next ruleflow
                        continue;
                     }
                  }
                  InitializeRuleflowDefinition(rule, definition.XML);
               }
            }
         }
         return true;
      }

      /// <summary>
      /// Parses with external resolution off and stores the result through SetRuleflowDefinition,
      /// which trims Properties to the Uuid, compresses the XML and skips validation. Malformed XML
      /// makes LoadXml throw out of this method.
      /// </summary>
      private static void InitializeRuleflowDefinition(RuleDocumentArtifact ruleflow, string xml)
      {
         var definition = new XmlDocument();
         definition.XmlResolver = null;
         definition.LoadXml(xml);
         SetRuleflowDefinition(ruleflow, definition, false);
      }

      /// <summary>
      /// Takes the first source that exists: the business model part, then a stored select-domain
      /// vocabulary part, then a vocabulary built from an empty business model merged with the
      /// runtime model. An error from the chosen path is reported through the add-in and fails the
      /// load. On success the result becomes RuleflowSelectVocabulary.
      /// </summary>
      private bool LoadRuleflowSelectVocabulary()
      {
         var bmxPart = CustomXmlParts.SelectSinglePart("http://schemas.ilog.com/Rules/1.1/BusinessModel");
         LoadResult result;
         if (bmxPart != null)
         {
            result = LoadRuleflowSelectVocabularyFromBmx(bmxPart);
         }
         else
         {
            var vocBmxPart = CustomXmlParts.SelectSinglePart(RuleflowSelectVocabularyNamespaceUri);
            if (vocBmxPart != null)
            {
               // The stored vocabulary part is read in the rule culture.
               result = LoadVocabularyFromBomVoc(vocBmxPart, RuleCulture);
            }
            else
            {
               // With neither part present, an empty model is used, so the vocabulary holds only
               // what RuntimeModel.GetModel adds for this rule model.
               var selectBomModel = new BomModel();
               result = new LoadResult();
               try
               {
                  result.Data = CreateSelectVocabularyFromBmx(selectBomModel);
               }
               catch (Exception ex)
               {
                  result.Error = RsoAddInMessages.GetString("RsoCreateVocabularyError.Message");
                  result.ErrorDetails = ex.Message;
               }
            }
         }
         if (result.Error == null)
         {
            RuleflowSelectVocabulary = (IlrVocabulary)result.Data;
            return true;
         }
         else
         {
            AddIn.ReportError(null, result.Error, result.ErrorDetails);
            return false;
         }
      }

      /// <summary>
      /// Errors from LoadBmxPart pass through unchanged. A null model with no error returns the
      /// load result as it is, with Data null, and the caller then sets a null vocabulary and
      /// reports success.
      /// </summary>
      private LoadResult LoadRuleflowSelectVocabularyFromBmx(CustomXMLPart bmxPart)
      {
         var result = LoadBmxPart(bmxPart);
         if (result.Error == null)
         {
            var bomModel = (BomModel)result.Data;
            if (bomModel != null)
            {
               try
               {
                  result.Data = CreateSelectVocabularyFromBmx(bomModel);
               }
               catch(Exception ex)
               {
                  result.Error = RsoAddInMessages.GetString("RsoCreateVocabularyError.Message");
                  result.ErrorDetails = ex.Message;
               }
            }
         }
         return result;
      }

      /// <summary>
      /// Mutates the given model: the runtime model derived from it and the rule model is merged
      /// in, the model is marked localizable in the rule culture, and a vocabulary is built from
      /// it. Exceptions propagate to both callers, which turn them into a vocabulary creation
      /// error.
      /// </summary>
      private IlrVocabulary CreateSelectVocabularyFromBmx(BomModel selectBomModel)
      {
         selectBomModel.MergeModel(RuntimeModel.GetModel(selectBomModel, RuleModel));
         selectBomModel.Localizable = true;
         selectBomModel.Language = RuleCulture;
         return VocabularyBuilder.CreateVocabulary(selectBomModel, RuleCulture);
      }

      /// <summary>
      /// A document without the template-info part loads fine. Otherwise the part is read through a
      /// validating reader; schema errors are reported, but reading goes on with the parsed
      /// document. Each RuleTemplateInfo element is then read, and any returned errors are reported
      /// together and fail the load.
      /// </summary>
      private bool LoadTemplateInfos()
      {
         CustomXMLPart part = CustomXmlParts.SelectSinglePart("http://schemas.ilog.com/Rules/7.0/RuleDocumentTemplateInfo");
         if (part == null)
         {
            return true;
         }
         XmlValidator validator = new XmlValidator();
         XmlReaderSettings settings = validator.CreateReaderSettings();
         // A new schema set with the built-in schemas is assigned first, and the two rule-doc
         // template schemas are added to it.
         settings.Schemas = ILOG.Rules.Xml.XmlRuleUtilities.GetBuiltIxbeLixSchemaSet();
         settings.Schemas.Add(RuleDocUtilities.GetRuleDocTemplatesSchema());
         settings.Schemas.Add(RuleDocUtilities.GetRuleDocTemplateInfoSchema());

         XmlDocument document = new XmlDocument();
         // The validator collects errors while Load reads the whole part, so HasError is checked
         // only after Load has finished inside the using block.
         using (XmlReader reader = XmlReader.Create(new StringReader(part.XML), settings))
         {
            document.Load(reader);
            if (validator.HasError)
            {
               string message = RsoAddInMessages.GetString("RsoInvalidRuleDocTemplates.Message");
               AddIn.ReportErrors(null, message, validator.GetErrors());
            }
         }

         List<ILOG.Rules.Utilities.ErrorMessage> errors = null;
         // The error list is created only when the first error appears, so a part without errors
         // allocates no list.
         foreach (XmlElement tiElt in document.DocumentElement.Elements("RuleTemplateInfo"))
         {
            var error = ReadTemplateInfo(tiElt);
            if (error != null)
            {
               if (errors == null)
               {
                  errors = new List<ILOG.Rules.Utilities.ErrorMessage>();
               }
               errors.Add(error);
            }
         }
         if (errors != null)
         {
            var msg = RsoAddInMessages.GetString("RsoInvalidRuleDocTemplates.Message");
            AddIn.ReportErrors(null, msg, errors);
            return false;
         }
         return true;

      }

      /// <summary>
      /// Attaches template info to the rule named by RuleId, but only when both the template
      /// (looked up in Templates) and the rule exist; an unknown id returns null and the rule is
      /// left alone. A missing IsValid attribute counts as valid; otherwise it is parsed as
      /// xsd:boolean, so "1" and "true" both give true. Any exception, such as one from a malformed
      /// Guid or boolean, is swallowed and the rule keeps its earlier template info.
      /// </summary>
      ILOG.Rules.Utilities.ErrorMessage ReadTemplateInfo(XmlElement elt)
      {
         try
         {
            Guid templateId = new Guid(elt.GetAttribute("TemplateId"));
            if (Templates[templateId] == null)
            {
               return null;
            }

            Guid ruleId = new Guid(elt.GetAttribute("RuleId"));
            RuleDocumentArtifact rule = (RuleDocumentArtifact)RuleModel.AllArtifacts[ruleId];
            if (rule == null)
            {
               return null;
            }

            string isValidAttr = elt.GetAttribute("IsValid");
            bool isValid = string.IsNullOrEmpty(isValidAttr) || XmlConvert.ToBoolean(isValidAttr);

            // The freeze list passed here is the deferred query from ReadFreeezeInfoList, or null
            // when the element has no FreezeInfoList child.
            rule.TemplateInfo = new RuleTemplateInfo(
                templateId,
                ReadFreeezeInfoList(elt),
                isValid);
         }
         catch
         {
            // Silent fail
         }
         return null;
      }

      /// <summary>
      /// Rebuilds the template-info part from the model. The part is created with an empty root
      /// when absent; otherwise every child of the root is deleted. One RuleTemplateInfo element is
      /// then appended per sorted artifact that has template info. IsValid records whether the rule
      /// has no error right now, so a rule saved with errors is read back as invalid.
      /// </summary>
      void SaveTemplateInfos()
      {
         // If the custom part is not there, create it, otherwise clear its contents.
         CustomXMLPart part = CustomXmlParts.SelectSinglePart("http://schemas.ilog.com/Rules/7.0/RuleDocumentTemplateInfo");
         if (part == null)
         {
            part = CustomXmlParts.Add("<RuleDocumentTemplateInfo xmlns=\"http://schemas.ilog.com/Rules/7.0/RuleDocumentTemplateInfo\" />", Type.Missing);
         }
         else
         {
            // ToArray takes a snapshot of the children before deleting, so the loop does not walk
            // a collection it is changing.
            foreach (COM.CustomXMLNode node in part.DocumentElement.Elements().ToArray())
            {
               node.Delete();
            }
         }

         XNamespace ns = "http://schemas.ilog.com/Rules/7.0/RuleDocumentTemplateInfo";
         RuleDocumentModel model = (RuleDocumentModel)RuleModel;
         // The anonymous pair reads TemplateInfo once per rule, and rules without template info
         // are dropped before any XElement is built.
         var elts = from rule in model.SortedArtifacts
                    select new { rule, ti = rule.TemplateInfo } into e
                    where e.ti != null
                    select new XElement(ns + "RuleTemplateInfo",
                        new XAttribute("RuleId", e.rule.Guid.ToString()),
                        new XAttribute("TemplateId", e.ti.TemplateId.ToString()),
                        new XAttribute("IsValid", XmlConvert.ToString(e.rule.ErrorState == RuleArtifactErrorState.NoError)),
                        FreezeInfoListToXElement(e.ti.GetFreezeInfos(), ns));
         foreach (XElement elt in elts)
         {
            // Each element is serialized as text with its namespace declaration and appended as a
            // subtree under the part root.
            part.DocumentElement.AppendChildSubtree(elt.ToString());
         }
      }

      /// <summary>
      /// A null list returns null, which XElement ignores as content, so no FreezeInfoList is
      /// written; an empty array writes an empty FreezeInfoList. Each FreezeInfo carries the node
      /// type, a Value attribute only when the value is non-empty, and the XPath as its text, which
      /// is the shape ReadFreeezeInfoList reads back.
      /// </summary>
      private static XElement FreezeInfoListToXElement(IlrBRLTemplateInfo[] freezeInfos, XNamespace ns)
      {
         if (freezeInfos == null)
         {
            return null;
         }
         return new XElement(ns + "FreezeInfoList",
               from fi in freezeInfos
               select new XElement(ns + "FreezeInfo",
                  new XAttribute("Type", fi.GetNodeType()),
                  string.IsNullOrEmpty(fi.GetValue()) ? null : new XAttribute("Value", fi.GetValue()),
                  fi.GetXPath()));

      }

      /// <summary>
      /// Only BRL rules become templates; every other artifact type yields null. The body comes
      /// from the text of the artifact's Body element, and the freeze list comes from the template
      /// element, not from the artifact element.
      /// </summary>
      protected override ILOG.Rules.Office.Common.Data.RuleArtifactTemplate CreateTemplate(
           ILOG.Rules.Model.RuleProperties templateProperties,
           XmlElement templateElt,
           RuleArtifact artifact,
           XmlElement artifactElt)
      {
         if (!artifact.IsA(ILOG.Rules.Model.RuleArtifactType.BrlRule))
         {
            return null;
         }

         string body = artifactElt.Element("Body").InnerText;
         var freezeInfo = ReadFreeezeInfoList(templateElt);
         return new ILOG.Rules.Office.Common.Data.BrlTemplate(artifact, templateProperties, body, freezeInfo);
      }

      /// <summary>
      /// Returns null when there is no FreezeInfoList child. Otherwise it returns a deferred query
      /// that builds one IlrBRLTemplateInfo per child from its text, Type and Value, and it is
      /// evaluated again each time it is enumerated. A missing Value attribute yields an empty
      /// string from GetAttribute.
      /// </summary>
      private static IEnumerable<ILOG.Rules.Brl.IlrBRLTemplateInfo> ReadFreeezeInfoList(XmlElement elt)
      {
         elt = elt.Element("FreezeInfoList");
         if (elt == null)
         {
            return null;
         }
         return from e in elt.Elements()
                select new IlrBRLTemplateInfo(e.InnerText, e.GetAttribute("Type"), e.GetAttribute("Value"));
      }

      /// <summary>
      /// Called when the document is being saved.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void OnDocummentSaving(object sender, RuleDocumentEventArgs e)
      {
         // Check that the event occured on _documentManager's document.
         if (e.DocumentManager != _documentManager)
         {
            return;
         }

         // Save rule artifacts
         DateTime date = System.DateTime.Now;
         // One timestamp and the Word user name are shared by every artifact saved in this pass.
         string user = e.Document.Application.UserName;
         bool mustUpdateTemplateInfo = false;
         // Only modified artifacts owned by this document are stamped; StoreState then records
         // their new state.
         foreach (RuleDocumentArtifact ruleArtifact in e.DocumentManager.DocumentModel.SelectOwnedArtifacts())
         {
            if (ruleArtifact.IsModified)
            {
               ruleArtifact.Properties["LastModificationDate"] = date;
               ruleArtifact.Properties["LastModificationAuthor"] = user;
               ruleArtifact.StoreState();
               // Template info is rebuilt only when a modified BRL rule carries it, because its
               // IsValid attribute follows the rule's current error state.
               if (ruleArtifact.IsA(ILOG.Rules.Model.RuleArtifactType.BrlRule)
                  && ruleArtifact.TemplateInfo != null)
               {
                  mustUpdateTemplateInfo = true;
               }
            }
         }

         // Save ruleflow definitions
         SaveRuleflowDefinitions();
         // Ruleflow definitions are rewritten on every save, whether or not anything changed,
         // while template infos are written only when flagged above.
         if (mustUpdateTemplateInfo)
         {
            SaveTemplateInfos();
         }
      }

      /// <summary>
      /// Collects every ruleflow definition into one 7.0 Ruleflows document, inflating each one and
      /// stripping its Properties down to the Uuid. The existing 7.0 part is deleted, and a new
      /// part is added only when at least one ruleflow has a definition, so with none the document
      /// ends up without a 7.0 ruleflow part. A 3.0 part is not touched here.
      /// </summary>
      private void SaveRuleflowDefinitions()
      {
         XNamespace ns = "http://schemas.ilog.com/Rules/7.0/Ruleflow";
         XDocument definitions = null;
         foreach (RuleDocumentArtifact ruleflow in _documentManager.DocumentModel.SelectRuleflows())
         {
            if (ruleflow.Definition != null)
            {
               if (definitions == null)
               {
                  definitions = new XDocument();
                  definitions.Add(new XElement(ns + "Ruleflows"));
               }
               string definition = RuleDocUtilities.Inflate((byte[])ruleflow.Definition);
               XElement rfElt = XElement.Parse(definition);

               // Only the Uuid is kept in the properties.
               IEnumerable<XElement> properties = from el in rfElt.LocalElement("Properties").Elements().ToArray()
                                                  where el.Name.LocalName != "Uuid"
                                                  select el;
               foreach (XElement prop in properties)
               {
                  prop.Remove();
               }

               // Add the definition
               definitions.Root.Add(rfElt);
            }
         }

         // Update custom xml part
         COM.CustomXMLPart rfPart = FindPart("http://schemas.ilog.com/Rules/7.0/Ruleflow");
         if (rfPart != null)
         {
            rfPart.Delete();
         }

         if (definitions != null)
         {
            // The part is added empty and then filled by LoadXML, so its namespace comes from the
            // Ruleflows root element.
            rfPart = _documentManager.Document.CustomXMLParts.Add(string.Empty, Type.Missing);
            rfPart.LoadXML(definitions.ToString());
         }
      }


      /// <summary>
      /// Runs once the document data part is loaded. Every Uuid element in the 1.1 properties
      /// namespace, anywhere in the part, is rewritten in lower case, which matches the lower-case
      /// text Guid.ToString produces. Nodes already in lower case are not written, so the part is
      /// edited only where needed.
      /// </summary>
      protected override void OnDocumentDataLoaded(bool migrationPerformed)
      {
         // Normalize the UUIDs to lower case.
         CustomXMLPart documentData = DocumentDataPart;
         var nsManager = new NamespaceManager(documentData.NamespaceManager);
         // The prefix is the one registered in the part's own mappings, so the XPath works
         // whatever prefix the document uses.
         string prefix_1_1_Properties = nsManager.GetPrefix("http://schemas.ilog.com/Rules/1.1/Properties");
         string xpath = StringExtensions.FormatString("//{0}:Uuid", prefix_1_1_Properties);
         var elts = documentData.SelectNodes(xpath);
         foreach (COM.CustomXMLNode node in elts)
         {
            string uuid = node.Text.ToLowerInvariant();
            if (node.Text != uuid)
            {
               node.Text = uuid;
            }
         }
      }
      #endregion

      #region Public services

      /// <summary>
      /// Serializes the artifact with ToXml and appends it under RuleArtifacts, which is created
      /// when missing. A ruleflow with no definition gets a new one generated from the built-in
      /// template.
      /// </summary>
      public void AddArtifact(RuleDocumentArtifact artifact)
      {
         if (_traceSwitch.TraceVerbose)
         {
            Trace.WriteLine("Rule Document Store: addArtifact called, rule : " + artifact.Name);
         }

         var artifactNode = GetArtifactNode(artifact);
         string xml = ToXml(artifact);
         RuleArtifactsNode.AppendChildSubtree(xml);
         if (artifact.IsA(ILOG.Rules.Model.RuleArtifactType.Ruleflow) && artifact.Definition == null)
         {
            GenerateNewRuleflowDefinition(artifact);
         }
      }

      /// <summary>
      /// Deletes the artifact's node when it is found. An artifact without a node, or whose lookup
      /// failed, is ignored.
      /// </summary>
      public void RemoveArtifact(RuleDocumentArtifact artifact)
      {
         if (_traceSwitch.TraceVerbose)
         {
            Trace.WriteLine("Rule Document Store: removeArtifact called, rule : " + artifact.Name);
         }
         var node = GetArtifactNode(artifact);
         if (node != null)
         {
            node.Delete();
         }
      }

      /// <summary>
      /// Built fresh from the data part's current mappings on each read.
      /// </summary>
      public string PrefixMappings
      {
         get
         {
            var mappings = new NamespaceManager(DocumentDataPart.NamespaceManager);
            return mappings.ToString();
         }
      }

      /// <summary>
      /// Returns RuleArtifacts under the data part root, adding an empty one when it is absent.
      /// InsertNodeBefore with a null reference node appends at the end, which is why LastChild is
      /// the node just added.
      /// </summary>
      private COM.CustomXMLNode RuleArtifactsNode
      {
         get
         {
            CustomXMLPart rdd = DocumentDataPart;
            COM.CustomXMLNode node = rdd.DocumentElement.Element("RuleArtifacts");
            if (node == null)
            {
               // add node at the end
               rdd.DocumentElement.InsertNodeBefore("RuleArtifacts", "http://schemas.ilog.com/Rules/7.0/RuleDocumentData", COM.MsoCustomXMLNodeType.msoCustomXMLNodeElement, null, null);
               node = rdd.DocumentElement.LastChild;
            }
            return node;
         }
      }

      /// <summary>
      /// The XPath is built from the artifact using the data part's prefixes. A COMException from a
      /// path that cannot be evaluated is swallowed, so null means either no match or a failed
      /// lookup.
      /// </summary>
      public COM.CustomXMLNode GetArtifactNode(RuleDocumentArtifact ruleArtifact)
      {
         CustomXMLPart rdd = DocumentDataPart;
         var nsManager = new NamespaceManager(rdd.NamespaceManager);
         string xpath = RuleDocUtilities.CreateXPathExpression(ruleArtifact, nsManager);
         COM.CustomXMLNode node = null;
         try
         {
            node = rdd.DocumentElement.SelectSingleNode(xpath);
         }
         catch (COMException)
         {
            // Ignored
         }
         return node;
      }

      /// <summary>
      /// Same lookup pattern as GetArtifactNode, carried down to the named property. Null again
      /// covers both no match and a COM failure.
      /// </summary>
      public COM.CustomXMLNode GetPropertyNode(RuleDocumentArtifact ruleArtifact, string propertyName, string namespaceURI)
      {
         CustomXMLPart rdd = DocumentDataPart;
         string rpath = CreateXPathExpression(ruleArtifact, propertyName, namespaceURI);
         COM.CustomXMLNode node = null;
         try
         {
            node = rdd.DocumentElement.SelectSingleNode(rpath);
         }
         catch (COMException)
         {
            // Ignored
         }
         return node;
      }

      /// <summary>
      /// Uses the live prefix mappings of the data part, so the expression resolves against that
      /// part.
      /// </summary>
      public string CreateXPathExpression(RuleArtifact artifact, string propertyName, string propertyNamespace)
      {
         var nsManager = new NamespaceManager(DocumentDataPart.NamespaceManager);
         return RuleDocUtilities.CreateXPathExpression(artifact, propertyName, propertyNamespace, nsManager);
      }

      /// <summary>
      /// Inserts a property element under the artifact's Properties node and returns it, or returns
      /// null when the artifact has no node. A property outside the built-in schemas goes under a
      /// UserProperties child, created on demand. Elements are kept in name order by inserting
      /// before the first element whose name sorts after the new one.
      /// </summary>
      public COM.CustomXMLNode CreatePropertyNode(RuleDocumentArtifact ruleArtifact, string propertyName, string propertyNamespace, string value)
      {
         COM.CustomXMLNode artifactNode = GetArtifactNode(ruleArtifact);
         if (artifactNode != null)
         {
            COM.CustomXMLNode parentNode = artifactNode.Element("Properties");
            if (!XmlRuleUtilities.IsBuiltInSchemaURI(propertyNamespace))
            {
               COM.CustomXMLNode userPropsNode = parentNode.Element(ExtendedPropertiesTag);
               if (userPropsNode == null)
               {
                  // Inserted with a null reference node, so it becomes LastChild and takes the
                  // namespace of Properties.
                  parentNode.InsertNodeBefore(ExtendedPropertiesTag, parentNode.NamespaceURI, COM.MsoCustomXMLNodeType.msoCustomXMLNodeElement, null, null);
                  userPropsNode = parentNode.LastChild;
               }
               parentNode = userPropsNode;
            }
            else if (value == null)
            {
               // If no value was passed, check for a default.
#pragma warning disable 612,618
               System.ComponentModel.PropertyDescriptor pd = ruleArtifact.GetPropertyDescriptor(XmlQualifiedName.ToString(propertyName, propertyNamespace));
#pragma warning restore 612,618
               // Only read-only properties take a default here; editable ones are inserted empty.
               // A failed conversion leaves the value null.
               if (pd != null && pd.IsReadOnly)
               {
                  ILOG.Rules.Model.RuleProperties templateProps = ruleArtifact.Model.CreateDefaultProperties(ruleArtifact.ArtifactType.Namespace);
                  object defaultValue = templateProps[propertyName, propertyNamespace];
                  if (defaultValue != null)
                     try
                     {
                        value = pd.Converter.ConvertToInvariantString(defaultValue);
                     }
                     catch
                     {
                     }
               }
            }

            // Find the node to insert before.
            COM.CustomXMLNode refNode = null;
            foreach (COM.CustomXMLNode node in parentNode.ChildNodes)
            {
               // CompareTo is a culture-sensitive comparison of base names. Example: adding Author
               // to Properties whose elements are CreationDate then Name inserts it before
               // CreationDate. Only element nodes are compared, so text or comment nodes never
               // become the anchor.
               if (node.NodeType == COM.MsoCustomXMLNodeType.msoCustomXMLNodeElement && node.BaseName.CompareTo(propertyName) > 0)
               {
                  refNode = node;
                  break;
               }
            }

            // Insert node.
            parentNode.InsertNodeBefore(propertyName, propertyNamespace, COM.MsoCustomXMLNodeType.msoCustomXMLNodeElement, value, refNode);
            // InsertNodeBefore does not return the new node. It is found by walking back from the
            // anchor, past any non-element nodes, to the first element, which is the one just
            // inserted.
            if (refNode != null)
            {
               // Get the node we've just inserted.
               do
               {
                  refNode = refNode.PreviousSibling;
               }
               while (refNode != null && refNode.NodeType != COM.MsoCustomXMLNodeType.msoCustomXMLNodeElement);
               return refNode;
            }
            else
            {
               // The element has been inserted at the end.
               return parentNode.LastChild;
            }
         }
         return null;
      }

      /// <summary>
      /// A child of Properties is a property unless it is the UserProperties container itself, and
      /// its artifact is the parent of Properties. A child of UserProperties counts only when the
      /// node two levels up is named Rule or Ruleflow. In that case artifactNode is set before the
      /// name check, so it may be non-null even when false is returned.
      /// </summary>
      public static bool IsPropertyNode(COM.CustomXMLNode node, COM.CustomXMLNode parentNode, out COM.CustomXMLNode artifactNode)
      {
         if (node != null && parentNode != null)
         {
            if (parentNode.BaseName == "Properties" && node.BaseName != ExtendedPropertiesTag)
            {
               artifactNode = parentNode.ParentNode;
               return true;
            }
            if (parentNode.BaseName == ExtendedPropertiesTag)
            {
               artifactNode = parentNode.ParentNode.ParentNode;
               return artifactNode != null && (artifactNode.BaseName == "Rule" || artifactNode.BaseName == "Ruleflow");
            }
         }
         artifactNode = null;
         return false;
      }

      /// <summary>
      /// Uses the node's own parent; a null node gives false and a null artifact node.
      /// </summary>
      public static bool IsPropertyNode(COM.CustomXMLNode node, out COM.CustomXMLNode ruleNode)
      {
         return IsPropertyNode(node, node != null ? node.ParentNode : null, out ruleNode);
      }

      /// <summary>
      /// Reads the Uuid under the artifact's Properties, taking the artifact's own prefix for
      /// Properties and the 1.1 prefix for Uuid from the owning part. Returns Guid.Empty when the
      /// Uuid is missing or is not valid Guid text.
      /// </summary>
      public static Guid GetRuleArtifactNodeGuid(COM.CustomXMLNode artifactNode)
      {
         Guid guid = Guid.Empty;
         var nsManager = new NamespaceManager(artifactNode.OwnerPart.NamespaceManager);
         string prefix = nsManager.GetPrefix(artifactNode.NamespaceURI);
         string prefix_1_1_Properties = nsManager.GetPrefix("http://schemas.ilog.com/Rules/1.1/Properties");
         COM.CustomXMLNode uuidNode = artifactNode.SelectSingleNode(prefix + ":Properties/" + prefix_1_1_Properties + ":Uuid");
         if (uuidNode != null)
         {
            try
            {
               guid = new Guid(uuidNode.Text);
            }
            catch (FormatException)
            {
               // Continue
            }
         }
         return guid;
      }

      public RuleDocumentArtifact GetRuleArtifactForNode(COM.CustomXMLNode artifactNode)
      {
         // An artifact node without a usable Uuid is looked up as Guid.Empty.
         Guid uid = GetRuleArtifactNodeGuid(artifactNode);
         return _documentManager.GetRuleArtifact(uid);
      }

      /// <summary>
      /// For a live mapping, the mapped node must be a property node, and its artifact is resolved
      /// by Uuid. For a mapping that is not live but still has an XPath, the artifact Guid is
      /// parsed from that XPath. Any other case returns null.
      /// </summary>
      public RuleDocumentArtifact GetMappedRuleArtifact(WordInterop.ContentControl propertyControl)
      {
         WordInterop.XMLMapping mapping = propertyControl.XMLMapping;
         if (mapping.IsMapped)
         {
            COM.CustomXMLNode node = mapping.CustomXMLNode;
            COM.CustomXMLNode artifactNode;
            if (!IsPropertyNode(node, out artifactNode))
            {
               return null;
            }
            return GetRuleArtifactForNode(artifactNode);
         }
         else if (!string.IsNullOrEmpty(mapping.XPath))
         {
            Guid uid = ILOG.Rules.Blx.Office.WordDocumentUtilities.GetMappedArtifactGuid(mapping.XPath);
            return _documentManager.GetRuleArtifact(uid);
         }
         return null;
      }

      /// <summary>
      /// A live mapping with a node gives that node's base name and namespace. Otherwise, including
      /// a live mapping with no node, the name is parsed from the mapping's prefix mappings and
      /// XPath.
      /// </summary>
      public static XmlQualifiedName GetMappedPropertyName(WordInterop.ContentControl propertyControl)
      {
         WordInterop.XMLMapping mapping = propertyControl.XMLMapping;
         if (mapping.IsMapped)
         {
            COM.CustomXMLNode node = mapping.CustomXMLNode;
            if (node != null)
            {
               return new XmlQualifiedName(node.BaseName, node.NamespaceURI);
            }
         }
         return RuleDocUtilities.GetMappedPropertyName(mapping.PrefixMappings, mapping.XPath);
      }

      public bool ContainsRuleflowDefinition(RuleDocumentArtifact ruleflow)
      {
         // True once a definition has been loaded, migrated, generated or set on the artifact; the
         // ruleflow part itself is not consulted.
         return ruleflow.Definition != null;
      }

      /// <summary>
      /// Searches the 7.0 part, or the 3.0 part when there is no 7.0 part, without ever creating
      /// one. Only Ruleflow children with a Uuid are compared, and a Uuid that is not valid Guid
      /// text is skipped. The first match wins, so duplicate Uuids return the earliest node.
      /// </summary>
      COM.CustomXMLNode GetRuleflowDefinitionNode(Guid guid)
      {
         COM.CustomXMLPart definitions = GetRuleflowPart(false);
         if (definitions == null || definitions.DocumentElement == null)
         {
            return null;
         }

         foreach (COM.CustomXMLNode node in definitions.DocumentElement.ChildNodes)
         {
            if (node.BaseName == "Ruleflow")
            {
               COM.CustomXMLNode uuidNode = GetRuleflowDefinitionUuidNode(node);
               if (uuidNode != null)
               {
                  try
                  {
                     if (guid == new Guid(uuidNode.Text))
                     {
                        return node;
                     }
                  }
                  catch
                  {
                     // Continue
                  }
               }
            }
         }
         return null;
      }

      /// <summary>
      /// Mutates the document passed in: every Properties child except Uuid is removed before the
      /// root element is compressed. GetRuleflowDefinition later writes the artifact's properties
      /// back in on read.
      /// </summary>
      public static void SetRuleflowDefinition(RuleDocumentArtifact ruleflow, XmlDocument definition, bool validate)
      {
         // Only the Uuid is kept in the properties.
         XmlElement docElt = definition.DocumentElement;
         XmlElement propsElt = docElt.Element("Properties");
         foreach (XmlElement elt in propsElt.Elements().Where(elt => elt.LocalName != "Uuid").ToArray())
         {
            propsElt.RemoveChild(elt);
         }

         SetRuleflowDefinition(ruleflow, RuleDocUtilities.Deflate(docElt.OuterXml), validate);
      }

      /// <summary>
      /// Rejects a non-ruleflow artifact with ArgumentException. The validation pass runs only when
      /// it is requested and the ruleflow belongs to a document manager; during load it is never
      /// requested.
      /// </summary>
      public static void SetRuleflowDefinition(RuleDocumentArtifact ruleflow, byte[] definition, bool validate)
      {
         if (!ruleflow.IsA(ILOG.Rules.Model.RuleArtifactType.Ruleflow))
         {
            throw new ArgumentException("ruleflow");
         }
         ruleflow.Definition = definition;

         // Force a validation pass
         if (validate && ruleflow.DocumentManager != null)
         {
            ruleflow.DocumentManager.Validator.ValidateRuleflow(ruleflow);
         }
      }

      /// <summary>
      /// Returns null when no definition is stored. Otherwise the bytes are inflated, parsed with
      /// external resolution off, and the artifact's current properties are serialized into the
      /// root, restoring what SetRuleflowDefinition stripped. Each call returns a new document.
      /// </summary>
      public static XmlDocument GetRuleflowDefinition(RuleDocumentArtifact ruleflow)
      {
         if (!ruleflow.IsA(ILOG.Rules.Model.RuleArtifactType.Ruleflow))
         {
            throw new ArgumentException("ruleflow");
         }
         if (ruleflow.Definition == null)
         {
            return null;
         }
         // I can't directly use XElement.Parse because ruleflow.Definition contains an XmlDeclaration.
         string definition = RuleDocUtilities.Inflate((byte[])ruleflow.Definition);
         XmlDocument document = new XmlDocument();
         document.XmlResolver = null;
         document.LoadXml(definition);

         ruleflow.Properties.Serialize(document.DocumentElement);
         return document;
      }

      /// <summary>
      /// Null when the root has no Properties; otherwise the Uuid child in the 1.1 properties
      /// namespace, if there is one.
      /// </summary>
      public static XmlElement GetRuleflowIdElement(XmlDocument rfDefinition)
      {
         XmlElement props = rfDefinition.DocumentElement.Element("Properties");
         if (props == null)
         {
            return null;
         }
         return props.Element("Uuid", "http://schemas.ilog.com/Rules/1.1/Properties");
      }

      /// <summary>
      /// The _UUID_ marker in the built-in new-ruleflow body is replaced by the artifact Guid as
      /// lower-case text, matching the normalized Uuids, and the result is stored without
      /// validation.
      /// </summary>
      public void GenerateNewRuleflowDefinition(RuleDocumentArtifact ruleflow)
      {
         if (!ruleflow.IsA(ILOG.Rules.Model.RuleArtifactType.Ruleflow))
         {
            throw new ArgumentException("ruleflow");
         }
         InitializeRuleflowDefinition(ruleflow, Properties.Resources.NewRuleflowBody.Replace("_UUID_", ruleflow.Guid.ToString()));
      }

      /// <summary>
      /// Inserts the new definition just before the old node and then removes the old node, so the
      /// definition keeps its place among its siblings.
      /// </summary>
      public static void SetRuleflowDefinitionNode(COM.CustomXMLNode node, XmlDocument document)
      {
         COM.CustomXMLNode rfp = node.ParentNode;
         rfp.InsertSubtreeBefore(document.DocumentElement.OuterXml, node);
         node.ParentNode.RemoveChild(node);
      }

      /// <summary>
      /// Returns the uuid node of a ruleflow custom xml node.
      /// </summary>
      /// <param name="rfNode"></param>
      /// <returns></returns>
      private static COM.CustomXMLNode GetRuleflowDefinitionUuidNode(COM.CustomXMLNode rfNode)
      {
         // The Uuid is looked up first in the ruleflow's own namespace, with the same prefix for
         // Properties and Uuid; the fallback keeps Properties in that namespace.
         var nsManager = new NamespaceManager(rfNode.OwnerPart.NamespaceManager);
         string prefix = nsManager.GetPrefix(rfNode.NamespaceURI);
         var uuidNode = rfNode.SelectSingleNode(string.Format(CultureInfo.InvariantCulture, "{0}:Properties/{0}:Uuid", prefix));
         if (uuidNode == null)
         {
            // Otherwise look for the Uuid in the 1.1 properties namespace.
            string prefix11 = nsManager.GetPrefix("http://schemas.ilog.com/Rules/1.1/Properties");
            uuidNode = rfNode.SelectSingleNode(string.Format(CultureInfo.InvariantCulture, "{0}:Properties/{1}:Uuid", prefix, prefix11));
         }
         return uuidNode;
      }

      /// <summary>
      /// Gets and sets the default rule format at the document level.
      /// If null is returned, use the user preferences.
      /// </summary>
      public string DefaultRuleFormat
      {
         get
         {
            COM.CustomXMLNode defaultFormatNode = Settings.GetSettingNode("DefaultRuleFormat", false);
            return defaultFormatNode != null ? defaultFormatNode.Text : null;
         }
         // Setting null deletes the node if it exists and never creates one. A non-null value
         // creates the node when needed and replaces its first child with a text node, or appends
         // one when the node is empty. An empty string is stored as empty text.
         set
         {
            COM.CustomXMLNode defaultFormatNode = Settings.GetSettingNode("DefaultRuleFormat", value != null);
            if (defaultFormatNode == null)
            {
               return;
            }
            if (value == null)
            {
               defaultFormatNode.Delete();
               return;
            }
            if (defaultFormatNode.FirstChild != null)
            {
               defaultFormatNode.ReplaceChildNode(defaultFormatNode.FirstChild, null, null, COM.MsoCustomXMLNodeType.msoCustomXMLNodeText, value);
            }
            else
            {
               defaultFormatNode.AppendChildNode(null, null, COM.MsoCustomXMLNodeType.msoCustomXMLNodeText, value);
            }
         }
      }

      /// <summary>
      /// Gets and sets the default rule text at the document level.
      /// If null is returned, use the user preferences.
      /// </summary>
      public string DefaultRuleText
      {
         get
         {
            COM.CustomXMLNode defaultRuleText = Settings.GetSettingNode("DefaultRuleText", false);
            return defaultRuleText != null ? defaultRuleText.Text : null;
         }
         set
         {
            // Unlike DefaultRuleFormat, an empty string counts as no value: the lookup creates the
            // node and it is then deleted straight away.
            COM.CustomXMLNode defaultRuleText = Settings.GetSettingNode("DefaultRuleText", value != null);
            if (defaultRuleText == null)
            {
               return;
            }
            if (string.IsNullOrEmpty(value))
            {
               defaultRuleText.Delete();
               return;
            }
            if (defaultRuleText.FirstChild != null)
            {
               defaultRuleText.ReplaceChildNode(defaultRuleText.FirstChild, null, null, COM.MsoCustomXMLNodeType.msoCustomXMLNodeText, value);
            }
            else
            {
               defaultRuleText.AppendChildNode(null, null, COM.MsoCustomXMLNodeType.msoCustomXMLNodeText, value);
            }
         }
      }

      /// <summary>
      /// Gets or sets the syntax highlighting setting at the document level.
      /// </summary>
      public bool HighlightSyntax
      {
         get
         {
            COM.CustomXMLNode highlightSyntaxNode = Settings.GetSettingNode("HighlightSyntax", false);
            // A missing node reads as false. The node text must be a valid xsd:boolean, or
            // XmlConvert throws.
            return highlightSyntaxNode != null ? XmlConvert.ToBoolean(highlightSyntaxNode.Text) : false;
         }
         set
         {
            // Only true is stored. Setting false deletes the node instead of writing false, and
            // the lookup creates the node only when setting true.
            COM.CustomXMLNode highlightSyntaxNode = Settings.GetSettingNode("HighlightSyntax", value);
            if (highlightSyntaxNode == null)
            {
               return;
            }
            if (!value)
            {
               highlightSyntaxNode.Delete();
               return;
            }
            highlightSyntaxNode.Text = XmlConvert.ToString(true);
         }
      }
      #endregion

      #region Ruleflow theme and vocabulary

      /// <summary>
      /// A missing theme setting falls back to the built-in default theme. The change handler is
      /// attached here, so later edits to the theme are written back to the settings part.
      /// </summary>
      private void LoadRuleflowTheme()
      {
         var themeNode = Settings.GetSettingNode("RuleflowTheme", false);
         _ruleflowTheme = LoadRuleflowThemeFromNode(themeNode);
         _ruleflowTheme.ThemeChanged += OnRuleflowThemeChanged;
      }

      /// <summary>
      /// A theme that fails to load is reported and replaced by an unnamed theme built from the
      /// document's theme color scheme, so loading still produces a theme object.
      /// </summary>
      private Forms.Ruleflow.RuleflowTheme LoadRuleflowThemeFromNode(COM.CustomXMLNode themeNode)
      {
         string theme = themeNode != null ? themeNode.XML : Properties.Resources.DefaultRuleflowTheme;
         try
         {
            return Forms.Ruleflow.RuleflowTheme.Load(new System.IO.StringReader(theme));
         }
         catch(Exception ex)
         {
            string msg = WordAddInMessages.GetString("RF.Theme.LoadError");
            AddIn.ReportError(null, msg, ex.Message);
            var scheme = _documentManager.Document.DocumentTheme.ThemeColorScheme;
            return new Forms.Ruleflow.RuleflowTheme(string.Empty, scheme, null);
         }
      }

      /// <summary>
      /// Acts only during undo or redo and only on an element named RuleflowTheme, reloading the
      /// theme from the restored node.
      /// </summary>
      private void OnSettingsNodeAfterInsert(COM.CustomXMLNode newNode, bool inUndoRedo)
      {
         if (!inUndoRedo || newNode.NodeType != COM.MsoCustomXMLNodeType.msoCustomXMLNodeElement
             || newNode.BaseName != "RuleflowTheme")
         {
            return;
         }
         UpdateRuleflowTheme(newNode);
      }

      /// <summary>
      /// Same filter as for insertions, applied to a replaced settings node.
      /// </summary>
      private void OnSettingsNodeAfterReplace(COM.CustomXMLNode oldNode, COM.CustomXMLNode newNode, bool inUndoRedo)
      {
         if (!inUndoRedo || newNode.NodeType != COM.MsoCustomXMLNodeType.msoCustomXMLNodeElement
             || newNode.BaseName != "RuleflowTheme")
         {
            return;
         }
         UpdateRuleflowTheme(newNode);
      }

      /// <summary>
      /// The flag is raised while the restored theme is copied into the existing instance, so the
      /// ThemeChanged this raises does not write the theme back over the part that undo or redo
      /// just restored. The finally block clears the flag even if loading throws.
      /// </summary>
      private void UpdateRuleflowTheme(COM.CustomXMLNode themeNode)
      {
         try
         {
            _updatingRuleflowTheme = true;
            var theme = LoadRuleflowThemeFromNode(themeNode);
            _ruleflowTheme.UpdateTheme(theme);
         }
         finally
         {
            _updatingRuleflowTheme = false;
         }
      }

      private void OnRuleflowThemeChanged(object sender, EventArgs e)
      {
         if (!_updatingRuleflowTheme)
         {
            SaveRuleflowTheme();
         }
      }

      /// <summary>
      /// Writes the theme into the settings part, in place of the theme written before.
      /// </summary>
      private void SaveRuleflowTheme()
      {
         // The theme is written in the settings namespace and reparsed to drop formatting. When
         // there is no RuleflowTheme node yet, the text is appended to the settings root, and the
         // settings part is created if it does not exist.
         var writer = new System.IO.StringWriter(CultureInfo.InvariantCulture);
         _ruleflowTheme.Write(writer, ILOG.Rules.Office.Common.Data.RsoDocumentSettings.SettingsNamespaceUri);
         string themeXml = XElement.Parse(writer.ToString()).ToString(SaveOptions.DisableFormatting);
         COM.CustomXMLNode themeNode = Settings.GetSettingNode("RuleflowTheme", false);
         if (themeNode != null)
         {
            themeNode.ParentNode.ReplaceChildSubtree(themeXml, themeNode);
         }
         else
         {
            Settings.GetSettingsPart(true).DocumentElement.AppendChildSubtree(themeXml);
         }
      }
      #endregion

      #region Ruleflow definitions
      /// <summary>
      /// Gets the part containing ruleflow definitions for this document. If this part
      /// doesn't exist, it will be create if <code>create</code> is <code>true</code>.
      /// </summary>
      /// <param name="create"></param>
      /// <returns></returns>
      public COM.CustomXMLPart GetRuleflowPart(bool create)
      {
         // The 7.0 part is preferred, then the 3.0 one. A new 7.0 part with an empty Ruleflows
         // root is created only when neither exists and create is true; otherwise null is
         // returned.
         CustomXMLPart rfPart = FindPart("http://schemas.ilog.com/Rules/7.0/Ruleflow");
         if (rfPart == null)
         {
            rfPart = FindPart("http://schemas.ilog.com/Rules/3.0/Ruleflow");
         }
         if (rfPart == null)
         {
            if (create)
            {
               rfPart = _documentManager.Document.CustomXMLParts.Add(string.Empty, Type.Missing);
               rfPart.LoadXML("<Ruleflows xmlns=\"http://schemas.ilog.com/Rules/7.0/Ruleflow\"></Ruleflows>");
            }
         }
         return rfPart;
      }
      #endregion

      #region Static utility methods

      /// <summary>
      /// Serialize a rule artifact to xml.
      /// </summary>
      private static string ToXml(RuleDocumentArtifact ruleArtifact)
      {
         // Writes an indented fragment with no declaration into a buffer that starts at 1 << 12 =
         // 4096 characters.
         var settings = new System.Xml.XmlWriterSettings();
         settings.Indent = true;
         settings.CloseOutput = true;
         settings.OmitXmlDeclaration = true;
         settings.ConformanceLevel = System.Xml.ConformanceLevel.Fragment;
         System.Text.StringBuilder buffer = new System.Text.StringBuilder(1 << 12);
         XmlWriter writer = XmlWriter.Create(buffer, settings);
         var ruleSerializer = new ILOG.Rules.Model.RuleModelSerializer(ruleArtifact.Model, null);

         // Serialize the default values of the built-in read-only properties such as Author,
         // CreationDate, LastModificationDate...
         ILOG.Rules.Model.RuleProperties templateProps = null;
         // Each read-only built-in audit property that is still null is filled from the model's
         // default properties, which are created once, on the first such property. This sets the
         // values on the artifact itself, not only in the output.
         foreach (System.ComponentModel.PropertyDescriptor pd in ruleArtifact.Properties.GetProperties())
         {
            XmlQualifiedName qname = XmlRuleUtilities.GetQualifiedName(pd.Name);
            if (MustGenerateDefaultProperty(ruleArtifact, pd, qname))
            {
               if (templateProps == null)
               {
                  templateProps = ruleArtifact.Model.CreateDefaultProperties(ruleArtifact.ArtifactType.Namespace);
               }
               pd.SetValue(ruleArtifact.Properties, templateProps[qname.Name, qname.Namespace]);
            }
         }

         // Default values are written as well, and the element goes in the 7.0 rule document data
         // namespace, the same one RuleArtifactsNode uses for the RuleArtifacts node it is
         // appended to.
         ruleSerializer.SerializeDefaultPropertyValues = true;
         ruleSerializer.NamespaceUri = "http://schemas.ilog.com/Rules/7.0/RuleDocumentData";
         ruleSerializer.WriteRuleArtifact(ruleArtifact, false, writer);
         writer.Close();
         return buffer.ToString();
      }

      /// <summary>
      /// True only for CreationDate, LastModificationDate, Author and LastModificationAuthor in the
      /// 1.1 namespace, and only when the property is read-only and currently null. Any other
      /// property, or one already set, keeps its value.
      /// </summary>
      private static bool MustGenerateDefaultProperty(RuleArtifact artifact, System.ComponentModel.PropertyDescriptor pd, XmlQualifiedName qname)
      {
         if (qname.Namespace == "http://schemas.ilog.com/Rules/1.1/Properties" && pd.IsReadOnly)
         {
            switch (qname.Name)
            {
               case "CreationDate":
               case "LastModificationDate":
               case "Author":
               case "LastModificationAuthor":
                  return pd.GetValue(artifact.Properties) == null;
            }
         }
         return false;
      }
      #endregion

      #region Member variables

      /// <summary>
      /// Constant for the extended properties tag.
      /// </summary>
      private const string ExtendedPropertiesTag = "UserProperties";

      /// <summary>
      /// The rule document manager which created this rule document store.
      /// </summary>
      private readonly RuleDocumentManager _documentManager;

      private readonly object missing = Type.Missing;
      private readonly TraceSwitch _traceSwitch;

      private COM.CustomXMLPart _settingsPart;

      #region Ruleflow theme

      /// <summary>
      /// Namespace of the RSO/Word ruleflow select domain.
      /// </summary>
      private const string RuleflowSelectVocabularyNamespaceUri = "http://schemas.ilog.com/Rules/7.1/RuleflowSelectDomain";

      private Forms.Ruleflow.RuleflowTheme _ruleflowTheme;
      /// <summary>
      /// True only while UpdateRuleflowTheme is copying a restored theme; OnRuleflowThemeChanged
      /// checks it.
      /// </summary>
      private bool _updatingRuleflowTheme;
      #endregion
      #endregion  

      /// <summary>
      /// Adapts a part's Office prefix mappings to the rule-doc namespace manager, so XPath helpers
      /// read prefixes directly from that part, and AddNamespace changes the part's own mappings.
      /// </summary>
      private class NamespaceManager : RuleDocNamespaceManager
      {
         private readonly COM.CustomXMLPrefixMappings _mappings;

         public NamespaceManager(COM.CustomXMLPrefixMappings mappings)
         {
            _mappings = mappings;
         }

         public override string LookupNamespace(string prefix)
         {
            return _mappings.LookupNamespace(prefix);
         }

         public override string LookupPrefix(string namespaceUri)
         {
            return _mappings.LookupPrefix(namespaceUri);
         }

         public override void AddNamespace(string prefix, string namespaceUri)
         {
            _mappings.AddNamespace(prefix, namespaceUri);
         }

         public override IEnumerator GetEnumerator()
         {
            // Enumerates prefixes only, not namespace URIs.
            return GetMappingsPrefix().GetEnumerator();
         }

         /// <summary>The mappings in the form content controls take them: xmlns:prefix='uri' ...</summary>
         public override string ToString()
         {
            return string.Join(" ", _mappings.Cast<COM.CustomXMLPrefixMapping>().Select(m => "xmlns:" + m.Prefix + "='" + m.NamespaceURI + "'"));
         }

         private IEnumerable GetMappingsPrefix()
         {
            foreach (COM.CustomXMLPrefixMapping mapping in _mappings)
            {
               yield return mapping.Prefix;
            }
         }
      }
   }
}
