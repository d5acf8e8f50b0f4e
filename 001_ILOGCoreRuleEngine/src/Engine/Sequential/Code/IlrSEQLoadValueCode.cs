/*
 * Defines a tuple code that attaches one IlrRtValue to the index and next code handled by
 * IlrSEQTupleCode. Accept selects the visitor's IlrSEQLoadValueCode overload. In the jump
 * simplifier it is straight-line code, so only its next code is marked reachable.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQLoadValueCode : IlrSEQTupleCode
	{
		/// <summary>
		/// May be null through the shorter constructors. It is replaced wholesale by SetValue
		/// rather than mutated here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value_ren;

		/// <summary>
		/// Gives index -1 and null value and next code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQLoadValueCode()
			: this(-1, (ILOG.CoreRuleEngine.Engine.Base.IlrRtValue)null, (IlrSEQCode)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQLoadValueCode(int index, ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value_ren)
			: this(index, value_ren, (IlrSEQCode)null)
		{
		}

		/// <summary>
		/// The index goes to the base class; only the value is stored in this class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQLoadValueCode(int index, ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value_ren, IlrSEQCode nextCode)
			: base(index, nextCode)
		{
			this.value_ren = value_ren;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ILOG.CoreRuleEngine.Engine.Base.IlrRtValue GetValue()
		{
			return value_ren;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value_ren)
		{
			this.value_ren = value_ren;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Accept(IlrSEQCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
