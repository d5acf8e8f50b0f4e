namespace ILOG.CoreRuleEngine.Engine.Sequential.Code {
    using ILOG.CoreRuleEngine.Factory;

    /// <summary>
    /// This class represents a type conditional jump.
    /// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrSEQTypeJump : IlrSEQConditionalJump {
        /// <summary>
        /// An index of -1, as set by the parameterless constructor, stands for no tuple position
        /// chosen yet.
        /// </summary>
        int index;
        /// <summary>
        /// The type may be null until SetType is called.
        /// </summary>
        IlrReflectClass type;

        /// <summary>
        /// Constructs a type jump.
        /// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQTypeJump() 
            : this(-1, null, false) { }

        /// <summary>
        /// Constructs a type jump.
        /// </summary>
        /// <param name="index">The index in the tuple.</param>
        /// <param name="type">The first type.</param>
        /// <param name="positive">Should the test be positive?</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQTypeJump(int index, IlrReflectClass type, bool positive) 
            : this(index, type, positive, null) { }

        /// <summary>
        /// Constructs a type jump.
        /// </summary>
        /// <param name="index">The index in the tuple.</param>
        /// <param name="type">The first type.</param>
        /// <param name="positive">Should the test be positive?</param>
        /// <param name="targetCode">The target code.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQTypeJump(int index, IlrReflectClass type, bool positive,
                              IlrSEQCode targetCode) 
            : this(index, type, positive, targetCode, null) { }

        /// <summary>
        /// Constructs a type jump.
        /// </summary>
        /// <param name="index">The index in the tuple.</param>
        /// <param name="type">The first type.</param>
        ///  <param name="positive">Should the test be positive?</param>
        /// <param name="targetCode">The target code.</param>
        /// <param name="nextCode">The next code.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQTypeJump(int index, IlrReflectClass type, bool positive,
                              IlrSEQCode targetCode, IlrSEQCode nextCode) 
            : base(positive, targetCode, nextCode) {
            // Polarity and target links are held by the base conditional jump; this class adds
            // only the tuple position and type.
            this.index = index;
            this.type = type;
        }

        /// <summary>
        /// Returns the index in the tuple to be tested.
        /// </summary>
        /// <returns>The index.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetIndex() {
            return index;
        }

        /// <summary>
        /// Updates the index in the tuple to be tested.
        /// </summary>
        /// <param name="index">The index.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetIndex(int index) {
            this.index = index;
        }

        /// <summary>
        /// Returns the type.
        /// </summary>
        /// <returns>The type.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrReflectClass GetType() {
            // This hides object.GetType without the new modifier, so a call through an object
            // reference still returns the runtime System.Type, not this field.
            return type;
        }

        /// <summary>
        /// Updates the type.
        /// </summary>
        /// <param name="type">The type.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetType(IlrReflectClass type) {
            // Changing the type leaves the index and polarity as they were.
            this.type = type;
        }

        /// <summary>
        /// Visits.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor) {
            // Sealed so that dispatch always reaches the visitor overload for type jumps.
            visitor.Visit(this);
        }
    }
}
