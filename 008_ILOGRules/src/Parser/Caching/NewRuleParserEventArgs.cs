using System;



namespace ILOG.Rules.Parser.Caching
{
    /// <summary>
    /// Event facts for the event NewRuleParser.
    /// </summary>
    public class NewRuleParserEventArgs : EventArgs
    {
        public NewRuleParserEventArgs(string key)
        {
            // The key is set once by the constructor; RuleParser is left for a handler to fill in.
            this.Key = key;
        }

        /// <summary>
        /// Key of the new created RuleParser.
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// The new created RuleParser.
        /// </summary>
        public RuleParser RuleParser { get; set; }
    }
}
