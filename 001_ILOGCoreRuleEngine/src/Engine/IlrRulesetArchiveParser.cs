namespace ILOG.CoreRuleEngine.Engine {
    using ILOG.Rules;
    using System.Collections;
    using System.IO;
    using ILOG.CoreRuleEngine.Factory;
    /// <summary>
    /// An API to parse a rule archive file (.ilar file).
    /// </summary>
    public class IlrRulesetArchiveParser {
        /// <summary>
        /// Parses a rule archive into a ruleset and collects the messages produced along the way.
        /// </summary>
        private object archiveParser;
        private RuleSetBase ruleset;
        private ArrayList errorMessages;
        private object translationCompiler;
        private TextWriter messageWriter;
        public IlrRulesetArchiveParser() {
            // The message list is created once and never cleared by Reset, so messages build up
            // across uses of this parser.
            errorMessages = new ArrayList();
            Reset();
        }
        /// <summary>
        /// Drops the parsed ruleset and the translation compiler, so a new archive can be read.
        /// </summary>
        private void Reset() {
            ruleset = null;
            translationCompiler = null;
        }
        /// <summary>
        /// INTERNAL: DO NOT USE.
        /// Use IlrRulesetCompiler.setBusinessReflect() instead.
        /// </summary>
        public void SetBusinessReflect(IlrReflect reflect) {
        }
        /// <summary>
        /// INTERNAL: DO NOT USE.
        /// Use IlrRulesetCompiler.setBusinessReflect() instead.
        /// </summary>
        public IlrReflect GetBusinessReflect() {
            return null;
        }
        /// <summary>
        /// INTERNAL: DO NOT USE.
        /// </summary>
        public void SetExecutionReflect(IlrReflect reflect) {
        }
        /// <summary>
        /// INTERNAL: DO NOT USE.
        /// </summary>
        public IlrReflect GetExecutionReflect() {
            return null;
        }
        /// <summary>
        /// Returns the input archive as a ruleset.
        /// </summary>
        public RuleSetBase GetRuleset() {
            return ruleset;
        }
        /// <summary>
        /// INTERNAL: DO NOT USE.
        /// Non API Methode.
        /// </summary>
        public void SetRuleset(RuleSetBase ruleset) {
            this.ruleset = ruleset;
        }
        /// <summary>
        /// INTERNAL: DO NOT USE.
        /// Non API Method.
        /// </summary>
        public string GetIRL() {
            return null;
        }
        /// <summary>
        /// The error flag is not consulted: every collected message is printed.
        /// </summary>
        public void DisplayMessages(bool error) {
            // Messages go to standard output unless SetMessageWriter supplied a writer.
            if (messageWriter == null)
                messageWriter = System.Console.Out;
            for (int i = 0, l = errorMessages.Count; i < l; i++)
                messageWriter.WriteLine((string)errorMessages[i]);
        }
        public void SetMessageWriter(TextWriter writer) {
            messageWriter = writer;
        }
    }
}
