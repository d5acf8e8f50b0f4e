/*
 * Abstract base for code nodes that refer to one SolbevanJITField; it stores that field and
 * exposes it through GetField and SetField to subclasses such as SolbevanJITGet.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Jit.Code
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class SolbevanJITFieldCode : SolbevanJITCode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITField field;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITFieldCode():base()
		{
			// The field stays null until SetField is called, so GetField returns null for nodes
			// built this way and not yet filled in.
			field = null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITFieldCode(SolbevanJITField field):base()
		{
			this.field = field;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITFieldCode(SolbevanJITField field, SolbevanJITCode next):base(next)
		{
			this.field = field;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITField GetField()
		{
			return this.field;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetField(SolbevanJITField field)
		{
			this.field = field;
		}
	}
}
