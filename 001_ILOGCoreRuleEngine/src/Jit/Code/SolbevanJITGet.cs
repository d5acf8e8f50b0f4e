using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Jit.Code
{
	/// <summary>
	/// Node that reads the field held by its base class.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITGet : SolbevanJITFieldCode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITGet():base()
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITGet(SolbevanJITField field):base(field)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITGet(SolbevanJITField field, SolbevanJITCode next):base(field, next)
		{
		}
		
		/// <summary>
		/// Dispatches to the visitor overload for SolbevanJITGet so it is handled apart from other field
		/// nodes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Accept(SolbevanJITCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
