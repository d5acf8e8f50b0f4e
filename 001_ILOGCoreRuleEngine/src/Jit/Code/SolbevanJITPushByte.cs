/*
 * Node carrying one byte constant from 0 to 255, read by GetByte and replaced by SetByte, with
 * Accept routing to the SolbevanJITPushByte visitor overload.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Jit.Code
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITPushByte : SolbevanJITCode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private byte value;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPushByte():base()
		{
			// Starts at 0, the same as the field's default.
			this.value = 0;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPushByte(byte value):base()
		{
			// Because the parameter is a byte, the stored value cannot go outside 0 to 255, and a
			// caller holding a wider int must cast it before calling.
			this.value = value;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITPushByte(byte value, SolbevanJITCode next):base(next)
		{
			this.value = value;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte GetByte()
		{
			return this.value;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetByte(byte value)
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
