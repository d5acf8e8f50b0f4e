/*
 * Keeps a named group of rules in two structures: an ordered list, and a dictionary keyed by each
 * rule's name for lookup. AddRule and RemoveRule update both, so the two stay in step.
 * FindRuleWithFQN reads the dictionary, and GetRules hands out the list itself.
 */
namespace ILOG.CoreRuleEngine.Engine {
    using System;
    #region Using directives
    using System.Collections.Generic;
    using ILOG.Rules;
    using System.ComponentModel;

    #endregion Using directives

    /// <since>6.0</since> 
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Serializable()]
    public class IlrGroup : IlrGroupInterface {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private readonly String name;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private readonly IDictionary<string, RuleBase> ruleByNames = 
            new Dictionary<string, RuleBase>();
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private readonly System.Collections.ArrayList rules = 
        	new System.Collections.ArrayList();
        
        /// <since>6.0</since> 
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrGroup(String name) {
            this.name = name;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual String GetName() {
            return name;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddRule(RuleBase rule) {
            ILOG.J2CsMapping.Collections.Collections.Add(rules, rule);
            ILOG.J2CsMapping.Collections.Generics.Collections.Put(ruleByNames, rule.GetName(), rule);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void RemoveRule(RuleBase rule) {
            int pos = rules.IndexOf(rule);
            // Whether the rule is in the list decides the removal, so a rule missing from the list
            // also leaves the dictionary unchanged.
            if (pos != -1) {
                ILOG.J2CsMapping.Collections.Collections.RemoveAt(rules, pos);
                ILOG.J2CsMapping.Collections.Generics.Collections.Remove(ruleByNames, rule.GetName());
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Collections.ArrayList GetRules() {
            // Returns the live list, so changes made by callers do not reach ruleByNames.
            return rules;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal RuleBase FindRuleWithFQN(string fqName) {
            return ILOG.J2CsMapping.Collections.Generics.Collections.Get(ruleByNames, fqName);
        }
    }
}
