using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    /// <summary>Internal class.</summary>
    /// <since>JRules 3.0</since>

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQCodeIndexKind_Constants
    {
        /// <summary>Kind for illegal index.</summary>
        /// <since>JRules 3.0</since>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ILLEGAL = -1;

        /// <summary>Kind for single index.</summary>
        /// <since>JRules 3.0</since>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SINGLE = 0;

        /// <summary>Kind for index interval.</summary>
        /// <since>JRules 3.0</since>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int INTERVAL = 1;

        /// <summary>Kind for index enumeration.</summary>
        /// <since>JRules 3.0</since>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ENUMERATION = 2;
    }
}
