/*
 * Serializable holder for a list of tests and a list of actions, with indexed access to the
 * actions as statements.
 */
using System;
using System.Collections;

namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <exclude />
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.Serializable]
	public class IlrElseRule
	{
		public ArrayList tests;
		public ArrayList actions;
		public IlrElseRule()
		{
			actions = new ArrayList(4);
			tests = new ArrayList(4);
		}
		public int GetActionCount()
		{
			return actions.Count;
		}
		public IlrRtStatement GetActionAt(int index)
		{
			// Throws if index is out of range or if the stored item is not an IlrRtStatement.
			return (IlrRtStatement)actions[index];
		}
	}
}
