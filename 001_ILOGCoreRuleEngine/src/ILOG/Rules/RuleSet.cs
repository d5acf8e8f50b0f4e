using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Xml.Schema;
using ILOG.CoreRuleEngine.Engine;
using BinaryRuleSetDecoder = ILOG.Rules.Compilers.RuleSet.BinaryRuleSetDecoder;

namespace ILOG.Rules
{
    /// <summary>
    /// A ruleset whose context is a <see cref="RuleEngine"/>. Besides rule-language text and builder calls, it
    /// loads binary rulesets, and describes its parameters, rules and ruleflows by the names and uuids of the
    /// rule artifacts they were compiled from.
    /// </summary>
    [Serializable]
    public class RuleSet : RuleSetBase
    {
        private const byte BRC_MAJOR_VERSION = 3;
        private const string PropertiesNamespace = "http://schemas.ilog.com/Rules/1.1/Properties";
        private const int INPUT_MODIFIER = 2;
        private const int OUTPUT_MODIFIER = 4;

        /// <summary>
        /// The artifacts described in a binary ruleset: uuid (as in "N" format) to { uuid, package, name }.
        /// </summary>
        private readonly Hashtable artifacts = new Hashtable();
        [NonSerialized]
        private XmlSchemaSet schemas;

        public RuleSet() : base(typeof(RuleEngine))
        {
        }

        /// <summary>
        /// Gets the flow tasks of the ruleset.
        /// </summary>
        public RuleflowCollection Ruleflows
        {
            get
            {
                List<Ruleflow> ruleflows = new List<Ruleflow>();
                foreach (TaskBase task in GetAllTasks())
                {
                    if (task.IsFlowTask())
                        ruleflows.Add(new Ruleflow(this, (IlrFlowTask)task));
                }
                return new RuleflowCollection(ruleflows);
            }
        }

        public Rule[] Rules
        {
            get
            {
                RuleBase[] all = GetAllRules();
                Rule[] rules = new Rule[all.Length];
                for (int i = 0; i < all.Length; i++)
                    rules[i] = new Rule(this, all[i]);
                return rules;
            }
        }

        /// <summary>
        /// Gets the input parameters, name to type.
        /// </summary>
        public IDictionary<string, string> InParameters
        {
            get { return GetParameters(INPUT_MODIFIER); }
        }

        public IDictionary<string, string> OutParameters
        {
            get { return GetParameters(OUTPUT_MODIFIER); }
        }

        public IDictionary<string, string> InOutParameters
        {
            get { return GetParameters(INPUT_MODIFIER | OUTPUT_MODIFIER); }
        }

        private IDictionary<string, string> GetParameters(int modifier)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            foreach (IlrRulesetParameter parameter in GetRulesetVariables(modifier))
                parameters[parameter.GetName()] = parameter.GetType().GetFullyQualifiedName();
            return parameters;
        }

        /// <summary>
        /// Gets the rules whose artifact lies in the given package or in one of its sub-packages.
        /// </summary>
        public RuleBase[] GetRulesFromPackage(string package)
        {
            ArrayList rules = new ArrayList();
            foreach (RuleBase rule in GetAllRules())
            {
                string p = new Rule(this, rule).Package;
                if (p == package || p.StartsWith(package + "."))
                    rules.Add(rule);
            }
            return (RuleBase[])rules.ToArray(typeof(RuleBase));
        }

        /// <summary>
        /// Gets the rules that are rows of the decision table of the given uuid.
        /// </summary>
        public RuleBase[] GetRulesFromDecisionTable(string uuid)
        {
            ArrayList rules = new ArrayList();
            foreach (RuleBase rule in GetAllRules())
            {
                DecisionTable table = new Rule(this, rule).DecisionTable;
                if (table != null && table.Uuid == new Guid(uuid))
                    rules.Add(rule);
            }
            return (RuleBase[])rules.ToArray(typeof(RuleBase));
        }

        /// <summary>
        /// Adds a schema of extension properties; the artifact properties of binary rulesets loaded afterwards
        /// are checked against it.
        /// </summary>
        public void LoadSchema(XmlSchema schema)
        {
            if (schemas == null)
                schemas = new XmlSchemaSet();
            schemas.Add(schema);
        }

        public void LoadSchemas(IEnumerable<XmlSchema> schemas)
        {
            foreach (XmlSchema schema in schemas)
                LoadSchema(schema);
        }

        /// <summary>
        /// Declares a ruleset parameter, as the class generated for a compiled ruleset does before it loads its binary
        /// ruleset.
        /// </summary>
        protected void DeclareParameter(string name, string type, ParameterModifiers modifiers)
        {
            RuleSetBuilder builder = CreateRuleSetBuilder();
            if (modifiers == ParameterModifiers.In)
                builder.InParameter(name, type);
            else if (modifiers == ParameterModifiers.Out)
                builder.OutParameter(name, type);
            else
                builder.InOutParameter(name, type);
            Load(builder);
        }

        /// <summary>
        /// Loads a binary ruleset: a gzip stream holding the "BRC" signature and version, a header string, the
        /// extension schemas, the in, out and in/out parameter tables, the properties of each compiled artifact,
        /// then the builder calls, which are replayed into this ruleset.
        /// </summary>
        public void LoadBinaryRuleSet(Stream stream)
        {
            BinaryReader reader = new BinaryReader(new GZipStream(stream, CompressionMode.Decompress, true));
            if (reader.ReadByte() != 'B' || reader.ReadByte() != 'R' || reader.ReadByte() != 'C' || reader.ReadByte() >> 4 != BRC_MAJOR_VERSION)
                throw new InvalidDataException("The stream does not hold a binary ruleset of version " + BRC_MAJOR_VERSION + ".");
            reader.ReadString();
            for (int n = reader.ReadInt32(); n > 0; n--)
                LoadSchema(XmlSchema.Read(new StringReader(reader.ReadString()), null));
            RuleSetBuilder builder = CreateRuleSetBuilder();
            for (int n = reader.ReadInt32(); n > 0; n--)
                builder.InParameter(reader.ReadString(), reader.ReadString());
            for (int n = reader.ReadInt32(); n > 0; n--)
                builder.OutParameter(reader.ReadString(), reader.ReadString());
            for (int n = reader.ReadInt32(); n > 0; n--)
                builder.InOutParameter(reader.ReadString(), reader.ReadString());
            for (int n = reader.ReadInt32(); n > 0; n--)
                AddArtifact(reader.ReadString());
            new BinaryRuleSetDecoder().Load(reader, builder);
            Load(builder);
        }

        private void Load(RuleSetBuilder builder)
        {
            if (!LoadRuleSet(builder))
                throw new ParsingException(null, GetRulesetParser().GetErrors(), new StringWriter(new System.Text.StringBuilder(string.Join(Environment.NewLine, GetErrorMessages()))));
        }

        private void AddArtifact(string properties)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            if (schemas != null)
            {
                settings.Schemas = schemas;
                settings.ValidationType = ValidationType.Schema;
            }
            XmlDocument document = new XmlDocument();
            using (XmlReader reader = XmlReader.Create(new StringReader(properties), settings))
                document.Load(reader);
            XmlElement root = document.DocumentElement;
            XmlElement uuid = root[ "Uuid", PropertiesNamespace];
            if (uuid == null)
                return;
            Guid id = new Guid(uuid.InnerText);
            XmlElement package = root["Package", PropertiesNamespace];
            XmlElement name = root["Name", PropertiesNamespace];
            artifacts[id.ToString("N")] = new string[] { id.ToString(), package == null ? "" : package.InnerText, name == null ? "" : name.InnerText };
        }

        /// <summary>
        /// Describes a rule or task as { uuid, package, name }: by the artifact whose uuid its name holds (compiled
        /// rules and ruleflows are named after their uuid), else by its own "Uuid" property, package and name.
        /// </summary>
        internal static string[] DescribeArtifact(RuleSet ruleset, string fullName, string shortName, IlrPackage package, object uuid)
        {
            if (ruleset != null)
            {
                string key = fullName.Replace("_", "").Replace("-", "");
                foreach (DictionaryEntry artifact in ruleset.artifacts)
                {
                    if (key.IndexOf((string)artifact.Key, StringComparison.OrdinalIgnoreCase) >= 0)
                        return (string[])artifact.Value;
                }
            }
            return new string[] { uuid == null ? Guid.Empty.ToString() : uuid.ToString(), package == null ? "" : package.GetName(), shortName };
        }

        /// <summary>
        /// Describes an artifact as { uuid, package, name } from its properties, named "Uuid", "Package" and "Name"
        /// or qualified by a namespace ("...:Uuid").
        /// </summary>
        internal static string[] DescribeArtifact(ICustomTypeDescriptor properties)
        {
            string[] names = { "Uuid", "Package", "Name" };
            string[] result = { Guid.Empty.ToString(), "", "" };
            foreach (PropertyDescriptor descriptor in properties.GetProperties())
            {
                int i = Array.FindIndex(names, n => descriptor.Name == n || descriptor.Name.EndsWith(":" + n));
                object value = i < 0 ? null : descriptor.GetValue(properties);
                if (value != null)
                    result[i] = value.ToString();
            }
            return result;
        }
    }
}
