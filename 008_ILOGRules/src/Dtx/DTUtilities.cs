using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Collections.Generics;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.Converter;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Collections.Generic;
using ILOG.Rules.Dt.Expression;
using ILOG.Rules.Dt.Model;
using ILOG.Rules.Dt.Model.Common;
using ILOG.Rules.Dt.Model.Expression;
using ILOG.Rules.Dt.Model.Services;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Vocabulary.Model.Helper;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Dtx
{
    /// <summary>
    /// Decision table internal utility functions.
    /// </summary>
    public static class DTUtilities
    {
        #region Constructor

        #endregion

        #region Public methods

        /// <summary>
        /// Gets placeholder name value from the placeholder object.
        /// </summary>
        /// <param name="placeHolder">the placeholder to query.</param>
        /// <returns>the placeholder name.</returns>
        public static string GetPlaceHolderName(IlrDTExpressionPlaceHolder placeHolder)
        {
            return placeHolder.GetText();
        }

        /// <summary>
        /// Tests if the concept is a character concept.
        /// </summary>
        /// <param name="concept">the concept to test.</param>
        /// <returns>true if character concept, false otherwise.</returns>
        public static bool IsCharacter(IlrConcept concept)
        {
            return IlrVocabularyHelper.IsCharacter(concept);
        }

        /// <summary>
        /// Tests if the concept is a string concept.
        /// </summary>
        /// <param name="concept">the concept to test.</param>
        /// <returns>true if string concept, false otherwise.</returns>
        public static bool IsString(IlrConcept concept)
        {
            return IlrVocabularyHelper.IsString(concept);
        }

        /// <summary>
        /// Tests if the concept is a boolean concept.
        /// </summary>
        /// <param name="concept">the concept to test.</param>
        /// <returns>true if boolean concept, false otherwise.</returns>
        public static bool IsBoolean(IlrConcept concept)
        {
            return IlrVocabularyHelper.IsBoolean(concept);
        }

        /// <summary>
        /// Tests if the concept is a number concept.
        /// </summary>
        /// <param name="concept">the concept to test.</param>
        /// <returns>true if number concept, false otherwise.</returns>
        public static bool IsNumber(IlrConcept concept)
        {
            return IlrVocabularyHelper.IsNumber(concept);
        }

        /// <summary>
        /// Tests if the concept is a date concept.
        /// </summary>
        /// <param name="concept">the concept to test.</param>
        /// <returns>true if date concept, false otherwise.</returns>
        public static bool IsDate(IlrConcept concept)
        {
            IlrVocabulary vocab = ((IlrVocabularyElement) concept).GetVocabulary();
            IlrConcept dateConcept = vocab.GetConcept("ilog.rules.brl.Date");
            return IlrVocabularyHelper.IsSubConceptOf(concept, dateConcept, vocab);
        }

        /// <summary>
        /// Gets the first action set in the tree rooted at the specified partition.
        /// </summary>
        /// <param name="partition">the root partition of the tree to traverse.</param>
        /// <returns>the first action set, null if none.</returns>
        public static DTActionSet GetFirstActionSet(DTPartition partition)
        {
            while (partition != null)
            {
                // Following FirstCondition all the way down reaches the leftmost leaf. This
                // assumes every partition has at least one condition.
                IDTNode nextNode = partition.FirstCondition.To;
                if (nextNode is DTActionSet)
                {
                    return (DTActionSet) nextNode;
                }
                else
                {
                    // The target of a condition that is not an action set is taken to be a
                    // partition. Any other node type throws on this cast.
                    partition = (DTPartition) nextNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the last action set in the tree rooted at the specified partition.
        /// </summary>
        /// <param name="partition">the root partition of the tree to traverse.</param>
        /// <returns>the last action set, null if none.</returns>
        public static DTActionSet GetLastActionSet(DTPartition partition)
        {
            while (partition != null)
            {
                IDTNode nextNode = partition.LastCondition.To;
                if (nextNode is DTActionSet)
                {
                    return (DTActionSet) nextNode;
                }
                else
                {
                    partition = (DTPartition) nextNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the last action set of the specified condition.
        /// </summary>
        /// <param name="condition">the condition to query.</param>
        /// <returns>the last action set, null if none.</returns>
        public static DTActionSet GetLastActionSet(DTCondition condition)
        {
            return condition.To as DTActionSet ??
                GetLastActionSet((DTPartition) condition.To);
        }

        /// <summary>
        /// Gets the first action set of the specified condition.
        /// </summary>
        /// <param name="condition">the condition to query.</param>
        /// <returns>the first action set, if none.</returns>
        public static DTActionSet GetFirstActionSet(DTCondition condition)
        {
            return condition.To as DTActionSet ??
                GetFirstActionSet((DTPartition) condition.To);
        }

        /// <summary>
        /// Gets the index of the specified action set in the decision table.
        /// </summary>
        /// <param name="actionSet">the action set to query.</param>
        /// <returns>the index of the given action set, -1 if none.</returns>
        public static int GetIndexOfActionSet(DTActionSet actionSet)
        {
            int index = 0;
            foreach (DTActionSet currentActionSet in actionSet.DTDocument.ActionSets)
            {
                if (actionSet == currentActionSet)
                {
                    return index;
                }

                index++;
            }

            return -1;
        }

        /// <summary>
        /// Gets the first condition leading to the specified action set.
        /// </summary>
        /// <param name="actionSet">the action set to query.</param>
        /// <returns>the first condition.</returns>
        public static DTCondition GetFirstCondition(DTActionSet actionSet)
        {
            DTCondition firstCondition = actionSet.ParentCondition;
            // The loop climbs until it reaches the root partition, which has no parent condition,
            // and returns the top-level condition on this branch.
            while (firstCondition.Partition.ParentCondition != null)
            {
                firstCondition = firstCondition.Partition.ParentCondition;
            }

            return firstCondition;
        }

        /// <summary>
        /// Gets a condition or action definition.
        /// </summary>
        /// <param name="document">the document from which the definition is queried.</param>
        /// <param name="definitionId">the unique identifier of the definition to get.</param>
        /// <returns>the condition or action definition, or null if not found.</returns>
        public static DTDefinition GetDefinition(DTDocument document, string definitionId)
        {
            // Condition definitions are searched before action definitions. If an id is present in
            // both, the condition definition is returned.
            DTDefinition definition = (DTDefinition) document.ConditionDefinitions[definitionId];
            if (definition == null)
            {
                definition = (DTDefinition) document.ActionDefinitions[definitionId];
            }

            return definition;
        }

        /// <summary>
        /// Gets an iterator of conditions in which an action set is embedded.
        /// When an action set is activated, then all these conditions are activated
        /// as well. The returned iterator traverses the tree bottom-up.
        /// </summary>
        /// <param name="node">the starting node.</param>
        /// <returns>the iterator of conditions.</returns>
        public static IEnumerable<DTCondition> GetParentConditions(IDTNode node)
        {
            DTCondition condition = node.ParentCondition;
            while (condition != null)
            {
                yield return condition;
                // Stepping through the owning partition's parent condition gives the ancestors
                // from nearest to root.
                condition = condition.Partition.ParentCondition;
            }
        }

        /// <summary>
        /// Gets an iterator of conditions which are embedded in a condition. 
        /// The returned iterator traverses the tree top-down.
        /// </summary>
        /// <param name="condition">the starting node.</param>
        /// <returns>the iterator of conditions.</returns>
        public static IEnumerable<DTCondition> GetChildConditions(DTCondition condition)
        {
            // Conditions that point to an action set have no children. Returning null here ends
            // that branch of the descent.
            return condition.Descendants(childCondition => ((childCondition.To as DTPartition) == null) ? null :
                                                           ((DTPartition) childCondition.To).Conditions);
        }

        /// <summary>
        /// Gets an iterator of action sets which are embedded in a condition. The condition itself
        /// can be an action condition and is included in the returned iterator in this case.
        /// </summary>
        /// <param name="condition">the condition to query.</param>
        /// <returns>the iterator of action set.</returns>
        public static IEnumerable<DTActionSet> GetChildActionSets(DTCondition condition)
        {
            // checks if it is an action condition.
            DTActionSet actionSet = condition.To as DTActionSet;
            if (actionSet == null)
            {
                return from c in GetChildConditions(condition)
                       where (c.To is DTActionSet)
                       select (DTActionSet) c.To;
            }

            return new DTActionSet[] { actionSet };
        }

        /// <summary>
        /// Gets the decision table element from its XML path expression using a XPath selector
        /// made relative to the decision table document element.
        /// </summary>
        /// <param name="document">the decision table document.</param>
        /// <param name="xpath">the path description of the element.</param>
        /// <returns>the decision table element.</returns>
        public static DTElement GetElementFromXPath(DTDocument document, string xpath)
        {
            // The DocumentElement null check guards the query below, which runs against
            // BodyElement.
            if (document.DocumentElement == null)
            {
                return null;
            }

            // Find the element by an xpath. XPath interprets various tokens as axis 
            // (ie ../ makes use of the parent axis) etc. There is no way round this. 
            return document.BodyElement.SelectSingleNode(xpath, document.NamespaceManager) as DTElement;
        }

        /// <summary>
        /// Creates the XPath expression used by the decision table document.
        /// </summary>
        /// <param name="refElt">A reference element that will be used instead of the document when computing an xpath.</param>
        /// <param name="elt">the element to get the XPath from.</param>
        /// <param name="nsMgr">the namespace manager.</param>
        /// <returns>The XPath expression.</returns>
        public static string CreateXPathExpression(XmlElement refElt, XmlElement elt, XmlNamespaceManager nsMgr)
        {
            // A reference element has no path relative to itself, so null is returned rather than
            // an empty string.
            if (refElt == elt)
            {
                return null;
            }

            XmlElement parentElt = elt.ParentNode as XmlElement;
            string xpathExpr = null;
            while (parentElt != null)
            {
                string xpathPrefix;
                // The position predicate is added only when the parent has more than one child
                // with this local name. A single child is matched by name alone.
                DTElementList list = new DTElementList(parentElt, elt.LocalName);
                if (list.Count == 1)
                {
                    // The partition tag is appended only after a segment has already been built,
                    // so the innermost step carries no trailing separator.
                    xpathPrefix = String.Format(CultureInfo.InvariantCulture,
                                                "{2}:{0}{1}",
                                                elt.LocalName,
                                                xpathExpr != null ? DTUtilities.PartitionTag : String.Empty,
                                                DTUtilities.GetNamespacePrefix(nsMgr, elt.NamespaceURI));
                }
                else
                {
                    int index = XmlUtilities.GetPositionInSequence(parentElt, elt) + 1;
                    xpathPrefix = String.Format(CultureInfo.InvariantCulture,
                                                "{3}:{0}[{1}]{2}",
                                                elt.LocalName,
                                                index,
                                                xpathExpr != null ? DTUtilities.PartitionTag : String.Empty,
                                                DTUtilities.GetNamespacePrefix(nsMgr, elt.NamespaceURI));
                }

                // Add it to the xpath string.
                xpathExpr = xpathExpr == null ? xpathPrefix : xpathPrefix + xpathExpr;
                if (parentElt == refElt)
                {
                    // Reached the root element, stop.
                    break;
                }

                // The walk moves up one level. Each new segment is prefixed, so the finished path
                // reads from the outermost element to the innermost.
                elt = parentElt;
                parentElt = elt.ParentNode as XmlElement;
            }

            // Reaching the document top without meeting refElt leaves parentElt null, so the
            // element is not under refElt and null is returned.
            return parentElt != null ? xpathExpr : null;
        }

        /// <summary>
        /// Finds the tag associated with this namespace URI.
        /// </summary>
        /// <param name="nsMgr">the namespace manager used to find the tag.</param>
        /// <param name="nsUri">the namespace URI to find the tag for.</param>
        /// <returns>the tag to use with this namespace.</returns>
        private static string GetNamespacePrefix(IXmlNamespaceResolver nsMgr, string nsUri)
        {
            // Try the standard indirection.
            string nsTag = String.Empty;
            if (nsMgr != null)
            {
                // An unknown URI gives null from the manager, which is treated as no prefix.
                nsTag = nsMgr.LookupPrefix(nsUri) ?? String.Empty;
            }

            // Default cases for the rule language and the decision table namespaces
            if (nsTag.Length == 0)
            {
                if ("http://schemas.ilog.com/Rules/7.0/RuleLanguage".Equals(nsUri))
                {
                    nsTag = "bl";
                }
                else if ("http://schemas.ilog.com/Rules/7.0/DecisionTable".Equals(nsUri))
                {
                    nsTag = "dt";
                }
            }

            return nsTag;
        }

        /// <summary>
        /// Fill in an empty decision table document with empty definitions and partition.
        /// </summary>
        /// <param name="dtDocument">the decision table document.</param>
        /// <param name="conditionCount">the number of condition definitions.</param>
        /// <param name="actionCount">the number of action definitions.</param>
        /// <param name="rowCount">the number of rows.</param>
        public static void FillEmptyDTDocument(DTDocument dtDocument, int conditionCount, int actionCount, int rowCount)
        {
            for (int i = 0; i < conditionCount; i++)
            {
                // Null ids and values create empty placeholder definitions, one per column.
                dtDocument.ConditionDefinitions.Add(null, null);
            }

            for (int i = 0; i < actionCount; i++)
            {
                dtDocument.ActionDefinitions.Add(null, null);
            }

            // AddPartition already creates the first row, so the loop adds only rowCount - 1 more.
            // A rowCount of 0 creates no partition at all.
            if (rowCount > 0)
            {
                DTPartition partition = dtDocument.AddPartition(null, null, null);
                for (int i = 1; i < rowCount; i++)
                {
                    partition.AddCondition(null, null);
                }
            }
        }

        /// <summary>
        /// Tests if the specified condition has active action.
        /// </summary>
        /// <param name="condition">the condition to test.</param>
        /// <returns>true if the condition has active action; false otherwise.</returns>
        public static bool HasActiveAction(DTCondition condition)
        {
            /*
             * An action is active if it does not have an empty expression and if 
             * the related condition is not empty, is not an otherwise 
		     * condition, is not empty for all parent conditions.
             * There could be several case for a condition to contain an active action :
             * 1. A condition that has action set as target
             *    - the condition must contain an action set
             *    - the condition must not be empty (if returns true, it will colorize the 
             *     condition cell). 
             * 2. All parent conditions of a condition containing an action set as target
             *    must not be empty (in that case, if a column containing a single action set
             *    as target is deleted, the condition  of all the cells of this row should be
             *    colorized (for the case where the new merged column contains one of the actions
             *    and not the action of the deleted column).
             */
            bool hasActiveAction = condition.Expression.IsExpressionMeaningful;

            IEnumerable<DTCondition> parentConditions;
            // Meaningfulness is checked first on the condition itself, then on its ancestors, and
            // finally on its descendants. The first condition found with a meaningful expression
            // qualifies the row.
            if (!hasActiveAction)
            {
                parentConditions = GetParentConditions(condition.Partition);
                // GetParentConditions starts from the partition's parent condition, so the
                // condition itself is not checked again.
                hasActiveAction = parentConditions.Any(c => c.Expression.IsExpressionMeaningful);

                if (!hasActiveAction)
                {
                    parentConditions = GetChildConditions(condition);
                    hasActiveAction = parentConditions.Any(c => c.Expression.IsExpressionMeaningful);
                }
            }

            if (hasActiveAction == false)
            {
                return false;
            }

            IEnumerable<DTActionSet> actionSets = GetChildActionSets(condition);
            // Only the first action set under the condition is ever examined, because the loop
            // body always returns.
            foreach (DTActionSet actionSet in actionSets)
            {
                IList<DTAction> actions = actionSet.Actions;
                hasActiveAction =
                    actions.Any(action => (action.Expression.IsExpressionMeaningful && action.Enabled));

                if (!hasActiveAction)
                {
                    // With no meaningful enabled action, the set still counts as active if some
                    // complete action definition has no action in this set.
                    hasActiveAction =
                        condition.DTDocument.ActionDefinitions.
                        Any(definition => ((definition.ExpressionDefinition.IsSpecified &&
                                            definition.ExpressionDefinition.IsComplete) &&
                                           (actionSet.GetActionForDefinition(definition.Id) == null)));
                }

                return hasActiveAction;
            }

            return false;
        }

        /// <summary>
        /// Gets the contents of the decision table as an XML formatted string.
        /// </summary>
        /// <param name="dtDocument">the decision table document to convert into a string.</param>
        /// <returns>the document contents as an XML string.</returns>
        public static string DocumentToString(DTDocument dtDocument)
        {
            // create a stream writer.
            StringWriter stringWriter = new StringWriter();
            XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);

            // saves the decision table document.
            dtDocument.Save(xmlWriter);
            // The writer is flushed before the buffer is read, so no buffered XML is lost.
            xmlWriter.Flush();

            // gets the contents of the stream writer to return a string.
            return stringWriter.ToString();
        }

        /// <summary>
        /// Gets a read-only collection of constants corrsponding to the specified type.
        /// For an enumeration, the collection contains the type's constants, otherwise likely to
        /// contain true and false for boolean or a list of automatically generated values given its
        /// value type converter supports standard values.
        /// </summary>
        /// <param name="type">the type for which constants are computed.</param>
        /// <param name="filterVisible">provides whether to filter values acording to flags like the visibility flag(s).</param>
        /// <returns>the constants, or null if none.</returns>
        public static ICollection GetTypeConstants(BomType type, bool filterVisible)
        {
            // Provides the collection of enumeration constants if the type is an enum type
            if (type.Category == BomTypeCategory.Enum)
            {
                // Only fields are collected, so enum methods and properties never appear as
                // constants.
                ArrayList constant_values = new ArrayList();
                foreach (BomRuntimeMember item in type.RuntimeMembers)
                {
                    //Only static fields values are returned as constants
                    if ((item.MemberType & BomMemberTypes.Field) != 0)
                    {
                        if (!filterVisible || BomMemberProperties.IsAvailable(item))
                        {
                            constant_values.Add(new BomStaticReference(item.Model, item.UniqueName));
                        }
                    }
                }

                return constant_values;
            }

            // Provides the collection of boolean constants if the type is a boolean type
            if (type.TypeRef.TypeId == BomTypeId.Bool)
            {
                // Boolean types always give both values, with true first, whatever the filter flag
                // says.
                return new object[] { true, false };
            }

            // Provides the converter's standard values for other types
            TypeConverter converter = BomTypeDescriptor.GetConverter(type);
            if ((converter != null) && converter.GetStandardValuesSupported())
            {
                return converter.GetStandardValues();
            }

            return null;
        }

        /// <summary>
        /// Tests if the specified parameter of the method bound to the condition or action is valid.
        /// Every parameter is currently considered valid.
        /// </summary>
        /// <param name="expression">the expression to check parameter for.</param>
        /// <param name="argIndex">the parameter index in the method. For an instance method the first 
        /// argument is the object on which the method applies.</param>
        /// <param name="arg">the argument name. This argument is ignored.</param>
        /// <returns>always true.</returns>
        public static bool IsParameterValid(DTExpressionInstance expression, int argIndex, string arg)
        {
            return true;
        }

        /// <summary>
        /// Converts the specified value from the source type into to the requested value.
        /// </summary>
        /// <param name="sourceType">the source type of the value.</param>
        /// <param name="destinationType">the requested type for the value.</param>
        /// <param name="value">the value to convert.</param>
        /// <param name="throwException">whether to throw an ArgumentException if cannot convert value.</param>
        /// <returns>the value, if strongly compatible, the converted value if weakly compatible; null if
        /// the type is invalid.</returns>
        public static object ConvertValue(
            BomTypeRef sourceType,
            BomTypeRef destinationType,
            object value,
            bool throwException)
        {
            // only strongly compatible type and same runtime type. No potential data loss
            if (destinationType.IsAssignableFrom(sourceType))
            {
                return value;
            }

            // Array types are never converted through type converters, so they return null unless
            // directly assignable.
            if (sourceType.ArrayRank > 0 || destinationType.ArrayRank > 0)
            {
                return null;
            }

            TypeConverter sourceConverter = BomTypeDescriptor.GetConverter(sourceType.Type);

            TypeConverter destConverter = BomTypeDescriptor.GetConverter(destinationType.Type);

            // convert value to string using source type converter, then convert string to value using
            //destination type converter
            try
            {
                // The value passes through an invariant-culture string, so converting a value this
                // way does not depend on the user's locale.
                string stringValue = sourceConverter.ConvertToInvariantString(value);
                value = destConverter.ConvertFromInvariantString(stringValue);
                return value;
            }
            catch
            {
                if (throwException) //the error should be reported to user
                {

                    throw;
                }
                // A value that cannot be converted yields null, which callers cannot tell apart
                // from a converted null.
                return null; //the value can not be converted to expected value
            }
        }

        public static string GetNoParameterActionDisplayText(CultureInfo culture)
        {
            return ShellResources.GetString("DT.NoParameterActionText", new object[] { culture });
        }

        /// <summary>
        /// Gets "otherwise" text.
        /// </summary>
        /// <param name="culture">the culture info.</param>
        /// <returns>the otherwise text.</returns>
        public static string GetOtherwiseDisplayText(CultureInfo culture)
        {
            return DTResources.GetString("otherwise.text", culture);
        }

        public static string GetLocalizedMessage(CultureInfo culture, string message, params object[] args)
        {
            return DTResources.GetString(culture, message, args);
        }

        /// <summary>
        /// Gets the displayed expression text to display for a parameter. The parameter can
        /// be seen as the n - 1 magic placeholder in the text of the condition or action
        /// expression.
        /// </summary>
        /// <param name="expression">the expression to query.</param>
        /// <param name="paramIndex">the parameter value to query.</param>
        /// <returns>the display text.</returns>
        public static string GetDisplayText(DTExpressionInstance expression, int paramIndex)
        {
            return GetDisplayText(expression, paramIndex, null, null);
        }

        /// <summary>
        /// Gets the displayed expression text to display for a parameter. The parameter can
        /// be seen as the n - 1 magic placholder in the text of the condition or action
        /// expression.
        /// </summary>
        /// <param name="expression">the expression to query.</param>
        /// <param name="paramIndex">the parameter value to query.</param>
        /// <param name="culture">the locale in which to provide the text value.</param>
        /// <param name="format">the format to use or null if none.</param>
        /// <returns>the display text.</returns>
        public static string GetDisplayText(DTExpressionInstance expression, int paramIndex, CultureInfo culture, string format)
        {
            // An otherwise predicate shows its whole expression text no matter which index is
            // asked for.
            if (expression.IsOtherwisePredicate)
            {
                IlrDTExpressionText basicExpression = (IlrDTExpressionText) expression.BrlExpressionInstance;
                return basicExpression.GetExpressionText();
            }

            // Returning null means the index is outside this instance's placeholders. Indexes past
            // the count are not an error.
            if (paramIndex >= expression.PlaceHolders.Count)
            {
                return null;
            }

            try
            {
                // Any exception while applying the format is swallowed. The plain parameter text
                // is then returned through the same formatter below.
                if (!String.IsNullOrEmpty(format))
                {
                    IlrDTExpressionParameter param = expression.BrlExpressionInstance.GetParameter(paramIndex);
                    object paramValue = param.GetValue();
                    string paramString;
                    if (paramValue != null)
                    {
                        //If the parameter is a list of constants, transforms it into a string with a comma(s) separated
                        // list of parameter value.
                        if (param.GetCardinality() == IlrCardinality.MULTIPLE_LITERAL)
                        {
                            // A list of literal values is formatted item by item and joined with
                            // the document's collection separator.
                            paramString = FormatCollectionParameter(expression.DTDocument, paramValue as ICollection, culture, format);                            
                        }
                        else
                        {
                            paramString = String.Format(culture, format, paramValue);
                        }
                    }
                    else
                    {
                        // The parameter is syntaxically, thus "0" would mean the vocabulary short name, not null
                        paramString = expression.GetParameterText(paramIndex, true);
                        if (paramString != null)
                        {
                            // Here the culture is passed as a format argument, not as the
                            // provider, so the string is formatted with the current culture.
                            paramString = String.Format(format, paramString, culture);
                        }
                    }
                    return FormatParameterText(expression, paramIndex, paramString, culture);
                }
            }
            catch
            {
                // Fall through.
            }

            return FormatParameterText(expression, paramIndex, expression.GetParameterText(paramIndex, true), culture);
        }

        private static string FormatCollectionParameter(DTDocument document, ICollection paramValue, CultureInfo culture, string format)
        {
            if (paramValue == null)
                return String.Empty;
      
            string separator = ExpressionHelper.GetCollectionSeparator(document);
            
            return paramValue.Cast<object>().StringConcat(separator, (object o) => 
                                                                                { 
                                                                                    return String.Format(culture, format, o); 
                                                                                }).ToString();
        }

        private static string FormatParameterText(DTExpressionInstance expression, int paramIndex, string text, CultureInfo culture)
        {
            // A sentence format, when present, wraps the text as argument {0}. A null format
            // leaves the text unchanged.
            string format = GetDisplayTextFormatter(expression, paramIndex);
            if (format == null)
            {
                return text;
            }
            return string.Format(culture, format, text);
        }

        /// <summary>
        /// Gets the format used to display an expression parameter.
        /// </summary>
        /// <param name="expression">the expression to be formatted.</param>
        /// <param name="argIndex">the index of the parameter in the signature.</param>
        /// <returns>the format, or null if none.</returns>
        public static string GetDisplayTextFormatter(DTExpressionInstance expression, int argIndex)
        {
            // Do not try to interpret predicates with no text.
            if (expression.ExpressionText == null)
            {
                return null;
            }

            // Get the expression it has been built from.
            IlrSentence sentence = expression.BrlExpressionInstance.GetDefinition().GetSentence();
            if (sentence == null)
            {
                return null;
            }

            return IlrDTPredicateHelper.GetPredicateFormat(expression.DTDocument, sentence, argIndex);
        }

        public static TypeConverter GetTypeConverter(DTExpressionInstance expression, int argIndex)
        {
            return TypeDescriptor.GetConverter(typeof(string));
        }

        /// <summary>
        /// Gets the value converter corresponding to a type.
        /// </summary>
        /// <param name="typeRef">the type to get converter for.</param>
        /// <returns>the value converter.</returns>
        public static TypeConverter GetTypeConverter(BomTypeRef typeRef)
        {
            // Cannot display arrays for now.
            if (typeRef.ArrayRank > 0)
            {
                return null;
            }

            // Get the type converter associated with the type.
            BomType type = typeRef.Type;
            TypeConverter typeConverter = BomTypeDescriptor.GetConverter(type);

            return typeConverter;
        }

        /// <summary>
        /// Gets the default column name corresponding to this column number, i.e. A, B, ...
        /// </summary>
        /// <param name="column">the column number.</param>
        /// <returns>the default column name.</returns>
        public static string GetDefaultColumnName(int column)
        {
            string columnName = "";
            if (column != -1)
            {
                // Columns are named in bijective base 26, with 0 as A. Subtracting 1 after each
                // division makes 26 become AA and not BA. Example: 27 gives B at the front
                // (27/26-1=0) and B at the end, so "AB". Any negative other than -1 also yields
                // the empty string.
                for (; column >= 0; column = column / 26 - 1)
                {
                    // Adding 65 maps 0..25 onto the uppercase letters A..Z. Each new letter is put
                    // in front, so the most significant letter ends up first.
                    columnName = (char) ((column % 26) + 65) + columnName;
                }
            }
            return columnName;
        }

        /// <summary>
        /// Gets the node path of the specified node. The node may be a condition or an action set, but not
        /// an action. The resulting array is an array of indices of conditions. Example: for a search
        /// in the following decision table:
        /// <pre>
        /// |     | A0 | A1 |
        /// | Case| c0 | c0 |
        /// |-----+----+----
        /// |     | a0 | a0 |
        /// |     | a1 |    |
        /// </pre>
        /// path of /A/, /A/a0 and /A/a1 will be respectively null, [0, -1], [0, 0] and [0, -1].
        /// </summary>
        /// <param name="node">the node to get path for.</param>
        /// <returns>the path of the node.</returns>
        public static int[] GetNodePath(IDTNode node)
        {
            // A depth below zero means the node is neither a partition nor an action set, and no
            // path exists for it.
            int depth = GetRealNodeDepth(node);
            if (depth < 0)
            {
                return null;
            }

            return FillElementPath(node, new int[depth]);
        }

        /// <summary>
        /// Fills in the specified array with the path of the node. 
        /// </summary>
        /// <param name="node">the node.</param>
        /// <param name="path">the path of the node to fill in.</param>
        /// <returns>the path of the node.</returns>
        private static int[] FillElementPath(IDTNode node, int[] path)
        {
            if (path.Length > 0)
            {
                DTCondition condition = node == null ? null : node.ParentCondition;
                int len = path.Length;
                // The path is filled from its last slot backward while walking up the parent
                // conditions. Slots above the root partition become -1.
                while (--len >= 0)
                {
                    DTPartition partition = condition != null ? condition.Partition : null;
                    if (partition != null)
                    {
                        path[len] = condition.IndexInPartition;
                        condition = partition.ParentCondition;
                    }
                    else
                    {
                        path[len] = -1;
                    }
                }
            }

            return path;
        }

        /// <summary>
        /// Gets the path of the specified condition.
        /// </summary>
        /// <param name="condition">the condition to get path for.</param>
        /// <returns>the path of the condition.</returns>
        public static int[] GetConditionPath(DTCondition condition)
        {
            int[] path = GetNodePath(condition.From);
            // The condition path is the path of its source node plus one more entry for the
            // condition's own index.
            int[] path2 = new int[path.Length + 1];
            if (path.Length > 0)
            {
                Array.Copy(path, 0, path2, 0, path.Length);
            }
            path2[path.Length] = condition.IndexInPartition;
            return path2;
        }

        /// <summary>
        /// Converts the specified path to a string representation.
        /// </summary>
        /// <param name="path">the path to convert.</param>
        /// <returns>the path string representation.</returns>
        public static string PathToString(int[] path)
        {
            if (path == null)
            {
                return "<null>";
            }

            StringBuilder buf = new StringBuilder();
            buf.Append(".");
            for (int i = 0; i < path.Length; i++)
            {
                buf.Append('/');
                buf.Append(path[i]);
            }

            return buf.ToString();
        }

        /// <summary>
        /// Gets the node with the specified path in the specified decision table document.
        /// </summary>
        /// <param name="dtDocument">the decision table document.</param>
        /// <param name="path">the node path.</param>
        /// <returns>the node with the specified path.</returns>
        public static IDTNode GetNodeFromPath(DTDocument dtDocument, int[] path)
        {
            IDTNode condition = dtDocument.RootPartition;
            int len = path.Length;
            // A single -1 path marks a node with no position, and it resolves to null.
            if (len == 1 && path[0] == -1)
            {
                return null;
            }

            for (int i = 0; i < len; i++)
            {
                // Entries of -1 are skipped, so a padded path still resolves from the root
                // partition.
                if (path[i] != -1)
                {
                    // Each index picks a condition in the current partition and moves to its
                    // target. Every entry except the last must lead to a partition, or the cast
                    // fails.
                    condition = ((DTPartition) condition).Conditions[path[i]].To;
                }
            }

            return condition;
        }

        /// <summary>
        /// Gets the real depth of the node, that is the value to set in the path.
        /// </summary>
        /// <param name="node">the node to get depth for.</param>
        /// <returns>the depth of the node.</returns>
        private static int GetRealNodeDepth(IDTNode node)
        {
            DTPartition partition = node as DTPartition;
            if (partition != null)
            {
                return partition.DefinitionIndex;
            }

            DTActionSet actionSet = node as DTActionSet;
            if (actionSet == null)
            {
                return -1;
            }

            // An action set sits below every condition column, so its depth is the number of
            // condition definitions.
            return actionSet.DTDocument.ConditionDefinitions.Count;
        }

        public static string GetElementPath(DTElement element)
        {
            DTCondition condition = element as DTCondition;
            if (condition != null)
            {
                // The key of a condition is its partition's path followed by its index. Partitions
                // not under an action-set depth give the text "<null>".
                return StringExtensions.FormatString(
                    "{0}:{1}",
                    PathToString(GetNodePath(condition.Partition)),
                    condition.IndexInPartition);
            }
            DTAction action = element as DTAction;
            if (action != null)
            {
                return StringExtensions.FormatString("{0}:{1}",
                                                     GetIndexOfActionSet(action.ActionSet),
                                                     action.DefinitionId);
            }
            return null;
        }

        public static int GetActionSetCount(DTCondition condition)
        {
            if (condition != null)
            {
                // The count includes every ActionSet descendant, at any depth under the condition.
                XmlNodeList list = condition.GetElementsByTagName("ActionSet");
                return list.Count;
            }
            return 0;
        }

        /// <summary>
        /// Gets the displayed rule text for a decision table action set.
        /// </summary>
        /// <param name="actionSet">the action set to get rule text from.</param>
        /// <returns>the rule text.</returns>
        public static string GetRuleText(DTActionSet actionSet)
        {
            if (actionSet == null)
            {
                return string.Empty;
            }
            string rule = string.Empty;
            DTDocument document = actionSet.DTDocument;
            IlrVocabulary vocabulary = document.GetVocabulary();
            if (vocabulary != null)
            {
                // The rule text is produced with the vocabulary's locale. Without a vocabulary, or
                // when no syntax tree is generated, the result is an empty string.
                IlrBRLDefinition transDef = IlrBRLDefinitions.GetDefinition("ILOG/Rules/Brl/Bal60/bal", vocabulary.GetLocale());
                IlrBRLConverter transBRL = new IlrBRLConverter(vocabulary, transDef);
                IlrSyntaxTree theTree = IlrDTRuleGenerator.GetRuleAST(actionSet, false);
                if (theTree != null)
                {
                    rule = transBRL.Convert(theTree);
                }
            }
            return rule;
        }

        internal static string GetExpressionText(DTElement element)
        {
            // Gets the text element of the given condition or action.
            XmlElement textElt = XmlUtilities.GetChildElement(element, "Text");
            // Both a missing Text element and a self-closed one read as null. An element with
            // empty content reads as an empty string.
            if ((textElt == null) || textElt.IsEmpty)
            {
                return null;
            }

            return textElt.InnerText;
        }

        internal static void SetExpressionText(DTElement element, string text, bool elementRequired)
        {
            XmlElement textElt = XmlUtilities.GetChildElement(element, "Text");
            if (String.IsNullOrEmpty(text))
            {
                // An empty text removes an optional Text element. A required one is kept and
                // marked empty.
                if ((textElt != null) && !elementRequired)
                {
                    // Remove the expression element when no text available.
                    element.RemoveChild(textElt);
                }
                else if (elementRequired)
                {
                    if (textElt != null)
                    {
                        textElt.IsEmpty = true;
                    }
                    else
                    {
                        // Create the expression element when no text available.
                        element.InsertAfter(element.CreateTextElement(
                                                 "Text",
                                                 null,
                                                 false),
                                             null);
                    }
                }
            }
            else
            {
                if (textElt == null)
                {
                    // Create the expression element when no text available.
                    textElt =
                        element.CreateTextElement(
                            "Text",
                            (String) text,
                            true);
                    // InsertAfter with a null reference places the new Text element as the first
                    // child.
                    element.InsertAfter(textElt, null);
                }
                else
                {
                    // Set the inner text of the expression element.
                    SetElementText(textElt, (String) text, true);
                }
            }
        }

        internal static void SetElementText(XmlElement elt, string text, bool useCData)
        {
            if (text == null)
            {
                // A null text clears the element's children and makes it self-closing.
                elt.IsEmpty = true;
                return;
            }

            if (useCData)
            {
                XmlCDataSection cData = elt.FirstChild as XmlCDataSection;
                if (cData != null)
                {
                    cData.InnerText = (String) text;
                }
                else
                {
                    // Only the first child is replaced, so any later children remain next to the
                    // new CDATA section.
                    if (elt.FirstChild != null)
                    {
                        elt.ReplaceChild(
                                          elt.OwnerDocument.CreateCDataSection(
                                              (String) text),
                                          elt.FirstChild);
                    }
                    else
                    {
                        elt.AppendChild(elt.OwnerDocument.CreateCDataSection(
                                             (String) text));
                    }
                }
            }
            else
            {
                elt.InnerText = (String) text;
            }
        }

        /// <summary>
        /// Gets the number of input parameters for the condition definitions
        /// of the document.
        /// </summary>
        /// <param name="document">the document</param>
        /// <returns>an array containing the number of input parameters per 
        /// definition, or null if no condition definition in the document.</returns>
        public static int[] ConditionDefinitionArgumentCount(DTDocument document)
        {
            if ((document == null) ||
                    (document.ConditionDefinitions == null) ||
                    (document.ConditionDefinitions.Count == 0))
            {
                return null;
            }

            int[] argCount = new int[document.ConditionDefinitions.Count];
            int i = 0;
            foreach (DTConditionDefinition cdef in document.ConditionDefinitions)
            {
                DTExpressionDefinition expressionDef = cdef.ExpressionDefinition;
                argCount[i++] = (expressionDef != null) ? expressionDef.PlaceHolders.Count : 0;
            }

            return argCount;
        }

        /// <summary>
        /// Gets the number of input parameters for the action definitions
        /// of the document.
        /// </summary>
        /// <param name="document">the document</param>
        /// <returns>an array containing the number of input parameters per 
        /// definition, or null if no action definition in the document.</returns>
        public static int[] ActionDefinitionArgumentCount(DTDocument document)
        {
            if ((document == null) ||
                (document.ActionDefinitions == null) ||
                (document.ActionDefinitions.Count == 0))
            {
                return null;
            }

            int[] argCount = new int[document.ActionDefinitions.Count];
            int i = 0;
            foreach (DTActionDefinition adef in document.ActionDefinitions)
            {
                DTExpressionDefinition expressionDef = adef.ExpressionDefinition;
                argCount[i++] = (expressionDef != null) ? expressionDef.PlaceHolders.Count : 0;
            }

            return argCount;
        }

        /// <summary>
        /// Gets the number of declared input parameters for the condition instances.
        /// </summary>
        /// <param name="document">the document</param>
        /// <returns>an array of arrays where the outer one corresponds to condition definitions, and the 
        /// inner ones provide the number of input parameters per defined condition,
        /// or null if no condition definition in the document.</returns>
        public static int[][] ConditionInstanceArgumentCount(DTDocument document)
        {
            if ((document == null) ||
                (document.ConditionDefinitions == null) ||
                (document.ConditionDefinitions.Count == 0))
            {
                return null;
            }

            int[][] argCountCollec = new int[document.ConditionDefinitions.Count][];
            for (int i = 0; i < document.ConditionDefinitions.Count; i++)
            {
                // gets the number of condition instances.
                int count = 0;
                // The first pass only sizes the array. The second pass must visit partitions and
                // conditions in the same order so that j lines up.
                foreach (DTPartition part in document.ConditionDefinitions[i].Partitions)
                {
                    count += part.Conditions.Count;
                }

                if (count > 0)
                {
                    int[] argCount = new int[count];
                    int j = 0;
                    foreach (DTPartition part in document.ConditionDefinitions[i].Partitions)
                    {
                        foreach (DTCondition cond in part.Conditions)
                        {
                            // always return a least one - for "not specified" predicates.
                            int n = cond.Expression.PlaceHolders.Count;
                            // A condition with no placeholders still counts as 1, so a "not
                            // specified" cell takes a column and the LCM never sees 0.
                            argCount[j++] = (n == 0) ? 1 : n;
                        }
                    }

                    argCountCollec[i] = argCount;
                }
                else
                {
                    argCountCollec[i] = null;
                }
            }

            return argCountCollec;
        }

        /// <summary>
        /// Gets the maximum column count for a each condition of a document.
        /// </summary>
        /// <param name="conditionDefinitionArgumentCount">the number of input parameters for each condition definition.</param>
        /// <param name="conditionInstanceArgumentCount">the number of input parameters for each condition instance.</param>
        /// <returns>the number of columns for each definition in the document.</returns>
        public static int[] ConditionColumnCount(int[] conditionDefinitionArgumentCount, int[][] conditionInstanceArgumentCount)
        {
            if ((conditionDefinitionArgumentCount == null) || (conditionInstanceArgumentCount == null))
            {
                return null;
            }

            // An empty array of either kind gives an empty result rather than null. Only a null
            // argument yields null.
            if (conditionDefinitionArgumentCount.Length == 0 || conditionInstanceArgumentCount.Length == 0)
            {
                return new int[0];
            }

            // Gets the argument and instance count.
            int argCount = conditionDefinitionArgumentCount.Length;

            // Iterates over all parameters and compute the column counts.
            // Correctly handles the not specified cases where no predicate, no parameter instance defined.
            int[] columnCount = new int[argCount];
            for (int i = 0; i < argCount; i++)
            {
                // Gets the list of instance argument count for this parameter.
                int[] conditionArgumentCounts = conditionInstanceArgumentCount[i];

                // Gets the number of condition on this parameter.
                if (conditionArgumentCounts != null && conditionArgumentCounts.Length > 0)
                {
                    // Computes the column count by taking the Least Common Multiple of the
                    // argument count of each condition
                    int x = conditionArgumentCounts[0];
                    // Instance counts from ConditionInstanceArgumentCount are at least 1, but this
                    // array can come from elsewhere. Raising 0 to 1 keeps Lcm from dividing by
                    // zero on its first call.
                    if (x == 0)
                    {
                        x++;
                    }

                    // computes the least common multiple because of the cycle algorithm.
                    int value = Lcm(conditionDefinitionArgumentCount[i], x);

                    for (int j = 1; j < conditionArgumentCounts.Length; j++)
                    {
                        if (value == 0)
                        {
                            value = 1;
                        }

                        // This grows the column count so every instance's argument count divides
                        // it. Example: definition 2 and instances [1, 3] give Lcm(2,1)=2, then
                        // Lcm(2,3)=6 columns.
                        value = Lcm(value, conditionArgumentCounts[j]);
                    }

                    columnCount[i] = value;
                }
                else
                {
                    // With no condition instances for this definition, the column count falls back
                    // to the definition's own placeholder count.
                    columnCount[i] = conditionDefinitionArgumentCount[i];
                }
            }

            return columnCount;
        }

        /// <summary>
        /// Gets the greatest common divisor of x and y.
        /// </summary>
        /// <param name="x">the first value.</param>
        /// <param name="y">the second value.</param>
        /// <returns>the gcd.</returns>
        private static int Gcd(int x, int y)
        {
            if (y == 0)
            {
                return x;
            }

            if (x == 0)
            {
                return y;
            }

            // This is Euclid's algorithm, always reducing the larger value modulo the smaller.
            // Example: Gcd(12, 18) calls Gcd(12, 6), then Gcd(6, 0), which returns 6.
            return (x < y ? Gcd(x, y % x) : Gcd(y, x % y));
        }

        /// <summary>
        /// Gets the Lesat common multiples of values x and y.
        /// </summary>
        /// <param name="x">the first value.</param>
        /// <param name="y">the second value.</param>
        /// <returns>the lcm.</returns>
        private static int Lcm(int x, int y)
        {
            // Multiplies before dividing, so x * y can overflow int for large counts even when the
            // LCM fits. If both values are 0, Gcd returns 0 and this divides by zero. Example:
            // Lcm(4, 6) = 24 / 2 = 12.
            return x * y / Gcd(x, y);
        }

        /// <summary>
        /// Gets the value for the specified runtime property.
        /// </summary>
        /// <param name="elt">the element to get the property for.</param>
        /// <param name="propertyName">the name of the runtime property to get.</param>
        /// <param name="propertyType">the type of the value to return.</param>
        /// <param name="defaultValue">the default value to return when the property is not set.</param>
        public static object GetPersistentProperty(this DTElement elt, string propertyName,
                                                   Type propertyType, object defaultValue)
        {
            // Get the value associated with the runtime property.
            String propertyValue = elt.GetPersistentProperty(propertyName);
            // An unset property returns the default without going through deserialization.
            if (propertyValue == null)
            {
                return defaultValue;
            }

            // Deserialize the value as an XML schema value string.
            return XmlSchemaUtilities.FromXmlString(propertyValue, propertyType);
        }

        /// <summary>
        /// Sets the value for the specified runtime property.
        /// </summary>
        /// <param name="elt">the element to set the property for.</param>
        /// <param name="propertyName">the name of the runtime property to set.</param>
        /// <param name="value">the new value for the property or null to reset the property.</param>
        public static void SetPersistentProperty(this DTElement elt, string propertyName, object value)
        {
            // Serialize the value as an XML schema value string.
            elt.SetPersistentProperty(
                propertyName,
                value == null ?
                    null : XmlSchemaUtilities.ToXmlString(value));
        }

        public static IList<DTCondition> SortConditions(DTPartition partition, bool ascending)
        {
            // The partition's conditions are copied, so sorting reorders only the returned list
            // and never the partition itself.
            List<DTCondition> conditionList = new List<DTCondition>(partition.Conditions);
            // List.Sort is unstable. Stability here comes from the comparer's index tie-break, not
            // from the sort.
            if (conditionList.Count > 1)
            {
                conditionList.Sort(ascending
                                       ?
                                   ConditionComparer.Ascending
                                       : ConditionComparer.Descending);
            }
            return conditionList;
        }

        public static int Compare(DTExpressionInstance expr1, DTExpressionInstance expr2)
        {
            // Reference equality also covers two nulls. A null expression sorts before any
            // non-null one.
            if (expr1 == expr2)
            {
                return 0;
            }
            if (expr1 == null)
            {
                return -1;
            }
            if (expr2 == null)
            {
                return 1;
            }

		    // Compares the expression values.
		    int result = 0;
		    int count1 = expr1.PlaceHolders.Count;
		    int count2 = expr2.PlaceHolders.Count;
            int n = System.Math.Min(count1, count2);
            // Parameters are compared left to right, and the loop stops at the first difference.
            for (int i = 0; i < n && result == 0; i++)
            {
                result = CompareExpressionParameter(expr1, expr2, i);
            }

            if (result == 0)
            {
                // When the shared parameters are equal, the expression with fewer placeholders
                // sorts first.
                result = count1 - count2;
            }

		    return result;
        }

        private static int CompareExpressionParameter(
            DTExpressionInstance expr1,
            DTExpressionInstance expr2,
                int paramIndex)
        {
            try
            {
                return ExpressionHelper.Compare(
                    expr1.BrlExpressionInstance.GetParameter(paramIndex),
                    expr2.BrlExpressionInstance.GetParameter(paramIndex));
            }
            catch
            {
                // As a fall back, compare the strings of the parameters.
                return string.Compare(expr1.GetParameterText(paramIndex),
                                      expr2.GetParameterText(paramIndex));
            }
        }

        public static IDictionary<DTModelElement, string> ComputeContentElementKeys(DTModel model)
        {
            Dictionary<DTModelElement, string> result = new Dictionary<DTModelElement, string>();

            CollectElementKeys(model.GetRootPartition(),
                               new StringBuilder(),
                               result);

            return result;
        }

        private static void CollectElementKeys(DTModelElement element,
                                               StringBuilder prefix,
                                               IDictionary<DTModelElement, string> result)
        {
            ILOG.Rules.Dt.Model.Common.DTPartition partition = element as ILOG.Rules.Dt.Model.Common.DTPartition;
            if (partition != null)
            {
                // The key of a partition is its parent's key plus "/". Conditions then append
                // their index, so the second condition of the root partition gets "/1".
                prefix.Append(PartitionTag);
                // Dictionary.Add throws on a duplicate element. Each model element must therefore
                // be reached only once from the root.
                result.Add(partition, prefix.ToString());
                IList<ILOG.Rules.Dt.Model.Common.DTCondition> conditions = partition.GetConditionList();
                for (int i = 0, size = conditions.Count;
                     i < size; i++)
                {
                    ILOG.Rules.Dt.Model.Common.DTCondition condition = conditions[i];
                    // The prefix builder is shared across the whole recursion. Every branch must
                    // trim it back to this length after recursing, or sibling keys would inherit a
                    // cousin's suffix.
                    int initLength = prefix.Length;
                    prefix.Append(i);
                    result.Add(condition, prefix.ToString());
                    CollectElementKeys(
                        condition.GetNextStatement(),
                        prefix,
                        result);
                    prefix.Length = initLength;
                }
            }
            else
            {
                ILOG.Rules.Dt.Model.Common.DTActionSet actionSet = element as ILOG.Rules.Dt.Model.Common.DTActionSet;
                if (actionSet != null)
                {
                    prefix.Append(ActionSetTag);
                    result.Add(actionSet, prefix.ToString());
                    IList<ILOG.Rules.Dt.Model.Common.DTAction> actions = actionSet.GetActionList();
                    for (int i = 0, size = actions.Count; i < size; i++)
                    {
                        ILOG.Rules.Dt.Model.Common.DTAction action = actions[i];
                        int initLength = prefix.Length;
                        prefix.Append("(");
                        // Action keys end with the definition id in parentheses, for example
                        // "/0/A(id)". The key is unique only while an action set has at most one
                        // action per definition.
                        prefix.Append(((ILOG.Rules.Dt.Model.Common.DTDefinition) action.GetDefinition()).GetId());
                        prefix.Append(")");

                        result.Add(action, prefix.ToString());
                        prefix.Length = initLength;
                    }
                }
            }
        }

        #endregion

        #region Private methods

        #endregion

        #region Private fields

        private const string PartitionTag = "/";
        
        private const string ActionSetTag = "/A";

        #endregion

        #region Private classes

        /// <summary>
        /// A comparer of conditions based on their expression.
        /// </summary>
        private class ConditionComparer : IComparer<DTCondition>
        {
            #region Private members

            /// <summary>
            /// Whether its ordering is ascending.
            /// </summary>
            private readonly bool _ascending;

            /// <summary>
            /// Constructs a condition comparer.
            /// </summary>
            /// <param name="ascending">whether its ordering is ascending.</param>
            private ConditionComparer(bool ascending)
            {
                _ascending = ascending;
            }

            public int Compare(DTCondition condition1, DTCondition condition2)
            {
                DTExpressionInstance expr1 = condition1.Expression;
                DTExpressionInstance expr2 = condition2.Expression;
                int result;
                if (expr1 == expr2)
                {
                    result = 0;
                }
                else if (expr1 == null)
                {
                    result = -1;
                }
                else if (expr2 == null)
                {
                    result = 1;
                }
                else
                {
                    // Not specified are always at the end.
                    if (expr1.IsOtherwisePredicate)
                    {
                        // An otherwise condition returns 1 directly, so it skips the descending
                        // negation below. It therefore stays last in both sort orders. If both are
                        // otherwise, expr1 wins this check, which is not symmetric.
                        return 1;
                    }
                    if (expr2.IsOtherwisePredicate)
                    {
                        return -1;
                    }

                    // Two conditions with no meaningful expression keep their partition order.
                    // Conditions without a meaningful expression come after meaningful ones in
                    // either direction, because these returns also bypass the negation.
                    if (!expr1.IsExpressionMeaningful && !expr2.IsExpressionMeaningful)
                    {
                        return condition1.IndexInPartition - condition2.IndexInPartition;
                    }
                    if (!expr1.IsExpressionMeaningful)
                    {
                        return 1;
                    }
                    if (!expr2.IsExpressionMeaningful)
                    {
                        return -1;
                    }

                    // Compares the expression values.
                    result = DTUtilities.Compare(expr1, expr2);
                    if (result == 0)
                    {
                        // Equal values fall back to partition order. This tie-break returns early,
                        // so it is ascending even in a descending sort, which keeps the result
                        // stable.
                        return condition1.IndexInPartition - condition2.IndexInPartition;
                    }
                }

                // Negation applies only to results from the null checks and the value comparison.
                // The early returns above keep their order regardless of direction.
                if (!_ascending)
                {
                    return -result;
                }

                return result;
            }

            #endregion

            #region Static members

            private static readonly ConditionComparer _ascendingConditionComparer = new ConditionComparer(true);

            private static readonly ConditionComparer _descendingConditionComparer = new ConditionComparer(false);

            public static ConditionComparer Ascending
            {
                get { return _ascendingConditionComparer; }
            }

            public static ConditionComparer Descending
            {
                get { return _descendingConditionComparer; }
            }

            #endregion
        }

        #endregion
    }
}
