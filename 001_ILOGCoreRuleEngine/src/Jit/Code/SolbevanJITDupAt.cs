/*
 * Stack-code node that adds an int index to the size kept by SolbevanJITStackCode. The index can
 * be read and replaced after construction, and Accept routes visitors to their SolbevanJITDupAt
 * overload.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Jit.Code
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITDupAt : SolbevanJITStackCode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int index;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITDupAt()
		{
			// The parameterless form leaves the index at 0, and the size at whatever the base's
			// default constructor sets.
			index = 0;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITDupAt(int size, int index):base(size)
		{
			this.index = index;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITDupAt(int size, int index, SolbevanJITCode next):base(size, next)
		{
			this.index = index;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetIndex()
		{
			return this.index;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetIndex(int index)
		{
			this.index = index;
		}
		
		/// <summary>
		/// Double dispatch: the overload chosen is the one taking SolbevanJITDupAt.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Accept(SolbevanJITCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
