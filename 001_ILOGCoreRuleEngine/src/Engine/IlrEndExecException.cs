/*
 * Exception type with no message, fields or logic of its own, serializable and derived from the
 * mapping library's RuntimeException.
 */
using System;
using ILOG.J2CsMapping;

namespace ILOG.CoreRuleEngine.Engine
{
	using EditorBrowsable = System.ComponentModel.EditorBrowsableAttribute;
	using EditorBrowsableState = System.ComponentModel.EditorBrowsableState;

	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrEndExecException : RuntimeException
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrEndExecException()
		{
		}
	}
}
