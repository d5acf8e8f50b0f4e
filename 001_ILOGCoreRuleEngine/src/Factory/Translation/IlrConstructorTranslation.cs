#pragma warning disable 109

namespace ILOG.CoreRuleEngine.Factory.Translation {
	using System.ComponentModel;

    /// <summary>
	/// A utility object used to describe the custom code associated with the
	/// implementation of a constructor.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrConstructorTranslation : IlrMemberWithParametersTranslation {

        /// <summary>
		/// Field body.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrBody body;

        /// <summary>
		/// Returns the body of this constructor.
		/// </summary>
		/// <returns> the body of this constructor. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrBody GetBody() {
            // Null until SetBody is called; null is also accepted by SetBody.
            return this.body;
        }

        /// <summary>
		/// Sets the body of this constructor.
		/// </summary>
		/// <param name="body"> the body of this constructor. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetBody(IlrBody body) {
            this.body = body;
        }

    }

}
