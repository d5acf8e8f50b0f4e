#pragma warning disable 109

namespace ILOG.CoreRuleEngine.Factory.Translation {
	using System;
	using System.Collections;
	using System.ComponentModel;
    
	using IlrClassUtilities = ILOG.CoreRuleEngine.Bom.Util.IlrClassUtilities;

    /// <summary>
	/// A utility base class to describe the use of custom code from a given member
	/// with parameters, such as a constructor, a method, or an attribute set
	/// operator.
	/// </summary>
	[Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrMemberWithParametersTranslation {

        /// <summary>
		/// Field parameterTypes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IList parameterTypes;

        /// <summary>
		/// Field signature.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private string signature;

        /// <summary>
		/// Field translated.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private bool translated;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrMemberWithParametersTranslation() {
            // New members count as translated and have no parameters; the signature is worked out
            // on demand.
            translated = true;
            parameterTypes = new ArrayList();
        }

        /// <summary>
		/// Adds a parameter to the end of the collection of parameters. The
		/// parameter is described by its type and the corresponding method.
		/// </summary>
		/// <param name="parameterType"> the fully qualified parameter type. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void AddParameter(string parameterType) {
            // Every parameter change clears the cached signature so GetSignature rebuilds it. A
            // member already stored in a sorted list is not re-sorted until that list is sorted
            // again.
            signature = null;
            ((IList) parameterTypes).Add(parameterType);
        }

        /// <summary>
		/// Removes a parameter.
		/// </summary>
		/// <param name="index"> the parameter position in the collection. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveParameter(int index) {
            signature = null;
            // Throws ArgumentOutOfRangeException for an invalid index, but only after the cache
            // has been cleared.
            parameterTypes.RemoveAt(index);
        }

        /// <summary>
		/// Removes all parameters.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void ClearParameters() {
            signature = null;
            ((IList) parameterTypes).Clear();
        }

        /// <summary>
		/// Returns a list of fully qualified types for the parameters.
		/// 
        /// <para>
        /// The order of the names in the returned list follows the
        /// natural order of the parameters. The list contains zero or more
        /// <code>String</code> instances. 
        /// 
        /// If there are no parameters, the returned list is empty.
        /// </para>
		/// </summary>
		/// <returns> the fully qualified types for the parameters. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IList GetParameterTypes() {
            // Returns the live list; changing it directly skips clearing the cache, so
            // GetSignature can return an out-of-date value.
            return this.parameterTypes;
        }

        /// <summary>
		/// Returns the signature of this member.
		/// 
        /// <para>
        /// The signature is built from the parameter types.
        /// </para>
		/// </summary>
		/// <returns> the signature of this member. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public string GetSignature() {
            if (signature == null) {
                // Built lazily and cached, so repeated lookups and sorts do not rebuild the
                // string.
                signature = IlrClassUtilities.GetArgsAsString(parameterTypes);
            }
            return signature;
        }

        /// <summary>
		/// Returns <code>true</code> if the member is considered to be valid for translation to rule data model.
		/// 
        /// <para>
        /// You can only use those members that are valid for translation in your data model.
        /// </para>
		/// </summary>
		/// <returns> <code>true</code> if the member can be used. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsTranslated() {
            return translated;
        }

        /// <summary>
		/// Marks the member as <code>translated</code>.
		/// 
        /// <para>
        /// <code>translated</code> can be <code>false</code> if the member uses elements that
        /// are not valid for translation, such as static methods.
        /// </para>
		/// </summary>
		/// <param name="translated"> valid for translation to rule data model. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetTranslated(bool translated) {
            this.translated = translated;
        }

    }

}
