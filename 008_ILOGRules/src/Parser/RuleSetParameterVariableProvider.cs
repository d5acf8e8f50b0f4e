/*
 * Exposes ruleset parameters as BRL variables, so the rule parser can resolve parameter names. The
 * provider copies each parameter into a name-keyed dictionary when it is constructed; GetVariable
 * and Visit then wrap a parameter in a fresh nested RuleSetParameterVariable for the requested
 * vocabulary. That wrapper works out its concept and cardinality lazily: the first GetConcept or
 * GetCardinality call runs ResolveType, which maps the parameter's type name through the
 * vocabulary's object model and falls back to the generic object value type when nothing matches.
 * Variables report themselves as external ruleset parameters, assignable only when the parameter
 * mode has the Out bit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ILOG.J2CsMapping.Collections;

using ILOG.J2CsMapping.Text;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Brl.Semantic;
using ILOG.Rules.Model;
using ILOG.Rules.Vocabulary.Model.Bom;
using ILOG.Rules.Vocabulary.Model.Helper;
using ILOG.Rules.Vocabulary.Model;
using ILOG.CoreRuleEngine.Bom;

namespace ILOG.Rules.Parser
{
    public class RuleSetParameterVariableProvider : IlrBRLVariableProvider
    {
        /// <summary>
        /// Keyed by parameter name with the default case-sensitive comparer; it holds new
        /// RuleSetParameter objects built from each source's name, type and mode.
        /// </summary>
        private readonly IDictionary<string, RuleSetParameter> rulesetParameters;

        public RuleSetParameterVariableProvider(RuleModel ruleModel)
        {
            if (ruleModel == null)
            {
                throw new ArgumentNullException("ruleModel");
            }

            // A later parameter with the same name replaces an earlier one, because the indexer
            // assigns instead of adding.
            rulesetParameters = new Dictionary<string, RuleSetParameter>();
            foreach (RuleSetParameter parameter in ruleModel.Parameters)
            {
                rulesetParameters[parameter.Name] = new RuleSetParameter(parameter.Name, parameter.Type, parameter.Mode);
            }
        }

        public RuleSetParameterVariableProvider(IEnumerable<RuleSetParameter> ruleSetParameters)
        {
            // Same name-keyed copying as the RuleModel constructor, so duplicate names again keep
            // the last one.
            rulesetParameters = new Dictionary<string, RuleSetParameter>();
            foreach (RuleSetParameter parameter in ruleSetParameters)
            {
                rulesetParameters[parameter.Name] = new RuleSetParameter(parameter.Name, parameter.Type, parameter.Mode);
            }
        }


        #region IlrBRLVariableProvider implementation

        IlrBRLVariable IlrBRLVariableProvider.GetVariable(IlrVocabulary vocabulary, string name)
        {
            RuleSetParameter parameter;
            // Unknown names return null instead of throwing; each successful call builds a new
            // variable, so resolved type information is not shared between calls.
            if (!rulesetParameters.TryGetValue(name, out parameter))
                return null;
            return new RuleSetParameterVariable(parameter, vocabulary);
        }

        bool IlrBRLVariableProvider.Visit(IlrVocabulary vocabulary, IlrBRLVariableProvider_Constants.Visitor visitor)
        {
            // Stops and returns false as soon as the visitor declines a variable; visiting follows
            // the dictionary's enumeration order, which is not defined to match insertion order.
            foreach(RuleSetParameter parameter in rulesetParameters.Values)
            {
                if(!visitor.Visit(new RuleSetParameterVariable(parameter, vocabulary)))
                    return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// The name and mode come straight from the wrapped parameter, while type information is
        /// derived on demand from the vocabulary.
        /// </summary>
        private class RuleSetParameterVariable : IlrBRLVariable, IlrTypeInfo
        {
            private readonly RuleSetParameter rparam;
            private readonly IlrVocabulary vocabulary;

            /// <summary>
            /// cardinality and concept stay null until ResolveType runs; properties is created only
            /// when a numeric type stores 'transient.type'.
            /// </summary>
            private IlrCardinality cardinality;
            private IlrConcept concept;
            private Dictionary<string, object> properties;

            public RuleSetParameterVariable(RuleSetParameter rparam, IlrVocabulary vocabulary)
            {
                this.rparam = rparam;
                this.vocabulary = vocabulary;
            }

            private void SetProperty(string key, object val)
            {
                if (properties == null)
                {
                    properties = new Dictionary<string, object>();
                }
                properties[key] = val;
            }

            /// <summary>
            /// Only an IlrBOMVocabularyImpl vocabulary yields an object model; any other vocabulary
            /// gives null and sends ResolveType to its no-model branch.
            /// </summary>
            private IlrObjectModel ObjectModel
            {
                get
                {
                    var bomVocabulary = vocabulary as IlrBOMVocabularyImpl;
                    if (bomVocabulary != null)
                    {
                        return bomVocabulary.GetObjectModel();
                    }
                    return null;
                }
            }

            /// <summary>
            /// Has three branches: type found in the object model, object model present but type
            /// unknown, and no object model at all. Every branch assigns cardinality.
            /// </summary>
            private void ResolveType()
            {
                // Replaces the nested-type separator of CLR type names with a dot before the
                // lookup, e.g. 'Outer+Inner' becomes 'Outer.Inner'.
                string typename = rparam.Type.Replace('+', '.');
                IlrObjectModel om = ObjectModel;
                IlrType type = om != null ? om.GetType(typename) : null;
                if (type != null)
                {
                    // The concept the vocabulary maps to this BOM type is preferred; an unmapped
                    // type falls back to the generic object value type.
                    concept = IlrBOMVocabularyHelper.GetConcept(vocabulary, type);
                    if (concept == null)
                        concept = IlrVocabularyHelper.GetObjectValueType(vocabulary);
                    cardinality = type.IsArray() ? IlrCardinality.MULTIPLE_LITERAL : IlrCardinality.SINGLE_LITERAL;
                    // A BOM collection type overrides both the concept and the cardinality chosen
                    // above.
                    if (IlrBOMVocabularyHelper.IsCollection(om, type))
                    {
                        concept = IlrVocabularyHelper.GetObjectValueType(vocabulary);
                        cardinality = IlrCardinality.MULTIPLE_LITERAL;
                    }
                   
                        // Also looks for a loaded CLR type with the same dotted name;
                        // GetType(name, false) returns null instead of throwing, and the first
                        // assembly that knows the name wins. A type implementing ICollection is
                        // then treated like a BOM collection.
                        var resolvedTypes = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typename, false));
                        var resolvedType = resolvedTypes.FirstOrDefault(t => t != null);
                        if (resolvedType != null)
                        {
                            if (typeof (System.Collections.ICollection).IsAssignableFrom(resolvedType))
                            {
                                concept = IlrVocabularyHelper.GetObjectValueType(vocabulary);
                                cardinality = IlrCardinality.MULTIPLE_LITERAL;
                            }
                        }

                    
                    // Float is tested before integer and the first match returns; 'transient.type'
                    // is set only in this branch.
                    if (IlrBOMVocabularyHelper.IsFloat(type))
                    {
                        SetProperty("transient.type", IlrVocConstants.TYPE_FLOAT);
                        return;
                    }
                    if (IlrBOMVocabularyHelper.IsInteger(type))
                    {
                        SetProperty("transient.type", IlrVocConstants.TYPE_INT);
                        return;
                    }
                }
                else if (om != null)
                {
                    // The type name is unknown to the object model, so the concept is sought
                    // through the array suffix, the BRL object mapping and the plain name in turn.
                    cardinality = IlrCardinality.SINGLE_LITERAL;

                    // remove "[]"
                    if (typename.EndsWith("[]"))
                    {
                        cardinality = IlrCardinality.MULTIPLE_LITERAL;
                        // Strips the array suffix, e.g. 'Customer[]' becomes 'Customer' with
                        // multiple cardinality.
                        typename = typename.Substring(0, typename.Length - 2);
                    }
                    // Asks the mapping attached to the 'ilog.rules.brl.Object' BOM type for a
                    // concept identifier matching the type name; null means no mapping exists.
                    string conceptName = IlrBOMVocabularyMapping.GetMapping(om.GetType("ilog.rules.brl.Object")).GetMappedConceptIdentifier(typename);
                    if (conceptName != null)
                    {
                        // A mapping to the BRL object array is treated as a collection of
                        // arbitrary objects, so multiple cardinality is forced even without a '[]'
                        // suffix.
                        if ("ilog.rules.brl.Object[]".Equals(conceptName))
                        {
                            concept = IlrVocabularyHelper.GetObjectValueType(vocabulary);
                            cardinality = IlrCardinality.MULTIPLE_LITERAL;
                        }
                        else
                        {
                            concept = IlrVocabularyHelper.FindConcept(conceptName, vocabulary);
                        }
                    }
                    else
                    {
                        // handle collections as general collection
                        if ("System.Collections.ICollection".Equals(typename))
                        {
                            concept = IlrVocabularyHelper.GetObjectValueType(vocabulary);
                            cardinality = IlrCardinality.MULTIPLE_LITERAL;
                        }
                    }

                    if (concept == null)
                    {   // failed with conceptName: try typename
                        concept = IlrVocabularyHelper.FindConcept(typename, vocabulary);
                    }

                    if (concept == null)
                    {   // failed even with the typename: try default concept 
                        concept = IlrVocabularyHelper.GetObjectValueType(vocabulary);
                    }

                }
                else
                {   // we don't have a BOM
                    // handle no objetmodel case:
                    // for typeless variables, the editor set the type to null,
                    // need to set it to "Object" which is the common type to the 
                    // whole classes
                    concept = IlrVocabularyHelper.GetObjectValueType(vocabulary);

                    // we don't know the cardinality, fallback to singleton
                    cardinality = IlrCardinality.SINGLE_LITERAL;
                }
            }

            #region IlrBRLVariable

            public void Apply(IlrBRLSemanticContext context, IlrSyntaxTree.Node node)
            {
            }

            public int GetAvailabilityOffset()
            {
                return 0;
            }

            public int GetLength()
            {
                return rparam.Name.Length;
            }

            public string GetName()
            {
                return rparam.Name;
            }

            public int GetOffset()
            {
                return -1;
            }

            /// <summary>
            /// GetProperty does not trigger ResolveType, so 'transient.type' is absent until
            /// GetConcept or GetCardinality has run; unknown keys return null.
            /// </summary>
            public object GetProperty(string key)
            {
                object obj;
                if (properties != null && properties.TryGetValue(key, out obj))
                {
                    return obj;
                }
                return null;
            }

            public bool IsAssignable()
            {
                // A bit test instead of an equality test, so any mode that includes the Out flag
                // is assignable.
                return (rparam.Mode & RuleSetParameterModes.Out) != 0;
            }

            public bool IsAutomatic()
            {
                return false;
            }

            public bool IsExternal()
            {
                return true;
            }

            public bool IsImplicit()
            {
                return false;
            }

            public bool IsRulesetParameter()
            {
                return true;
            }

            public bool IsRulesetVariable()
            {
                return false;
            }

            #endregion

            #region IlrTypeInfo

            public IlrCardinality GetCardinality()
            {
                // The first call resolves cardinality and concept together, so a later GetConcept
                // usually finds its value ready.
                if (cardinality == null)
                {
                    ResolveType();
                }
                return cardinality;
            }

            public IlrConcept GetConcept()
            {
                // If an earlier resolution left concept null, ResolveType runs again on each call.
                if (concept == null)
                {
                    ResolveType();
                }
                return concept;
            }

            public bool IsCompatibleWith(IlrTypeInfo typeInfo, IlrVocabulary vocabulary)
            {
                // Both conditions must hold: the concept passes the sub-concept test, and the two
                // cardinalities compare equal with ==; either side may resolve its type during the
                // call.
                return IsCompatibleWith(typeInfo.GetConcept(), vocabulary) && GetCardinality() == typeInfo.GetCardinality();
            }

            public bool IsCompatibleWith(IlrConcept concept, IlrVocabulary vocabulary)
            {
                // Passes the given concept first and this variable's own concept second to
                // IsSubConceptOf.
                return IlrVocabularyHelper.IsSubConceptOf(concept, GetConcept(), vocabulary);
            }

            #endregion

        }
    }
}
