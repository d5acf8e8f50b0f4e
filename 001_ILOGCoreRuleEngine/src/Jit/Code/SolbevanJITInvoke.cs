/*
 * Code node naming a SolbevanJITMethod to call together with an isSuper flag. Both can be replaced
 * after construction, and Accept routes the node to the SolbevanJITInvoke visitor overload.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Jit.Code
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITInvoke : SolbevanJITCode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITMethod method;
		/// <summary>
		/// IsSuper reads this flag and SetSuper writes it; it is stored apart from the method, so
		/// replacing the method leaves the flag as it was.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool isSuper;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITInvoke():base()
		{
			// Unconfigured nodes have no method and the flag off.
			method = null;
			isSuper = false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITInvoke(SolbevanJITMethod method, bool isSuper):base()
		{
			this.method = method;
			this.isSuper = isSuper;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITInvoke(SolbevanJITMethod method, bool isSuper, SolbevanJITCode next):base(next)
		{
			this.method = method;
			this.isSuper = isSuper;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITMethod GetMethod()
		{
			return this.method;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetMethod(SolbevanJITMethod method)
		{
			this.method = method;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsSuper()
		{
			return this.isSuper;
		}
		
		/// <summary>
		/// This setter takes the flag directly, so it can turn the flag off as well as on.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetSuper(bool on)
		{
			this.isSuper = on;
		}
		
		/// <summary>
		/// Dispatches to the SolbevanJITInvoke overload.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Accept(SolbevanJITCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
