/*
 * Generates sequential names by appending a running counter to a prefix, starting at __V0; Clear
 * restarts the numbering but keeps any prefix set through SetPrefix.
 */
namespace ILOG.CoreRuleEngine.Jit
{
     public class SolbevanJITNameGenerator {

        public const string PREFIX = "__V";
        private string prefix;
        private int index;

        public SolbevanJITNameGenerator() {
            index = 0;
            prefix = PREFIX;
        }

        public void Clear() {
            index = 0;
        }

        public string GetPrefix() {
            return prefix;
        }

        public void SetPrefix(string prefix) {
            this.prefix = prefix;
        }

        public string GetNextName() {
            return prefix + index++;
        }
    }
}
