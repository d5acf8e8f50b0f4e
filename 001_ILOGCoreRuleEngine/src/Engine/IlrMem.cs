/*
 * Holds a reference to its owning engine and records whether that engine was activated when this
 * object was built, for subclasses to use.
 */
using System;

using ILOG.CoreRuleEngine.Engine.Util;




namespace ILOG.CoreRuleEngine.Engine
{
	[Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract class IlrMem
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal const int MEM_CLEAR = 1;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal const int MEM_INIT = 2;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrEngine engine;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal bool activated;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrMem(IlrEngine engine_0)
		{
			engine = engine_0;
			// Read once here, so a later change in the engine's activation is not reflected in
			// this field.
			activated = engine_0.IsActivated();
		}
	}
}
