using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Util {
    using ILOG.CoreRuleEngine.Bom.Mutable;
    using ILOG.CoreRuleEngine.Bom.Util;

    /// <summary>
    /// This class is an abstract class for post-processing classes, which are called by the 
    /// foundation model merger
    /// </summary>
    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrMergePostProcessor
    {
        /// <summary>
        /// The next processor in a chain, or null when this is the last one or the parameterless
        /// constructor was used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        readonly IlrMergePostProcessor nextProcessor;

        /// <summary>
        /// Indicate a post processor to be applied on a class after the
        /// merge process of this class
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void Process(ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableClass clazz);

        /// <summary>
        /// Creates a processor with no successor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrMergePostProcessor()
        {
        }

        /// <summary>
        /// Chains this processor in front of nextProcessor, which GetNextProcessor returns.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrMergePostProcessor(IlrMergePostProcessor nextProcessor)
        {
            this.nextProcessor = nextProcessor;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrMergePostProcessor GetNextProcessor()
        {
            return nextProcessor;
        }
    }
}
