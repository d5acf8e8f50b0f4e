/*
 * Stack node carrying only the size kept by SolbevanJITStackCode; unlike SolbevanJITDupAt it has
 * no index, and Accept selects the SolbevanJITPop visitor overload.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Jit.Code
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITPop : SolbevanJITStackCode
	{
		/// <summary>
		/// The size is left to the base default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPop():base()
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPop(int size):base(size)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPop(int size, SolbevanJITCode next):base(size, next)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Accept(SolbevanJITCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
