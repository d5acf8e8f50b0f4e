using System;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>This class is an implementation of <tt>IlrStatementBlock</tt>. It represents
	/// the construction <tt>timeout &lt;label&gt; &lt;statements&gt; endtimeout</tt>.<br>
	/// An instance of this class is created by the <tt>IlrFactory.openTimeOutBlock</tt>
	/// and <tt>closeBlock</tt> methods. You should never have to use
	/// a constructor of this class directly.<br>
	/// </summary>
	/// <remarks><para>This class is an implementation of <tt>IlrStatementBlock</tt>. It represents
	/// the construction <tt>timeout &lt;label&gt; &lt;statements&gt; endtimeout</tt>.<br>
	/// An instance of this class is created by the <tt>IlrFactory.openTimeOutBlock</tt>
	/// and <tt>closeBlock</tt> methods. You should never have to use
	/// a constructor of this class directly.<br>
	/// </para>
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrTimeOutBlock : IlrStatementBlock
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string label;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTimeOutBlock(string label_0, IlrStatement[] statements):base(statements)
		{
			// A null label is rejected with ArgumentException; an empty label is accepted.
			if (label_0 == null)
			{
				throw new System.ArgumentException();
			}
			this.label = label_0;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetLabel()
		{
			return label;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object ExploreStatement(IlrFactoryExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
