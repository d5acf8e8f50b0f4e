/*
 * Provides the shared base for tools that migrate rule resource XML documents to a target schema
 * namespace. Subclasses declare the namespaces they read, need and produce, and do the work in
 * Migrate. The static helpers check for required child elements, collect errors into a list
 * created on first use, strip properties dropped between 3.0 and 7.0, and turn parser errors into
 * error messages. Errors travel as a possibly null List that each helper takes in and hands back,
 * so callers must keep using the returned reference.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using ILOG.Rules.Parser;
using ILOG.Rules.Utilities;
using ILOG.Rules.Model;
using ILOG.Rules.BusinessModel;
using System.Linq;

namespace ILOG.Rules.Xml
{
    /// <summary>
    /// Base class of rule resource migration tools
    /// </summary>
    public abstract class MigrationTool
    {
        internal const string TargetNamespaceProperties = "http://schemas.ilog.com/Rules/1.1/Properties";
        internal const string TargetNamespaceBlx11 = "http://schemas.ilog.com/Rules/1.1/RuleLanguage";
        internal const string TargetNamespaceBlx30 = "http://schemas.ilog.com/Rules/3.0/RuleLanguage";
        /// <summary>
        /// The BAL 3.0 namespace is the same string as the BLX 3.0 namespace, so a document in that
        /// namespace matches both names.
        /// </summary>
        internal const string TargetNamespaceBal30 = TargetNamespaceBlx30;
        internal const string TargetNamespaceRfx11 = "http://schemas.ilog.com/Rules/1.1/Ruleflow";
        internal const string TargetNamespaceRfx30 = "http://schemas.ilog.com/Rules/3.0/Ruleflow";
        internal const string TargetNamespaceRfx70 = "http://schemas.ilog.com/Rules/7.0/Ruleflow";

        /// <summary/>
        public abstract string[] SupportedNamespaces { get; }
        /// <summary/>
        public abstract string[] RequiredNamespaces { get; }
        /// <summary/>
        public abstract String TargetNamespace { get; }
        /// <summary/>
        public abstract DocumentLoaderResult Migrate(ILoaderEnvironment env, XmlDocument input);

        /// <summary>
        /// Checks that elements rule:Properties and rule:Body are children of the given artifact
        /// </summary>
        /// <param name="artifactElt">the element to check</param>
        /// <param name="result">a list when errors can be added</param>
        /// <returns>the list of additional errors</returns>
        protected static List<ErrorMessage> CheckPropertiesAndBodyElements(XmlElement artifactElt, List<ErrorMessage> result)
        {

            // The lookup uses the artifact's own namespace, so a Properties child in another
            // namespace counts as missing.
            if (artifactElt.Element("Properties", artifactElt.NamespaceURI) == null)
            {
                String message = ShellResources.GetString("MigrationTool.MissingElement", "Properties", XmlRuleUtilities.GetRuleArtifactFullName(artifactElt));
                // The reassignment matters: AppendError may return a new list when result came in
                // null.
                result = AppendError(new ErrorMessage(ErrorMessageSeverity.Error, string.Empty, message), result);
            }
            if (artifactElt.Element("Body", artifactElt.NamespaceURI) == null)
            {
                String message = ShellResources.GetString("MigrationTool.MissingElement", "Body", XmlRuleUtilities.GetRuleArtifactFullName(artifactElt));
                result = AppendError(new ErrorMessage(ErrorMessageSeverity.Error, string.Empty, message), result);
            }
            // Stays null when both children are present and no list was passed in; if both are
            // missing, two errors are appended.
            return result;
        }

        /// <summary>
        /// Appends errors in the given list
        /// </summary>
        protected static List<ErrorMessage> AppendError(ErrorMessage error, List<ErrorMessage> result)
        {
            // Creating the list lazily lets callers pass null until the first error occurs.
            if (result == null) result = new List<ErrorMessage>();
            result.Add(error);
            return result;
        }

        /// <summary>
        /// Migrates rule properties from 3.0 version to 7.0 version.
        /// It removes an empty Categories property AND the Active property.
        /// </summary>
        /// <param name="e"></param>
        protected internal static void MigrateProperties30To70(XmlElement e)
        {
            // Same value as TargetNamespaceProperties; Categories and Active are looked up only in
            // this namespace.
            const string Properties70Namespace = "http://schemas.ilog.com/Rules/1.1/Properties";
            // The Properties element is looked up with no namespace argument, unlike its children
            // below.
            XmlElement props = e.Element("Properties");
            XmlElement cat = props.Element("Categories", Properties70Namespace);
            if (cat != null)
            {
                var categories = (String[])new RuleCategoriesConverter().ConvertFromInvariantString(cat.InnerText);
                // The element is removed when the converter yields null, an empty array, or only
                // null or blank entries; for example {"", " "} fails the Any test and is removed,
                // while {"", "A"} is kept.
                if ((categories==null) ||
                    (categories.Length == 0) ||                              // Empty list       
                    (!categories.Any((p)=> (p != null) && (p.Trim().Length > 0))))  // some empty values Categories element
                {
                    props.RemoveChild(cat); // remove the element if it's empty
                }
            }

            var active = props.Element("Active", Properties70Namespace);
            // Active is removed whenever it is present, whatever its value.
            if (active != null) props.RemoveChild(active);
        }

        /// <summary/>
        protected internal virtual string[] SupportedFileExtensions
        {
            // A null default means the tool declares no file extensions of its own.
            get { return null; }
        }

        /// <summary/>
        protected internal virtual XmlDocument CreateDocument(ILoaderEnvironment env)
        {
            return new XmlDocument();
        }

        /// <summary/>
        protected internal virtual ErrorMessage[] ValidateDocument(XmlDocument document)
        {
            // Null stands for no validation errors in this default.
            return null;
        }

        /// <summary>Create an error message from rule text name and parsing error</summary>
        protected static ErrorMessage CreateErrorMessage(String rule, RuleParsingError error)
        {
            ErrorMessage message = new ErrorMessage();
            // A level outside these three cases leaves Severity at its default value.
            switch (error.ErrorLevel)
            {
                case RuleParsingErrorLevel.Error: message.Severity = ErrorMessageSeverity.Error; break;
                case RuleParsingErrorLevel.Information: message.Severity = ErrorMessageSeverity.Info; break;
                case RuleParsingErrorLevel.Warning: message.Severity = ErrorMessageSeverity.Warning; break;
            }
            // The text combines the rule name with the parser's own message through a resource
            // format.
            message.MessageText = ShellResources.GetString("MigrationTool.RuleParsingError", rule, error.Message);
            return message;
        }

        /// <summary>
        /// Returns false at the first error that is not semantic; an empty list or a list of only
        /// semantic errors gives true.
        /// </summary>
        protected static bool IsSyntaxValid(List<RuleParsingError> errors)
        {
            foreach (RuleParsingError err in errors)
            {
                if (!err.IsSemantic) return false;
            }
            return true;
        }

        /// <summary/>
        protected static BomModel EmptyBomModel = new BomModel();
    }
}
