#pragma warning disable 109

namespace ILOG.CoreRuleEngine.Factory.Translation {
	using System.ComponentModel;

	/// <summary>
	/// An utility object used to describe the custom code associated with the
	/// implementation of a method.
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrMethodTranslation : IlrMemberWithParametersTranslation {

        /// <summary>
		/// Field name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private string name;

        /// <summary>
		/// Field body.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrBody body;

        /// <summary>
		/// Returns the name of this method.
		/// 
        /// <para>
        /// The name does not include the signature.
        /// </para>
		/// </summary>
		/// <returns> the name of this method.
		/// @since 6.0 </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public string GetName() {
            // Null until SetName is called. AddMethod uses it as a key, so set the name before
            // adding the method.
            return this.name;
        }

        /// <summary>
		/// Sets the name of this method.
		/// 
        /// <para>
        /// The name does not include the signature.
        /// </para>
		/// </summary>
		/// <param name="name"> the name of this method. </param>
		/// @since 6.0
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetName(string name) {
            this.name = name;
        }

        /// <summary>
		/// Returns the name of this method to be used in displays and messages. 
        /// 
        /// <para>
        /// It includes its signature.
        /// </para>
		/// </summary>
		/// <returns> designation of method. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public string GetDisplayName() {
            // Example: name "foo" plus the signature built from its parameter types gives the
            // display name; a null name adds nothing to the text.
            return GetName() + GetSignature();
        }

        /// <summary>
		/// Returns the body of this method.
		/// </summary>
		/// <returns> the body of this method.
		/// @since 6.0 </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrBody GetBody() {
            return this.body;
        }

        /// <summary>
		/// Sets the body of this method.
		/// </summary>
		/// <param name="body"> the body of this method. </param>
		/// @since 6.0 
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetBody(IlrBody body) {
            this.body = body;
        }
    }

}
