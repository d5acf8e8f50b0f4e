/*
 * Node carrying one bool constant, read through GetBoolean and replaced through SetBoolean, with
 * Accept routing to the SolbevanJITPushBoolean visitor overload.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Jit.Code
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITPushBoolean : SolbevanJITCode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool value;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPushBoolean():base()
		{
			// Defaults to false, the same value a bool field would have anyway.
			this.value = false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPushBoolean(bool value):base()
		{
			this.value = value;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPushBoolean(bool value, SolbevanJITCode next):base(next)
		{
			// next goes to SolbevanJITCode before the value is stored, and the value is kept as
			// given.
			this.value = value;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetBoolean()
		{
			return this.value;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetBoolean(bool value)
		{
			this.value = value;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Accept(SolbevanJITCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
