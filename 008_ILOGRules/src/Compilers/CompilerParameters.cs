/*
 * Holds the settings for one rule compilation as plain mutable properties, with defaults set by
 * the field initializers: debug information and artifact-property embedding start on, output types
 * start at All, and the manifest dictionary starts empty. The remaining reference-typed settings
 * start null, and the two flags without initializers start false. Two computed properties split
 * the rule set qualified name at its last dot into a class name and a namespace, so setting
 * RuleSetQualifiedName is enough to drive both.
 */
using System.Collections.Generic;
using ILOG.Rules.Query;

namespace ILOG.Rules.Compilers {
    public class CompilerParameters {
        #region Attributes

        bool _treatWarningsAsErrors;
        string _outputDirectory;
        string _outputBaseName;
        bool _generateInMemory;
        RuleQuery _ruleQuery;
        bool _includeDebugInformation = true;
        bool _embedArtifactProperties = true;
        string _ruleSetQualifiedName;
        CompilerOutputTypes _outputTypes = CompilerOutputTypes.All;
        /// <summary>
        /// The manifest dictionary is created once and exposed only through a getter, so callers
        /// add or change entries in this instance rather than replacing it.
        /// </summary>
        IDictionary<string, string> _outputAssemblyManifest =
            new Dictionary<string, string>();
        RuleModelExtension[] _ruleModelExtensions;
        string[] _embeddedResources;
        #endregion

        #region Public interface

        public CompilerParameters() {
        }
        #endregion

        #region Accessors
        public IDictionary<string, string> OutputAssemblyManifest {
            get {
                return _outputAssemblyManifest;
            }
        }

        public string OutputBaseName {
            get { return _outputBaseName; }
            set { _outputBaseName = value; }
        }

        public RuleQuery ExtractionQuery {
            get { return _ruleQuery; }
            set { _ruleQuery = value; }
        }

        public CompilerOutputTypes OutputTypes {
            get { return _outputTypes; }
            set { _outputTypes = value; }
        }

        public string OutputDirectory {
            get { return _outputDirectory; }
            set { _outputDirectory = value; }

        }

        public bool TreatWarningsAsErrors {
            get { return _treatWarningsAsErrors; }
            set { _treatWarningsAsErrors = value; }
        }

        public bool IncludeDebugInformation {
            get { return _includeDebugInformation; }
            set { _includeDebugInformation = value; }
        }

        public bool GenerateInMemory {
            get { return _generateInMemory; }
            set { _generateInMemory = value; }
        }

        public bool EmbedArtifactProperties {
            get { return _embedArtifactProperties; }
            set { _embedArtifactProperties = value; }
        }

        public RuleModelExtension[] RuleModelExtensions {
            get { return _ruleModelExtensions; }
            set { _ruleModelExtensions = value; }
        }

        public string[] EmbeddedResources {
            get { return _embeddedResources; }
            set { _embeddedResources = value; }
        }
        public string RuleSetQualifiedName {
            get { return _ruleSetQualifiedName; }
            set { _ruleSetQualifiedName = value; }
        }
        
        #endregion
        public string RuleSetClassName {
            get {
                // A null or empty name gives index 0, and so does a leading dot; together with a
                // name that has no dot (index -1), these cases return the name as it stands.
                // Example: "Rules.Pricing" has its last dot at 5, so the result is Substring(6),
                // "Pricing".
                int index = string.IsNullOrEmpty(_ruleSetQualifiedName) ? 0 : _ruleSetQualifiedName.LastIndexOf(".");
                if (index <= 0) return _ruleSetQualifiedName;
                return _ruleSetQualifiedName.Substring(index + 1);
            }
        }
        public string RuleSetNamespace {
            get {
                // Null or empty maps to -1, so the result is null, as it is for a name with no
                // dot. Example: "Rules.Pricing" gives Substring(0, 5), "Rules".
                int index = string.IsNullOrEmpty(_ruleSetQualifiedName) ? -1 : _ruleSetQualifiedName.LastIndexOf(".");
                if (index >= 0) return _ruleSetQualifiedName.Substring(0, index);
                return null;
            }
        }
    }
}
