using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ILOG.Rules
{
    /// <summary>
    /// The ruleflows of a <see cref="RuleSet"/>, by position or by the name of their flow task.
    /// </summary>
    public class RuleflowCollection : ReadOnlyCollection<Ruleflow>
    {
        internal RuleflowCollection(IList<Ruleflow> ruleflows) : base(ruleflows)
        {
        }

        /// <summary>
        /// Gets the ruleflow of the given full name, or null if there is none.
        /// </summary>
        public Ruleflow this[string fullName]
        {
            get
            {
                foreach (Ruleflow ruleflow in this)
                {
                    if (ruleflow.FullName == fullName)
                        return ruleflow;
                }
                return null;
            }
        }

        internal Ruleflow Find(TaskBase task)
        {
            foreach (Ruleflow ruleflow in this)
            {
                if (ruleflow.FlowTask == task)
                    return ruleflow;
            }
            return null;
        }
    }
}
