namespace ILOG.CoreRuleEngine.Engine {
    using System.Collections;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Xml;
    using ILOG.J2CsMapping.Collections;
    using ILOG.J2CsMapping.Util;
    using ILOG.CoreRuleEngine.Bom;
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.CoreRuleEngine.Util;
    using ILOG.CoreRuleEngine.Util.Prefs;

    /// <summary>
    /// Collects rules, functions, flows, parameters, models and property declarations, then writes
    /// them as archive entries. Each rule package gets a table of contents listing its entries in
    /// load order.
    /// </summary>
    internal class IlrRulesetArchiveBuilder {
        internal static string RULESET_NAME = "ruleset";
        private string path;
        private ArrayList inRulesetParameters;
        private ArrayList outRulesetParameters;
        private ArrayList artifacts;
        private ArrayList artifactNames;
        Hashtable variables;
        Hashtable uses;
        ArrayList bomPathes;
        private IlrPropertyTypingFactory propertyTypingDeclaration;
        private Hashtable hierarchicalProperties;
        private IlrRuleOverridingFactory ruleOverridingGraph;
        private Stream engineConf;
        private int majorNbVersion;
        private int minorNbVersion;
        private string rulesetProperties;
        private Hashtable bomStreams;
        private Hashtable bom2XomStreams;
        private Hashtable bom2XomNames;
        private Hashtable xomStreams;
        private string xsdMetadataFileName;
        private string xsdDescriptorFileName;
        private string xsdBomInfoFileName;
        private IlrRulesetFactory businessFactory;
        private IlrReflect reflect;
        private ArrayList pkgTocs;
        private Hashtable irlTocs;
        private Hashtable useClausesPerPkg;
        private Hashtable variablesPerPkg;
        private ArrayList b2xTocs;
        private ArrayList xomTocs;
        private object currentArchive;

        /// <summary>
        /// Construct a Ruleset Archive Builder.
        /// </summary>
        /// <param name="reflect">The Business Reflect.</param>
        public IlrRulesetArchiveBuilder(IlrReflect reflect) {
            inRulesetParameters = new ArrayList();
            outRulesetParameters = new ArrayList();
            artifacts = new ArrayList();
            artifactNames = new ArrayList();
            variables = new Hashtable();
            uses = new Hashtable();
            this.reflect = reflect;
        }
        /// <summary>
        /// Add a Ruleset Variable entry in this archive.
        /// </summary>
        /// <param name="param">The input or output Ruleset Parameter.</param>
        public virtual void AddRulesetParameterEntry(IlrRulesetParameter param) {
            int modifier = param.GetModifier();
            // Accepted modifiers are nonzero and use only the bits 1, 2 and 4, because any bit
            // outside 3 is also outside 7. For example, 2 and 6 are accepted and 8 is rejected.
            if (modifier == 0 || (modifier & ~3) != 0 && (modifier & ~7) != 0) {
                string key = "messages.Parameters.6";
                string error = IlrMessages.Format(key, new object[] { ILOG.J2CsMapping.Util.IlNumber.ToString(modifier), param.GetName() });
                throw new System.ArgumentException(error);
            }
            // Bit 2 marks an input parameter. Every other accepted modifier, such as 1 or 4, goes
            // to the output list.
            if ((modifier & 2) != 0)
                Collections.Add(inRulesetParameters, param);
            else
                Collections.Add(outRulesetParameters, param);
        }
        /// <summary>
        /// Add a Rule entry in this archive.
        /// </summary>
        /// <param name="pkgName">The rule package name.</param>
        /// <param name="ruleName">The simple rule name.</param>
        /// <param name="code">The rule code.</param>
        public virtual void AddRuleEntry(string pkgName, string ruleName, string code) {
            // Empty or null code adds no entry and no table-of-contents line.
            if (code == null || code.Length == 0)
                return;
            // Rules in the default package "" keep their simple name. Otherwise the key is
            // "pkg.rule", later turned into the path "pkg/rule".
            string key = pkgName.Equals("") ? ruleName : pkgName + '.' + ruleName;
            string entryName = ComputeEntryName(key);
            // StoreArtifact computes the entry name again from the same key.
            StoreArtifact(pkgName, key, code);
        }
        /// <summary>
        /// Add a BAL function entry in this archive.
        /// </summary>
        /// <param name="pkgName">The Function package name.</param>
        /// <param name="fctName">The simple Function name.</param>
        /// <param name="code">The function code.</param>
        public virtual void AddFunctionEntry(string pkgName, string fctName, string code) {
            if (code == null || code.Length == 0)
                return;
            string key = pkgName.Equals("") ? fctName : pkgName + '.' + fctName;
            StoreArtifact(pkgName, key, code);
        }
        /// <summary>
        /// Add a RuleFlow entry in this archive.
        /// </summary>
        /// <param name="pkgName">The ruleflow package name.</param>
        /// <param name="flowName">The Function ruleflow name.</param>
        /// <param name="code">The function code.</param>
        public virtual void AddRuleflowEntry(string pkgName, string flowName, string code) {
            if (code == null || code.Length == 0)
                return;
            string key = pkgName.Equals("") ? flowName : pkgName + '.' + flowName;
            StoreArtifact(pkgName, key, code);
        }
        // stores an artifact name and its code
        private void StoreArtifact(string pkgName, string key, string code) {
            //compute its entry name
            string entryName = ComputeEntryName(key);
            // append the name and the code for file generation
            Collections.Add(artifacts, code);
            // artifacts and artifactNames are parallel lists, and FillCodeArtifacts pairs them by
            // index. Both must always be appended together.
            Collections.Add(artifactNames, entryName);
            // update the url table of contents for cross entry dependencies
            RegisterInToc(pkgName, entryName, -1);
        }
        /// <param name="pkgName">Name of the current Rule package</param>
        /// <param name="entryName">Name of the entry to register</param>
        /// <param name="pos">Position in the url of the urls list of the package (-1= registration at end; 0=registration at first position;1=registration at second place)</param>
        private void RegisterInToc(string pkgName, string entryName, int pos) {
            // irlTocs maps a package to its entry list, while pkgTocs keeps the packages in
            // first-registration order.
            if (pkgTocs == null) {
                pkgTocs = new ArrayList();
                irlTocs = new Hashtable();
            }
            ArrayList toc = (ArrayList)irlTocs[pkgName];
            if (toc == null) {
                toc = new ArrayList();
                Collections.Put(irlTocs, pkgName, toc);
                pkgTocs.Add(pkgName);
            }
            // Use clauses go first (position 0) and variables go right after them. If use clauses
            // are not registered yet, variables go first and are pushed to second place when use
            // clauses arrive later. Either way, the final order is uses, variables, then code.
            if (pos == -1)
                toc.Add(entryName);
            else {
                bool useDef = false;
                bool varDef = false;
                // we try to determine if variables data are already loaded
                if (variablesPerPkg != null) {
                    object o = variablesPerPkg[pkgName];
                    if (o != null)
                        varDef = (bool)o;

                }
                // we update the registration according to the position
                if (pos == 0) {
                    useDef = true;
                    toc.Insert(pos, entryName);
                    if (useClausesPerPkg == null)
                        useClausesPerPkg = new Hashtable();
                    Collections.Put(useClausesPerPkg, pkgName, useDef);
                }
                else if (pos == 1) {
                    // we try to determine if use clauses data are already loaded
                    if (useClausesPerPkg != null) {
                        object o = useClausesPerPkg[pkgName];
                        if (o != null)
                            useDef = (bool)o;

                    }
                    varDef = true;
                    // With toc [uses, r1], variables are inserted at 1, giving [uses, vars, r1].
                    // Without uses, [r1] becomes [vars, r1].
                    if (useDef)
                        toc.Insert(pos, entryName);
                    else
                        toc.Insert(0, entryName);
                    if (variablesPerPkg == null)
                        variablesPerPkg = new Hashtable();
                    Collections.Put(variablesPerPkg, pkgName, varDef);
                }
            }
        }
        /// <summary>
        /// Add the Ruleset variables definitions.
        /// </summary>
        /// <param name="pkgName">Name of the current Rule package</param>
        /// <param name="code">The variables definition code.</param>
        /// <seealso cref="AddUseClausesEntry"/>
        public virtual void AddVariablesEntry(string pkgName, string code) {
        }
        /// <summary>
        /// Add the Ruleset use clauses definitions.
        /// </summary>
        /// <param name="pkgName">Name of the current Rule package</param>
        /// <param name="code">The use clauses definition code.</param>
        /// <seealso cref="AddVariablesEntry"/>
        public virtual void AddUseClausesEntry(string pkgName, string code) {
        }
        /// <summary>
        /// Sets the version of the compiled ruleset.
        /// </summary>
        /// <param name="major">The major minor version number.</param>
        /// <param name="minor">The minor version number.</param>
        public virtual void SetVersion(int major, int minor) {
            majorNbVersion = major;
            minorNbVersion = minor;
        }
        /// <summary>
        /// Sets the Execution Engine configuration.
        /// </summary>
        /// <param name="config">The configuration octet stream.
        /// It contains the textual configuration description for the
        /// underlying Rule Engine</param>
        public virtual void SetEngineConfEntry(Stream config) {
            engineConf = config;
        }
        /// <summary>
        /// Sets the ruleset properties.
        /// </summary>
        /// <param name="code">The ruleset properties code.</param>
        public virtual void SetRulesetPropertiesEntry(string code) {
            rulesetProperties = code;
        }
        public virtual void SetXsdMetadata(string xsd) {
            xsdMetadataFileName = xsd;
        }
        public virtual void SetXsdDescriptor(string xsd) {
            xsdDescriptorFileName = xsd;
        }
        public virtual void SetXsdBomInfo(string xsd) {
            xsdBomInfoFileName = xsd;
        }
        /// <summary>
        /// Sets the Business Model Entries.
        /// </summary>
        /// <param name="businessModelPath">The business model classpath.</param>
        public virtual void SetBusinessModelPath(ArrayList businessModelPath) {
            bomPathes = businessModelPath;
        }
        /// <summary>
        /// Add a Business Model entry in this archive.
        /// </summary>
        /// <param name="businessModelName">The business model name associated with the stream.</param>
        /// <param name="businessModelStream">The business model stream .</param>
        public virtual void AddBusinessModelEntry(string businessModelName, Stream businessModelStream) {
            // bomPathes is created here only when SetBusinessModelPath has not supplied one.
            if (bomStreams == null)
                bomStreams = new Hashtable();
            if (bomPathes == null)
                bomPathes = new ArrayList();
            Collections.Put(bomStreams, businessModelName, businessModelStream);
        }
        /// <summary>
        /// Add a Mapping from a BOM model to a dynamic XOM model.
        /// </summary>
        /// <param name="b2XPath">Path to BOM.</param>
        /// <param name="bom2XomStream">XML B2X Stream.</param>
        public virtual void AddMappingEntry(string b2XPath, Stream bom2XomStream) {
            if (bom2XomStreams == null)
                bom2XomStreams = new Hashtable();
            Collections.Put(bom2XomStreams, b2XPath, bom2XomStream);
            string xomName = null;
            if (bom2XomNames == null)
                bom2XomNames = new Hashtable();
            // update the registration of b2x mappings
            if (b2xTocs == null)
                b2xTocs = new ArrayList();
            b2xTocs.Add(b2XPath);
            // xomName stays null here, so no name is recorded in bom2XomNames.
            if (xomName != null)
                Collections.Put(bom2XomNames, xomName, b2XPath);
        }
        /// <summary>
        /// Add a Dynamic Model entry in this archive.
        /// </summary>
        /// <param name="modelName">The dynamic model name associated with the stream.</param>
        /// <param name="modelStream">The Dynamic model stream .</param>
        public virtual void AddDynamicModelEntry(string modelName, Stream modelStream) {
            if (xomStreams == null)
                xomStreams = new Hashtable();
            Collections.Put(xomStreams, modelName, modelStream);
        }
        /// <summary>
        /// Adds a property type declaration.
        /// </summary>
        /// <param name="type">The type of the business object for which a property is declared.</param>
        /// <param name="pptyName">The property name.</param>
        public virtual void AddPropertyType(object type, string pptyName) {
            // The typing declarations are created lazily, on the first property typed.
            if (propertyTypingDeclaration == null)
                propertyTypingDeclaration = new IlrPropertyTypingFactory(reflect);
            propertyTypingDeclaration.AddPropertyDeclaration(type, pptyName);
        }
        /// <summary>
        /// Adds a property type declaration.
        /// The declared property has to be declared as a hierarchical property.
        /// </summary>
        /// <param name="hierarchicalPpty">The name of the hierarchical property.</param>
        /// <param name="pptyName">The property name.</param>
        /// <exception cref="System.ArgumentException">If the property is not declared as hierarchical.</exception>
        public virtual void AddPropertyType(string hierarchicalPpty, string pptyName) {
            IlrHierarchicalProperty pptyType = null;
            if (hierarchicalProperties != null)
                pptyType = (IlrHierarchicalProperty)hierarchicalProperties[hierarchicalPpty];
            // Typing a property against a hierarchical property requires an earlier
            // DeclareHierarchicalProperty with the same name.
            if (pptyType == null) {
                string key = "messages.HierarchicalPpty.2";
                string error = IlrMessages.Format(key, new object[] { hierarchicalPpty });
                throw new System.ArgumentException(error);
            }
            AddPropertyType(pptyType, pptyName);
        }
        /// <summary>
        /// Declare an Hierarchical Property.
        /// </summary>
        /// <param name="pptyName">The new property name.</param>
        /// <param name="rootName">The new root element name.</param>
        public virtual void DeclareHierarchicalProperty(string pptyName, string rootName) {
            IlrHierarchicalProperty pptyType = null;
            if (hierarchicalProperties != null)
                pptyType = (IlrHierarchicalProperty)hierarchicalProperties[pptyName];
            // Declaring the same hierarchical property name twice throws.
            if (pptyType != null) {
                string key = "messages.HierarchicalPpty.3";
                string error = IlrMessages.Format(key, new object[] { pptyName });
                throw new System.ArgumentException(error);
            }
            if (hierarchicalProperties == null)
                hierarchicalProperties = new Hashtable();
            // The new property starts with its root node; FillHierarchicalProperty adds the rest.
            pptyType = new IlrHierarchicalProperty(pptyName);
            pptyType.CreateRoot(rootName);
            Collections.Put(hierarchicalProperties, pptyName, pptyType);
        }
        /// <summary>
        /// Fill an Hierarchical Property.
        /// </summary>
        /// <param name="pptyName">The property name to fill.</param>
        /// <param name="parentPath">The element path of the parent.</param>
        /// <param name="children">The list of pair where first element is name element and second
        /// element should be a string type.</param>
        public virtual void FillHierarchicalProperty(string pptyName, string parentPath, ArrayList children) {
            IlrHierarchicalProperty pptyType = null;
            if (hierarchicalProperties != null)
                pptyType = (IlrHierarchicalProperty)hierarchicalProperties[pptyName];
            if (pptyType == null) {
                string key = "messages.HierarchicalPpty.2";
                string error = IlrMessages.Format(key, new object[] { pptyName });
                throw new System.ArgumentException(error);
            }
            // Children are added under parentPath; each pair holds an element name and a string.
            pptyType.AddChildren(parentPath, children);
        }
        /// <summary>
        /// Adds a rule override link declaration
        /// </summary>
        /// <param name="fatherGroup">The father group.</param>
        /// <param name="children">The children list of group.</param>
        public virtual void DeclareOverriding(string fatherGroup, ArrayList children) {
            // The overriding graph is created lazily, so it stays null when no overriding is
            // declared.
            if (ruleOverridingGraph == null)
                ruleOverridingGraph = new IlrRuleOverridingFactory();
            ruleOverridingGraph.AddRelation(fatherGroup, children);
        }
        // Archive creation
        private void FillArchive() {
            this.BuildBusinessFactory();
            this.FillResources();
            this.FillMetaInf();
            this.FillArtifacts();
        }
        private void BuildBusinessFactory() {
            businessFactory = new IlrRulesetFactory(reflect);
            // Input parameters are added before output parameters, matching the order of the two
            // lists.
            this.FillBusinessFactory(inRulesetParameters);
            this.FillBusinessFactory(outRulesetParameters);
        }
        private void FillBusinessFactory(ArrayList parameters) {
            int nbInput = parameters.Count;
            for (int i = 0; i < nbInput; i++) {
                IlrRulesetParameter param = (IlrRulesetParameter)parameters[i];
                businessFactory.AddRulesetVariable(param.GetModifier(), param.GetType(), param.GetName(), null);
            }
        }
        // Utility methods for XML management
        // --- Component methods --- //

        private void CreateXmlElement(string key, string code) {
        }

        private void CreateXmlElement(string key, Stream stream) {
        }

        private string XmlEntry(string entryName, XmlBase xmlGenerator) {
            // The invariant culture keeps numbers in generated XML independent of the machine's
            // locale.
            StringWriter tmpDoc = new StringWriter(NumberFormatInfo.InvariantInfo);
            string xmlDoc = null;
            return xmlDoc;
        }

        private void TextEntry(string entryName, string text) {
            // A null text produces no entry.
            if (text != null) {
                CreateXmlElement(entryName, text);
            }
        }

        private void StreamEntry(string entryName, Stream stream) {
            CreateXmlElement(entryName, stream);
        }

        private void ValidateXmlXmlDocument(string xmlSignature) {
        }

        // --- META-INF writer --- //
        private void FillMetaInf() {
        }
        private void FillResources() {
            FillMetadata();
            FillBomInfos();
            FillBomXoms();
            FillEngineConf();
            FillRulesetProperties();
        }
        private void FillMetadata() {
        }
        private void FillBomInfos() {
        }
        private void FillBomXoms() {
            // Business models are handled first, then BOM-to-XOM mappings, then dynamic models. A
            // table is skipped when nothing of its kind was added.
            FillBomXoms(bomStreams);
            FillBomXoms(bom2XomStreams);
            FillBomXoms(xomStreams);
        }
        private void FillBomXoms(Hashtable table) {
            // Prepare the iteration on various streams
            if (table != null) {
                for (IIterator I = new IteratorAdapter(table.Keys.GetEnumerator()); I.HasNext(); ) {
                    string bomPath = (string)I.Next();
                    Stream bomStream = (Stream)table[bomPath];
                }
            }
        }
        private void FillEngineConf() {
        }
        private void FillRulesetProperties() {
        }

        // --- Rulesets writer --- //
        private void FillArtifacts() {
            // Use clauses are written first, then variables, then code, in the same order they
            // hold in each package's table of contents.
            FillArtifacts(uses);
            FillArtifacts(variables);
            FillCodeArtifacts();
        }
        /// <summary>
        /// Hashtable key order is unspecified, so packages are processed in no fixed order here.
        /// </summary>
        private void FillArtifacts(Hashtable table) {
            for (IIterator I = new ILOG.J2CsMapping.Collections.IteratorAdapter(table.Keys.GetEnumerator()); I.HasNext(); ) {
                string pkgName = (string)I.Next();
                string pkgCode = (string)table[pkgName];
                RegisterArtifact(pkgName, pkgCode);
            }
        }
        private void FillCodeArtifacts() {
            int nbCode = artifacts.Count;
            for (int i = 0; i < nbCode; i++) {
                string entryName = (string)artifactNames[i];
                string code = (string)artifacts[i];
                RegisterArtifact(entryName, code);
            }
        }
        private string RegisterArtifact(string entryName, string code) {
            return entryName;
        }
        private string ComputeEntryName(string artifactName) {
            // compute the relative path of the entry to store in the archive
            string entryName = artifactName.Replace('.', '/');
            return entryName;
        }

        /// <summary>
        /// Defines XML Document.
        /// </summary>
        internal abstract class XmlBase {
            protected internal bool errorEncountered = false;
            protected internal object fac;

            internal XmlBase(IlrRulesetArchiveBuilder outerThis) {
            }
            /// <summary>
            /// Write the Xml element in a stream.
            /// </summary>
            internal bool Write(TextWriter writer) {
                // The flag is reset for each write, so the result reflects only this call.
                errorEncountered = false;
                return !errorEncountered;
            }
            /// <summary>
            /// Pads one-digit values, e.g. 7 becomes "07" and 12 stays "12".
            /// </summary>
            private void PrintDoubleDigit(int d, StringBuilder buf) {
                if (d < 10)
                    buf.Append('0');
                buf.Append(d);
            }
            
            internal void BuildGenerationDate(XmlElement rootEl, object ns) {
                ILOG.J2CsMapping.Util.GregorianCalendar gregorianCalendar = new ILOG.J2CsMapping.Util.GregorianCalendar();
                StringBuilder delta = new StringBuilder();
                // The generation date carries a "Z" suffix, marking UTC time.
                delta.Append('Z');
            }

            internal void AddXmlElement(string elementName, object ns, object o) {
            }

            protected IlrRulesetArchiveBuilder outerThis;

            internal abstract XmlDocument BuildXmlDocument();
        }

        internal class ErrorChecker {
            protected IlrRulesetArchiveBuilder outerThis;

            public ErrorChecker(IlrRulesetArchiveBuilder outerThis) {
                this.outerThis = outerThis;
            }
            
            private void Display(System.Exception e, string head) {
            }
            public void  Error(System.Exception e) {
                Display(e, "Parsing error :  ");
            }
            public void  Warning(System.Exception e) {
                Display(e, "Parsing warning:  ");
            }
            /// <summary>
            /// A fatal error reports the same way as an error, then prints that processing cannot
            /// continue.
            /// </summary>
            public void  FatalError(System.Exception e) {
                Display(e, "Parsing error :  ");
                System.Console.Out.WriteLine("Cannot continue.");
            }
        }
    }
}
