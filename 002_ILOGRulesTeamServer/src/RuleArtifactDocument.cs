/*
 * Extends the artifact container with a business object model and two XML text settings, ruleset
 * parameters and user schemas, which are parsed into the inherited RuleModel. InitializeRuleModel
 * builds that model either from both descriptor strings or empty. The Update methods compare the
 * new value with the stored one, rebuild only on a change and report whether they did. The static
 * helpers load XML with no resolver and read UserSchema elements as XmlSchema objects and
 * RuleSetParameter elements as typed parameters with a direction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Schema;

using ILOG.Rules.Model;
using ILOG.Rules.BusinessModel;

namespace ILOG.Rules.TeamServer
{
	
    public abstract class RuleArtifactDocument : RuleArtifactContainer
    {
        /// <summary>
        /// Null until UpdateModel or SetModel assigns it.
        /// </summary>
        private BomModel _model;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void Save(Stream input, Stream output, CultureInfo currentCulture);

        [EditorBrowsable(EditorBrowsableState.Never)]
        [CLSCompliant(false)]
        public abstract SynchronizationStatus GetStatus(RuleArtifactDescriptor descriptor);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract bool IsDeleted(Guid uuid);

	    protected RuleArtifactDocument(string name, string folder, RuleArtifactContainerType type)
			: base(name, folder, type)
	    {
	    }

	    protected RuleArtifactDocument(RuleArtifactContainerDescriptor descriptor) : base(descriptor)
	    {
	    }

		[CLSCompliant(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool UpdateModel(BomModel model)
		{
			bool result = false;
			// Both null means no change, and exactly one null means the new value is stored. When
			// both are set, the model is stored only if the serialized text differs, so a
			// different BomModel instance with identical content returns false.
			if (model == null && _model != null || model != null && _model == null || model != null && _model != null && IsModelModified(model))
			{
				SetModel(model);
				result = true;
			}
			return result;
		}

		protected void SetModel(BomModel model)
		{
			_model = model;
		}

		private bool IsModelModified(BomModel model)
		{
			string newModelDefinition = BomUtilities.ModelToString(model);
			string oldModelDefinition = BomUtilities.ModelToString(_model);
			return string.Compare(newModelDefinition, oldModelDefinition) != 0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool UpdateRulesetParameters(string rulesetParameters)
		{
			// The comparison is ordinal, so null and empty count as different. On a change,
			// existing parameters are cleared before reparsing, which needs RuleModel to be set.
			if (string.CompareOrdinal(RulesetParametersDescriptor, rulesetParameters) != 0)
			{
				RulesetParametersDescriptor = rulesetParameters;
				RuleModel.Parameters.Clear();
				InitRuleSetParameters(RuleModel, RulesetParametersDescriptor);
				return true;
			}
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool UpdateUserSchemas(string userSchemas)
		{
			if (string.CompareOrdinal(UserSchemasDescriptor, userSchemas) != 0)
			{
				UserSchemasDescriptor = userSchemas;
				// InitUserSchemas drops all extensions first, so passing empty text leaves the
				// model with none.
				InitUserSchemas(RuleModel, UserSchemasDescriptor);
				return true;
			}
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[CLSCompliant(false)]
		public BomModel BusinessObjectModel
		{
            get
            {
		        return _model;
            }
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string RulesetParametersDescriptor
		{
			get;
			protected set;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string UserSchemasDescriptor
        {
            get;
            protected set;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool MustUpdateExternalReferenceArtifact()
		{
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void InitializeRuleModel(bool useExtra)
		{
			if (useExtra)
			{
				// Uses whatever the two descriptor properties hold at this point; a null or empty
				// value skips the matching parsing step.
				ChangeRuleModel(GetRuleModel(UserSchemasDescriptor, RulesetParametersDescriptor));
			}
			else
			{
				ChangeRuleModel(new RuleModel());
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[CLSCompliant(false)]
		public static RuleModel GetRuleModel(string userSchemas, string rulesetParameters)
		{
			// Schemas go into the definition before the RuleModel is built on it; parameters are
			// added afterwards.
			RuleModelDefinition modelDefinition = InitUserSchemas(userSchemas);
			RuleModel result = new RuleModel(modelDefinition);
			InitRuleSetParameters(result, rulesetParameters);
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static RuleModelDefinition InitUserSchemas(string userSchemas)
		{
			RuleModelDefinition modelDefinition = new RuleModelDefinition();
			modelDefinition.UserProfile = "Business";
			List<XmlSchema> schemas = GetSchemas(userSchemas);
			// GetSchemas returns null for null or empty text, which skips LoadExtensions. A root
			// with no UserSchema elements returns an empty list, which is still passed on.
			if (schemas != null)
			{
				modelDefinition.LoadExtensions(schemas, false, true);
			}
			return modelDefinition;
		}

		public static List<XmlSchema> GetSchemas(string userSchemas)
		{
			List<XmlSchema> schemas = null;
            if (!String.IsNullOrEmpty(userSchemas))
			{
				XmlDocument theXmlDocument = new XmlDocument();
				// With no resolver, LoadXml does not fetch external DTDs or entities.
				theXmlDocument.XmlResolver = null;
                theXmlDocument.LoadXml(userSchemas);
				XmlElement root = theXmlDocument.DocumentElement;
				if (root != null)
				{
					XmlNodeList extensionNodeList = root.GetElementsByTagName("UserSchema");
					schemas = new List<XmlSchema>(extensionNodeList.Count);
					foreach (XmlNode node in extensionNodeList)
					{
						// Each UserSchema element's inner markup is parsed, so the schema is read
						// from child XML elements.
						using (StringReader reader = new StringReader(node.InnerXml))
						{
							XmlTextReader innerReader = null;
							try
							{
								innerReader = new XmlTextReader(reader);
								innerReader.XmlResolver = null;
								// With a null validation handler, XmlSchema.Read throws on schema
								// errors rather than skipping them.
								XmlSchema schema = XmlSchema.Read(innerReader, null);
								schemas.Add(schema);
							}
							finally
							{
								if (innerReader != null)
								{
									innerReader.Close();
								}
							}
						}
					}
				}
			}
			return schemas;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[CLSCompliant(false)]
		public static void InitRuleSetParameters(RuleModel model, string parameters)
		{
			if (!String.IsNullOrEmpty(parameters))
			{
				XmlDocument document = new XmlDocument();
				document.XmlResolver = null;
				document.LoadXml(parameters);
				XmlElement root = document.DocumentElement;
				XmlNodeList parametersList = root.GetElementsByTagName("RuleSetParameter");
				foreach (XmlNode node in parametersList)
				{
					// This is the default direction: any Mode text other than the three listed,
					// such as "in" in lower case, yields In.
					RuleSetParameterModes mode = RuleSetParameterModes.In;
					switch (node["Mode"].InnerText)
					{
						case "In":
							break;
						case "InOut":
							mode = RuleSetParameterModes.InOut;
							break;
						case "Out":
							mode = RuleSetParameterModes.Out;
							break;
					}
					// Reads the Name, Type and Mode child elements of each parameter and appends
					// the parameters in document order.
					model.Parameters.Add(new RuleSetParameter(node["Name"].InnerText, node["Type"].InnerText, mode));
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[CLSCompliant(false)]
		public static void InitUserSchemas(RuleModel model, string userSchemas)
		{
			// Extensions are cleared before parsing, so each call replaces the previous set
			// instead of merging with it.
			model.ModelDefinition.ClearExtensions();
			if (!String.IsNullOrEmpty(userSchemas))
			{
				XmlDocument document = new XmlDocument();
				document.XmlResolver = null;
				document.LoadXml(userSchemas);
				XmlElement root = document.DocumentElement;
				XmlNodeList extensionsList = root.GetElementsByTagName("UserSchema");
				List<XmlSchema> extensions = new List<XmlSchema>();
				XmlReaderSettings settings = new XmlReaderSettings();
				// CloseInput closes the StringReader when the XmlReader is disposed, and comments
				// are skipped.
				settings.CloseInput = true;
				settings.IgnoreComments = true;
				foreach (XmlNode node in extensionsList)
				{
					// Here the element's text content is parsed, so the schema is carried as
					// escaped or CDATA text.
					using (StringReader reader = new StringReader(node.InnerText))
					{
						using (XmlReader xmlReader = XmlReader.Create(reader, settings))
						{
							extensions.Add(XmlSchema.Read(xmlReader, null));
						}
					}
				}
				if (extensions.Count > 0)
				{
					model.ModelDefinition.LoadExtensions(extensions, false, true);
				}
			}
		}
    }
}
