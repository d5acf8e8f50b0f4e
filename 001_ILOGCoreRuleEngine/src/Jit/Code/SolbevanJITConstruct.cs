/*
 * Instruction node holding one SolbevanJITConstructor reference, linked into an instruction chain
 * through its base class. The code writer prints it as Construct followed by the constructor's
 * declaring type and parameter list.
 */
namespace ILOG.CoreRuleEngine.Jit.Code
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class SolbevanJITConstruct : SolbevanJITCode
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private SolbevanJITConstructor constructor;
		/// <summary>
		/// Leaves the constructor null; set it with SetConstructor before printing, since the
		/// writer reads the constructor's declaring type.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public SolbevanJITConstruct()
		{
			this.constructor = null;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public SolbevanJITConstruct(SolbevanJITConstructor constructor)
		{
			this.constructor = constructor;
		}
		/// <summary>
		/// Passes next to the base so that this node comes before it in the chain.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public SolbevanJITConstruct(SolbevanJITConstructor constructor, SolbevanJITCode next) : base(next)
		{
			this.constructor = constructor;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public SolbevanJITConstructor GetConstructor()
		{
			return this.constructor;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetConstructor(SolbevanJITConstructor constructor)
		{
			this.constructor = constructor;
		}
		/// <summary>
		/// Calling visitor.Visit(this) with this static type selects the
		/// Visit(SolbevanJITConstruct) overload.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Accept(SolbevanJITCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
