using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using ILOG.Rules.Brl;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Brl.Value.Descriptor;
using ILOG.Rules.BusinessModel.Value;
using ILOG.Rules.Dt;
using ILOG.Rules.Dt.Expression;
using ILOG.Rules.Dt.Model;
using ILOG.Rules.Dt.Model.Expression;
using ILOG.Rules.Dt.Model.Services;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Vocabulary.Model.Helper;

namespace ILOG.Rules.Dtx
{
    /// <summary>
    /// This class provides some utility methods for BRL expressions in a decision table.
    /// </summary>
    public static class DTExpressionUtilities
    {
        /// <summary>
        /// Gets the predicate operators that can be displayed in the editor to construct a predictate expression.
        /// </summary>
        /// <param name="exprDefinition">The expression definition.</param>
        /// <returns>A list of descriptors of predicate operators or <code>null</code> if predicates are not supported.</returns>
        public static IList<IlrDTPredicateDescriptor> GetPredicateOperators(DTExpressionDefinition exprDefinition)
        {
            // A definition without a BRL definition has no holder concept, so predicates are
            // reported as unsupported by returning null.
            if (exprDefinition.BrlExpressionDefinition != null)
            {
                IlrConcept holderRoleConcept = exprDefinition.BrlExpressionDefinition.GetHolderRoleConcept();
                if (holderRoleConcept != null)
                {
                    // The provider is chosen per vocabulary locale, so operator descriptors follow
                    // the language of the concept's vocabulary.
                    CultureInfo locale = holderRoleConcept.GetVocabulary().GetLocale();
                    return IlrDTPredicateProvider.GetProvider(locale).GetPredicateDescriptors(holderRoleConcept.GetVocabulary(), holderRoleConcept);
                }
            }
            return null;
        }

        /// <summary>
        /// This method is aimed at UI and display text of a BAL expression.
        /// It will be called by GridEditingController.
        /// Other API shouldn't call this method.
        /// </summary>
        /// <param name="context">The DTC context.</param>
        /// <param name="text">The text that need to converted to param text.</param>
        /// <param name="concept">The expected concept, if text is a literal.</param>
        /// <param name="isCollection">Try to convert text to a collection or not.</param>
        /// <returns>The converted param text.</returns>
        public static string ToParamText(DTContext context, string text, IlrConcept concept, bool isCollection)
        {
            // Convert text to a BAL literal.
            if (isCollection)
            {
                // Text that already starts and ends with the collection delimiters is passed
                // through unchanged, so converting twice does not wrap it twice.
                if (!HasCollectionDecorations(context, text))
                {
                    // A total hack to support '{...}' and '<..>' convention for literal collections.
                    // IlrDTExpressionManager doesn't provider any API to support this yet.
                    String sep = ExpressionHelper.GetCollectionSeparator(context);
                    // Splitting keeps empty entries, so "a,,b" yields three items and the empty
                    // middle item is still quoted or decorated.
                    String[] texts = text.Split(new string[] { sep }, StringSplitOptions.None);

                    // Capacity is doubled because quoting, prefixes and suffixes can only lengthen
                    // each item.
                    StringBuilder builder = new StringBuilder(text.Length * 2);
                    texts.StringConcat(sep, (s) => GetParamText(s.Trim(), concept, context), builder);
                    // The joined items are trimmed before decorating, so leading or trailing
                    // blanks never end up inside the delimiters.
                    text = ExpressionHelper.AddCollectionDecorations(context, builder.ToString().Trim());
                }
            }
            else
            {
                text = GetParamText(text.Trim(), concept, context);
            }
            return text;
        }

        /// <summary>
        /// Only a matching start and end are checked, so unbalanced inner delimiters are not
        /// detected here.
        /// </summary>
        private static bool HasCollectionDecorations(DTContext context, string text)
        {
            String template = ExpressionHelper.GetCollectionTemplate(context);
            // The template marks the item position with "<...>"; the text before it is the opening
            // delimiter and the text after it is the closing one. For "{<...>}" that gives "{" and
            // "}".
            int index = template.IndexOf("<...>");
            String first = (index >= 0) ? template.Substring(0, index) : "{";
            // The value 5 is the length of "<...>". Without the marker, braces are used as the
            // default delimiters.
            String last = (index >= 0) ? template.Substring(index + 5) : "}";
            return (text.StartsWith(first) && text.EndsWith(last));
        }

        /// <summary>
        /// A utility method to convert a text that is suitable for IlrDTExpressionManager
        /// to the one that is expected in UI. Should not be called by  API consumers.
        /// </summary>
        /// <param name="context">The DTC context.</param>
        /// <param name="isCollection">Try to convert text to a collection or not.</param>
        /// <param name="concept">The expected concept, if text is a literal.</param>
        /// <param name="text">The text that need to converted.</param>
        /// <returns>The converted display text.</returns>
        public static string ToDisplayText(DTContext context, string text, IlrConcept concept, bool isCollection)
        {
            // Convert text to a BAL literal.
            if (isCollection)
            {
                // Decorations are removed before splitting, so the first and last items do not
                // keep the braces.
                text = ExpressionHelper.RemoveCollectionDecorations(context, text);

                // A total hack to support '{...}' and '<..>' convention for literal collections.
                // IlrDTExpressionManager doesn't provider any API to support this yet.
                String sep = ExpressionHelper.GetCollectionSeparator(context);
                String[] texts = text.Split(new string[] { sep }, StringSplitOptions.None);

                StringBuilder builder = new StringBuilder(text.Length * 2);
                texts.StringConcat(sep, (s) => GetDisplayText(s.Trim(), concept, context), builder);
                // Unlike ToParamText, the joined result is not trimmed and not re-decorated, so
                // the display form is the bare separated list.
                text = builder.ToString();
            }
            else
            {
                text = GetDisplayText(text.Trim(), concept, context);
            }
            return text;
        }

        /// <summary>
        /// A decorated descriptor takes its category from the referenced concept but keeps its own
        /// prefix and suffix. A BOM descriptor supplies its own description. Any other descriptor
        /// falls back to a plain category with no prefix or suffix.
        /// </summary>
        private static IValueDescription GetValueDescription(IlrConcept concept, DTContext context)
        {
            IlrValueDescriptor descriptor = IlrBRLDefinitionHelper.GetValueDescriptor(concept, null, context.GetVocabulary());
            if (descriptor is IlrDecoratedValueDescriptor)
            {
                IlrConcept refConcept = ((IlrDecoratedValueDescriptor)descriptor).GetReferenceDescriptor().GetConcept();
                LiteralValueCategory category = GetValueCategory(refConcept);
                String prefix = ((IlrDecoratedValueDescriptor)descriptor).GetPrefix();
                String suffix = ((IlrDecoratedValueDescriptor)descriptor).GetSuffix();
                return new DefaultValueDescription(category, prefix, suffix, null);
            }
            if (descriptor is BomValueDescriptor)
            {
                return ((BomValueDescriptor)descriptor).GetValueDescription(context.GetExpressionManager().GetBALDefinition());
            }
            return new DefaultValueDescription(GetValueCategory(concept), null, null, null);
        }

        /// <summary>
        /// Gets the value category for a given concept.
        /// </summary>
        /// <param name="concept">A concept.</param>
        /// <returns>A literal value category.</returns>
        private static LiteralValueCategory GetValueCategory(IlrConcept concept)
        {
            // A null concept maps to Custom, which makes both conversions return the text
            // unchanged.
            if (concept != null)
            {
                // The order of these tests decides the category when a concept matches more than
                // one kind.
                if (DTUtilities.IsString(concept))
                {
                    return LiteralValueCategory.String;
                }
                if (DTUtilities.IsCharacter(concept))
                {
                    return LiteralValueCategory.Character;
                }
                if (IlrVocabularyHelper.IsNumber(concept))
                {
                    return LiteralValueCategory.Number;
                }
                if (DTUtilities.IsDate(concept))
                {
                    return LiteralValueCategory.Date;
                }
            }
            return LiteralValueCategory.Custom;
        }

        private static String GetDisplayText(String text, IlrConcept concept, DTContext context)
        {
            IValueDescription description = GetValueDescription(concept, context);
            // Without a description the text is treated as a string and unquoted.
            if (description == null)
            {
                return UnquoteString(text);
            }
            if (description.ValueCategory == LiteralValueCategory.Custom)
            {
                return text;
            }
            String valuePrefix = description.GetValuePrefix(context.GetDTRuleElement().GetLocale());
            String valueSuffix = description.GetValueSuffix(context.GetDTRuleElement().GetLocale());
            text = text.Trim();
            // The prefix and suffix are stripped only when present, and only one occurrence of
            // each is removed.
            int startIndex = (!String.IsNullOrEmpty(valuePrefix) && text.StartsWith(valuePrefix)) ? valuePrefix.Length : 0;
            int length = text.Length - startIndex - ((!String.IsNullOrEmpty(valueSuffix) && text.EndsWith(valueSuffix)) ? valueSuffix.Length : 0);
            // The length shrinks only when a prefix or suffix was matched, so Substring runs only
            // in that case.
            if (length < text.Length)
            {
                text = text.Substring(startIndex, length).Trim();
            }
            // Quotes are removed after the prefix and suffix, because the quotes sit inside them
            // in the parameter form. For example, "$ "5" USD" becomes "5" and then 5.
            if (description.ValueCategory == LiteralValueCategory.String)
            {
                text = UnquoteString(text);
            }
            else if (description.ValueCategory == LiteralValueCategory.Character)
            {
                text = UnquoteCharacter(text);
            }
            return text;
        }

        private static String GetParamText(String text, IlrConcept concept, DTContext context)
        {
            IValueDescription description = GetValueDescription(concept, context);
            if (description == null)
            {
                // This mirrors GetDisplayText: without a description, the text is quoted as a
                // string.
                return QuoteString(text);
            }
            if (description.ValueCategory == LiteralValueCategory.Custom)
            {
                return text;
            }
            String valuePrefix = description.GetValuePrefix(context.GetDTRuleElement().GetLocale());
            String valueSuffix = description.GetValueSuffix(context.GetDTRuleElement().GetLocale());
            bool hasValuePrefix = !String.IsNullOrEmpty(valuePrefix);
            bool hasValueSuffix = !String.IsNullOrEmpty(valueSuffix);

            // Warning: this works only for prefixes or suffixes that do not contain quotes.
            bool hasSimpleLiteral = ((hasValuePrefix && text.StartsWith(valuePrefix)) || (hasValueSuffix && text.EndsWith(valueSuffix)));
            // Text that already carries the prefix or suffix is taken as complete and is neither
            // quoted nor decorated again.
            if (hasSimpleLiteral)
            {
                return text;
            }
            if (description.ValueCategory == LiteralValueCategory.String)
            {
                text = QuoteString(text);
            }
            else if (description.ValueCategory == LiteralValueCategory.Character)
            {
                text = QuoteCharacter(text);
            }
            if (hasValuePrefix || hasValueSuffix)
            {
                // This builds "prefix value suffix" with single spaces. With only one of the two,
                // a blank is left on that side, and ToParamText trims only the outer collection
                // result.
                text = StringExtensions.FormatString("{1} {0} {2}", text, valuePrefix, valueSuffix);
            }
            return text;
        }

        /// <summary>
        /// Quotes a string if needed.
        /// </summary>
        /// <param name="str">A possibly quoted string.</param>
        /// <returns>A quoted string.</returns>
        public static String QuoteString(String str)
        {
            if (str == null)
            {
                return null;
            }
            str = str.Trim();
            // The text is wrapped when it is shorter than 2 characters or not enclosed in double
            // quotes. Text ending in an escaped quote (\") is treated as unquoted, so "abc\""
            // becomes wrapped again.
            if (str.Length < 2 || str[0] != '\"' || str[str.Length - 1] != '\"' || str.EndsWith("\\\""))
            {
                str = StringExtensions.FormatString("\"{0}\"", str);
            }
            return str;
        }

        // Same as QuoteString, but for Character
        private static String QuoteCharacter(String str)
        {
            if (str == null)
            {
                return null;
            }
            str = str.Trim();
            // These are the same rules as QuoteString, using single quotes and an escaped \'.
            if (str.Length < 2 || str[0] != '\'' || str[str.Length - 1] != '\'' || str.EndsWith("\\'"))
            {
                str = StringExtensions.FormatString("'{0}'", str);
            }
            return str;
        }

        /// <summary>
        /// Unquotes a string if needed.
        /// </summary>
        /// <param name="str">A quoting string.</param>
        /// <returns>An unquoted string.</returns>
        public static String UnquoteString(String str)
        {
            if (str == null)
            {
                return null;
            }
            str = str.Trim();
            // A lone quote character passes both tests, so Substring(1, -1) would throw on "\"".
            if (!str.StartsWith("\"") || !str.EndsWith("\""))
            {
                return str;
            }
            // Only one outer pair is removed, and escapes inside are left untouched.
            return str.Substring(1, str.Length - 2);
        }

        // Same as UnquoteString, but for Character
        public static String UnquoteCharacter(String str)
        {
            if (str == null)
            {
                return null;
            }
            str = str.Trim();
            if (!str.StartsWith("'") || !str.EndsWith("'"))
            {
                return str;
            }
            // As in UnquoteString, a single "'" reaches Substring with a negative length.
            return str.Substring(1, str.Length - 2);
        }

        /// <summary>
        /// Normalizes a condition expression that was asserted by the constructor IlrDTConditionExpression.
        /// </summary>
        /// <param name="exprMgr">The expression manager associated with a decision table.</param>
        /// <param name="exprText">The expression to normalize.</param>
        /// <returns><code>true</code> if the given expression is normalized in the effect of this call.</returns>
        public static bool NormalizeConditionDefinition(IlrDTExpressionManager exprMgr, ref string exprText)
        {
            // A workaround because IlrConditionExpressionDefinition doesn't throw any exception
            // if the given text is not an expression.

            // A real sentence returns false.
            // A literal "true" returns false.
            // Any predicate returns true.
            // "belongs to"/"belongs to: all"/"belongs to: any" returns false. 
            ExpressionDefinition def = exprMgr.CreateDefinitionExpression(exprText, null);

            // Check if the definition is predicate
            if (IsPredicateWithNoPlaceHolder(def))
            {
                // Building the condition definition may throw on input the first parse accepted.
                // Any failure reports the text as not normalized and leaves exprText unchanged.
                try
                {
                    IlrSyntaxTree syntaxTree = def.GetSyntaxTree();
                    def = (ExpressionDefinition)exprMgr.NewConditionExpressionDefinition(exprText, syntaxTree, null);
                    // normalize the imput
                    exprText = def.GetExpressionText();
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Only error-free predicate trees with no placeholders qualify. Incomplete or recovered
        /// parses are never normalized.
        /// </summary>
        private static bool IsPredicateWithNoPlaceHolder(ExpressionDefinition definition)
        {
            IlrSyntaxTree ast = definition.GetSyntaxTree();
            return ast != null && !ast.HasErrorRecovery() && ExpressionHelper.IsPredicate(ast.GetRoot()) && !(ast.HasPlaceHolders());
        }

        /// <summary>
        /// Gets the fact type sentence whose category is <code>IlrSentenceCategory.NAVIGATION_LITERAL</code>.
        /// </summary>
        /// <param name="factType">A fact type.</param>
        /// <returns>
        /// The sentence whose category is <code>IlrSentenceCategory.NAVIGATION_LITERAL</code> or<code>null</code> if such a sentence does not exist.
        /// </returns>
        public static IlrSentence GetPredicateSentence(IlrFactType factType)
        {
            IList c = factType.GetSentences();
            // A fact type with no sentence list has no predicate sentence, so null is returned.
            if (c == null)
            {
                return null;
            }
            // When several sentences have this category, the first one in list order is returned.
            return c.Cast<IlrSentence>().FirstOrDefault<IlrSentence>((IlrSentence s) => s.GetCategory() == IlrSentenceCategory.NAVIGATION_LITERAL);
        }

        /// <summary>
        /// Gets the list of regions to freeze. BAL regions are listed by an ordered list of XPath representations.
        /// </summary>
        /// <param name="expression">A BAL expression text region of the decision table.</param>
        /// <param name="condition">True if the BAL expression text is a condition element.</param>
        /// <returns>The list of regions to freeze.</returns>
        public static string[] GetFrozenRegionList(IlrDTExpressionText expression, bool condition)
        {
            string[] fil = null;
            // Any failure while computing the regions is swallowed, and the method returns null,
            // as it does for non-ExpressionInstance input.
            try
            {
                ExpressionInstance exprInst = expression as ExpressionInstance;
                if (exprInst != null)
                {
                    // To avoid referencing the internal files in .NET
                    // with FxCop and because this stuff is incubation,
                    // the list of the frozen regions for a BAL expression of
                    // a decision table is returned by an ordered list of XPath
                    // representations.
                    IList<IlrBRLTemplateInfo> flist = condition 
                        ? ExpressionHelper.ComputeFreezeForConditionExpressionInstance(exprInst) 
                        : ExpressionHelper.ComputeFreezeForActionExpressionInstance(exprInst);
                    // The XPath order follows the order of the computed region list.
                    fil = flist.Select(info => info.GetXPath()).ToArray();
                }
            }
            catch (Exception)
            {
            }
            return fil;
        }

        /// <summary>
        /// Gets an expression definition.
        /// </summary>
        /// <param name="expressionManager">The expression manager of the decision table.</param>
        /// <param name="condition">True if the BAL expression text is a condition element.</param>
        /// <returns>The BAL expression definition.</returns>
        public static ExpressionDefinition CreateBrlExpressionDefinition(IlrDTExpressionManager expressionManager, bool condition)
        {
            // The new definition starts from the default placeholder text for a condition or an
            // action.
            string expressionString = ExpressionHelper.GetDefaultPlaceHolder(expressionManager, condition);
            return expressionManager.CreateDefinitionExpression(expressionString, null);
        }
    }
}
