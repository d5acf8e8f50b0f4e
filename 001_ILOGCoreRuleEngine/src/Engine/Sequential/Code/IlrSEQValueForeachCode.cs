namespace ILOG.CoreRuleEngine.Engine.Sequential.Code {
    using ILOG.CoreRuleEngine.Factory;

    /// <summary>
    /// This class represents the for each code.
    /// </summary>
    /// <seealso cref="IlrSEQValueNextCode"/>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrSEQValueForeachCode : IlrSEQTupleCode {
        /// <summary>
        /// The collection type may be null, as the parameterless constructor leaves it.
        /// </summary>
        IlrReflectClass collectionType;
        /// <summary>
        /// The exit code is a separate link from the next code held by the base, and it may be null
        /// until SetExitCode is called.
        /// </summary>
        IlrSEQCode exitCode;

        /// <summary>
        /// Constructs a for each code.
        /// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQValueForeachCode() 
            : this(-1, null, null) { }

        /// <summary>
        /// Constructs a for each code.
        /// </summary>
        /// <param name="index">The tuple index.</param>
        /// <param name="collectionType">The collection type.</param>
        /// <param name="exitCode">The exit code.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQValueForeachCode(int index, IlrReflectClass collectionType,
                                      IlrSEQCode exitCode) 
            : this(index, collectionType, exitCode, null) { }

        /// <summary>
        /// Constructs a for each code.
        /// </summary>
        /// <param name="index">The tuple index.</param>
        /// <param name="collectionType">The collection type.</param>
        /// <param name="exitCode">The exit code.</param>
        /// <param name="nextCode">The next code.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQValueForeachCode(int index, IlrReflectClass collectionType,
                                      IlrSEQCode exitCode, IlrSEQCode nextCode) 
            : base(index, nextCode) {
            // The tuple index and next code go to the base tuple code; -1 from the parameterless
            // constructor means no index yet.
            this.collectionType = collectionType;
            this.exitCode = exitCode;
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
        /// <param name="collectionType">The type.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetCollectionType(IlrReflectClass collectionType) {
            // The matching next code holds its own collection type, so changing one here does not
            // update the other.
            this.collectionType = collectionType;
        }

		/// <summary>
		/// Returns the exit code.
		/// </summary>
		/// <returns>The code.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrSEQCode GetExitCode() {
            return exitCode;
        }
        
        /// <summary>
        /// Updates the exit code.
        /// </summary>
        /// <param name="code">The code.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetExitCode(IlrSEQCode code) {
            // Setting a null exit code is allowed; this class does not check the link.
            exitCode = code;
        }

        /// <summary>
        /// Visits.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor) {
            // Sealed so that dispatch always reaches the visitor overload for foreach codes.
            visitor.Visit(this);
        }
    }
}
