using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Jit.Code
{
	
	/// <summary> <code>SolbevanJITArrayLoad</code> loads a value by its index in
	/// an array.
	/// </summary>
	/// <seealso cref="SolbevanJITArrayCode">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITCode">
	/// 
	/// </seealso>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITArrayLoad : SolbevanJITArrayCode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITArrayLoad():base()
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITArrayLoad(SolbevanJITType arrayType):base(arrayType)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITArrayLoad(SolbevanJITType arrayType, SolbevanJITCode next):base(arrayType, next)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Accept(SolbevanJITCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
