#pragma warning disable 109

namespace ILOG.CoreRuleEngine.Factory.Translation {
	using IlrParserError = ILOG.CoreRuleEngine.Parser.IlrParserError;
	using System.ComponentModel;

    /// <summary>
	/// The exception thrown when it encounters an error while
	/// parsing custom code during a XOM to execution factory
	/// translation.
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrTranslationBodyParseException : IlrTranslationException {
        /// <summary>
		/// Field errors.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrParserError[] errors;

        /// <summary>
		/// Field warnings.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrParserError[] warnings;

        /// <summary>
		/// Constructs a parse exception with the specified arguments.
		/// </summary>
		/// <param name="message"> message describing this exception </param>
		/// <param name="bfqn"> full qualified name of XOM element </param>
		/// <param name="errors_0"> list of errors that occurred </param>
		/// <param name="warnings_1"> list of warnings that occurred </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTranslationBodyParseException(string message, string bfqn, IlrParserError[] errors_0, IlrParserError[] warnings_1) : base(message, bfqn) {
            // Both arrays are stored by reference and may be null; the basic handler reads errors
            // without checking for null.
            this.errors = errors_0;
            this.warnings = warnings_1;
        }

        /// <summary>
		///  Returns the list of errors that occurred
		///  during a stand-alone expression evaluation.
		/// </summary>
		/// <returns> list of errors that occurred
		/// during a stand-alone expression evaluation </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrParserError[] GetErrors() {
            return this.errors;
        }

        /// <summary>
		/// Returns the list of warnings that occurred
		/// during a stand-alone expression evaluation.
		/// </summary>
		/// <returns> list of warnings that occurred
		/// during a stand-alone expression evaluation </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrParserError[] GetWarnings() {
            // Warnings are stored but the basic error handler never prints them.
            return this.warnings;
        }
    }
}
