/*
 * Defines integer codes in two separate groups: nine type categories numbered 0 to 8, and four
 * collection categories numbered 0 to 3. Each group ends with a count one past its highest code.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTType_Constants {
        /// <summary>
        /// ILLEGAL lies outside the ranges of both groups.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ILLEGAL = -1;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int INT = 0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int LONG = 1;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int FLOAT = 2;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DOUBLE = 3;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int UINT = 4;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ULONG = 5;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DECIMAL = 6;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DATE = 7;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int OBJECT = 8;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int TYPE_COUNT = 9;
        /// <summary>
        /// Collection codes restart at zero and reuse the values of the type codes, so a code only
        /// has meaning together with its group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ARRAY_COLLECTION = 0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ARRAYLIST_COLLECTION = 1;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ITERATOR_COLLECTION = 2;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int GENERIC_COLLECTION = 3;
        /// <summary>
        /// This equals the number of collection codes, one past GENERIC_COLLECTION.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int COLLECTION_TYPE_COUNT = 4;
    }
}
