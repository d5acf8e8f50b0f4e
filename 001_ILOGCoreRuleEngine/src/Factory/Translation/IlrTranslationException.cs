#pragma warning disable 109

namespace ILOG.CoreRuleEngine.Factory.Translation {
	using ILOG.CoreRuleEngine.Util.Prefs;
	using System.ComponentModel;

    /// <summary>
	/// The exception thrown when the translation encounters inconsistent data in the model.
	/// 
    /// <para>
    /// Once a translation exception is thrown, the translation must be considered invalid since the translation process
    /// stops and the produced data model might not be correct. To pursue the translation despite errors, provide an
    /// error handler before starting the translation.
    /// </para>
	/// </summary>
	/// <seealso cref="IlrTranslationErrorHandler"/>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrTranslationException : System.Exception {
        /// <summary>
		/// Field message.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal string message;

        /// <summary>
		/// Field businessElementFQN.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal string businessElementFQN;

        /// <summary>
        /// Leaves the message and element name null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTranslationException() {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTranslationException(string message, string bfqn) {
            this.businessElementFQN = bfqn;
            // The element name is set before the message lookup, so it is already stored if the
            // lookup throws.
            SetMessage(message);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTranslationException(string message, string bfqn, object[] paras) {
            this.businessElementFQN = bfqn;
            SetMessage(message, paras);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetMessage() {
            return message;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetMessage(string message) {
            // The key is prefixed with "translation.", so callers pass only the suffix and the
            // localized text is stored instead of the key.
            this.message = IlrMessages.GetMessage("translation." + message);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetMessage(string message, object[] paras) {
            // Same key prefix as above, with the values filled into the message text.
            this.message = IlrMessages.GetMessage("translation." + message, paras);
        }

        /// <summary>
		/// Returns the <code>BusinessElementFQN</code> to which the error applies.
		/// </summary>
		/// <returns> the full qualifier name of the business element.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public string GetBusinessElementFQN() {
            return businessElementFQN;
        }

        /// <summary>
		/// Sets the <code>BusinessElementFQN</code> to which the error applies.
		/// </summary>
		/// <param name="businessElementFQN"> the full qualifier name of the business element. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetBusinessElementFQN(string businessElementFQN) {
            this.businessElementFQN = businessElementFQN;
        }

    }

}
