using ILOG.CoreRuleEngine.Factory;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine;
namespace ILOG.CoreRuleEngine.Inset
{
	/// <summary>
	/// Named, typed variable stored at a slot of the match context, with an optional value
	/// expression.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrExecVariable : IlrExecStatement
	{
		// (Almost) Final field. Direct access mandatory for performance.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string name;
		// (Almost) Final field. Direct access mandatory for performance.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectClass type;
		// (Almost) Final field. Direct access mandatory for performance.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int index;
		// (Almost) Final field. Direct access mandatory for performance.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecValue value_ren;

		/// <summary>
		/// Subclasses decide whether the value is computed and stored or read from the slot.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void Execute(IlrMatchContext env);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract int GetStatementCount();

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecVariable(string name, IlrReflectClass type, int index, IlrExecValue value_ren)
		{
			this.name = name;
			this.type = type;
			this.index = index;
			this.value_ren = value_ren;
		}
	}
}
