/*
 * Represents the instruction that stores a value into an array; like the length and load
 * instructions, it only carries the array type from its base and a link to the next instruction.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Jit.Code
{
	
	/// <summary> <code>SolbevanJITArrayStore</code> stores a value in
	/// an array.
	/// </summary>
	/// <seealso cref="SolbevanJITArrayCode">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITCode">
	/// 
	/// </seealso>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITArrayStore : SolbevanJITArrayCode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITArrayStore():base()
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITArrayStore(SolbevanJITType arrayType):base(arrayType)
		{
		}
		/// <summary>
		/// Passes next to the root constructor, making it the instruction that follows this store
		/// in the sequence.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITArrayStore(SolbevanJITType arrayType, SolbevanJITCode next):base(arrayType, next)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Accept(SolbevanJITCodeVisitor visitor)
		{
			// Overload resolution on this picks the visitor's Visit method for array stores.
			visitor.Visit(this);
		}
	}
}
