/*
 * Collects rule, ruleflow and decision table XML, compiles each element through one shared
 * compiler environment, and writes the result as a gzip-compressed binary rule set.
 * Load(XmlDocument) picks a compiler from the root element's namespace, and each compiled element
 * also adds its Properties XML to an in-memory list. All compiled output goes to a single encoder,
 * which serves as the environment's rule-set builder. The rule model takes its parameters from the
 * in, out and in/out dictionaries only once, when it is first created, so parameters should be
 * added before anything is loaded. WriteTo then emits a header, the optional extension schemas,
 * the three parameter tables, the property strings and finally the encoder's output.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Compilers;
using ILOG.Rules.Compilers.Blx;
using ILOG.Rules.Compilers.Dtx;
using ILOG.Rules.Compilers.Rfx;
using ILOG.Rules.Model;
using ILOG.Rules.Xml;

namespace ILOG.Rules
{
    /// <summary>
    /// Compiles rules, ruleflows and decision tables into a binary rule set.
    /// </summary>
    public class BinaryRuleSetGenerator
    {
        private const string RuleLanguageNamespace = "http://schemas.ilog.com/Rules/7.0/RuleLanguage";
        private const string RuleflowNamespace = "http://schemas.ilog.com/Rules/7.0/Ruleflow";
        private const string DecisionTableNamespace = "http://schemas.ilog.com/Rules/7.0/DecisionTable";
        private const string RuleSetNamespace = "http://schemas.ilog.com/Rules/3.0/RuleSet";
        private const string PropertiesNamespace = "http://schemas.ilog.com/Rules/1.1/Properties";

        /// <summary>
        /// Set by LoadProperties once the first element has been compiled and not reset anywhere in
        /// this class. From then on EmbedRuleProperties refuses changes, because property strings
        /// recorded earlier were already reduced or kept under the old setting.
        /// </summary>
        private bool _loading;
        /// <summary>
        /// Counts every loaded rule, ruleflow and decision table.
        /// </summary>
        private int _elementCount;
        /// <summary>
        /// Created together with the first compiler environment and shared as its RuleSetBuilder,
        /// so every compiled element accumulates in this one object. It stays null until something
        /// is loaded, and WriteTo checks for that case.
        /// </summary>
        private BinaryRuleSetEncoder _encoder;
        /// <summary>
        /// Makes CreateRuleModel copy the parameter dictionaries into _ruleModel only once. Entries
        /// added to the dictionaries afterwards are still written to the header but never reach the
        /// rule model.
        /// </summary>
        private bool _ruleModelInitialized;
        /// <summary>
        /// Holds the decision table being compiled and is set only around the compile step in
        /// LoadDecisionTable.
        /// </summary>
        private DecisionTable _currentDecisionTable;
        private string _metadata;
        /// <summary>
        /// Built once and then reused by every load, so all elements compile against the same
        /// model, rule model and encoder.
        /// </summary>
        private CompilerEnvironment _env;
        private bool _embedRuleProperties = true;
        /// <summary>
        /// The environment and the encoder capture this reference when they are first created, so a
        /// model assigned through Model after the first load is not seen by them.
        /// </summary>
        private BomModel _model = new BomModel();
        /// <summary>
        /// Holds one serialized Properties element per loaded element that has one, in load order.
        /// Elements without Properties add nothing here.
        /// </summary>
        private ArrayList _properties = new ArrayList();
        private RuleModel _ruleModel = new RuleModel();
        /// <summary>
        /// Name-to-type maps handed out through InParameters, OutParameters and InOutParameters.
        /// CreateRuleModel copies them into the rule model, and WriteTo serializes them into the
        /// header.
        /// </summary>
        private Dictionary<string, string> _inparams = new Dictionary<string, string>();
        private Dictionary<string, string> _outparams = new Dictionary<string, string>();
        private Dictionary<string, string> _inoutparams = new Dictionary<string, string>();

        /// <summary>
        /// Creates a new BinaryRuleSetGenerator.
        /// </summary>
        public BinaryRuleSetGenerator()
        {
        }

        /// <summary>
        /// The metadata written in the header of the binary rule set.
        /// </summary>
        internal string Metadata
        {
            get { return _metadata; }
            set { _metadata = value; }
        }

        /// <summary>
        /// Loads an extension schema.
        /// </summary>
        public void LoadSchema(XmlSchema schema)
        {
            LoadSchemas(new XmlSchema[] { schema });
        }

        /// <summary>
        /// Loads extension schemas.
        /// </summary>
        public void LoadSchemas(IEnumerable<XmlSchema> schemas)
        {
            // Extension schemas loaded here are the ones WriteTo serializes into the header when
            // EmbedRuleProperties is true.
            _ruleModel.ModelDefinition.LoadExtensions(schemas, false, false);
        }

        /// <summary>
        /// Returns the input parameters of the rule set, by name and type.
        /// </summary>
        public IDictionary<string, string> InParameters
        {
            get { return _inparams; }
        }

        /// <summary>
        /// Returns the output parameters of the rule set, by name and type.
        /// </summary>
        public IDictionary<string, string> OutParameters
        {
            get { return _outparams; }
        }

        /// <summary>
        /// Returns the input/output parameters of the rule set, by name and type.
        /// </summary>
        public IDictionary<string, string> InOutParameters
        {
            get { return _inoutparams; }
        }

        /// <summary>
        /// Whether the rule properties and extension schemas are embedded in the
        /// binary rule set. Cannot be changed once loading has started.
        /// </summary>
        public bool EmbedRuleProperties
        {
            get { return _embedRuleProperties; }
            set
            {
                // Once loading has started, changing the setting would leave the recorded property
                // strings partly reduced and partly full, so the setter throws instead.
                if (_loading)
                    throw new InvalidOperationException(ShellResources.GetString("BinaryRuleSetGenerator.EmbedRuleProperties"));
                _embedRuleProperties = value;
            }
        }

        /// <summary>
        /// Loads the business object model from the specified reader.
        /// </summary>
        public void LoadBusinessObjectModel(XmlReader reader)
        {
            try
            {
                _model.LoadModel(reader);
            }
            catch (BomException exception)
            {
                // The model's errors are flattened into a single ArgumentException message with
                // one line per error.
                throw new ArgumentException(JoinErrors(exception));
            }
        }

        /// <summary>
        /// Loads the business object model from the specified assembly.
        /// </summary>
        public void LoadBusinessObjectModel(Assembly assembly)
        {
            try
            {
                _model.LoadModel(assembly);
            }
            catch (BomException exception)
            {
                throw new ArgumentException(JoinErrors(exception));
            }
        }

        /// <summary>
        /// Appends each error's message followed by '\n', including after the last one. An
        /// exception with no errors yields an empty string.
        /// </summary>
        private static string JoinErrors(BomException exception)
        {
            StringBuilder builder = new StringBuilder();
            foreach (BomException.Error error in exception.Errors)
            {
                builder.Append(error.Message);
                builder.Append('\n');
            }
            return builder.ToString();
        }

        /// <summary>
        /// Loads the rule file with the specified name.
        /// </summary>
        public void Load(string filename)
        {
            XmlDocument document = new XmlDocument();
            using (XmlTextReader reader = new XmlTextReader(filename))
            {
                // Prohibiting DTDs and clearing the resolver means loading reads only the named
                // file and resolves no external resources.
                reader.DtdProcessing = DtdProcessing.Prohibit;
                reader.XmlResolver = null;
                document.Load(reader);
            }
            Load(document);
        }

        /// <summary>
        /// Loads the rule document read by the specified reader.
        /// </summary>
        public void Load(XmlTextReader reader)
        {
            // Unlike the filename overload, this overload sets no reader options, so DTD and
            // resolver handling are whatever the caller configured.
            XmlDocument document = new XmlDocument();
            document.Load(reader);
            Load(document);
        }

        /// <summary>
        /// Loads the specified rule document according to the namespace of its root element.
        /// </summary>
        public void Load(XmlDocument document)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            // The namespace of the root element selects the compiler. A root in any other
            // namespace matches no case and is ignored without an error.
            switch (document.DocumentElement.NamespaceURI)
            {
                case RuleLanguageNamespace:
                    LoadRules(document.DocumentElement, CreateRuleModel());
                    break;
                case RuleflowNamespace:
                    LoadRuleflow(document.DocumentElement);
                    break;
                case DecisionTableNamespace:
                    LoadDecisionTable(document.DocumentElement);
                    break;
                case RuleSetNamespace:
                    LoadRuleSet(document.DocumentElement);
                    break;
            }
        }

        /// <summary>
        /// Rules and decision tables are compiled as they appear in document order. Ruleflows are
        /// only noted here and then compiled together after the loop, so they follow every rule and
        /// table of the set.
        /// </summary>
        private void LoadRuleSet(XmlElement rulesetElement)
        {
            RuleModel ruleModel = CreateRuleModel();
            bool hasRuleflows = false;
            for (XmlNode node = rulesetElement.FirstChild; node != null; node = node.NextSibling)
            {
                if (node.NodeType != XmlNodeType.Element)
                    continue;
                if (node.NamespaceURI == RuleLanguageNamespace && node.LocalName == "Rules")
                    LoadRules((XmlElement)node, ruleModel);
                else if (node.NamespaceURI == RuleflowNamespace && node.LocalName == "Ruleflow")
                    hasRuleflows = true;
                else if (node.NamespaceURI == DecisionTableNamespace && node.LocalName == "DecisionTable")
                    LoadDecisionTable((XmlElement)node, ruleModel);
            }
            if (hasRuleflows)
                LoadRuleflows(rulesetElement, ruleModel);
        }

        /// <summary>
        /// Works in three passes: Prepare runs on every ruleflow before Generate runs on any of
        /// them, and properties are recorded last.
        /// </summary>
        private void LoadRuleflows(XmlElement rulesetElement, RuleModel ruleModel)
        {
            RfxRuleSetGenerator generator = new RfxRuleSetGenerator();
            CompilerEnvironment environment = CreateCompilerEnvironment();
            foreach (XmlElement ruleflow in XmlExtensions.Elements(rulesetElement, "Ruleflow"))
                generator.Prepare(environment, ruleflow);
            foreach (XmlElement ruleflow in XmlExtensions.Elements(rulesetElement, "Ruleflow"))
                generator.Generate(environment, ruleflow);
            foreach (XmlElement ruleflow in XmlExtensions.Elements(rulesetElement, "Ruleflow"))
            {
                LoadProperties(ruleflow);
                _elementCount++;
            }
        }

        /// <summary>
        /// Walks only the child elements named Rule and ignores every other child.
        /// </summary>
        private void LoadRules(XmlElement rulesElement, RuleModel ruleModel)
        {
            for (XmlElement rule = XmlUtilities.GetChildElement(rulesElement, "Rule"); rule != null; rule = XmlUtilities.GetNextSiblingElement(rule, "Rule"))
                LoadRule(rule, ruleModel);
        }

        /// <summary>
        /// Loads the specified rule element.
        /// </summary>
        public void LoadRule(XmlElement ruleElement)
        {
            if (ruleElement == null)
                throw new ArgumentNullException("ruleElement");
            if (ruleElement.LocalName != "Rule" || ruleElement.NamespaceURI != RuleLanguageNamespace)
                throw new ArgumentException(string.Format(ShellResources.GetString("BinaryRuleSetGenerator.InvalidElement"), RuleLanguageNamespace, "Rule"), "ruleElement");
            LoadRule(ruleElement, CreateRuleModel());
        }

        /// <summary>
        /// Each element gets a fresh generator but the shared environment, and Prepare must run
        /// before Generate. Properties are recorded and the count increases only if both steps
        /// return without throwing.
        /// </summary>
        private void LoadRule(XmlElement ruleElement, RuleModel ruleModel)
        {
            BlxRuleSetGenerator generator = new BlxRuleSetGenerator();
            CompilerEnvironment environment = CreateCompilerEnvironment();
            generator.Prepare(environment, ruleElement);
            generator.Generate(environment, ruleElement);
            LoadProperties(ruleElement);
            _elementCount++;
        }

        /// <summary>
        /// Loads the specified ruleflow element.
        /// </summary>
        public void LoadRuleflow(XmlElement ruleflowElement)
        {
            if (ruleflowElement == null)
                throw new ArgumentNullException("ruleflowElement");
            if (ruleflowElement.LocalName != "Ruleflow" || ruleflowElement.NamespaceURI != RuleflowNamespace)
                throw new ArgumentException(string.Format(ShellResources.GetString("BinaryRuleSetGenerator.InvalidElement"), RuleflowNamespace, "Ruleflow"), "ruleflowElement");
            RfxRuleSetGenerator generator = new RfxRuleSetGenerator();
            CompilerEnvironment environment = CreateCompilerEnvironment();
            generator.Prepare(environment, ruleflowElement);
            generator.Generate(environment, ruleflowElement);
            LoadProperties(ruleflowElement);
            _elementCount++;
        }

        /// <summary>
        /// Loads the specified decision table element.
        /// </summary>
        public void LoadDecisionTable(XmlElement decisionTableElement)
        {
            if (decisionTableElement == null)
                throw new ArgumentNullException("decisionTableElement");
            if (decisionTableElement.LocalName != "DecisionTable" || decisionTableElement.NamespaceURI != DecisionTableNamespace)
                throw new ArgumentException(string.Format(ShellResources.GetString("BinaryRuleSetGenerator.InvalidElement"), DecisionTableNamespace, "DecisionTable"), "decisionTableElement");
            LoadDecisionTable(decisionTableElement, CreateRuleModel());
        }

        private void LoadDecisionTable(XmlElement decisionTableElement, RuleModel ruleModel)
        {
            DtxRuleSetGenerator generator = new DtxRuleSetGenerator();
            // The table's properties are built from the element by the rule model's properties
            // builder before compilation starts.
            _currentDecisionTable = new DecisionTable((RuleSet)null, _ruleModel.PropertiesBuilder.CreateProperties(decisionTableElement));
            CompilerEnvironment environment = CreateCompilerEnvironment();
            generator.Prepare(environment, decisionTableElement);
            generator.Generate(environment, decisionTableElement);
            LoadProperties(decisionTableElement);
            _elementCount++;
            _currentDecisionTable = null;
        }

        private void LoadProperties(XmlElement element)
        {
            // Because the flag is set before the Properties check, it turns on with the first
            // compiled element even if that element has no Properties.
            _loading = true;
            XmlElement properties = XmlUtilities.GetChildElement(element, "Properties");
            // An element without Properties adds to _elementCount but adds no string.
            if (properties == null)
                return;
            // When rule properties are not embedded, a new Properties element is built in the same
            // namespace and receives clones of only the Name, Package and Uuid children from the
            // properties namespace. For example, children Name, Author and Uuid leave just Name
            // and Uuid.
            if (!_embedRuleProperties)
            {
                // Only the identifying properties are kept.
                XmlElement reduced = properties.OwnerDocument.CreateElement(string.Empty, properties.LocalName, properties.NamespaceURI);
                for (XmlNode node = properties.FirstChild; node != null; node = node.NextSibling)
                {
                    if (node.NodeType == XmlNodeType.Element && node.NamespaceURI == PropertiesNamespace
                        && (node.LocalName == "Name" || node.LocalName == "Package" || node.LocalName == "Uuid"))
                        reduced.AppendChild(node.Clone());
                }
                properties = reduced;
            }
            // The whole Properties element, with its tags, is written out as one XML string.
            StringWriter text = new StringWriter();
            properties.WriteTo(new XmlTextWriter(text));
            _properties.Add(text.ToString());
        }

        /// <summary>
        /// Writes the compressed binary rule set to the specified stream.
        /// </summary>
        public void WriteTo(Stream output)
        {
            if (output == null)
                throw new ArgumentNullException("output");
            // The GZipStream wraps the output stream, so disposing the writer flushes the
            // compressed data and also closes the caller's stream.
            using (BinaryWriter writer = new BinaryWriter(new GZipStream(output, CompressionMode.Compress)))
            {
                WriteTo(writer);
            }
        }

        /// <summary>
        /// Writes the compressed binary rule set to the specified file.
        /// </summary>
        public void WriteTo(string path)
        {
            // File.Create overwrites any existing file, and the stream is closed when
            // WriteTo(Stream) disposes its writer.
            WriteTo(File.Create(path));
        }

        /// <summary>
        /// The count is written as a 4-byte int and each string with BinaryWriter's length prefix.
        /// The count can be lower than the number of loaded elements.
        /// </summary>
        private void WriteProperties(BinaryWriter writer)
        {
            // Written as the string count, then one string per element that has properties.
            writer.Write(_properties.Count);
            foreach (string properties in _properties)
                writer.Write(properties);
        }

        /// <summary>
        /// The business object model used to compile the rules.
        /// </summary>
        public BomModel Model
        {
            get { return _model; }
            set { _model = value; }
        }

        internal void WriteTo(BinaryWriter writer)
        {
            // Header layout: three ASCII bytes, a version byte, the metadata string, the schema
            // section, the in, out and in/out parameter tables, the property strings and then the
            // encoder's body.
            writer.Write((byte)'B');
            writer.Write((byte)'R');
            writer.Write((byte)'C');
            const byte formatVersion = 3;
            // The format version sits in the high four bits and 1 in the low four bits: 3 << 4 | 1
            // gives 0x31, which is 49.
            writer.Write((byte)(formatVersion << 4 | 1));
            // A null metadata string and an empty one are both written as an empty string, which
            // is a single zero length byte.
            writer.Write(string.IsNullOrEmpty(_metadata) ? string.Empty : _metadata);
            if (EmbedRuleProperties)
            {
                // Each extension schema is compiled in its own schema set and written with the xs
                // prefix bound. Only the last schema the set reports is written, which is the
                // added schema when the set holds just that one.
                writer.Write(_ruleModel.ModelDefinition.ExtensionSchemas.Count);
                foreach (XmlSchema schema in _ruleModel.ModelDefinition.ExtensionSchemas)
                {
                    XmlSchemaSet schemaSet = new XmlSchemaSet();
                    schemaSet.Add(schema);
                    schemaSet.Compile();
                    XmlNamespaceManager namespaces = new XmlNamespaceManager(new NameTable());
                    namespaces.AddNamespace("xs", "http://www.w3.org/2001/XMLSchema");
                    XmlSchema compiled = null;
                    foreach (XmlSchema item in schemaSet.Schemas())
                        compiled = item;
                    StringWriter text = new StringWriter();
                    compiled.Write(text, namespaces);
                    writer.Write(text.ToString());
                }
            }
            else
            {
                // A zero schema count keeps the layout the same whether or not schemas are
                // embedded.
                writer.Write(0);
            }
            // The order in, out, in/out is fixed. Each table is a count followed by name and type
            // pairs in dictionary enumeration order.
            WriteRuleSetParameters(writer, _inparams);
            WriteRuleSetParameters(writer, _outparams);
            WriteRuleSetParameters(writer, _inoutparams);
            WriteProperties(writer);
            // When nothing was loaded there is no encoder, and two zero Int32 values are written
            // as the rule-set body.
            if (_encoder == null)
            {
                writer.Write(0);
                writer.Write(0);
                return;
            }
            _encoder.WriteTo(writer);
        }

        private void WriteRuleSetParameters(BinaryWriter writer, IDictionary<string, string> param)
        {
            writer.Write(param.Count);
            foreach (string name in param.Keys)
            {
                writer.Write(name);
                writer.Write(param[name]);
            }
        }

        /// <summary>
        /// Creating the environment also calls CreateRuleModel, which fixes the rule set's
        /// parameters at that moment.
        /// </summary>
        private CompilerEnvironment CreateCompilerEnvironment()
        {
            if (_env == null)
            {
                _env = new CompilerEnvironment(this.Model, CreateRuleModel());
                if (_encoder == null)
                    _encoder = new BinaryRuleSetEncoder(_model);
                _env.RuleSetBuilder = _encoder;
            }
            return _env;
        }

        /// <summary>
        /// Adds every in, out and in/out parameter to the rule model on the first call only, and
        /// returns the same instance on every call.
        /// </summary>
        private RuleModel CreateRuleModel()
        {
            if (!_ruleModelInitialized)
            {
                foreach (KeyValuePair<string, string> parameter in _inparams)
                    _ruleModel.Parameters.Add(new RuleSetParameter(parameter.Key, parameter.Value, RuleSetParameterModes.In));
                foreach (KeyValuePair<string, string> parameter in _outparams)
                    _ruleModel.Parameters.Add(new RuleSetParameter(parameter.Key, parameter.Value, RuleSetParameterModes.Out));
                foreach (KeyValuePair<string, string> parameter in _inoutparams)
                    _ruleModel.Parameters.Add(new RuleSetParameter(parameter.Key, parameter.Value, RuleSetParameterModes.InOut));
                _ruleModelInitialized = true;
            }
            return _ruleModel;
        }
    }
}
