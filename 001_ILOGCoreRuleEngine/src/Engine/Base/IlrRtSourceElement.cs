/*
 * Pairs a getter and a setter for the IlrSourceZone attached to a runtime element. IlrRtStatement
 * extends this interface, so every statement carries a zone.
 */
namespace ILOG.CoreRuleEngine.Engine.Base
{
    using System.ComponentModel;
	using System;
	using ILOG.CoreRuleEngine.Data;
	
	using INotNull = System.Object;
	
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrRtSourceElement
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrSourceZone GetSourceZone();
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  SetSourceZone(IlrSourceZone zone);
	}
}
