/*
 * Same shape as SolbevanJITNop and SolbevanJITPopLocal, with no fields of its own; its identity
 * comes only from Accept calling the SolbevanJITPopScope visitor overload.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Jit.Code
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITPopScope : SolbevanJITCode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPopScope():base()
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPopScope(SolbevanJITCode next):base(next)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Accept(SolbevanJITCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
