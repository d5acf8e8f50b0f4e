/*
 * Code node that pairs a local, held by SolbevanJITLocalCode, with an int amount that is read
 * through GetValue and written through SetValue.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Jit.Code
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITIncr : SolbevanJITLocalCode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int value;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITIncr():base()
		{
			// The amount starts at 0 and the local at null until the setters fill them in.
			this.value = 0;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITIncr(SolbevanJITLocal local, int value):base(local)
		{
			// The amount is stored as given; negative values and zero are not rejected here.
			this.value = value;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITIncr(SolbevanJITLocal local, int value, SolbevanJITCode next):base(local, next)
		{
			this.value = value;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetValue()
		{
			return this.value;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetValue(int value)
		{
			this.value = value;
		}
		
		/// <summary>
		/// Dispatches to the SolbevanJITIncr overload, apart from SolbevanJITLoad, which shares the local
		/// base.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Accept(SolbevanJITCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
