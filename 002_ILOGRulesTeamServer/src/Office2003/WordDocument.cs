using System;
using System.Xml;
using System.IO;
using System.Globalization;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using ILOG.Rules.Utilities;
using ILOG.Rules.Zip;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Model;
using ILOG.Rules.Xml;

namespace ILOG.Rules.TeamServer.Office2003
{
	/// <summary>
	/// Represents a rule control sheet document in Rules Team Server.
	/// </summary>
	public sealed class WordDocument : OfficeDocument
	{
		// The name of the node that contains rule flow.
		private const string _ruleFlowTag = "Ruleflow";
		// The name of the node that contains rule flow document root element.
		private const string _ruleFlowsTag = "Ruleflows";
		// The mediator of xml specific code related to rules and ruleflows.
		private readonly RuleItemContainerMediator _ruleItemContainerMediator;
		// The XmlDocument of the rule file.
		private XmlDocument _ruleFileXmlDocument;
		// The backup of added rulesheet node.
		private ArrayList _addedBlxNodes;
		// The backup of removed rulesheet node.
		private ArrayList _removedBlxNodes;
		// The backup of updated rulesheet node.
		private Hashtable _replacedBlxNodes;
		// The XmlDocument of the rule flow file.
		private XmlDocument _rfxContent;
		// The backup of added rulesheet node.
		private ArrayList _addedRfxNodes;
		// The backup of removed rulesheet node.
		private ArrayList _removedRfxNodes;
		// The backup of updated rulesheet node.
		private Hashtable _replacedRfxNodes;

		/// <summary>
		/// Initializes a new instance of the <see cref="WordDocument"/> class.
		/// </summary>
		/// <param name="name">The document name.</param>
		/// <param name="folder">The document folder.</param>
		/// <param name="documentReader">The xml reader of the document content.</param>
		/// <param name="useSchemasAndParameters">If true, the user schemas and the ruleset parameters are sent to the client.</param>
		public WordDocument(
            string name,
            string folder,
            XmlReader documentReader,
            bool useSchemasAndParameters)
            : base(name, folder, RuleArtifactContainerType.WordDocument)
		{
			_ruleItemContainerMediator = new RuleItemContainerMediator(this, true);
            ReadContent(documentReader, useSchemasAndParameters);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="WordDocument"/> class.
		/// </summary>
		/// <param name="descriptor">The document descriptor.</param>
		/// <param name="documentReader">The xml reader of the document content.</param>
		/// <param name="useSchemasAndParameters">If true, the user schemas and the ruleset parameters are sent to the client.</param>
		public WordDocument(RuleArtifactContainerDescriptor descriptor, XmlReader documentReader, bool useSchemasAndParameters)
			: base(descriptor)
		{
			_ruleItemContainerMediator = new RuleItemContainerMediator(this, true);

			ReadContent(documentReader, useSchemasAndParameters);
		}

        /// <summary>
		/// Initializes a new instance of the <see cref="WordDocument"/> class.
		/// </summary>
		/// <param name="name">The document name.</param>
		/// <param name="folder">The document folder.</param>
		/// <param name="model">The business object model.</param>
		/// <param name="rulesetParameters">The ruleset parameters.</param>
		/// <param name="userSchemas">The user schemas.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal WordDocument(
            string name,
            string folder,
            BomModel model,
            string rulesetParameters,
            string userSchemas)
			: base(name, folder, RuleArtifactContainerType.WordDocument)
		{
			_ruleItemContainerMediator = new RuleItemContainerMediator(this, true);
            UpdateModel(model);
			UpdateRulesetParameters(rulesetParameters);
			UpdateUserSchemas(userSchemas);

			// No document content is read here, so the rule and ruleflow documents start empty and
			// every artifact starts without a synchronization state.
			InitializeRuleModel(false);   
			
			_ruleFileXmlDocument = new XmlDocument();
			_rfxContent = new XmlDocument();

			this.ArtifactSynchronizationStatus = new ArtifactSynchronizationStatus();
		}

        /// <summary>
		/// Initializes a new instance of the <see cref="WordDocument"/> class.
		/// </summary>
		/// <param name="descriptor">The document descriptor.</param>
		/// <param name="model">The business object model.</param>
		/// <param name="rulesetParameters">The ruleset parameters.</param>
		/// <param name="userSchemas">The user schemas.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[CLSCompliant(false)]
		public WordDocument(RuleArtifactContainerDescriptor descriptor, BomModel model, string rulesetParameters, string userSchemas)
			: base(descriptor)
		{
			_ruleItemContainerMediator = new RuleItemContainerMediator(this, true);
			
			UpdateModel(model);
            RulesetParametersDescriptor = rulesetParameters;
			UserSchemasDescriptor = userSchemas;

			InitializeRuleModel(false);

			_ruleFileXmlDocument = new XmlDocument();
			_rfxContent = new XmlDocument();

			this.ArtifactSynchronizationStatus = new ArtifactSynchronizationStatus();
		}

		/// <summary>
		/// Returns the content of the rule file.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public XmlDocument BlxContent
		{
			get
			{
				return _ruleItemContainerMediator.Content;
			}
		}

		/// <summary>
		/// Returns the content of the ruleflow file.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public XmlDocument RfxContent
		{
			get 
			{
				return _rfxContent;
			}
		}

        private BalArtifact LoadRule(XmlElement node)
		{
			ILOG.Rules.Model.RuleArtifact ruleArtifact = RuleModel.CreateNewRuleArtifact(RuleArtifactType.BalRule);
			ruleArtifact.Properties.Deserialize(node);
			try
			{
				// The rule model rejects an artifact whose identity is already present with
				// ArgumentException, which is reported here with the rule's GUID, full name and
				// this document's name.
				RuleModel.AddRuleArtifact(ruleArtifact);
			}
			catch(ArgumentException exception)
			{
				throw new TeamServerException(
					string.Format(CultureInfo.CurrentUICulture, TeamServerResources.GetString("WordDocumentRulesAlreadyIxbeLixModel"), ruleArtifact.Guid, ruleArtifact.FullName, FullName),
					exception);
			}
			
			BalArtifact blArtifact = new BalArtifact(node, ruleArtifact, this.Descriptor);

			// The sync status is null while the constructors are still reading and no status
			// variable has been seen, so descriptors then keep their default state.
			if (this.ArtifactSynchronizationStatus != null)
			{
				RuleArtifactDescriptor descriptor = blArtifact.Descriptor;

                SynchronizationStatus status = this.ArtifactSynchronizationStatus.GetStatus(descriptor.Uuid);
                descriptor.SynchronizationStatus = status.State;
			}
			
			return blArtifact;
		}

		/// <summary>
		/// Writes the document with its rule document variables (model, rules, ruleflows, ruleset
		/// parameters, user schemas and synchronization status) in place of the ones it had; the
		/// rest of the document and its other variables are kept. A null input gives a new empty
		/// document.
		/// </summary>
		/// <param name="input">The stream of the document as it was, or null.</param>
		/// <param name="output">The stream the document is written to.</param>
		/// <param name="currentCulture">The current culture.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Save(Stream input, Stream output, CultureInfo currentCulture)
		{
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			document.PreserveWhitespace = true;
			if (input != null)
			{
				document.Load(input);
			}
			else
			{
				document.LoadXml(RuleWordMLDocument.EmptyDocument);
			}

			XmlNamespaceManager nsmgr = new XmlNamespaceManager(document.NameTable);
			nsmgr.AddNamespace(RuleWordMLDocument.WordMLPrefix, RuleWordMLDocument.WordMLNamespace);
			XmlElement docPr = (XmlElement)document.DocumentElement.SelectSingleNode("w:docPr", nsmgr);
			if (docPr == null)
			{
				// The document properties come before the body.
				docPr = document.CreateElement(RuleWordMLDocument.WordMLPrefix, "docPr", RuleWordMLDocument.WordMLNamespace);
				document.DocumentElement.InsertBefore(docPr, document.DocumentElement.SelectSingleNode("w:body", nsmgr));
			}
			XmlElement docVars = (XmlElement)docPr.SelectSingleNode("w:docVars", nsmgr);
			if (docVars == null)
			{
				docVars = (XmlElement)docPr.AppendChild(document.CreateElement(RuleWordMLDocument.WordMLPrefix, "docVars", RuleWordMLDocument.WordMLNamespace));
			}
			ArrayList oldDocVars = new ArrayList();
			foreach (XmlElement docVar in docVars.SelectNodes("w:" + RuleWordMLDocument.WordDocVar, nsmgr))
			{
				oldDocVars.Add(docVar);
			}
			foreach (XmlElement docVar in oldDocVars)
			{
				if (RuleWordMLDocument.IsRuleDocumentVariable(docVar.GetAttribute(RuleWordMLDocument.WordDocVarNameAttr, RuleWordMLDocument.WordMLNamespace)))
				{
					docVars.RemoveChild(docVar);
				}
			}

			// The model is not written last: the reader does not look for a variable after it.
			RuleWordMLDocument.WriteDocVar(docVars, RuleWordMLDocument.BomDocVar, BusinessObjectModel.SaveModel);
			RuleWordMLDocument.WriteDocVar(docVars, RuleWordMLDocument.RulesDocVar, BlxContent.WriteContentTo);
			RuleWordMLDocument.WriteDocVar(docVars, RuleWordMLDocument.RuleflowsDocVar, _rfxContent.WriteContentTo);
			if (!string.IsNullOrEmpty(RulesetParametersDescriptor))
			{
				RuleWordMLDocument.WriteDocVar(docVars, RuleWordMLDocument.RuleSetParametersDocVar, delegate(XmlWriter writer) { writer.WriteRaw(RulesetParametersDescriptor); });
			}
			if (!string.IsNullOrEmpty(UserSchemasDescriptor))
			{
				RuleWordMLDocument.WriteDocVar(docVars, RuleWordMLDocument.UserSchemasDocVar, delegate(XmlWriter writer) { writer.WriteRaw(UserSchemasDescriptor); });
			}
			ArtifactSynchronizationStatus.Language = Descriptor.PublishingLanguage;
			RuleWordMLDocument.WriteDocVar(docVars, RuleWordMLDocument.SynchronizationStatusDocVar, ArtifactSynchronizationStatus.Save);

			document.Save(output);
		}

		/// <summary>
		/// Creates the content of the document, including the rule and ruleflow parts.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void CreateContent()
		{
			_ruleItemContainerMediator.CreateContent();
            CreateRuleflowContent();
		}

		private void CreateRuleflowContent()
		{
			_rfxContent = new XmlDocument();
			XmlElement xmlElement = CreateRootNode(_rfxContent);

			if (RuleArtifacts != null && RuleArtifacts.Count > 0)
			{
				foreach (RuleArtifact ruleArtifact in RuleArtifacts)
				{
					if (ruleArtifact is RuleflowArtifact)
					{
						xmlElement.AppendChild(_rfxContent.ImportNode(ruleArtifact.Content, true));
					}
				}
			}
		}

		private static XmlElement CreateRootNode(XmlDocument doc)
		{
			// Any existing content is not cleared, so this expects a new empty document.
			doc.AppendChild(doc.CreateXmlDeclaration("1.0", null, null));
			XmlElement root = doc.CreateElement("", _ruleFlowsTag, "http://schemas.vendor.example/Rules/7.0/Ruleflow");
			doc.AppendChild(root);
			return root;
		}

		private void ReadContent(XmlReader reader, bool useSchemasAndParameters)
		{
			// The variables must be read before the rule model is built, because the model and the
			// optional parameters and schemas come from them.
			Initialize(reader);

			InitializeRuleModel(useSchemasAndParameters);
			_ruleItemContainerMediator.InitializeRules(_ruleFileXmlDocument, new RuleItemContainerMediator.LoadRuleAction(this.LoadRule));
			InitializeRuleflows();
		}

		private void Initialize(XmlReader reader)
		{
			string varName = null;
			bool moreDocVar = false;

			// Only the six known variable names end this scan. Any other docVar before them is
			// ignored, and a docVar without a name attribute makes the whole document invalid.
			while (!moreDocVar && reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					varName = reader.LocalName;
					if (varName == RuleWordMLDocument.WordDocVar)
					{
						if (reader.MoveToAttribute(RuleWordMLDocument.WordDocVarNameAttr, RuleWordMLDocument.WordMLNamespace))
						{
							reader.ReadAttributeValue();
							string s = reader.Value;
							switch (s)
							{
							case RuleWordMLDocument.BomDocVar:
							case RuleWordMLDocument.RulesDocVar:
							case RuleWordMLDocument.RuleflowsDocVar:
							case RuleWordMLDocument.RuleSetParametersDocVar:
							case RuleWordMLDocument.UserSchemasDocVar:
							case RuleWordMLDocument.SynchronizationStatusDocVar:
								moreDocVar = true;
								break;
							}
						}
						else
						{
							throw new ApplicationException(SplitDocVarReader.InvalidRuleDocumentError);
						}
					}
				}
			}
			
			if (!moreDocVar)
			{
                throw new ApplicationException(TeamServerResources.GetString("WordDocumentNoDocVarNotFound"));
			}
			
			// The first loop stops with the reader positioned on the name attribute of the first
			// known variable, so reader.Value here is that variable's name. Each Read call returns
			// the local name of the element after the last part of the variable, and the loop
			// continues only while that element is another docVar. The reader is then on its name
			// attribute, so reader.Value again holds the next variable name.
			do
			{
				string name = reader.Value;
				switch (name)
				{
				case RuleWordMLDocument.BomDocVar:
					// The model variable's return value is not stored, so varName keeps the value
					// from the scan that found this variable, which is always docVar. The loop
					// therefore always runs again after the model, with the reader wherever the
					// split reader left it.
					Read(reader, new ReadXmlTextVariable(this.ReadBusinessObjectModel), name);
					continue;
				case RuleWordMLDocument.RulesDocVar:
					varName = Read(reader, new ReadTextVariable(this.ReadRules), name);
					continue;
				case RuleWordMLDocument.RuleflowsDocVar:
					varName = Read(reader, new ReadTextVariable(this.ReadRuleflows), name);
					continue;
				case RuleWordMLDocument.RuleSetParametersDocVar:
					varName = Read(reader, new ReadTextVariable(this.ReadRuleSetParameters), name);
					continue;

				case RuleWordMLDocument.UserSchemasDocVar:
					varName = Read(reader, new ReadTextVariable(this.ReadUserSchemas), name);
					continue;
				case RuleWordMLDocument.SynchronizationStatusDocVar:
					varName = Read(reader, new ReadXmlTextVariable(this.ReadSynchronizationStatus), name);
					continue;
				// An unknown docVar is skipped by scanning to the next element. If that element is
				// a docVar its name attribute is read, so the next pass sees its name; any other
				// element ends the loop. Running out of input here means the document is
				// malformed.
				default:
				{
					bool found = false;
					while (!found && reader.Read())
					{
						if (reader.NodeType == XmlNodeType.Element)
						{
							varName = reader.LocalName;
							found = true;
							
							if (varName == RuleWordMLDocument.WordDocVar)
							{
								if (reader.MoveToAttribute(RuleWordMLDocument.WordDocVarNameAttr, RuleWordMLDocument.WordMLNamespace))
								{
									reader.ReadAttributeValue();
								}
								else
								{
									throw new ApplicationException(SplitDocVarReader.InvalidRuleDocumentError);
								}
							}
						}
					}
					if (!found)
					{
						throw new ApplicationException(SplitDocVarReader.InvalidRuleDocumentError);
					}
				}
				break;
				}
			}
			while (varName == RuleWordMLDocument.WordDocVar);

			// The model and the rules are mandatory. Ruleflows are optional, and an empty ruleflow
			// document with only the root element is built when they are absent.
			if (this.BusinessObjectModel == null)
			{
				throw new ApplicationException(TeamServerResources.GetString("WordDocumentBusinessObjectModelNotFound"));
			}
			if (_ruleFileXmlDocument == null)
			{
				throw new ApplicationException(TeamServerResources.GetString("WordDocumentRulesNotFound"));
			}
			if (_rfxContent == null)
			{
				CreateRuleflowContent();
			}
		}

		/// <summary>
		/// Adds element to the description of the document.
		/// </summary>
		/// <param name="newElement">A new element.</param>
		private void AddBlxNode(XmlElement newElement)
		{
			if (_addedBlxNodes == null)
			{
				_addedBlxNodes = new ArrayList();
			}
			_addedBlxNodes.Add(newElement);
		}

		private void ReplaceBlxNode(XmlElement newElement)
		{
			if (_replacedBlxNodes == null)
			{
				_replacedBlxNodes = new Hashtable();
			}

			// A later replacement of the same rule GUID overwrites the earlier record until the
			// records are cleared.
			_replacedBlxNodes[QueryGuid(newElement)] = newElement;
		}

		private void RemoveBlxNode(XmlElement element)
		{
			if (_removedBlxNodes == null)
			{
				_removedBlxNodes = new ArrayList();
			}
			_removedBlxNodes.Add(QueryGuid(element));
		}

		private void AddRfxNode(XmlElement newElement)
		{
			if (_addedRfxNodes == null)
			{
				_addedRfxNodes = new ArrayList();
			}
			_addedRfxNodes.Add(newElement);
		}

		private void ReplaceRfxNode(XmlElement newElement)
		{
			if (_replacedRfxNodes == null)
			{
				_replacedRfxNodes = new Hashtable();
			}

			// Same rule as for rules: a second replacement of the same ruleflow GUID overwrites the first.
			_replacedRfxNodes[QueryGuid(newElement)] = newElement;
		}

		private void RemoveRfxNode(XmlElement element)
		{
			if (_removedRfxNodes == null)
			{
				_removedRfxNodes = new ArrayList();
			}
			_removedRfxNodes.Add(QueryGuid(element));
		}

		/// <summary>
		/// Called when an element is added to the Rules Team Server document.
		/// </summary>
		/// <param name="artifact">The artifact that has been added to the Rules Team Server document.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void OnAddingElement(RuleArtifact artifact)
		{
			if (artifact is BalArtifact)
			{
			    _ruleItemContainerMediator.AddElement(
                    artifact,
			        new RuleItemContainerMediator.NodeAction(this.AddBlxNode));
			    AddRuleArtifact(artifact);
			}
			else
			{
				RuleflowArtifact rf = (RuleflowArtifact)artifact;
				XmlElement element = (XmlElement)_rfxContent.ImportNode(rf.Content, true);
				// A copy is appended to the ruleflow document and becomes the artifact's content,
				// and the record of added nodes keeps that copy.
				_rfxContent.DocumentElement.AppendChild(element);
				rf.Content = element;
				AddRfxNode(element);
				
				ILOG.Rules.Model.RuleArtifact newBalArtifact = RuleModel.CreateNewRuleArtifact(RuleArtifactType.Ruleflow);
				newBalArtifact.Properties.Deserialize(element);
				// The artifact joins the document list only after the rule model accepts it. A
				// duplicate is reported with the rule's GUID, full name and this document's name.
				try
				{
					RuleModel.AddRuleArtifact(newBalArtifact);
					AddRuleArtifact(rf);
				}
				catch(ArgumentException exception)
				{
					throw new TeamServerException(
						string.Format(CultureInfo.CurrentUICulture, TeamServerResources.GetString("WordDocumentRulesAlreadyIxbeLixModel"), newBalArtifact.Guid, newBalArtifact.FullName, FullName),
						exception);
				}
			}
		}

		/// <summary>
		/// Called when an element is removed from the Rules Team Server document.
		/// </summary>
		/// <param name="artifactDescriptor">The artifact that has been removed from the Rules Team Server document.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void OnRemovingElement(RuleArtifactDescriptor artifactDescriptor)
		{
			RuleArtifact artifact = this.Find(artifactDescriptor.Uuid);
			if (artifact != null)
			{
				if (artifact is BalArtifact)
				{
                    _ruleItemContainerMediator.RemoveElement(artifact, RemoveBlxNode);
				}
				else
				{
					RuleflowArtifact rf = (RuleflowArtifact)artifact;
					ILOG.Rules.Model.RuleArtifact ra = RuleModel.FindRuleArtifact(artifact.FullName);
					XmlElement element = rf.Content;

					if (ra != null)
					{
						RuleModel.RemoveRuleArtifact(ra);
					}
				
					// The GUID is recorded before the element is detached, and the element must
					// still have a parent in the ruleflow document.
					RemoveRfxNode(element);
					element.ParentNode.RemoveChild(element);
				}
			}
		}

		/// <summary>
		/// Called when an element has been changed in the Rules Team Server document.
		/// </summary>
		/// <param name="artifact">The artifact that has been changed in the Rules Team Server document.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void OnUpdatingElement(RuleArtifact artifact)
		{
			if (artifact is BalArtifact)
			{
                _ruleItemContainerMediator.UpdateElement(artifact, ReplaceBlxNode);
			}
			else
			{
				RuleflowArtifact rf = (RuleflowArtifact)artifact;
				int index = Find(rf);

				if (index != -1)
				{
					// The new element is imported into the ruleflow document so it can replace the
					// old node in that tree. The artifact then takes the imported copy as its
					// content.
					XmlElement newElement = (XmlElement)_rfxContent.ImportNode(rf.Content, true);

					RuleflowArtifact bf = (RuleflowArtifact)GetRuleArtifact(index);
					XmlElement oldElement = bf.Content;

					ReplaceRfxNode(newElement);
					oldElement.ParentNode.ReplaceChild(newElement, oldElement);
					bf.Content = newElement;
				}
			}
		}

		/// <summary>
		/// Returns the rule guid from the rule xml element
		/// </summary>
		/// <param name="ruleNode">Xml element that contains rule definition</param>
		/// <returns>The rule guid in registry format.</returns>
		private static string QueryGuid(XmlElement ruleNode)
		{
			// The "B" format gives the GUID in braces, so recorded keys match only keys written in
			// that same format.
			return XmlRuleUtilities.GetRuleArtifactGuid(ruleNode).ToString("B");
		}

		/// <summary>
		/// Removes the synchronization status of an artifact.
		/// </summary>
		/// <param name="artifactDescriptor">The descriptor of the artifact for which to remove the synchronization status.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override void RemoveSynchronizationStatus(RuleArtifactDescriptor artifactDescriptor)
		{
			this.ArtifactSynchronizationStatus.RemoveStatus(artifactDescriptor.Uuid);
		}

		/// <summary>
		/// Checks whether the XML file is a good rule document. 
		/// </summary>
		/// <param name="reader">The XML reader of document file</param>
		/// <returns>
		/// <code>True</code> if it is a valid document, <code>false</code> otherwise.
		/// </returns>
		public static bool IsValid(XmlReader reader)
		{
			try
			{
				bool bomDocVar = false;
				bool rulesDocVar = false;
				bool ruleflowsDocVar = false;
				bool synchronizationStatusDocVar = false;

				reader.MoveToContent();
				reader.ReadStartElement();
				// Scanning stops early once the model, rules and sync status variables have all
				// been seen, even if the ruleflows variable has not. The result still allows rules
				// or ruleflows to satisfy the check.
				while (reader.Read() && (!bomDocVar || !rulesDocVar || !synchronizationStatusDocVar))
				{
					if (reader.NodeType == XmlNodeType.Element && reader.LocalName == RuleWordMLDocument.WordDocVar)
					{
						// This looks only at the first attribute. A docVar whose first attribute
						// is not the name attribute is ignored rather than rejected.
						reader.MoveToFirstAttribute();
						if (reader.LocalName == RuleWordMLDocument.WordDocVarNameAttr)
						{
							reader.ReadAttributeValue();
							switch (reader.Value)
							{ 
								case RuleWordMLDocument.BomDocVar: 
									bomDocVar = true; 
									break;
								case RuleWordMLDocument.RulesDocVar: 
									rulesDocVar = true; 
									break;
								case RuleWordMLDocument.RuleflowsDocVar: 
									ruleflowsDocVar = true; 
									break;
								case RuleWordMLDocument.SynchronizationStatusDocVar: 
									synchronizationStatusDocVar = true; 
									break;
								default: 
									break;
							}
						}
					}
				}
				// A document is accepted when it has the model, the sync status, and at least one
				// of rules or ruleflows. The parameter and schema variables are not needed.
				return (bomDocVar && (rulesDocVar || ruleflowsDocVar) && synchronizationStatusDocVar);
			}
			catch
			{
				return false;
			}
		}

		// Initializes the rule flows in the core.
		private void InitializeRuleflows()
		{
			// The lookup matches the tag name only, so Ruleflow elements at any depth and in any
			// namespace are loaded.
			XmlNodeList nl = _rfxContent.GetElementsByTagName(_ruleFlowTag);
			foreach (XmlNode node in nl)
			{
				ILOG.Rules.Model.RuleArtifact ra = RuleModel.CreateNewRuleArtifact(RuleArtifactType.Ruleflow);
				ra.Properties.Deserialize(node as XmlElement);
				try
				{
					RuleModel.AddRuleArtifact(ra);
				}
				catch(ArgumentException exception)
				{
					throw new TeamServerException(
						string.Format(CultureInfo.CurrentUICulture, TeamServerResources.GetString("WordDocumentRulesAlreadyIxbeLixModel"), ra.Guid, ra.FullName, FullName),
						exception);
				}

				RuleflowArtifact artifact = new RuleflowArtifact(node as XmlElement, ra, this.Descriptor);

				if (this.ArtifactSynchronizationStatus != null)
				{
					RuleArtifactDescriptor descriptor = artifact.Descriptor;

                    SynchronizationStatus status = this.ArtifactSynchronizationStatus.GetStatus(descriptor.Uuid);
                    descriptor.SynchronizationStatus = status.State;
				}

                AddRuleArtifact(artifact);
			}
		}

		private static string Read(XmlReader reader, ReadXmlTextVariable readVariable, string name)
		{
			using (SplitDocVarReader var = new SplitDocVarReader(RuleWordMLDocument.WordDocVarMaxLength, reader, name))
			{
				// A value that does not start with '<' is taken as base64 of deflate-compressed
				// data. A value that does start with '<' is read as plain XML or text.
				if (var.Peek() != '<')
				{
					using (Base64DecodeStream b64 = new Base64DecodeStream(var))
					{
						using (InflateStream deflator = new InflateStream(b64))
						{
							XmlTextReader xmlReader = new XmlTextReader(deflator);
							// Clearing the resolver stops the parser from fetching DTDs or
							// external entities named in the variable content.
							xmlReader.XmlResolver = null;
							readVariable(xmlReader);
							xmlReader.Close();
						}
					}
				}
				else
				{
					XmlTextReader xmlReader = null;
					try
					{
						xmlReader = new XmlTextReader(var);
						xmlReader.XmlResolver = null;
						readVariable(xmlReader);
					}
					finally
					{
						if (xmlReader != null)
						{
							xmlReader.Close();
						}
					}
				}

				return var.NextElementName;
			}
		}

		private static string Read(XmlReader reader, ReadTextVariable readVariable, string name)
		{
			using (SplitDocVarReader var = new SplitDocVarReader(RuleWordMLDocument.WordDocVarMaxLength, reader, name))
			{
				if (var.Peek() != '<')
				{
					using (Base64DecodeStream b64 = new Base64DecodeStream(var))
					{
						using (InflateStream deflator = new InflateStream(b64))
						{
							TextReader textReader = new StreamReader(deflator);
							readVariable(textReader);
							textReader.Close();
						}
					}
				}
				else
				{
					readVariable(var);
				}

				return var.NextElementName;
			}
		}

		private void ReadBusinessObjectModel(XmlTextReader reader)
		{
			UpdateModel(new BomModel());

			BomXmlBuilder builder = new BomXmlBuilder(BusinessObjectModel);
			builder.DeSerialize(reader);
		}

		private void ReadRuleflows(TextReader reader)
		{
			_rfxContent = new XmlDocument();
			_rfxContent.XmlResolver = null;
			_rfxContent.Load(reader);
			_rfxContent = XmlRuleUtilities2.ConvertToLatestNamespaceURI(_rfxContent);
		}

		private void ReadRules(TextReader reader)
		{
			_ruleFileXmlDocument = new XmlDocument();
			_ruleFileXmlDocument.XmlResolver = null;
			_ruleFileXmlDocument.Load(reader);
			_ruleFileXmlDocument = XmlRuleUtilities2.ConvertToLatestNamespaceURI(_ruleFileXmlDocument);
		}

        private void ReadRuleSetParameters(TextReader reader)
		{
			RulesetParametersDescriptor = reader.ReadToEnd();
		}

		private void ReadSynchronizationStatus(XmlTextReader reader)
		{
            ArtifactSynchronizationStatus = new ArtifactSynchronizationStatus(reader);
			InitializeDocumentSynchronizationStatus();
		}

        private void ReadUserSchemas(TextReader reader)
		{
			UserSchemasDescriptor = reader.ReadToEnd();
		}

		private delegate void ReadTextVariable(TextReader reader);
		private delegate void ReadXmlTextVariable(XmlTextReader reader);
	}

	/// <summary>
	/// Defines a string reader that provides the string from
	/// the value of a document variable.
	/// </summary>
	public class SplitDocVarReader : SplitReader
	{
		/// <summary>
		/// The name of an error.
		/// </summary>
		public static string InvalidRuleDocumentError
		{
			get
			{
				return TeamServerResources.GetString("SplitDocVarReaderInvalidRuleDocumentError");
			}
		}

		private string _nextElementName;

		private readonly string _varName;
		private readonly XmlReader _xmlReader;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="SplitDocVarReader"/> class.
		/// </summary>
		/// <param name="maxLength">The maximum length of the string.</param>
		/// <param name="reader">The xml reader.</param>
		/// <param name="varName">The name of the variable.</param>
		public SplitDocVarReader(int maxLength, XmlReader reader, string varName)
			: base(maxLength, ReadFirstPart(reader), 0)
		{
			_varName = varName;
			_xmlReader = reader;
		}

		/// <summary>
		/// Reads the next part of a splitted value.
		/// </summary>
		/// <returns>The next part of a splitted string.</returns>
		protected override string InternalReadNextPart()
		{
			string nextValue = null;

			// CurrentIndex is set to -1 once a read finds no further part, so every later call
			// returns null without touching the XML reader.
			if (CurrentIndex != -1)
			{
				do
				{
				}
				while (_xmlReader.Read() && _xmlReader.NodeType != XmlNodeType.Element);

				string name = _xmlReader.LocalName;
				if (name == RuleWordMLDocument.WordDocVar)
				{
					if (!_xmlReader.MoveToAttribute(RuleWordMLDocument.WordDocVarNameAttr, RuleWordMLDocument.WordMLNamespace))
					{
						throw new ApplicationException(InvalidRuleDocumentError);
					}

					_xmlReader.ReadAttributeValue();
						
					string varName = _xmlReader.Value;
					// A later part is named after the variable with its rank appended, for example
					// ILOG.Rules1 then ILOG.Rules2. Ranks must rise by exactly one from the first
					// part, which carries the bare name at rank 0, or the document is rejected. A
					// suffix that is not a number makes Convert.ToInt32 throw.
					if (varName.IndexOf(_varName) == 0)
					{
						++CurrentIndex;
						if(CurrentIndex != Convert.ToInt32(varName.Substring(_varName.Length), CultureInfo.InvariantCulture))
						{
							throw new ApplicationException(InvalidRuleDocumentError);
						}
						
						_xmlReader.MoveToAttribute(RuleWordMLDocument.WordDocVarValueAttr, RuleWordMLDocument.WordMLNamespace);
						if (!_xmlReader.ReadAttributeValue())
						{
							throw new ApplicationException(SplitDocVarReader.InvalidRuleDocumentError);
						}

						nextValue = _xmlReader.Value;
					}
					else
					{
						// The first element that is not the next part of this variable is
						// remembered, so the caller can tell whether another variable follows.
						_nextElementName = name;
					}
				}
				else
				{
					_nextElementName = name;
				}
			}

			if (nextValue == null)
			{
				CurrentIndex = -1;
			}

			return nextValue;
		}

		/// <summary>
		/// Gets the name of the next element.
		/// </summary>
		public string NextElementName
		{
			get
			{
				return _nextElementName;
			}
		}

		private static string ReadFirstPart(XmlReader reader)
		{
			reader.MoveToAttribute(RuleWordMLDocument.WordDocVarValueAttr, RuleWordMLDocument.WordMLNamespace);
			reader.ReadAttributeValue();
			return reader.Value;
		}
	}

	/// <summary>
	/// Provides constants and methods that help reading rule document.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "Used to set up the namespaces.")]
	public class RuleWordMLDocument
	{
		/// <summary>
		/// Declare a delegate that writes variables.
		/// </summary>
		/// <param name="writer">The writer used to write data.</param>
		public delegate void SaveInDocVars(XmlWriter writer);

		/// <summary>
		/// The namespace of Word XML format document.
		/// </summary>
		public const string WordMLNamespace = "http://schemas.microsoft.com/office/word/2003/wordml";
		/// <summary>
		/// The namespace of VML elements
		/// </summary>
		public const string VmlNamespace = "urn:schemas-microsoft-com:vml";
		/// <summary>
		/// The namespace of word library schema.
		/// </summary>
		public const string SchemaNamespace = "http://schemas.microsoft.com/schemaLibrary/2003/core";
		/// <summary>
		/// The namespace of word auxiliary hint.
		/// </summary>
		public const string AuxHintNamespace = "http://schemas.microsoft.com/office/word/2003/auxHint";
		/// <summary>
		/// The namespace of Office XML format document.
		/// </summary>
		public const string OfficeNamespace = "urn:schemas-microsoft-com:office:office";
		/// <summary>
		/// The namespace of Word Rule XML schema.
		/// </summary>
        public const string WordRuleNamespace = "urn:ilog-rules-document-schema";
		
		/// <summary>
		/// The word aux hint prefix
		/// </summary>
		public const string AuxHintPrefix = "wx";
		/// <summary>
		/// The Office XML format document prefix
		/// </summary>
		public const string OfficePrefix = "o";
		/// <summary>
		/// The schema library prefix.
		/// </summary>
		public const string SchemaPrefix = "sl";
		/// <summary>
		/// The VML prefix
		/// </summary>
		public const string VmlPrefix = "v";
		/// <summary>
		/// The WordML prefix
		/// </summary>
		public const string WordMLPrefix = "w";
		/// <summary>
		/// The Word Rule XML schema prefix
		/// </summary>
        public const string WordRulePrefix = "ns0";

		/// <summary>
		/// The name of the BOM document variable
		/// </summary>
		public const string BomDocVar = "ILOG.BOM";
		/// <summary>
		/// The name of the document variable that contains the GUID of the document.
		/// </summary>
		public const string GuidVariableName = "ILOG.RuleDocument.Guid";
		/// <summary>
		/// The name of the document variable that contains rules definitions.
		/// </summary>
		public const string RulesDocVar = "ILOG.Rules";
		/// <summary>
		/// The name of the document variable that contains ruleflows definitions.
		/// </summary>
		public const string RuleflowsDocVar = "ILOG.Ruleflows";
		/// <summary>
		/// The name of the document variable that contains the ruleset parameters.
		/// </summary>
		public const string RuleSetParametersDocVar = "ILOG.RuleSetParameters";
		/// <summary>
		/// The name of the document variable that contains the synchronization statuses.
		/// </summary>
		public const string SynchronizationStatusDocVar = "ILOG.SynchronizationStatus";
		/// <summary>
		/// The user schemas name.
		/// </summary>
		public const string UserSchemasDocVar = "ILOG.UserSchemas";

		/// <summary>
		/// The name of a document variable, always named <code>docVar</code>.
		/// </summary>
		public const string WordDocVar = "docVar";
		/// <summary>
		/// The maximum length of a document variable.
		/// </summary>
		public const int WordDocVarMaxLength = 32760;
		/// <summary>
		/// The name of the <code>name</code> attribute. A document variable
		/// is identified by the value of this attribute.
		/// </summary>
		public const string WordDocVarNameAttr = "name";
		/// <summary>
		/// The name of the <code>val</code> attribute. This attribute contains
		/// the string value of a document variable.
		/// </summary>
		public const string WordDocVarValueAttr = "val";

		/// <summary>
		/// A Word XML document with no content, the start of a new rule document.
		/// </summary>
		public const string EmptyDocument =
			"<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><?mso-application progid=\"Word.Document\"?>" +
			"<w:wordDocument xmlns:w=\"" + WordMLNamespace + "\"><w:docPr/><w:body><w:p/></w:body></w:wordDocument>";

		/// <summary>
		/// Tells whether a document variable is one of those that hold the rule document: one of
		/// their names, alone or followed by the rank of a part.
		/// </summary>
		/// <param name="name">The name of the variable.</param>
		public static bool IsRuleDocumentVariable(string name)
		{
			foreach (string varName in new string[] { BomDocVar, RulesDocVar, RuleflowsDocVar, RuleSetParametersDocVar, UserSchemasDocVar, SynchronizationStatusDocVar })
			{
				if (name.StartsWith(varName, StringComparison.Ordinal))
				{
					string rank = name.Substring(varName.Length);
					int value;
					if (rank.Length == 0 || int.TryParse(rank, NumberStyles.None, CultureInfo.InvariantCulture, out value))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Appends a document variable holding what the delegate writes, compressed (deflate) and
		/// in base64. A value longer than the maximum length of a variable is split: the first part
		/// has the name of the variable, the next ones the name followed by their rank (1, 2, ...).
		/// </summary>
		/// <param name="docVars">The docVars element of the document.</param>
		/// <param name="varName">The name of the variable.</param>
		/// <param name="save">Writes the value of the variable.</param>
		public static void WriteDocVar(XmlElement docVars, string varName, SaveInDocVars save)
		{
			MemoryStream compressed = new MemoryStream();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;
			settings.ConformanceLevel = ConformanceLevel.Auto;
			settings.Encoding = new System.Text.UTF8Encoding(false);
			using (DeflateStream deflater = new DeflateStream(compressed))
			{
				using (XmlWriter writer = XmlWriter.Create(deflater, settings))
				{
					save(writer);
				}
			}
			string value = Convert.ToBase64String(compressed.ToArray());

			int rank = 0;
			for (int start = 0; start < value.Length; start += WordDocVarMaxLength)
			{
				XmlElement docVar = docVars.OwnerDocument.CreateElement(WordMLPrefix, WordDocVar, WordMLNamespace);
				docVar.SetAttribute(WordDocVarNameAttr, WordMLNamespace, rank == 0 ? varName : varName + rank.ToString(CultureInfo.InvariantCulture));
				docVar.SetAttribute(WordDocVarValueAttr, WordMLNamespace, value.Substring(start, Math.Min(WordDocVarMaxLength, value.Length - start)));
				docVars.AppendChild(docVar);
				rank++;
			}
		}

		/// <summary>
		/// The bare variable name has rank 0 and a numbered part has the rank given by its numeric
		/// suffix, so "ILOG.Rules3" with varName "ILOG.Rules" gives 3.
		/// </summary>
		private static int GetVariableRank(string name, string varName)
		{
			if (name == varName)
			{
				return 0;
			}
			return Convert.ToInt32(name.Substring(varName.Length));
		}

		/// <summary>
		/// Reads the XmlDocument that contains the XML declaration.
		/// </summary>
		/// <param name="wordDocument">The Xml document to read.</param>
		/// <param name="varName">The variable name</param>
		/// <returns>The string value of the variable.</returns>
		public static string ReadFromVar(XmlDocument wordDocument, string varName)
		{
			var resultStr = new System.Text.StringBuilder();

			var varNodes = wordDocument.GetElementsByTagName(
                WordDocVar,
                RuleWordMLDocument.WordMLNamespace);

			var varValues = new SortedList(varNodes.Count);

			foreach (XmlElement varNode in varNodes)
			{
				if (varNode.Attributes.Count != 0)
				{
					string name = varNode.Attributes[WordDocVarNameAttr, WordMLNamespace].Value;
					// StartsWith matches the variable and its numbered parts. No other variable's
					// name starts with another's: ILOG.Ruleflows differs from ILOG.Rules at its
					// tenth letter. A repeated rank makes SortedList.Add throw.
					if (name.StartsWith(varName))
					{
						varValues.Add(GetVariableRank(name, varName), varNode.Attributes[WordDocVarValueAttr, WordMLNamespace]);
					}
				}
			}
			// Sorting by rank joins the parts in order no matter where they appear in the
			// document. No matching value gives null rather than an empty string.
			for (int i = 0; i < varValues.Count; ++i)
			{
				XmlAttribute value = varValues.GetByIndex(i) as XmlAttribute;
				if(value != null)
				{
					resultStr.Append(value.Value);
				}
			}
			return resultStr.Length == 0 ? null : resultStr.ToString(); 
		}
	}
}
