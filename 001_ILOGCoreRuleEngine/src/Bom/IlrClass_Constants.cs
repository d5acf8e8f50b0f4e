namespace ILOG.CoreRuleEngine.Bom
{
    using System.ComponentModel;

    /// <summary>
    /// Holds the property names and values used to mark a class kind, plus the generic class
    /// contract nested inside.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrClass_Constants
    {
        /// <summary>
        /// This property is set for raw class
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string CLASS_KIND_PROPERTY = "ilog.rules.bom.classKind";
        /// <summary>
        /// The raw class type
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string RAW_CLASS_KIND = "raw";

        /// <summary>
        /// Represents a generic class, which provides methods to retrieve bound instances of this generic class.
        /// </summary>
        /// <remarks>
        /// May be extended by <see cref="IlrClass"/> implementations that need to support generic classes.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public interface IlrGenericClassInfo : IlrGenericInfo
        {
            /// <summary>
            /// Returns the class obtained by binding the generic class.
            /// </summary>
            /// <returns>The bound class.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            IlrClass BindGenericParameters(IlrType[] parameters);

            /// <summary>
            /// Returns the class which defines the generic type for this class, or itself.
            /// </summary>
            /// <returns>The generic class.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            IlrClass GetGenericDefinition();

            /// <summary>
            /// Returns the raw class.
            /// </summary>
            /// <returns>The raw type.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            IlrClass GetRawClass();
        }
    }
}
