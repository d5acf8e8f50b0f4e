namespace ILOG.Rules.Parser
{

    using System;
    using System.Collections.Generic;
    using ILOG.Rules.Brl;
    using ILOG.Rules.Brl.SyntaxTree;
    using ILOG.Rules.Vocabulary.Model;
    using ILOG.Rules.Vocabulary.Model.Bom;
    using ILOG.CoreRuleEngine;
    using ILOG.CoreRuleEngine.Bom;

    /// <summary>
    /// Common utility methods / algorithms for BRL parsers.
    /// </summary>
    /// <since>6.0</since>
    public static class RuleParserUtilities
    {
        /// <summary>
        /// Get all Business Model model elements used by this business rule.
        /// </summary>
        /// <param name="syntaxTree">The business rule's syntaxTree</param>
        /// <returns>List of business model elements used by this business rule.</returns>
        public static List<IlrModelElement> CollectModelElements(IlrSyntaxTree syntaxTree)
        {
            List<IlrModelElement> modelElements = new List<IlrModelElement>();
            // The cast throws InvalidCastException when the tree's vocabulary is not a BOM
            // vocabulary.
            IlrBOMVocabulary vocabulary = (IlrBOMVocabulary)syntaxTree.GetVocabulary();
            // Only vocabulary nodes are visited. The same element can occur many times, so every
            // add below checks Contains first. The result keeps first-use order and has no
            // duplicates.
            IlrSyntaxTree.Iterator iterator = syntaxTree.GetIterator(IlrSyntaxTreeType.VOCABULARY);
            while (iterator.HasNext())
            {
                IlrSyntaxTree.Node node = (IlrSyntaxTree.Node)iterator.Next();
                IlrVocabularyElement elem = IlrSyntaxTreeHelper.FindVocabularyElement(node, vocabulary);
                if (elem is IlrSentence)
                {
                    // A sentence contributes the member that backs its fact type, not the sentence
                    // itself.
                    IlrMember member = vocabulary.GetMember(((IlrSentence)elem).GetFactType());
                    if (!modelElements.Contains((IlrModelElement)member))
                    {
                        modelElements.Add((IlrModelElement)member);
                    }
                }
                else if (elem is IlrConcept)
                {
                    // A concept contributes the class it is mapped to.
                    IlrClass clazz = vocabulary.GetClass((IlrConcept)elem);
                    if (!modelElements.Contains((IlrModelElement)clazz))
                    {
                        modelElements.Add((IlrModelElement)clazz);
                    }
                }
                else if (elem is IlrConceptInstance)
                {
                    IlrClass clazz = vocabulary.GetClass(vocabulary.GetConcept((IlrConceptInstance)elem));
                    string instanceName = ((IlrConceptInstance)elem).GetIdentifier();
                    // The attribute name is the part after the first '/'. For "Color/Red" it is
                    // "Red". With no '/', IndexOf gives -1, so the whole identifier is used.
                    string attributeName = instanceName.Substring(instanceName.IndexOf('/') + 1);
                    IlrAttribute attr = clazz.GetAttribute(attributeName);
                    // An instance whose class has no attribute of that name is skipped.
                    if (attr != null && !modelElements.Contains((IlrModelElement)attr))
                    {
                        modelElements.Add((IlrModelElement)attr);
                    }
                }
            }
            return modelElements;
        }

        /// <summary>
        /// Get all the vocabulary items used in this business rule.
        /// </summary>
        /// <param name="syntaxTree">syntaxTree to get vocabulary items from.</param>
        /// <returns>A list of vocabulary elements used by a given business rule.</returns>
        public static List<IlrVocabularyElement> CollectVocabularyElements(IlrSyntaxTree syntaxTree)
        {
            List<IlrVocabularyElement> vocabElements = new List<IlrVocabularyElement>();
            IlrVocabulary vocabulary = syntaxTree.GetVocabulary();
            IlrSyntaxTree.Iterator iterator = syntaxTree.GetIterator(IlrSyntaxTreeType.VOCABULARY);
            while (iterator.HasNext())
            {
                IlrSyntaxTree.Node node = (IlrSyntaxTree.Node)iterator.Next();
                // Only sentences, concepts and concept instances are kept. Other elements and
                // unresolved nodes (null) are dropped.
                IlrVocabularyElement elem = IlrSyntaxTreeHelper.FindVocabularyElement(node, vocabulary);
                if (elem is IlrSentence && !vocabElements.Contains((IlrVocabularyElement)elem))
                {
                    vocabElements.Add((IlrVocabularyElement)elem);
                }
                else if (elem is IlrConcept && !vocabElements.Contains((IlrVocabularyElement)elem))
                {
                    vocabElements.Add((IlrVocabularyElement)elem);
                }
                else if (elem is IlrConceptInstance && !vocabElements.Contains((IlrVocabularyElement)elem))
                {
                    vocabElements.Add((IlrVocabularyElement)elem);
                }
            }
            return vocabElements;
        }

        /// <summary>
        /// Get region at a given position.
        /// </summary>
        public static RuleTextRegion GetRegionAt(System.Collections.ICollection regions, int offset)
        {
            foreach (RuleTextRegion region in regions)
            {
                // The start bound is inclusive and the end bound strict. A region at offset 5 ending
                // at 8 matches offsets 5, 6 and 7, never its own end. The first matching region in
                // the collection's order wins.
                if (region.Offset <= offset && offset < region.End)
                {
                    return region;
                }
            }
            return null;
        }

        /// <summary>
        /// Get next place holder starting at or after offset.
        /// </summary>
        /// <param name="placeHolders">The place holders (which are sorted by offset).</param>
        /// <param name="offset">The offset.</param>
        /// <param name="cycle">If true, returns the first place holder when offset is after the end of the last place holder.</param>
        public static RulePlaceHolder GetNextPlaceHolder(IList<RulePlaceHolder> placeHolders, int offset, bool cycle)
        {
            RulePlaceHolder placeHolder = null;
            foreach (RulePlaceHolder each in placeHolders)
            {
                // The first placeholder starting at or after the offset wins and stops the search.
                // This needs the list sorted by offset.
                if (each.Offset >= offset)
                {
                    placeHolder = each;
                    break;
                }
                else if (each.Offset <= offset && offset < each.End)
                {
                    placeHolder = each;
                }
            }
            if (placeHolder == null)
            {
                // With cycle set and nothing found, the search wraps to the first placeholder. An
                // empty list always gives null.
                if (cycle && placeHolders.Count > 0)
                {
                    placeHolder = placeHolders[0];
                }
            }
            return placeHolder;
        }

        /// <summary>
        /// Get next place holder strictly before offset.
        /// </summary>
        /// <param name="placeHolders">The place holders (which are sorted by offset).</param>
        /// <param name="offset">The offset.</param>
        /// <param name="cycle">If true, returns the last place holder when offset is before the start of the first place holder.</param>
        public static RulePlaceHolder GetPreviousPlaceHolder(IList<RulePlaceHolder> placeHolders, int offset, bool cycle)
        {
            RulePlaceHolder placeHolder = null;
            // The scan runs backwards, so the nearest placeholder wins. This relies on the list
            // being sorted by offset.
            for (int i = placeHolders.Count - 1; i >= 0; i--)
            {
                RulePlaceHolder each = placeHolders[i];
                // Ending strictly before the offset counts as previous. A placeholder ending
                // exactly at the offset does not.
                if (each.End < offset)
                {
                    placeHolder = each;
                    break;
                }
                else if (each.Offset <= offset && offset < each.End)
                {
                    placeHolder = each;
                }
            }
            if (placeHolder == null)
            {
                // With cycle set and nothing found, the search wraps to the last placeholder.
                if (cycle && placeHolders.Count > 0)
                {
                    placeHolder = placeHolders[placeHolders.Count - 1];
                }
            }
            return placeHolder;
        }

        /// <summary>
        /// Collect all place holders in the syntax tree.
        /// </summary>
        /// <param name="syntaxTree">the syntax tree to look for placeholders.</param>
        /// <param name="placeHolders">the list of placeholders to stuff (or null create it)</param>
        public static List<RulePlaceHolder> CollectPlaceHolders(IlrSyntaxTree syntaxTree, List<RulePlaceHolder> placeHolders)
        {
            if (placeHolders == null)
            {
                placeHolders = new List<RulePlaceHolder>();
            }
            else
            {
                // A list passed in is reused and emptied first, so it only ever holds this tree's
                // placeholders.
                placeHolders.Clear();
            }
            if (syntaxTree != null && syntaxTree.HasPlaceHolders())
            {
                IlrSyntaxTree.Iterator iterator = new IlrSyntaxTree.Iterator(syntaxTree);
                while (iterator.HasNext())
                {
                    IlrSyntaxTree.Node node = (IlrSyntaxTree.Node)iterator.NextNode();
                    // Placeholders inserted by error recovery are not real user placeholders and
                    // are left out.
                    if (node.IsPlaceHolder() && (!node.IsErrorRecovery()))
                    {
                        placeHolders.Add(new RulePlaceHolder(node));
                    }
                }
            }
            // Next/previous navigation needs offset order. This relies on RulePlaceHolder being
            // comparable.
            placeHolders.Sort();
            return placeHolders;
        }

        /// <summary>
        /// Get suggestion for a specific error.
        /// </summary>
        public static string GetShortSuggestionText(RuleParsingError error,
                                                    IlrBRLMarkerFixProposal proposal)
        {
            IlrBRLMarkerFixTextCorrection[] corrections = proposal.GetTextCorrections();
            // Proposals on one single text correction replacing exactly the error entity, are shortened to the replacement text.
            if (corrections.Length == 1)
            {
                IlrBRLMarkerFixTextCorrection correction = (IlrBRLMarkerFixTextCorrection)corrections[0];
                if (correction.GetOffset() == error.Offset && correction.GetLength() == error.Length)
                {
                    string replacement = correction.GetReplacementText();
                    // An empty replacement, such as a pure deletion, has no useful short form. It
                    // falls back to the proposal's display string.
                    if ((replacement != null) && (replacement.Length > 0))
                    {
                        return replacement;
                    }
                }
            }
            return proposal.GetDisplayString();
        }
    }
}
