namespace ILOG.CoreRuleEngine.Engine.Sequential.Code {
    using ILOG.CoreRuleEngine.Factory;

    /// <summary>
    /// This class represents the next code.
    /// </summary>
    /// <seealso cref="IlrSEQValueForeachCode"/>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrSEQValueNextCode : IlrSEQTupleCode {
        /// <summary>
        /// The collection type may be null, as the parameterless constructor leaves it.
        /// </summary>
        IlrReflectClass collectionType;
        /// <summary>
        /// The loop code is a separate link from the next code held by the base, and it may be null
        /// until SetLoopCode is called.
        /// </summary>
        IlrSEQCode loopCode;

        /// <summary>
        /// Constructs a next code.
        /// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQValueNextCode() 
            : this(-1, null, null) { }

        /// <summary>
        /// Constructs a next code.
        /// </summary>
        /// <param name="index">The tuple index.</param>
        /// <param name="collectionType">The collection type.</param>
        /// <param name="loopCode">The loop code.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQValueNextCode(int index, IlrReflectClass collectionType,
                                   IlrSEQCode loopCode) 
            : this(index, collectionType, loopCode, null) { }

        /// <summary>
        /// Constructs a next code.
        /// </summary>
        /// <param name="index">The tuple index.</param>
        /// <param name="collectionType">The collection type.</param>
        /// <param name="loopCode">The loop code.</param>
        /// <param name="nextCode">The next code.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQValueNextCode(int index, IlrReflectClass collectionType, IlrSEQCode loopCode, IlrSEQCode nextCode) 
            : base(index, nextCode) {
            // The tuple index and next code go to the base tuple code; -1 from the parameterless
            // constructor means no index yet.
            this.collectionType = collectionType;
            this.loopCode = loopCode;
        }

        /// <summary>
        /// Returns the collection type.
        /// </summary>
        /// <returns>The type.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrReflectClass GetCollectionType() {
            return collectionType;
        }

        /// <summary>
        /// Updates the collection type.
        /// </summary>
        /// <param name="collectionType">The collection type.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetCollectionType(IlrReflectClass collectionType) {
            // The foreach code holds its own collection type, so changing one here does not update
            // the other.
            this.collectionType = collectionType;
        }

        /// <summary>
        /// Returns the loop code.
        /// </summary>
        /// <returns>The loop code.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQCode GetLoopCode() {
            return loopCode;
        }

        /// <summary>
        /// Updates the loop code.
        /// </summary>
        /// <param name="code">The loop code.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetLoopCode(IlrSEQCode code) {
            // Setting a null loop code is allowed; this class does not check the link.
            loopCode = code;
        }

        /// <summary>
        /// Visits.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor) {
            // Sealed so that dispatch always reaches the visitor overload for next codes.
            visitor.Visit(this);
        }
    }
}
