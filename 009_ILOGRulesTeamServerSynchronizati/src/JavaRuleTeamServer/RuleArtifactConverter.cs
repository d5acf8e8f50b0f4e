/*
 * Converts rule artifacts and business object models in both directions between the local rule
 * model (XML-backed RuleArtifact objects and BomModel) and the Team Server artifact types
 * (BRLRule, DecisionTable, Ruleflow, BusinessObjectModel, Vocabulary, BusinessModelXml,
 * RuleProjectInfo). Going out, a local artifact's XML is deserialized into a temporary rule-model
 * artifact, its properties are copied onto the business artifact, and the body is lifted out of
 * the XML. Coming in, CreateRuleModelArtifact rebuilds those properties and the converter
 * assembles the XML element around them. The three type-name constants are shared by both
 * directions so signature types round-trip. Ruleset parameters move between an XML string and
 * IRulesetParameter objects through a pair of mode/direction mappings.
 */
namespace ILOG.Rules.TeamServer.Synchronization.JavaRuleTeamServer
{
	using System;

	using System.Collections;

	using System.Collections.Generic;


	using System.Globalization;

	using System.IO;

	using System.Linq;


	using System.Xml;

	using System.Xml.Linq;


	using ILOG.CoreRuleEngine.Bom.Dynamic;

	using ILOG.CoreRuleEngine.Bom.Serializer;

	using ILOG.Rules.BusinessModel;


	using ILOG.Rules.Dtx;

	using Ilog.Rules.Model;

	using Ilog.Rules.Model.Impl;

	using Ilog.Rules.Model.Signature;

	using ILOG.Rules.Shared.Naming;

	using ILOG.Rules.Vocabulary.Model;

	using ILOG.Rules.Vocabulary.Model.Bom.IO;

	using ILOG.Rules.Xml;

	using RuleArtifactType = ILOG.Rules.Model.RuleArtifactType;

	using RulePropertyDescriptor = ILOG.Rules.Model.RulePropertyDescriptor;

	internal static class RuleArtifactConverter
	{
		/// <summary>
		/// These names serve both as signature types and as RuleModelType values, and
		/// ConvertSignatureTypeToRuleArtifactType switches on the same constants, so both
		/// directions stay in step only while they match.
		/// </summary>
		private const string _brlRuleTypeName = "BRLRule";
		private const string _decisionTableTypeName = "DecisionTable";
		private const string _ruleflowTypeName = "Ruleflow";
		public static IArtifactSignature ComputeArtifactSignature(RuleArtifactDescriptor artifactDescriptor, string projectName)
		{
			// First holds the signature type name and Second the type's display name; for an
			// unrecognized type both are null and the signature is built with null type fields.
			Pair<string, string> item = ConvertRuleArtifactTypeToSignatureType(artifactDescriptor.Type);
			string itemFirst = item.First;
			// The id is lowercased so signatures compare the same regardless of the descriptor's
			// casing; the type name is passed last and the display name fifth.
			return new ArtifactSignature(artifactDescriptor.Id.ToLowerInvariant(), "", artifactDescriptor.FullName, projectName, item.Second, itemFirst);
		}
		
		public static IArtifact ConvertToBusinessModelXml(string projectName, BomModel bomModel, string uuid)
		{
			BusinessModelXml businessModelXml = new BusinessModelXml(uuid, projectName, projectName);
			// The BOM is written as XML into an in-memory string, which becomes the Model text of
			// the returned artifact.
			using (TextWriter reader = new StringWriter())
			{
				using (XmlWriter writer = new XmlTextWriter(reader))
				{
					bomModel.SaveModel(writer);
					// Flush pushes the XmlWriter's buffered output into the StringWriter; without
					// it the string could be truncated.
					writer.Flush();
					businessModelXml.Model = reader.ToString();
				}
			}
			return businessModelXml;
		}
		
		public static IArtifact ConvertBomModelToBusinessObjectModel(string projectName, BomModel bomModel, string uuid)
		{
			string body;
			// The BOM is first turned into a dynamic object model, which the serializer then
			// writes out as text to form the artifact body.
			IlrDynamicObjectModel dynamicObjModel = DynamicObjectModelBuilder.CreateDynamicObjectModel(bomModel, true);
			IlrJavaSerializer serializer = new IlrJavaSerializer();
			using (TextWriter textWriter = new StringWriter())
			{
				serializer.WriteObjectModel(dynamicObjModel, textWriter);
				textWriter.Flush();
				body = textWriter.ToString();
			}
			{
				BusinessObjectModel businessObjectModel = new BusinessObjectModel()
				{
					Body = body, 
					Name = projectName, 
					ProjectName = projectName, 
					Uuid = uuid, 
					RuleModelType = "BusinessObjectModel"
				};
				return businessObjectModel;
			}
		}
		
		public static IArtifact ConvertBomModelToVocabulary(string projectName, BomModel bomModel, string publishingLanguage, string uuid)
		{
			// GetCultureInfo throws for a name it does not recognize, so an invalid publishing
			// language fails here before any vocabulary is built.
			CultureInfo cultureInfo = CultureInfo.GetCultureInfo(publishingLanguage);
			IlrVocabulary model = ILOG.Rules.Vocabulary.VocabularyBuilder.CreateVocabulary(bomModel, cultureInfo);
			string body;
			using (StringWriter stringWriter = new StringWriter())
			{
				IlrBOMVocabularyWriter vocabWriter = new IlrBOMVocabularyWriter();
				vocabWriter.WriteVocabulary(model, stringWriter);
				stringWriter.Flush();
				body = stringWriter.ToString();
			}
			{
				Vocabulary vocabulary = new Vocabulary()
				{
					Body = body, 
					Locale = publishingLanguage.Replace('-', '_'), 
					Name = projectName, 
					ProjectName = projectName, 
					Uuid = uuid, 
					RuleModelType = "Vocabulary"
				};
				return vocabulary;
			}
		}
		
		public static IArtifact ConvertRuleArtifactToArtifact(RuleArtifact artifact, RuleArtifactRTSSynchroContainer container)
		{
			// Dispatches on the local artifact type; a type that is none of the three yields null
			// rather than an error.
			if (artifact.RuleModelArtifact.IsA(RuleArtifactType.BrlRule))
			{
				return ConvertBalArtifactToBrlRule(artifact, container);
			}
			else
			{
				if (artifact.RuleModelArtifact.IsA(RuleArtifactType.DecisionTable))
				{
					return ConvertDecisionTableArtifactToDecisionTable(artifact, container);
				}
				else
				{
					if (artifact.RuleModelArtifact.IsA(RuleArtifactType.Ruleflow))
					{
						return ConvertRuleflowArtifactToRuleflow(artifact, container);
					}
				}
			}
			return null;
		}
		
		public static IEnumerable<IRulesetParameter> ConvertRulesetParametersToRTS(string parameterString)
		{
			// Null or empty input returns null, not an empty sequence, so callers must check for
			// null.
			if (string.IsNullOrEmpty(parameterString))
			{
				return null;
			}
			XElement rootElement = XElement.Parse(parameterString);
			// Select is deferred, so the per-parameter elements are only read when the result is
			// enumerated, while malformed XML already throws at Parse. The Name element is passed
			// twice, in the third and fifth positions, and a missing element gives null for that
			// field.
			IEnumerable<IRulesetParameter> rsps = rootElement.Elements("RuleSetParameter").Select((XElement p) => (IRulesetParameter)new RulesetParameter(ComputeDirection((string)p.Element("Mode")), null, (string)p.Element("Name"), (string)p.Element("Type"), (string)p.Element("Name")));
			return rsps;
		}
		
		public static ICollection<IArtifactSignature> ConvertRuleArtifactDescriptorsToArtifactSignatures(IEnumerable<RuleArtifactDescriptor> descriptors, string projectName)
		{
			// ToList materializes the signatures at once, so later changes to the descriptor
			// source do not affect the returned collection.
			return descriptors.Select((RuleArtifactDescriptor descriptor) => (IArtifactSignature)(ComputeArtifactSignature(descriptor, projectName))).ToList();
		}
		
		public static RuleArtifactDescriptor ConvertSignatureToRuleArtifactDescriptor(RuleArtifactContainerDescriptor contDescriptor, Ilog.Rules.Synchronization.RemoteArtifactSignature signature)
		{
			RuleArtifactDescriptor desc = null;
			// An unknown signature type leaves the result null, so callers get null instead of an
			// exception.
			RuleArtifactType artifactType = ConvertSignatureTypeToRuleArtifactType((signature as IArtifactSignature).Type);
			if (artifactType != null)
			{
				string fullQualifiedName = (signature as IArtifactSignature).QualifiedName;
				// The qualified name is split at its last dot: "a.b.Rule1" gives name "Rule1" and
				// package "a.b", while "Rule1" gives name "Rule1" and an empty package.
				int separatorPos = fullQualifiedName.LastIndexOf('.');
				// new Guid throws on a malformed Uuid string.
				desc = new RuleArtifactDescriptor(new Guid((signature as IArtifactSignature).Uuid), (separatorPos == -1 ? fullQualifiedName : fullQualifiedName.Substring(separatorPos + 1)), (separatorPos == -1 ? "" : fullQualifiedName.Substring(0, separatorPos)), contDescriptor, artifactType);
			}
			return desc;
		}
		
		public static string[] ExtractCategoriesFromBomModel(BomModel bomModel)
		{
			return BomUtilities.GetUsedCategories(bomModel);
		}
		
		private static IArtifact ConvertBalArtifactToBrlRule(RuleArtifact artifact, RuleArtifactRTSSynchroContainer container)
		{
			XmlElement xmlElement = artifact.Content;
			// The rule model must exist before properties are converted, because the property step
			// creates a temporary artifact from container.RuleModel.
			container.EnsureRuleModel();
			BRLRule brlRule = new BRLRule()
			{ RuleModelType = _brlRuleTypeName };
			ConvertRuleArtifactPropertiesToBusinessArtifactProperties(container, xmlElement, brlRule, artifact.RuleModelArtifact.ArtifactType);
			// The body is read from the original XML after the properties, since the property step
			// only reads the element and leaves it unchanged.
			brlRule.Body = ConvertBalRuleBodyToArtifactBody(xmlElement);
			return brlRule;
		}
		
		private static string ConvertBalRuleBodyToArtifactBody(XmlNode element)
		{
			// Only direct children are searched, and matching is on LocalName, so a Body element
			// is found whatever its namespace prefix.
			XmlNode ruleBody = element.FirstChild;
			while (!(ruleBody == null || ruleBody.LocalName == "Body"))
			{
				ruleBody = ruleBody.NextSibling;
			}
			if (ruleBody != null)
			{
				// InnerText joins all text beneath Body, including CDATA content, which is how the
				// rule text written by ConvertBRLRuleTypeToBalArtifact is recovered.
				return ruleBody.InnerText;
			}
			else
			{
				// A rule with no Body child is not rejected; it is sent with this placeholder text
				// as its body.
				return "Empty or erroneous Rule";
			}
		}
		
		private static void ConvertRuleArtifactPropertiesToBusinessArtifactProperties(RuleArtifactRTSSynchroContainer container, XmlElement element, BusinessArtifact businessArtifact, RuleArtifactType ruleArtifactType)
		{
			// A throwaway rule-model artifact of the same type is created only so the library can
			// deserialize the XML properties into typed values that can be read by name.
			ILOG.Rules.Model.RuleArtifact tempModelArtifact = container.RuleModel.CreateNewRuleArtifact(ruleArtifactType);
			tempModelArtifact.Properties.Deserialize(element);
			// A missing Active property counts as active; otherwise the value goes through
			// Convert.ToBoolean.
			object tempObject = tempModelArtifact.Properties["Active"];
			(businessArtifact as BusinessArtifact).Active = tempObject == null || Convert.ToBoolean(tempObject);
			(businessArtifact as BusinessArtifact).Author = (tempModelArtifact.Properties["Author"] as string);
			// Missing creation and modification dates default to the current local time instead of
			// staying unset.
			tempObject = tempModelArtifact.Properties["CreationDate"];
			(businessArtifact as BusinessArtifact).CreationDate = tempObject == null ? DateTime.Now : Convert.ToDateTime(tempObject);
			(businessArtifact as BusinessArtifact).Documentation = (tempModelArtifact.Properties["Documentation"] as string);
			(businessArtifact as BusinessArtifact).LastModificationAuthor = (tempModelArtifact.Properties["LastModificationAuthor"] as string);
			tempObject = tempModelArtifact.Properties["LastModificationDate"];
			(businessArtifact as BusinessArtifact).LastModificationDate = tempObject == null ? DateTime.Now : Convert.ToDateTime(tempObject);
			
			(businessArtifact as BusinessArtifact).Locale = container.Descriptor.PublishingLanguage.Replace('-', '_');
			// Invalid names throw instead of being corrected; the message receives the name, the
			// full name, a list of characters and 255 as format arguments.
			string artifactName = tempModelArtifact.Name;
			if (IlrRuleArtifactName.ValidateName(artifactName))
			{
				(businessArtifact as BusinessArtifact).Name = artifactName;
			}
			else
			{
				throw new TeamServerSynchronizationException(Notification.MessageLevel.Error, string.Format(TeamServerSynchronizationResources.GetString("TeamServerForJavaDriver_InvalidArtifactName"), artifactName, tempModelArtifact.FullName, "\".:*/<>?\\|", 255));
			}
			if (businessArtifact is BRLRule)
			{
				BRLRule brlRule = businessArtifact as BRLRule;
				// Priority is normalized through Convert.ToInt32 into an invariant string, so a
				// stored 5 or "5" becomes "5", while a non-numeric string throws FormatException.
				tempObject = tempModelArtifact.Properties["Priority"];
				if (tempObject != null)
				{
					brlRule.Priority = Convert.ToInt32(tempObject).ToString(CultureInfo.InvariantCulture);
				}
				string[] categories = tempModelArtifact.Properties["Categories"] as string[];
				if (categories != null)
				{
					foreach (string category in categories)
					{
						brlRule.Categories.Add(category);
					}
				}
			}
			// The same priority and category copying as for BRL rules; ruleflows get neither.
			if (businessArtifact is DecisionTable)
			{
				DecisionTable decisionTable = businessArtifact as DecisionTable;
				tempObject = tempModelArtifact.Properties["Priority"];
				if (tempObject != null)
				{
					decisionTable.Priority = Convert.ToInt32(tempObject).ToString(CultureInfo.InvariantCulture);
				}
				string[] categories = tempModelArtifact.Properties["Categories"] as string[];
				if (categories != null)
				{
					foreach (string category in categories)
					{
						decisionTable.Categories.Add(category);
					}
				}
			}
			string packageName = tempModelArtifact.PackageName;
			// An empty package is stored as null, meaning the default package; a non-empty one
			// must pass qualified-name validation with '.' as separator or the conversion throws.
			if (string.IsNullOrEmpty(packageName))
			{
				packageName = null;
			}
			else
			{
				if (!IlrRuleArtifactName.ValidateQualifiedName(packageName, '.'))
				{
					throw new TeamServerSynchronizationException(Notification.MessageLevel.Error, string.Format(TeamServerSynchronizationResources.GetString("TeamServerForJavaDriver.InvalidPackageName"), packageName, tempModelArtifact.FullName, "\".:*/<>?\\|", 255));
				}
			}
			businessArtifact.PackageQualifiedName = packageName;
			(businessArtifact as BusinessArtifact).ProjectName = container.Manager.ProjectName;
			if (businessArtifact is BusinessRule)
			{
				(businessArtifact as BusinessRule).TemplateId = null;
			}
			// A present Uuid is parsed and rewritten in "D" form, for example a braced value loses
			// its braces and becomes 8-4-4-4-12 hyphenated hex; a malformed value throws.
			string uuid = (tempModelArtifact.Properties["Uuid"] as string);
			if (uuid != null)
			{
				uuid = new Guid(uuid).ToString("D", CultureInfo.InvariantCulture);
			}
			(businessArtifact as BusinessArtifact).Uuid = uuid;
			// Every property outside the built-in schema namespaces is copied into
			// ExtendedProperties, skipping null and transient ones. Keys are local names only, so
			// two properties sharing a local name in different namespaces overwrite each other and
			// the last one wins.
			foreach (RulePropertyDescriptor propDesc in tempModelArtifact.Properties.GetProperties())
			{
				XmlQualifiedName qName = XmlRuleUtilities.GetQualifiedName(propDesc.Name);
				string uri = qName.Namespace;
				if (!XmlRuleUtilities.IsBuiltInSchemaURI(uri))
				{
					tempObject = tempModelArtifact.Properties[qName.Name, qName.Namespace];
					if (tempObject != null && (!propDesc.IsTransient))
					{
						if (propDesc.IsMultiValued)
						{
							// Multi-valued properties arrive as arrays and are copied into a
							// List<object>, the form CreateRuleModelArtifact accepts when
							// converting back.
							Array tab = (Array)tempObject;
							int count = tab.Length;
							List<object> l = new List<object>(count);
							for (int i = 0; i < count; i++)
							{
								l.Add(tab.GetValue(i));
							}
							businessArtifact.ExtendedProperties[qName.Name] = l;
						}
						else
						{
							businessArtifact.ExtendedProperties[qName.Name] = tempObject;
						}
					}
				}
			}
		}
		
		private static Pair<string, string> ConvertRuleArtifactTypeToSignatureType(RuleArtifactType artifactType)
		{
			// The order of these IsA checks decides the mapping when a type matches more than one
			// branch.
			if (artifactType.IsA(RuleArtifactType.BrlRule))
			{
				return new Pair<string, string>(_brlRuleTypeName, artifactType.DisplayName);
			}
			else
			{
				if (artifactType.IsA(RuleArtifactType.DecisionTable))
				{
					return new Pair<string, string>(_decisionTableTypeName, artifactType.DisplayName);
				}
				else
				{
					if (artifactType.IsA(RuleArtifactType.Ruleflow))
					{
						return new Pair<string, string>(_ruleflowTypeName, artifactType.DisplayName);
					}
				}
			}
			return new Pair<string, string>(null, null);
		}
		
		private static IArtifact ConvertRuleflowArtifactToRuleflow(RuleArtifact artifact, RuleArtifactRTSSynchroContainer container)
		{
			XmlElement xmlElement = artifact.Content;
			container.EnsureRuleModel();
			Ruleflow ruleflow = new Ruleflow()
			{ RuleModelType = _ruleflowTypeName };
			ConvertRuleArtifactPropertiesToBusinessArtifactProperties(container, xmlElement, ruleflow, artifact.RuleModelArtifact.ArtifactType);
			// Only direct element children named Resources or Body are kept, as live XmlElement
			// references into the source content rather than copies.
			foreach (XmlNode node in xmlElement.ChildNodes)
			{
				if (node.NodeType == XmlNodeType.Element)
				{
					if (node.Name == "Resources")
					{
						ruleflow.Resources = node as XmlElement;
					}
					else
					{
						if (node.Name == "Body")
						{
							ruleflow.Body = node as XmlElement;
						}
					}
				}
			}
			return ruleflow;
		}
		
		public static RuleArtifact ConvertArtifactToRuleArtifact(IArtifact artifact, RuleArtifactRTSSynchroContainer container)
		{
			// The rule model is ensured up front, because every convertible branch creates its
			// model artifact from container.RuleModel.
			container.EnsureRuleModel();
			if (artifact is BRLRule)
			{
				return ConvertBRLRuleTypeToBalArtifact(artifact as BRLRule, container);
			}
			else
			{
				if (artifact is DecisionTable)
				{
					return ConvertDecisionTableTypeToDecisionTableArtifact(artifact as DecisionTable, container);
				}
				else
				{
					if (artifact is Ruleflow)
					{
						return ConvertRuleflowTypeToRuleflowArtifact(artifact as Ruleflow, container);
					}
					else
					{
						// Project info, BOM and vocabulary artifacts are recognized but have no
						// rule-artifact form, so they map to null; anything else, including a null
						// artifact, reaches the throw below.
						if (artifact is RuleProjectInfo)
						{
							return null;
						}
						else
						{
							if (artifact is BusinessObjectModel)
							{
								return null;
							}
							else
							{
								if (artifact is Vocabulary)
								{
									return null;
								}
							}
						}
					}
				}
			}
			throw new TeamServerException("Unknown type of RuleArtifact.");
		}
		
		public static bool IsRuleArtifact(IArtifact artifact)
		{
			// Matches exactly the three types that ConvertArtifactToRuleArtifact turns into rule
			// artifacts.
			return artifact != null && (artifact is BRLRule || artifact is DecisionTable || artifact is Ruleflow);
		}
		
		private static string ComputeDirection(string mode)
		{
			// A null or unrecognized mode falls back to "IN"; only "InOut" and "Out" change it.
			string direction = "IN";
			switch (mode)
			{
				case "InOut":
				{
					direction = "IN_OUT";
					break;
				}
				case "Out":
				{
					direction = "OUT";
					break;
				}
			}
			return direction;
		}
		
		private static RuleArtifact ConvertBRLRuleTypeToBalArtifact(BRLRule rule, RuleArtifactRTSSynchroContainer container)
		{
			RuleArtifactType ruleArtifactType = RuleArtifactType.BalRule;
			ILOG.Rules.Model.RuleArtifact modelArtifact = CreateRuleModelArtifact(rule, container, ruleArtifactType);
			string body = rule.Body;
			// Nodes are created from container.Content so they belong to that document, but the
			// element is not appended to it; the returned artifact holds it.
			XmlElement element = container.Content.CreateElement("Rule", "http://schemas.ilog.com/Rules/7.0/RuleLanguage");
			// Properties comes before Body, and the properties are serialized into the element
			// only after Body exists.
			element.AppendChild(container.Content.CreateElement("Properties", "http://schemas.ilog.com/Rules/7.0/RuleLanguage"));
			XmlNode bodyWrapper = element.AppendChild(container.Content.CreateElement("Body", "http://schemas.ilog.com/Rules/7.0/RuleLanguage"));
			// The rule text goes into a CDATA section so characters such as '<' in the rule are
			// kept as text rather than parsed as markup.
			bodyWrapper.AppendChild(container.Content.CreateCDataSection(body));
			modelArtifact.Properties.Serialize(element);
			RuleArtifact artifact = new BalArtifact(element, modelArtifact, container.Descriptor);
			return artifact;
		}
		
		private static RulePropertyDescriptor FindPropDesc(ILOG.Rules.Model.RuleArtifact ruleModelArtifact, string key)
		{
			// Matches on local name only and returns the first descriptor found, or null when none
			// matches; namespaces are ignored.
			foreach (RulePropertyDescriptor propDesc in ruleModelArtifact.Properties.GetProperties())
			{
				XmlQualifiedName qName = XmlRuleUtilities.GetQualifiedName(propDesc.Name);
				if (qName.Name == key)
				{
					return propDesc;
				}
			}
			return null;
		}
		
		private static IArtifact ConvertDecisionTableArtifactToDecisionTable(RuleArtifact artifact, RuleArtifactRTSSynchroContainer container)
		{
			XmlElement xmlElement = artifact.Content;
			container.EnsureRuleModel();
			DecisionTable decisionTable = new DecisionTable()
			{ RuleModelType = _decisionTableTypeName };
			ConvertRuleArtifactPropertiesToBusinessArtifactProperties(container, xmlElement, decisionTable, artifact.RuleModelArtifact.ArtifactType);
			// Body and Resources are taken the same way as for ruleflows, by element name among
			// direct children.
			foreach (XmlNode node in xmlElement.ChildNodes)
			{
				if (node.NodeType == XmlNodeType.Element)
				{
					if (node.Name == "Resources")
					{
						decisionTable.Resources = node as XmlElement;
					}
					else
					{
						if (node.Name == "Body")
						{
							decisionTable.Body = node as XmlElement;
						}
					}
				}
			}
			return decisionTable;
		}
		
		private static RuleArtifact ConvertDecisionTableTypeToDecisionTableArtifact(DecisionTable decisionTable, RuleArtifactRTSSynchroContainer container)
		{
			RuleArtifactType ruleArtifactType = RuleArtifactType.DecisionTable;
			ILOG.Rules.Model.RuleArtifact modelArtifact = CreateRuleModelArtifact(decisionTable, container, ruleArtifactType);
			// Unlike the BAL and ruleflow paths, a decision table gets its own DTDocument built
			// over the project's BOM and rule model instead of container.Content.
			DTEnvironment dtEnv = new DTEnvironment(container.Manager.BusinessObjectModel, container.RuleModel);
			DTDocument xmlDoc = new DTDocument(dtEnv);
			XmlElement dtNode = xmlDoc.CreateElement(_decisionTableTypeName, "http://schemas.ilog.com/Rules/7.0/DecisionTable");
			dtNode.AppendChild(xmlDoc.CreateElement("Properties", "http://schemas.ilog.com/Rules/7.0/DecisionTable"));
			modelArtifact.Properties.Serialize(dtNode);
			if (decisionTable.Body != null)
			{
				// ImportNode is required because the body belongs to another document, and
				// appending a foreign node throws; the deep copy leaves the source untouched.
				XmlElement importBody = xmlDoc.ImportNode(decisionTable.Body, true) as XmlElement;
				dtNode.AppendChild(importBody);
			}
			else
			{
				// When the table has no body, an empty Body element is written so the element
				// still holds Properties followed by Body.
				dtNode.AppendChild(xmlDoc.CreateElement("Body", "http://schemas.ilog.com/Rules/7.0/DecisionTable"));
			}
			if (decisionTable.Resources != null)
			{
				XmlElement importResources = xmlDoc.ImportNode(decisionTable.Resources, true) as XmlElement;
				dtNode.AppendChild(importResources);
			}
			// The assembled element becomes the document root, and the whole document is handed to
			// DecisionTableArtifact.
			xmlDoc.AppendChild(dtNode);
			RuleArtifact artifact = new DecisionTableArtifact(xmlDoc, modelArtifact, container.Descriptor);
			return artifact;
		}
		
		private static RuleArtifact ConvertRuleflowTypeToRuleflowArtifact(Ruleflow ruleflow, RuleArtifactRTSSynchroContainer container)
		{
			RuleArtifactType ruleArtifactType = RuleArtifactType.Ruleflow;
			ILOG.Rules.Model.RuleArtifact modelArtifact = CreateRuleModelArtifact(ruleflow, container, ruleArtifactType);
			XmlElement element = container.Content.CreateElement(_ruleflowTypeName, "http://schemas.ilog.com/Rules/7.0/Ruleflow");
			element.AppendChild(container.Content.CreateElement("Properties", "http://schemas.ilog.com/Rules/7.0/Ruleflow"));
			modelArtifact.Properties.Serialize(element);
			// The owner document is container.Content, so imported Body and Resources nodes end up
			// in the same document as the element.
			XmlDocument doc = element.OwnerDocument;
			if (ruleflow.Body != null)
			{
				XmlElement importBody = doc.ImportNode(ruleflow.Body, true) as XmlElement;
				element.AppendChild(importBody);
			}
			else
			{
				element.AppendChild(container.Content.CreateElement("Body", "http://schemas.ilog.com/Rules/7.0/Ruleflow"));
			}
			if (ruleflow.Resources != null)
			{
				XmlElement importResources = doc.ImportNode(ruleflow.Resources, true) as XmlElement;
				element.AppendChild(importResources);
			}
			RuleArtifact artifact = new RuleflowArtifact(element, modelArtifact, container.Descriptor);
			return artifact;
		}
		
		private static RuleArtifactType ConvertSignatureTypeToRuleArtifactType(string artifactType)
		{
			switch (artifactType)
			{
				// BRLRule signatures map to the BAL rule type, matching
				// ConvertBRLRuleTypeToBalArtifact; any other string gives null.
				case _brlRuleTypeName:
				{
					return RuleArtifactType.BalRule;
				}
				case _decisionTableTypeName:
				{
					return RuleArtifactType.DecisionTable;
				}
				case _ruleflowTypeName:
				{
					return RuleArtifactType.Ruleflow;
				}
			}
			return null;
		}
		
		public static string ConvertToBom(IArtifact artifact)
		{
			// Any artifact that is not a BusinessModelXml, including null, gives null.
			BusinessModelXml model = artifact as BusinessModelXml;
			if (model == null)
			{
				return null;
			}
			return model.Model;
		}
		
		public static string ConvertToRulesetParameters(IArtifact artifact)
		{
			RuleProjectInfo ruleProjInfo = artifact as RuleProjectInfo;
			if (ruleProjInfo == null)
			{
				return null;
			}
			// Each parameter becomes a RuleSetParameter element with Name, Type and Mode, the
			// shape ConvertRulesetParametersToRTS reads back; for example direction "IN_OUT" is
			// written as Mode "InOut" and parses back to "IN_OUT".
			IEnumerable<XElement> elements = ruleProjInfo.Parameters.Select((IRulesetParameter param) => (XElement)(new XElement("RuleSetParameter", new XElement("Name", param.Name), new XElement("Type", param.Type), new XElement("Mode", GetMode(param.Direction)))));
			// The deferred projection is enumerated here and again by ToArray below. No parameters
			// gives an empty string, while a non-RuleProjectInfo artifact gives null.
			if (elements.Count() == 0)
			{
				return "";
			}
			XElement root = new XElement("RuleSetParameters", elements.ToArray());
			// The declaration says utf-16, which matches the UTF-16 encoding a StringWriter
			// reports when the document is saved to it.
			XDocument xDoc = new XDocument(new XDeclaration("1.0", "utf-16", "yes"), new object[]{root});
			string xmlRuleSetParams;
			using (StringWriter stringWriter = new StringWriter())
			{
				xDoc.Save(stringWriter);
				xmlRuleSetParams = stringWriter.ToString();
			}
			return xmlRuleSetParams;
		}
		
		private static string GetMode(string direction)
		{
			// Reverses ComputeDirection for the three known direction values.
			switch (direction)
			{
				case "IN":
				{
					return "In";
				}
				case "OUT":
				{
					return "Out";
				}
				case "IN_OUT":
				{
					return "InOut";
				}
			}
			return "in";
		}

		private static ILOG.Rules.Model.RuleArtifact CreateRuleModelArtifact(BusinessArtifact artifact, RuleArtifactContainer container, RuleArtifactType artifactType)
		{
			ILOG.Rules.Model.RuleArtifact modelArtifact = container.RuleModel.CreateNewRuleArtifact(artifactType);
			// The artifact keeps the Team Server Uuid; new Guid throws when Uuid is null or
			// malformed.
			modelArtifact.ChangeGuid(new Guid(artifact.Uuid));
			modelArtifact.Name = artifact.Name;
			modelArtifact.PackageName = artifact.PackageQualifiedName;
			modelArtifact.SourcePath = container.Descriptor.FullName;
			// Built-in properties are written under an explicit properties namespace, while
			// Priority below is set by plain name.
			modelArtifact.Properties["Active", "http://schemas.ilog.com/Rules/1.1/Properties"] = artifact.IsActive();
			modelArtifact.Properties["Author", "http://schemas.ilog.com/Rules/1.1/Properties"] = artifact.Author;
			if (artifact is BusinessRule)
			{
				modelArtifact.Properties["Categories", "http://schemas.ilog.com/Rules/1.1/Properties"] = (artifact as BusinessRule).Categories.ToArray();
			}
			// The Team Server locale is converted back to culture form, for example "fr_FR"
			// becomes "fr-FR", and an empty locale defaults to "en-US".
			string lang = !string.IsNullOrEmpty(artifact.Locale) ? artifact.Locale.Replace('_', '-') : "en-US";
			modelArtifact.Properties["Locale", "http://schemas.ilog.com/Rules/1.1/Properties"] = EnsureLocaleIsNotNeutral(lang);
			modelArtifact.Properties["CreationDate", "http://schemas.ilog.com/Rules/1.1/Properties"] = artifact.CreationDate;
			modelArtifact.Properties["Documentation", "http://schemas.ilog.com/Rules/1.1/Properties"] = artifact.Documentation;
			modelArtifact.Properties["LastModificationAuthor", "http://schemas.ilog.com/Rules/1.1/Properties"] = artifact.LastModificationAuthor;
			modelArtifact.Properties["LastModificationDate", "http://schemas.ilog.com/Rules/1.1/Properties"] = artifact.LastModificationDate;
			if (artifact is BRLRule)
			{
				// An empty priority is stored as "0", so a round trip turns a missing priority
				// into 0.
				modelArtifact.Properties["Priority"] = string.IsNullOrEmpty((artifact as BRLRule).Priority) ? "0" : (artifact as BRLRule).Priority;
			}
			if (artifact is DecisionTable)
			{
				modelArtifact.Properties["Priority"] = string.IsNullOrEmpty((artifact as DecisionTable).Priority) ? "0" : (artifact as DecisionTable).Priority;
			}
			// Extended properties are matched to the artifact type's descriptors by local name; a
			// key with no descriptor is dropped.
			foreach (string propName in artifact.ExtendedProperties.Keys)
			{
				RulePropertyDescriptor propDesc = FindPropDesc(modelArtifact, propName);
				if ((propDesc != null))
				{
					string uri = XmlRuleUtilities.GetQualifiedName(propDesc.Name).Namespace;
					// Multi-valued values are accepted as List<object> (the form produced when
					// reading) or ArrayList; any other value type is skipped, leaving the property
					// unset.
					if (propDesc.IsMultiValued)
					{
						ArrayList l = null;
						if ((artifact.ExtendedProperties[propName] is List<object>))
						{
							l = new ArrayList(artifact.ExtendedProperties[propName] as List<object>);
						}
						else
						{
							if ((artifact.ExtendedProperties[propName] is ArrayList))
							{
								l = artifact.ExtendedProperties[propName] as ArrayList;
							}
						}
						if (l != null)
						{
							// The value is written back under the descriptor's own namespace,
							// undoing the local-name keying used when reading.
							modelArtifact.Properties[propName, uri] = l.ToArray();
						}
					}
					else
					{
						modelArtifact.Properties[propName, uri] = artifact.ExtendedProperties[propName];
					}
				}
			}
			return modelArtifact;
		}
		
		private static CultureInfo EnsureLocaleIsNotNeutral(string language)
		{
			CultureInfo lang;
			// "zh" is handled before GetCultureInfo and resolved through GetActualLanguage to the
			// culture name that is actually used.
			if (string.CompareOrdinal(language, "zh") == 0)
			{
				language = TeamServerForJavaDriver.GetActualLanguage("zh");
				lang = CultureInfo.GetCultureInfo(language);
			}
			else
			{
				lang = CultureInfo.GetCultureInfo(language);
				// Other neutral cultures such as "fr" are likewise replaced with the culture
				// GetActualLanguage returns; specific cultures such as "fr-FR" pass through
				// unchanged.
				if (lang.IsNeutralCulture)
				{
					language = TeamServerForJavaDriver.GetActualLanguage(lang.Name.Replace('_', '-'));
					lang = CultureInfo.GetCultureInfo(language);
				}
			}
			return lang;
		}
	}
}
