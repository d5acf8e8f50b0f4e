/*
 * Represents the instruction that yields an array's length; it adds no fields and keeps the array
 * type in its base class and the following instruction in the base's next link.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Jit.Code
{
	
	/// <summary> <code>SolbevanJITArrayLength</code> gets the length of an array.</summary>
	/// <seealso cref="SolbevanJITArrayCode">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITCode">
	/// 
	/// </seealso>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITArrayLength : SolbevanJITArrayCode
	{
		/// <summary>
		/// Leaves the array type null until SetArrayType is called.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITArrayLength():base()
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITArrayLength(SolbevanJITType arrayType):base(arrayType)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITArrayLength(SolbevanJITType arrayType, SolbevanJITCode next):base(arrayType, next)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Accept(SolbevanJITCodeVisitor visitor)
		{
			// The static type of this picks the visitor's Visit overload for array length, so each
			// visitor handles this instruction separately.
			visitor.Visit(this);
		}
	}
}
