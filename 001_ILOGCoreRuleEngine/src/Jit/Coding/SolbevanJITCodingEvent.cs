/*
 * Base of every coding event. Each subclass shown implements Accept by calling the visitor
 * overload for its own type, which gives double dispatch.
 */
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Jit.Coding
{
	using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal abstract class SolbevanJITCodingEvent
	{
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal SolbevanJITCodingEvent()
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract void  Accept(SolbevanJITCodingEventVisitor visitor);
	}
}
