namespace ILOG.CoreRuleEngine.Engine.Sequential.Code {
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.J2CsMapping.Collections;

    /// <summary>
    /// This class represents a table switch.
    /// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrSEQTableJump : IlrSEQTypeCode {
        /// <summary>
        /// The offset is kept as an untyped object and returned as given; this class places no rule
        /// on its value.
        /// </summary>
        object offset;
        /// <summary>
        /// Jump codes are kept in insertion order, and an index passed to the accessors is a
        /// position in this list.
        /// </summary>
        System.Collections.ArrayList jumpCodes;

        /// <summary>
        /// Constructs a table jump.
        /// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQTableJump() 
            : this(null) { }

        /// <summary>
        /// Constructs a table jump.
        /// </summary>
        /// <param name="type">The type of the target.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQTableJump(IlrReflectClass type) 
            : this(type, null) { }

        /// <summary>
        /// Constructs a table jump.
        /// </summary>
        /// <param name="type">The target type.</param>
        /// <param name="offset">The offset</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQTableJump(IlrReflectClass type, object offset) 
            : this(type, offset, null) {}
            
        /// <summary>
        /// Constructs a table jump.
        /// </summary>
        /// <param name="type">The target type.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="nextCode">The next code.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQTableJump(IlrReflectClass type, object offset, IlrSEQCode nextCode) 
            : base(type, nextCode) {
            this.offset = offset;
            // Every constructor chain reaches this one, so the list is never null, even for the
            // parameterless form.
            this.jumpCodes = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Returns the offset.
        /// </summary>
        /// <returns>The offset.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object GetOffset() {
            return offset;
        }

        /// <summary>
        /// Updates the offset.
        /// </summary>
        /// <param name="offset">The offset.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetOffset(object offset) {
            this.offset = offset;
        }

        /// <summary>
        /// Returns the number of jump codes.
        /// </summary>
        /// <returns>The count.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetJumpCodeCount() {
            return jumpCodes.Count;
        }

        /// <summary>
        /// Returns the jump code at an index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The jump code.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQCode GetJumpCode(int index) {
            // The element is cast back to IlrSEQCode; an index outside 0 to count minus one throws
            // ArgumentOutOfRangeException.
            return (IlrSEQCode)jumpCodes[index];
        }

        /// <summary>
        /// Updates the jump code at an index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="code">The jump code.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetJumpCode(int index, IlrSEQCode code) {
            // This only replaces an existing entry; it cannot extend the list, so AddJumpCode must
            // come first for new positions.
            jumpCodes[index] = code;
        }

        /// <summary>
        /// Appends a jump code
        /// </summary>
        /// <param name="code">The jump code.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void AddJumpCode(IlrSEQCode code) {
            // Null codes are not rejected here, so entries can be null and readers of the table
            // must allow for that.
            ILOG.J2CsMapping.Collections.Collections.Add(jumpCodes, code);
        }

        /// <summary>
        /// Visits.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor) {
            // Sealed so that subclasses cannot reroute dispatch away from the visitor overload for
            // this type.
            visitor.Visit(this);
        }
    }
}
