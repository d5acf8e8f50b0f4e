/*
 * Defines a lookup jump specialised only by type. Each constructor forwards to IlrSEQLookupJump,
 * and Accept picks the visitor's IlrSEQHashJump overload. The simplifier treats it exactly like
 * IlrSEQBinaryJump.
 */
using ILOG.CoreRuleEngine.Factory;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQHashJump : IlrSEQLookupJump
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQHashJump()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQHashJump(IlrReflectClass type)
			: base(type)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQHashJump(IlrReflectClass type, IlrSEQCode nextCode)
			: base(type, nextCode)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Accept(IlrSEQCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
