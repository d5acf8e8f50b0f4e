namespace ILOG.CoreRuleEngine.Engine.Sequential.Code {
    using ILOG.CoreRuleEngine.Engine.Base;


    /// <summary>
    /// This class represents a conditional jump.
    /// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrSEQTestJump : IlrSEQConditionalJump {
        /// <summary>
        /// The test may be null, as the parameterless constructor leaves it, until SetTest is
        /// called.
        /// </summary>
        IlrRtTest test;

        /// <summary>
        /// Constructs a test jump.
        /// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQTestJump() 
            : this(null, false) { }

        /// <summary>
        /// Constructs a test jump.
        /// </summary>
        /// <param name="test">The test.</param>
        /// <param name="positive">Should the test be positive?</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQTestJump(IlrRtTest test, bool positive) 
            : this(test, positive, null) { }

        /// <summary>
        /// Constructs a test jump.
        /// </summary>
        /// <param name="test">The test.</param>
        /// <param name="positive">Should the test be positive?</param>
        /// <param name="targetCode">The target code.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQTestJump(IlrRtTest test, bool positive, IlrSEQCode targetCode) 
            : this(test, positive, targetCode, null) { }

        /// <summary>
        /// Constructs a test jump.
        /// </summary>
        /// <param name="test">The test.</param>
        /// <param name="positive">Should the test be positive?</param>
        /// <param name="targetCode">The target code.</param>
        /// <param name="nextCode">The next code.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQTestJump(IlrRtTest test, bool positive,
                              IlrSEQCode targetCode, IlrSEQCode nextCode) 
            : base(positive, targetCode, nextCode) {
            // The polarity and both code links are kept by the base conditional jump; only the
            // test is stored here.
            this.test = test;
        }

		/// <summary>
		/// Returns the test.
		/// </summary>
		/// <returns>The test.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrRtTest GetTest() {
            return test;
        }

        /// <summary>
        /// Updates the test.
        /// </summary>
        /// <param name="test">The test.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetTest(IlrRtTest test) {
            // Replacing the test keeps the polarity and targets, so a caller changing the test's
            // meaning must also check the polarity.
            this.test = test;
        }

        /// <summary>
        /// Visits.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor) {
            // Sealed so that dispatch always reaches the visitor overload for test jumps.
            visitor.Visit(this);
        }
    }
}
