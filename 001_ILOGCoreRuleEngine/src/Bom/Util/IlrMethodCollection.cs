using System;
using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.Collections;
using Collections = ILOG.J2CsMapping.Collections.Collections;
using EditorBrowsableState = System.ComponentModel.EditorBrowsableState;
using EditorBrowsableAttribute = System.ComponentModel.EditorBrowsableAttribute;
using IEnumerator = System.Collections.IEnumerator;
namespace ILOG.CoreRuleEngine.Bom.Util
{
	/// <summary>
	/// A collection of methods or constructors ordered by name and signature.
	/// <para>
	/// The ordering of methods, hence the order in which they are returned by <c>Iterator()</c>,
	/// is predictable; it is based on the following rules :
	/// </para>
	/// <list type="bullet">
	/// <item>
	/// <description>that a method has a lexicographically inferior name always
	/// precedes a method having a lexicographically superior name.</description>
	/// </item>
	/// <item> <description>that if 2 methods have the same name, that which has the smallest input parameters list appears first in iteration.</description></item>
	/// <item> <description>that if 2 methods have the same name and the same input parameters list, the first method in the iteration is the oldest one.</description> </item>
	/// </list>
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrMethodCollection:IlrHomonymCollection
	{
		
		/// <summary>
		/// Creates an empty IlrMethodCollection.
		/// </summary>
		public IlrMethodCollection()
		{
		}
		
		/// <summary>
		/// Returns the name of an object.
		/// </summary>
		/// <param name="o">
		/// Object whose name will be returned.
		/// </param>
		/// <returns>
		/// The name of the object.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.String GetName(System.Object o)
		{
			// The name is the first ordering key. Every element must be an IlrMethod; constructors
			// qualify, since the visitor passes them where an IlrMethod is expected. Any other
			// element makes this cast throw InvalidCastException.
			return ((IlrMethod) o).GetName();
		}
	}


}
