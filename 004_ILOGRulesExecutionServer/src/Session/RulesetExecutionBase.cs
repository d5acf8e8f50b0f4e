/*
 * Keeps the state of one deployed ruleset that both application domains can read. That state is
 * its archive properties, a disabled flag derived from the status property, a one-way invalidation
 * flag and a pending-execution counter. UpdateProperties sets the flag from a full set of default
 * properties, while UpdateRulesetProperty applies a single changed property.
 */
using System.Collections.Generic;
using ILOG.Rules.ExecutionServer.Xu;
using ILOG.Rules.ExecutionServer.Model;
namespace ILOG.Rules.ExecutionServer.Session
{
    /// <summary>
    /// The base class of RulesetExecution and RulesetExecutionDomainCaller
    /// because RulesetExecution is not serializable
    /// </summary>
    internal class RulesetExecutionBase : IRulesetExecutionBase
    {
       
        #region fields
        private IRulesetArchiveProperties archiveProperties;
        /// <summary>
        /// Only Invalidate sets this and nothing here clears it, so once an instance is invalidated
        /// it stays invalidated.
        /// </summary>
        private bool invalidated;
        #endregion
        #region properties
        public IRulesetArchiveProperties ArchiveProperties
        {
            get
            {
                return this.archiveProperties;
            }
            set
            {
                this.archiveProperties = value;
            }
        }
        private bool disabled;
        public bool Disabled
        {
            get
            {
                return this.disabled;
            }
            set
            {
                this.disabled = value;
            }
        }

        public bool Invalidated
        {
            get
            {
                return this.invalidated;
            }
        }

        /// <summary>
        /// Stored as given. Raising and lowering the count is left to callers, and this class adds
        /// no locking around it.
        /// </summary>
        private int pendingExecution;
        public int PendingExecution
        {
            get
            {
                return this.pendingExecution;
            }
            set
            {
                this.pendingExecution = value;
            }
        }
        #endregion

        #region functions
        public void Invalidate()
        {
            this.invalidated = true;
        }

        /// <summary>
        /// This sets the disabled flag from newValue when the property is the status; other
        /// properties leave it as it was.
        /// </summary>
        public void UpdateRulesetProperty(string property, string oldValue, string newValue)
        {
            if (IRulesetArchivePropertiesFields.KEY_STATUS.Equals(property))
            {
                this.disabled = IRulesetArchivePropertiesFields.VALUE_STATUS_DISABLED.Equals(newValue);
            }
        }

        /// <summary>
        /// Only the status key changes the flag. A status equal to the disabled constant turns it
        /// on, and any other status turns it off; both comparisons are ordinal and case-sensitive.
        /// If the defaults hold no status key at all, the flag keeps its previous value.
        /// </summary>
        public void UpdateProperties(IRulesetArchiveProperties archivePpties)
        {
            this.ArchiveProperties = archivePpties;
            Dictionary<string, string> properties = archivePpties.GetDefaultProperties();
            foreach (KeyValuePair<string, string> item in properties)
            {
                string key = item.Key;
                string value = item.Value;
                if (key.Equals(IRulesetArchivePropertiesFields.KEY_STATUS))
                {
                    this.disabled = value.Equals(IRulesetArchivePropertiesFields.VALUE_STATUS_DISABLED);
                }
            }
        }
        #endregion
    }
}
