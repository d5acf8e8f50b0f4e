/*
 * Stack instruction node that adds only visitor dispatch to the size kept by SolbevanJITStackCode;
 * the code writer prints it as Dup [size].
 */
namespace ILOG.CoreRuleEngine.Jit.Code
{
	/// <summary>
	/// Stack instruction whose size comes from SolbevanJITStackCode; the parameterless constructor
	/// leaves it at 0.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class SolbevanJITDup : SolbevanJITStackCode
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public SolbevanJITDup()
		{
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public SolbevanJITDup(int size) : base(size)
		{
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public SolbevanJITDup(int size, SolbevanJITCode next) : base(size, next)
		{
		}
		/// <summary>
		/// Passing this as SolbevanJITDup picks the visitor's Dup overload at compile time, so each
		/// subclass needs its own Accept.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Accept(SolbevanJITCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
