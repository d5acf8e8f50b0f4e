using System;

namespace ILOG.CoreRuleEngine.Jit
{
	/// <summary>   Provides descriptive meta-information about a structural programming
	///   element.
	/// </summary>
	public interface SolbevanJITAnnotatedElement
	{
		/// <summary>   Returns the list of transient keys.
		/// </summary>
		/// <seealso cref="PutTransientProperty(Object, Object)"/>
		/// <seealso cref="GetTransientProperty(Object)"/>
		Object[] GetTransientPropertyKeys();

		/// <summary>   Retrieves the transient property value starting from the element.
		///   </summary>
		/// <param name="key"> a localized object assuring key uniqueness.
		/// </param>
		/// <returns> the value associated to the key.
		///  </returns>
		/// <seealso cref="PutTransientProperty(Object, Object)"/>
		Object GetTransientProperty(Object key);

		/// <summary>   Populates a transient property state.
		///   </summary>
		///   <param name="key"> a localized object assuring key uniqueness.
		///   </param>
		///   <param name="value_ren"> the property value for given key.
		///   </param>
		///   <returns> the previously set value.
		///  </returns>
		Object PutTransientProperty(Object key, Object value_ren);

		/// <summary> Returns the number of Jit annotations present on this element.
		/// </summary>
		int GetDeclaredAnnotationCount();

		/// <summary> Returns the Jit annotation at the specified position in its
		/// Jit annotation array.
		/// </summary>
		/// <param name="index"> the index of the Jit annotation which
		/// is to be returned.</param>
		/// <returns> an annotation object.</returns>
		SolbevanJITAnnotation GetDeclaredAnnotationAt(int index);
	}
}
