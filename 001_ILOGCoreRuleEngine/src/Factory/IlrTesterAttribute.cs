using System;

namespace ILOG.CoreRuleEngine.Factory {
    /// <summary>Attributes for IlrTester class.
    /// </summary>
    internal class IlrTesterAttribute : global::System.Attribute {
        /// <summary>Constructor for the attribute.
        /// </summary>
        /// <param name="kind"> kind value for the attribute.</param>
        public IlrTesterAttribute(int kind) {
            // The kind is stored as given, with no range check; it is fixed at construction and
            // Kind exposes it read-only, so each marked method carries one comparison kind.
            this.kind = kind;
        }
        /// <summary>Return the kind of comparison
        /// </summary>
        public int Kind { get { return kind; } }

        /// <summary>kind  value for the attribute.
        /// </summary>
        private int kind;

        /// <summary>return type  value for the attribute.
        /// </summary>
        private System.TypeCode returnType;
    }
}
