/*
 * Node with no data of its own: constructors pass at most a next node to SolbevanJITCode, and
 * Accept selects the SolbevanJITNop visitor overload.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Jit.Code
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITNop : SolbevanJITCode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITNop():base()
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITNop(SolbevanJITCode next):base(next)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Accept(SolbevanJITCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
