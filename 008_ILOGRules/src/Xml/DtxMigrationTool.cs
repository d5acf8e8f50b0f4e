using System;
using System.Collections.Generic;
using System.Xml;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.Xml
{
    /// <summary>
    /// Brings decision table documents of the 1.1 and 3.0 formats to the current (7.0) one. The
    /// formats differ in their namespaces; a document without a Locale property gets the
    /// loader's culture, in which its expressions are written.
    /// </summary>
    public class DtxMigrationTool : MigrationTool
    {
        /// <summary>
        /// Only the two older formats are migrated; the 7.0 namespace is not listed here, and
        /// Migrate rejects it like any other.
        /// </summary>
        private const string TargetNamespaceDtx11 = "http://schemas.ilog.com/Rules/1.1/DecisionTable";
        private const string TargetNamespaceDtx30 = "http://schemas.ilog.com/Rules/3.0/DecisionTable";
        private const string TargetNamespaceDtx70 = "http://schemas.ilog.com/Rules/7.0/DecisionTable";

        public override string[] SupportedNamespaces
        {
            get { return new[] { TargetNamespaceDtx11, TargetNamespaceDtx30 }; }
        }

        public override string[] RequiredNamespaces
        {
            get { return new[] { TargetNamespaceProperties }; }
        }

        public override string TargetNamespace
        {
            get { return TargetNamespaceDtx70; }
        }

        protected internal override string[] SupportedFileExtensions
        {
            get { return new[] { ".dtx" }; }
        }

        protected internal override ErrorMessage[] ValidateDocument(XmlDocument document)
        {
            // Only 7.0 documents are checked. For any other namespace, and when the check finds
            // nothing, the result is null rather than an empty array.
            if (document.DocumentElement.NamespaceURI == TargetNamespaceDtx70)
            {
                List<ErrorMessage> errors = CheckPropertiesAndBodyElements(document.DocumentElement, null);
                if (errors != null)
                {
                    return errors.ToArray();
                }
            }
            return null;
        }

        public override DocumentLoaderResult Migrate(ILoaderEnvironment env, XmlDocument input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            XmlNamespaceConverter converter = new XmlNamespaceConverter();
            switch (input.DocumentElement.NamespaceURI)
            {
                // A 1.1 document moves one step, to the 3.0 namespace, not straight to 7.0.
                case TargetNamespaceDtx11:
                    converter.SetNamespaceUriMapping(TargetNamespaceDtx11, TargetNamespaceDtx30);
                    break;
                case TargetNamespaceDtx30:
                    converter.SetNamespaceUriMapping(TargetNamespaceDtx30, TargetNamespaceDtx70);
                    break;
                // Any other namespace, 7.0 included, throws.
                default:
                    throw new ArgumentException("Unsupported namespace: " + input.DocumentElement.NamespaceURI);
            }
            XmlDocument output = converter.Convert(input);
            XmlElement properties = XmlUtilities.GetChildElement(output.DocumentElement, "Properties");
            // The culture is stamped only when there is a Properties element, an environment was
            // given and no Locale exists in the properties namespace, so an existing locale is
            // never overwritten.
            if (properties != null && env != null && XmlUtilities.GetChildElement(properties, "Locale", TargetNamespaceProperties) == null)
            {
                output.DocumentElement.SetRuleArtifactLocale(env.CurrentCulture);
            }
            return new DocumentLoaderResult(output, null, true);
        }
    }
}
