/*
 * Migrates rule XML from either of two older rule-language namespaces, with Migrate dispatching on
 * the root element's namespace. The oldest format is renamed into the intermediate namespace with
 * some member rewrites, its rule text is regenerated from code fragments and stored in a Text
 * element. Intermediate documents are renamed into the target namespace, and their text is
 * converted with a case-insensitive parser cached per culture. Each rule then gets a Body element
 * and a Locale property. Errors from every rule go into one list, returned as null when empty.
 */
namespace ILOG.Rules.Xml
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml;
    using ILOG.Rules.Brl.Converter;
    using ILOG.Rules.BusinessModel;
    using ILOG.Rules.Parser;
    using ILOG.Rules.Utilities;
    using ILOG.Rules.Vocabulary;
    using ILOG.Rules.Vocabulary.Model;

    public class BlxMigrationTool : MigrationTool
    {
        /// <summary>
        /// Both namespace converters are built once and shared by every instance.
        /// </summary>
        static BlxMigrationTool()
        {
            _blx11To30NamespaceConverter = CreateBlx11To30NamespaceConverter();
            _blx30To70NamespaceConverter = CreateBlx30To70NamespaceConverter();
        }

        public BlxMigrationTool()
            : this(false)
        {
        }

        /// <summary>
        /// When false, the per-culture parser cache is dropped at the end of each
        /// intermediate-format migration. When true, it survives between calls on the same
        /// instance.
        /// </summary>
        public BlxMigrationTool(bool canCacheIntermediateData)
        {
            _canCacheIntermediateData = canCacheIntermediateData;
        }

        public override string[] SupportedNamespaces
        {
            get
            {
                // The two accepted source namespaces, returned in a new array on every read.
                return new string[] {
                    BlxNamespaceURI,
                    V30_NAMESPACE_URI
                };
            }
        }

        public override string[] RequiredNamespaces
        {
            get
            {
                // The properties namespace is required; the intermediate path writes its Locale
                // element into it.
                return new string[] {
                    "http://schemas.ilog.com/Rules/1.1/Properties"
                };
            }
        }

        public override string TargetNamespace
        {
            get { return V70_NAMESPACE_URI; }
        }

        public override DocumentLoaderResult Migrate(ILoaderEnvironment env, XmlDocument input)
        {
            // A null document throws before the root namespace is read.
            if (input == null) {
                throw new ArgumentNullException();
            }

            // Each call moves a document one step. The oldest format comes back in the
            // intermediate namespace, and passing that result to Migrate again converts it to the
            // target namespace.
            switch (input.DocumentElement.NamespaceURI)
            {
                case BlxNamespaceURI:
                    return MigrateBlx11To30(env, input);
                case V30_NAMESPACE_URI:
                    return MigrateBlx30To70(env, input);
                default:
                    throw new ArgumentException("Unsupported namespace: " + input.DocumentElement.NamespaceURI);
            }
        }

        /// <summary>
        /// Only 7.0 documents are validated; any other namespace returns null. The errors of every
        /// Rule element are gathered into one list. Null means no errors.
        /// </summary>
        protected internal override ErrorMessage[] ValidateDocument(XmlDocument document)
        {
            if (document.DocumentElement.NamespaceURI == V70_NAMESPACE_URI)
            {
                List<ErrorMessage> errors = null;
                foreach (XmlElement ruleElement in document.DocumentElement.Elements("Rule"))
                {
                    // The list starts as null and is passed into and returned from each rule
                    // check. If it is still null after the loop, the method returns null.
                    errors = CheckPropertiesAndBodyElements(ruleElement, errors);
                }

                if (errors != null)
                {
                    return errors.ToArray();
                }
            }

            return null;
        }

        private DocumentLoaderResult MigrateBlx11To30(ILoaderEnvironment env, XmlDocument input)
        {
            List<ErrorMessage> errors = new List<ErrorMessage>();

            // Every later edit in this method goes to the converted document.
            XmlDocument output = _blx11To30NamespaceConverter.Convert(input);

            // The converter service is configured from the loader environment's culture, object
            // model, rule model and parser.
            BlxConverterService service = new BlxConverterService(env.CurrentCulture);
            service.BusinessObjectModel = env.BusinessObjectModel;
            service.RuleModel = env.RuleModel;
            service.Parser = env.GetRuleParser();

            // Missing fragments are removed before any rule is converted and added back once every
            // rule has been processed.
            XmlRuleUtilities.RemoveMissingFragments(output.DocumentElement);

            // Migrate rules
            for (XmlElement ruleElement = XmlUtilities.GetFirstChildElement(output.DocumentElement);
                ruleElement != null;
                ruleElement = XmlUtilities.GetNextSiblingElement(ruleElement))
            {
                // Each direct child element of the root is treated as a rule, whatever its name.
                ConversionResult result = service.ConvertRule(ruleElement, true);

                // The code fragment is removed only after ConvertRule has read it.
                XmlRuleUtilities.RemoveBlxCodeFragment(ruleElement);

                XmlElement textElement = XmlUtilities.CreateElement(ruleElement, "Text");
                // Text is tagged with the environment culture's LCID, which the
                // intermediate-format path later reads back to choose its parsing culture.
                textElement.SetAttribute("Lcid", env.CurrentCulture.LCID.ToString());

                string ruleText;

                // Valid generated text is parsed again. If its syntax is valid, the converter
                // writes the syntax tree back into the rule element, and every parse error is
                // recorded in either case. Invalid text is replaced by a fixed placeholder comment
                // and reported through the service's validation errors, or through one generic
                // failure message when there are none.
                if (result.IsBlxTextValid)
                {
                    ruleText = result.BlxText;

                    if (!String.IsNullOrEmpty(ruleText))
                    {
                        SimpleParserInput input1 = new SimpleParserInput(ruleText, true);
                        // When Parse returns false, none of the parser's errors are collected.
                        if (env.GetRuleParser().Parse(input1, true))
                        {
                            if (MigrationTool.IsSyntaxValid(input1.Errors))
                            {
                                service.BlxConverter.FromSyntaxTree(input1.SyntaxTree, ruleElement);
                            }

                            foreach (RuleParsingError error in input1.Errors)
                            {
                                errors.Add(CreateErrorMessage(XmlRuleUtilities.GetRuleArtifactFullName(ruleElement), error));
                            }
                        }
                    }
                }
                else
                {
                    ruleText = GetRuleTextFromTokenTree(ruleElement);

                    if (result.ValidationErrors != null)
                    {
                        foreach (ErrorMessage validationError in result.ValidationErrors)
                        {
                            // Each message is prefixed with the quoted rule name; for example, a
                            // rule named Rule1 gives "'Rule1': " followed by the original text.
                            validationError.MessageText = "'" + XmlRuleUtilities.GetRuleArtifactFullName(ruleElement) + "': " + validationError.MessageText;
                            errors.Add(validationError);
                        }
                    }
                    else
                    {
                        ErrorMessage errorMessage = new ErrorMessage();
                        errorMessage.Severity = ErrorMessageSeverity.Error;
                        errorMessage.MessageText = ShellResources.GetString("BlxMigrationTool.RuleMigrationFailed", new object[] { XmlRuleUtilities.GetRuleArtifactFullName(ruleElement) });
                        errors.Add(errorMessage);
                    }
                }

                // CDATA stores the rule text unescaped.
                textElement.AppendChild(output.CreateCDataSection(ruleText));

                XmlElement propertiesElement = XmlUtilities.GetChildElement(ruleElement, "Properties");
                // XmlNode.InsertAfter with a null reference node inserts at the start, so a rule
                // without Properties gets Text as its first child.
                ruleElement.InsertAfter(textElement, propertiesElement);
            }

            XmlRuleUtilities.AddMissingFragments(output.DocumentElement);

            // An empty error list is passed as null.
            return new DocumentLoaderResult(output, (errors.Count == 0) ? null : errors.ToArray(), true);
        }

        private DocumentLoaderResult MigrateBlx30To70(ILoaderEnvironment env, XmlDocument input)
        {
            List<ErrorMessage> errors = new List<ErrorMessage>();

            XmlDocument output = _blx30To70NamespaceConverter.Convert(input);

            // Migrate rules
            for (XmlElement ruleElement = XmlUtilities.GetFirstChildElement(output.DocumentElement);
                ruleElement != null;
                ruleElement = XmlUtilities.GetNextSiblingElement(ruleElement))
            {
                // Migrate properties
                MigrateProperties30To70(ruleElement);

                // Migrate text
                CultureInfo ci = env.CurrentCulture;
                // An existing Text element is the preferred source; without one, text is
                // regenerated from the code fragment.
                XmlElement textElement = XmlUtilities.GetChildElement(ruleElement, "Text");
                string ruleText;

                // If blx/text element is present, convert its inner text.
                if (textElement != null)
                {
                    // The Text element is detached here, and its converted content reappears later
                    // in the Body element.
                    ruleElement.RemoveChild(textElement);

                    // Get text element locale id
                    string lcidValue = textElement.GetAttribute("Lcid");
                    // A missing or empty Lcid keeps the environment culture, while a non-numeric
                    // value makes XmlConvert.ToInt32 throw FormatException.
                    if (!String.IsNullOrEmpty(lcidValue))
                    {
                        ci = new CultureInfo(XmlConvert.ToInt32(lcidValue));
                    }

                    // The invariant culture, LCID 127, is replaced by en-US, so parsing and the
                    // Locale property both use a specific culture.
                    if (ci.LCID == CultureInfo.InvariantCulture.LCID)
                    {
                        ci = CultureInfo.GetCultureInfo("en-US"); // NOI18N
                    }

                    // Parse errors go into the shared list, tagged with this rule's name.
                    ruleText = ConvertText30To70(env, ci, textElement.InnerText, errors, ruleElement);
                }
                // If no blx/text element is present, we have nothing to convert, so we use the blx/code
                // element as the source of information, and generate a new BAL text.
                else
                {
                    // Fragments are removed here only for rules without a Text element, and unlike
                    // the oldest-format path they are not added back.
                    XmlRuleUtilities.RemoveMissingFragments(ruleElement);

                    ConversionResult result = new BlxConverterService(env.CurrentCulture)
                    {
                        BusinessObjectModel = env.BusinessObjectModel,
                        RuleModel = env.RuleModel,
                        Parser = env.GetRuleParser()
                    }.ConvertRule(ruleElement, true);

                    // Same fallback as the oldest-format path: valid generated text is converted,
                    // otherwise a placeholder is stored and errors are recorded.
                    if (result.IsBlxTextValid)
                    {
                        ruleText = ConvertText30To70(env, ci, result.BlxText, errors, ruleElement);
                    }
                    else
                    {
                        ruleText = GetRuleTextFromTokenTree(ruleElement);

                        if (result.ValidationErrors != null)
                        {
                            foreach (ErrorMessage validationError in result.ValidationErrors)
                            {
                                validationError.MessageText = "'" + XmlRuleUtilities.GetRuleArtifactFullName(ruleElement) + "': " + validationError.MessageText;
                                errors.Add(validationError);
                            }
                        }
                        else
                        {
                            ErrorMessage errorMessage = new ErrorMessage();
                            errorMessage.Severity = ErrorMessageSeverity.Error;
                            errorMessage.MessageText = ShellResources.GetString("BlxMigrationTool.RuleMigrationFailed", new object[] { XmlRuleUtilities.GetRuleArtifactFullName(ruleElement) });
                            errors.Add(errorMessage);
                        }
                    }
                }

                // remove 'blx/code' element since it is in wrong form and no longer useful.
                XmlRuleUtilities.RemoveBlxCodeFragment(ruleElement);

                // Create body element and text content
                XmlElement bodyElement = XmlUtilities.CreateElement(ruleElement, "Body");
                // Body becomes the last child of the rule, with its text stored as CDATA.
                bodyElement.AppendChild(output.CreateCDataSection(ruleText));
                ruleElement.AppendChild(bodyElement);

                // Create Locale descriptor element inside 'Properties'
                XmlElement propertiesElement = XmlUtilities.GetChildElement(ruleElement, "Properties");
                // Locale records the culture actually used for this rule's text. It can differ
                // from the environment culture when Text carried its own Lcid, or when the
                // invariant culture was swapped for en-US.
                XmlElement localeElement = ruleElement.OwnerDocument.CreateElement("Locale", "http://schemas.ilog.com/Rules/1.1/Properties"); // NOI18N
                localeElement.InnerText = CultureInfoExtensions.BrlName(ci);
                propertiesElement.AppendChild(localeElement);
            }

            if (!_canCacheIntermediateData)
            {
                // The cache is discarded only after every rule of the document has been processed,
                // so rules in one call always share it.
                _ignoreCaseRuleParserCache = null;
            }

            return new DocumentLoaderResult(output, (errors.Count == 0) ? null : errors.ToArray(), true);
        }

        private string ConvertText30To70(ILoaderEnvironment env, CultureInfo ci, string text, List<ErrorMessage> errors, XmlElement ownerElement)
        {
            // The cache is created lazily and holds at most one parser per LCID.
            if (_ignoreCaseRuleParserCache == null)
            {
                _ignoreCaseRuleParserCache = new List<RuleParser>();
            }

            // rp is the environment's parser for this culture and grammar name. Its grammar
            // definition seeds the case-insensitive parser, and its vocabulary and definition
            // drive the final conversion.
            RuleParser rp = env.GetRuleParser(ci, "ILOG/Rules/Brl/Bal60/bal");
            // Cached parsers are matched by LCID only.
            RuleParser ignoreCasePluginObject = _ignoreCaseRuleParserCache.FirstOrDefault(
                (parser) => parser.Culture.LCID == ci.LCID
            );

            if (ignoreCasePluginObject == null)
            {
                // Built once per culture, from a vocabulary generated from the business object
                // model with the Boolean concept relabeled, and then cached.
                IlrVocabulary vocabulary = ConvertVocabulary70To30(VocabularyBuilder.CreateVocabulary(env.BusinessObjectModel, ci));
                ignoreCasePluginObject = RuleParser.Create(vocabulary, env.RuleModel, rp.BrlParser.GetDefinition().GetName(), true);
                _ignoreCaseRuleParserCache.Add(ignoreCasePluginObject);
            }

            SimpleParserInput input1 = new SimpleParserInput(text, true);
            ignoreCasePluginObject.Parse(input1, true);

            // Only syntactically valid text is rewritten through the converter. Otherwise the
            // input text is returned unchanged, and its errors are still recorded below.
            if (input1.IsSyntaxValid)
            {
                IlrBRLConverter converter = new IlrBRLConverter(rp.BrlParser.GetVocabulary(), rp.BrlParser.GetDefinition());
                text = converter.Convert(input1.SyntaxTree);
            }

            foreach (RuleParsingError error in input1.Errors)
            {
                errors.Add(CreateErrorMessage(XmlRuleUtilities.GetRuleArtifactFullName(ownerElement), error));
            }

            return text;
        }

        /// <summary>
        /// Changes the Boolean concept's label in place and returns the same vocabulary object; the
        /// cast requires that concept to implement IlrMutableVerbalizable.
        /// </summary>
        private static IlrVocabulary ConvertVocabulary70To30(IlrVocabulary vocabulary)
        {
            IlrConcept c = vocabulary.GetConcept("ilog.rules.brl.Boolean");
            ((IlrMutableVerbalizable)c).SetLabel("Boolean");

            return vocabulary;
        }

        public static XmlNamespaceConverter CreateBlx11To30NamespaceConverter()
        {
            XmlNamespaceConverter converter = new XmlNamespaceConverter();
            converter.SetNamespaceUriMapping(BlxNamespaceURI, V30_NAMESPACE_URI);
            // The empty namespace argument targets the unqualified MemberType attribute.
            converter.SetAttributeConvertDelegate("", "MemberType", MemberTypeAttributeConvertDelegate); // NOI18N
            converter.SetElementConvertDelegate(BlxNamespaceURI, "Member", MemberElementConvertDelegate);
            converter.SetElementConvertDelegate(BlxNamespaceURI, "Object", ObjectElementConvertDelegate);
            return converter;
        }

        public static XmlNamespaceConverter CreateBlx30To70NamespaceConverter()
        {
            XmlNamespaceConverter converter = new XmlNamespaceConverter();
            converter.SetNamespaceUriMapping(V30_NAMESPACE_URI, V70_NAMESPACE_URI);
            return converter;
        }

        /// <summary>
        /// Ignores its argument and always returns the same fixed comment, which becomes the stored
        /// text of rules that could not be converted.
        /// </summary>
        private string GetRuleTextFromTokenTree(XmlElement e)
        {
            return "/* An error has occured while converting this rule. */";
        }

        /// <summary>
        /// Creates the attribute in the mapped namespace with no value. On Member elements of the
        /// oldest namespace, the three parameter variants are set to "Parameter" and false is
        /// returned; in every other case it returns true.
        /// </summary>
        private static bool MemberTypeAttributeConvertDelegate(XmlNamespaceConverter converter, XmlAttribute attribute, XmlDocument nodeFactory, out XmlAttribute result)
        {
            string nsUri = converter.GetNamespaceUriMapping(attribute.NamespaceURI);
            result = nodeFactory.CreateAttribute(attribute.Prefix, attribute.LocalName, nsUri);

            if (attribute.OwnerElement.LocalName == "Member"
                && attribute.OwnerElement.NamespaceURI == BlxNamespaceURI)
            {
                switch (attribute.InnerText)
                {
                    case "ParameterIn":
                    case "ParameterOut":
                    case "ParameterInOut":
                        result.InnerText = "Parameter";
                        return false;
                }
            }

            return true;
        }

        private static bool MemberElementConvertDelegate(XmlNamespaceConverter converter, XmlElement element, XmlDocument nodeFactory, out XmlElement result)
        {
            string nsUri = converter.GetNamespaceUriMapping(element.NamespaceURI);
            // Specified attributes are converted and copied first, then the children are converted
            // into the new element.
            result = nodeFactory.CreateElement(element.Prefix, element.LocalName, nsUri);

            int n = element.Attributes.Count;
            for (int k = 0; k < n; k++)
            {
                // Specified is false for attributes supplied only as defaults, so those are not
                // copied.
                if (element.Attributes[k].Specified)
                {
                    result.Attributes.SetNamedItem(converter.ConvertAttribute(element.Attributes[k], nodeFactory));
                }
            }

            converter.ConvertChildren(element, result, nodeFactory);

            // The bare collection Count member is expanded to its full signature, including the
            // parameter type.
            if (element.InnerText == ICollectionCountMember)
            {
                result.InnerText = "System.Collections.ICollection.Count(System.Collections.ICollection)";
            }

            // The old id is read from the source element, so the Count rewrite just above does not
            // affect the numeric-type test.
            string oldMemberId = element.InnerText;
            string newMemberId = String.Empty;

            // String.Replace changes every occurrence, not only the prefix. For example,
            // "System.Int32.CompareTo(System.Int32)" becomes
            // "System.Double.CompareTo(System.Double)".
            if (oldMemberId.StartsWith("System.Int16.")) newMemberId = oldMemberId.Replace("System.Int16", csharpIntrinsicType1);
            else if (oldMemberId.StartsWith("System.UInt16.")) newMemberId = oldMemberId.Replace("System.UInt16", csharpIntrinsicType1);
            else if (oldMemberId.StartsWith("System.Int32.")) newMemberId = oldMemberId.Replace("System.Int32", csharpIntrinsicType1);
            else if (oldMemberId.StartsWith("System.UInt32.")) newMemberId = oldMemberId.Replace("System.UInt32", csharpIntrinsicType1);
            else if (oldMemberId.StartsWith("System.Int64.")) newMemberId = oldMemberId.Replace("System.Int64", csharpIntrinsicType1);
            else if (oldMemberId.StartsWith("System.UInt64.")) newMemberId = oldMemberId.Replace("System.UInt64", csharpIntrinsicType1);
            else if (oldMemberId.StartsWith("System.Single.")) newMemberId = oldMemberId.Replace("System.Single", csharpIntrinsicType1);
            else if (oldMemberId.StartsWith("System.Decimal.")) newMemberId = oldMemberId.Replace("System.Decimal", csharpIntrinsicType1);
            else if (oldMemberId.StartsWith("System.Byte.")) newMemberId = oldMemberId.Replace("System.Byte", csharpIntrinsicType1);
            else if (oldMemberId.StartsWith("System.SByte.")) newMemberId = oldMemberId.Replace("System.SByte", csharpIntrinsicType1);

            // Assign a valid member id if an intrinsic type id is used.
            if (!String.IsNullOrEmpty(newMemberId))
            {
                // The rewritten id is kept only if the empty model resolves it, and the Type
                // attribute is then set to the member's declared type. Otherwise the converted
                // text stays as it was.
                BomRuntimeMember member = EmptyBomModel.FindRuntimeMember(newMemberId);
                if (member != null)
                {
                    result.InnerText = newMemberId;
                    result.SetAttribute("Type", member.DeclaredType.FullName);
                }
            }

            return false;
        }

        private static bool ObjectElementConvertDelegate(XmlNamespaceConverter converter, XmlElement element, XmlDocument nodeFactory, out XmlElement result)
        {
            string nsUri = converter.GetNamespaceUriMapping(element.NamespaceURI);
            // An Object element whose immediately preceding sibling element is the collection
            // Count Member is renamed to Argument.
            XmlElement prevMemberElement = XmlUtilities.GetPreviousSiblingElement(element);

            string tagName = element.LocalName;
            if (prevMemberElement != null
                && prevMemberElement.LocalName == "Member"
                && prevMemberElement.InnerText == ICollectionCountMember)
            {
                tagName = "Argument";
            }

            // Only specified attributes are copied here, and this delegate converts no children
            // before returning true.
            result = nodeFactory.CreateElement(element.Prefix, tagName, nsUri);

            int n = element.Attributes.Count;
            for (int k = 0; k < n; k++)
            {
                if (element.Attributes[k].Specified)
                {
                    result.Attributes.SetNamedItem(converter.ConvertAttribute(element.Attributes[k], nodeFactory));
                }
            }

            return true;
        }

        private const string BlxNamespaceURI = "http://schemas.ilog.com/Rules/1.1/RuleLanguage"; // NOI18N
        private const string V30_NAMESPACE_URI = "http://schemas.ilog.com/Rules/3.0/RuleLanguage"; // NOI18N
        private const string V70_NAMESPACE_URI = "http://schemas.ilog.com/Rules/7.0/RuleLanguage"; // NOI18N
        private const string ICollectionCountMember = "System.Collections.ICollection.Count";
        /// <summary>
        /// Built by the static constructor and reused by every migration.
        /// </summary>
        private static XmlNamespaceConverter _blx11To30NamespaceConverter;
        private static XmlNamespaceConverter _blx30To70NamespaceConverter;

        /// <summary>
        /// Per-instance cache of case-insensitive parsers, one per culture LCID.
        /// </summary>
        private IList<RuleParser> _ignoreCaseRuleParserCache;

        private bool _canCacheIntermediateData;

        /// <summary>
        /// Every numeric type name listed in the member rewrite is mapped to this one.
        /// </summary>
        private const string csharpIntrinsicType1 = "System.Double";
    }
}
