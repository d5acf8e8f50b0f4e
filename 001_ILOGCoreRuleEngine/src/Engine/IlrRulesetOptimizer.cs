/*
 * Rewrites a ruleset's Rete network before any engine uses it. Optimize runs analysis and records
 * its findings as boolean properties on the ruleset and its rules. It then optionally adds guessed
 * hashers, and finally removes and re-adds rules so the network is rebuilt under those properties.
 * Config settings decide which steps run and which rules are rebuilt. The optimizer keeps no state
 * besides its Config.
 */
using System;
using System.Collections;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Engine.Analysis;
using ILOG.CoreRuleEngine.Factory;
using ILOG.J2CsMapping.Collections;
using ILOG.Rules;
namespace ILOG.CoreRuleEngine.Engine
{
    /// <exclude/>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrRulesetOptimizer
    {
        /// <exclude/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class Config
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public bool hasherGuessing;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public int hasherThreshold;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public bool oneHasherPerCondition;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public bool standardRuleOnly;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public bool incrementalOptimization;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public bool accurateHasherPrefered;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public bool useJIT;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public Config()
            {
                // Defaults are: JIT on, accurate hashers, full rebuild, all rule kinds, one hasher
                // per condition, no hasher guessing, and a threshold of 1. With that threshold,
                // any guess with at least one occurrence is kept once guessing is turned on.
                useJIT = true;
                accurateHasherPrefered = true;
                incrementalOptimization = false;
                standardRuleOnly = false;
                oneHasherPerCondition = true;
                hasherThreshold = 1;
                hasherGuessing = false;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private Config config;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrRulesetOptimizer()
            : this(new Config())
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrRulesetOptimizer(Config config_0)
        {
            // The Config object is kept by reference, so later changes to it affect subsequent
            // Optimize calls.
            config = config_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Optimize(RuleSetBase ruleset)
        {
            IlrReteNetwork network = ruleset.network;
            // Any context already attached to the network makes the call throw ArgumentException
            // before anything is changed.
            if (network.GetAllContexts().Count != 0)
                throw new System.ArgumentException("Ruleset already linked to engines : impossible to optimize");
            if (config.useJIT)
                ruleset.InternalGetProperties().PutBoolean("ilog.rules.engine.useJIT", true);

            // One analysis object serves the static-agenda check, iterable-rule detection and
            // hasher guessing, so the ruleset is analysed once per call.
            IlrRulesetAnalysis rulesetAnalysis = new IlrRulesetAnalysis(ruleset);

            // analyse ruleset with various techniques and add properties on rule / ruleset accordingly
            if (!network.UseStaticAgenda() && rulesetAnalysis.SupportStaticAgenda())
                ruleset.InternalGetProperties().PutBoolean("ilog.rules.engine.useStaticAgenda", true);

            // Iterable-rule marking runs only when the network reports a static agenda and the
            // config does not restrict optimization to standard rules.
            if (ruleset.network.UseStaticAgenda() && !config.standardRuleOnly)
                OptimizeRules(ruleset, rulesetAnalysis);

            if (config.hasherGuessing)
                GuessHashers(ruleset, rulesetAnalysis);

            // Rebuilding comes last, so the properties and hashers added above are in place when
            // rules are re-added.
            RebuildNetwork(ruleset, network);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void OptimizeRules(RuleSetBase ruleset, IlrRulesetAnalysis rulesetAnalysis)
        {
            System.Collections.IEnumerator rules = ruleset.GetAllRules().GetEnumerator();
            while (rules.MoveNext())
            {
                RuleBase rule = (RuleBase)rules.Current;
                // Rules judged iterable get the iteratedRule property. RebuildNetwork later
                // re-adds every rule carrying it, whatever the config says.
                if (rulesetAnalysis.IsIterableRule(rule))
                {
                    rule.InternalGetProperties().PutBoolean("ilog.rules.engine.iteratedRule", true);
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void RebuildNetwork(RuleSetBase ruleset, IlrReteNetwork network)
        {
            System.Collections.IEnumerator rules = ruleset.GetAllRules().GetEnumerator();
            while (rules.MoveNext())
            {
                RuleBase rule = (RuleBase)rules.Current;
                // Example: with incrementalOptimization true and hasherGuessing false, only rules
                // flagged iteratedRule are rebuilt. With the default config, every rule is removed
                // and re-added.
                if (rule.InternalGetProperties().GetBoolean("ilog.rules.engine.iteratedRule", false))
                {
                    network.RemoveRule(rule);
                    network.AddRuleInternal(rule, true, false);
                }
                else if (!config.incrementalOptimization || config.hasherGuessing)
                {
                    network.RemoveRule(rule);
                    network.AddRuleInternal(rule, true, false);
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void GuessHashers(RuleSetBase ruleset, IlrRulesetAnalysis rulesetAnalysis)
        {
            IlrRuleHasherFinder hasherFinder = new IlrRuleHasherFinder(config.oneHasherPerCondition);
            // The guesses come back as a Hashtable whose values are HasherGuess objects, and only
            // those values are walked.
            System.Collections.Hashtable memberHasherGuessList = hasherFinder.GuessHashers(ruleset, rulesetAnalysis.GetModelAnalysis());

            ILOG.J2CsMapping.Collections.IIterator guessIt = new ILOG.J2CsMapping.Collections.IteratorAdapter(memberHasherGuessList.Values.GetEnumerator());
            IlrRtHasherFactory rtHasherFactory = new IlrRtHasherFactory();

            while (guessIt.HasNext())
            {
                IlrRuleHasherFinder.HasherGuess hasherGuess = (IlrRuleHasherFinder.HasherGuess)guessIt.Next();
                // Guesses seen fewer times than the threshold are dropped. For example, with
                // hasherThreshold 3, a guess with 2 occurrences adds no hasher.
                if (hasherGuess.GetOccurence() >= config.hasherThreshold)
                {
                    AddRtHasher(hasherGuess, ruleset, rtHasherFactory);
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void AddRtHasher(IlrRuleHasherFinder.HasherGuess hasherGuess, RuleSetBase ruleset, IlrRtHasherFactory hasherFactory)
        {
            // The hasher is built over a single variable named o, typed by the member's declaring
            // class. It reads the member as a field when it is an IlrAttribute and as a component
            // property otherwise.
            IlrVariable variable = new IlrVariable("o", hasherGuess.member.GetDeclaringReflectClass());

            IlrValue hasherValue = null;

            if (hasherGuess.member is IlrAttribute)
            {
                hasherValue = new IlrFieldValue(variable, hasherGuess.member.GetName());
            }
            else
            {
                hasherValue = new IlrComponentPropertyValue(variable, hasherGuess.member.GetName());
            }

            IlrHasher hasher = new IlrHasher(variable, hasherValue);
            hasher.SetAccurate(config.accurateHasherPrefered);
            hasher.SetConstant(hasherGuess.constantFlag);
            System.Collections.ArrayList errors = new System.Collections.ArrayList();
            // Creation problems are reported into errors. A null result or any error means the
            // hasher is skipped without notice.
            IlrRtHasher rtHasher = hasherFactory.CreateHasher(hasher, ruleset.fparser, errors);

            // A hasher is not added if one with the same field mapping already exists on the
            // ruleset.
            if (rtHasher != null && errors.Count == 0 && !IsHasherDefined(rtHasher, ruleset))
            {
                ruleset.AddHasher(rtHasher);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool IsHasherDefined(IlrRtHasher rtHasher, RuleSetBase ruleset)
        {
            System.Collections.ArrayList hasherSet = new System.Collections.ArrayList();
            // Only hashers declared for the same variable type are compared.
            ruleset.GetHashers(rtHasher.variable.type, hasherSet);
            IlrReflectMember[] fieldMapping = rtHasher.GetFieldMapping();
            for (int i = 0; i < hasherSet.Count; i++)
            {
                IlrRtHasher hasher = (IlrRtHasher)(hasherSet[i]);
                IlrReflectMember[] compareFieldMapping = hasher.GetFieldMapping();
                // Mappings match only with equal length and the same member reference at each
                // position. For example, an existing [a, b] matches a new [a, b] but not [b, a] or
                // [a].
                if (fieldMapping.Length == compareFieldMapping.Length)
                {
                    bool ok = true;
                    for (int j = 0; j < fieldMapping.Length; j++)
                    {
                        if (fieldMapping[j] != compareFieldMapping[j])
                        {
                            ok = false;
                            break;
                        }
                    }
                    if (ok)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
