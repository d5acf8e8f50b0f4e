using System;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Base
{


	/// <summary>
	/// An IlrRtReturn implements method "Return" that specifies the expression
	/// to be returned after the body has been executed.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRtReturn:IlrRtBaseStatement
	{
		/// <summary>Returned value</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtValue value_ren;

		/// <summary>Creates a new return statement.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtReturn(IlrRtValue value_ren)
		{
			this.value_ren = value_ren;
		}

		/// <summary>Creates a new empty return statement.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtReturn()
		{
			this.value_ren = null;
		}

		/// <summary>Returns true if this return statement has a value</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool HasValue()
		{
			return this.value_ren != null;
		}

		/// <summary>
		/// A null value gives an empty return, as the parameterless constructor builds; HasValue
		/// tells the two apart.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Object ExploreStatement(IlrActionExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
