/*
 * Abstract base for nodes that refer to one SolbevanJITLocal; SolbevanJITLoad and SolbevanJITIncr
 * share it and reach the local through GetLocal and SetLocal.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Jit.Code
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class SolbevanJITLocalCode : SolbevanJITCode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITLocal local;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITLocalCode():base()
		{
			// The local is null until SetLocal runs, so GetLocal returns null for nodes built with
			// this constructor and never set.
			local = null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITLocalCode(SolbevanJITLocal local):base()
		{
			this.local = local;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITLocalCode(SolbevanJITLocal local, SolbevanJITCode next):base(next)
		{
			this.local = local;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITLocal GetLocal()
		{
			return this.local;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetLocal(SolbevanJITLocal local)
		{
			this.local = local;
		}
	}
}
