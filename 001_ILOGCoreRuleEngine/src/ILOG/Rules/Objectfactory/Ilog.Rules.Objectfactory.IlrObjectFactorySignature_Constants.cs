namespace Ilog.Rules.Objectfactory
{
    /// <summary> Represents the type of values the signature represents.
    /// 
    /// </summary>
    public class IlrObjectFactorySignature_Constants
    {
        /// <summary> Represents the type of value that a signature represents:
        /// direct values, collections, maps and complex values.
        /// </summary>
        /// <seealso cref="IlrObjectFactorySignature.GetKind()">
        /// </seealso>
        public enum Kind
        {
            /// <summary>
            /// Direct values, such as built-ins or symbolic constants.
            /// </summary>
            DIRECT,
            COLLECTION,
            MAP,
            COMPLEX,
        }
    }
}
