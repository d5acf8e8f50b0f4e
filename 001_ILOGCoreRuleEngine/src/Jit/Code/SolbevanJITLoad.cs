/*
 * Code node whose only data is the local held by SolbevanJITLocalCode; it adds no fields, and
 * Accept picks the SolbevanJITLoad visitor overload.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Jit.Code
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITLoad : SolbevanJITLocalCode
	{
		/// <summary>
		/// Leaves the local null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITLoad():base()
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITLoad(SolbevanJITLocal local):base(local)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITLoad(SolbevanJITLocal local, SolbevanJITCode next):base(local, next)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Accept(SolbevanJITCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
