/*
 * Abstract base for instructions that carry a single int size, such as SolbevanJITDup. The size is
 * set through a constructor or SetSize, and visitors read it through GetSize.
 */
namespace ILOG.CoreRuleEngine.Jit.Code
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class SolbevanJITStackCode : SolbevanJITCode
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private int size;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal SolbevanJITStackCode()
		{
			size = 0;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal SolbevanJITStackCode(int size)
		{
			this.size = size;
		}
		/// <summary>
		/// Only this overload hands next to the base; the other two use the base's parameterless
		/// constructor.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal SolbevanJITStackCode(int size, SolbevanJITCode next) : base(next)
		{
			this.size = size;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int GetSize()
		{
			return size;
		}
		/// <summary>
		/// No range check: any int, including zero or a negative value, is stored as given.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetSize(int size)
		{
			this.size = size;
		}
	}
}
