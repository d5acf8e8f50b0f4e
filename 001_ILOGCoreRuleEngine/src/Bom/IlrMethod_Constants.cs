namespace ILOG.CoreRuleEngine.Bom
{
    /// <summary>
    /// <para>This class contains definition of constants defined by <code>IlrMethod</code> interface
    /// (together with interfaces that it extends) without the need to implement them.</para>
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrMethod_Constants
    {
        /// <summary>
        /// Key of the persistent property that stores a method's kind.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const System.String
        METHOD_KIND_PROPERTY = "ilog.rules.bom.methodKind";
        /// <summary>
        /// Kind value stored on methods built as the raw (erased) form of a generic method.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public const System.String
        RAW_METHOD_KIND = "raw";
        
        /// <summary>
        /// <para>Represents generic information on methods.</para>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public interface IlrGenericMethodInfo : IlrGenericInfo
        {
            /// <summary>
            /// Returns the method bound to the given type arguments, or null if one does not meet
            /// its variable's bounds.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            IlrMethod BindGenericParameters(IlrType[] parameters);
            
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            IlrMethod GetRawMethod();
        }
    }
}
