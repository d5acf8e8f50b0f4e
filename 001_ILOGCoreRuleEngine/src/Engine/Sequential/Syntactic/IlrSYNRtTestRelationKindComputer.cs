/*
 * Classifies the relation between two runtime tests by equivalence alone: kind 4 when the first
 * test reports itself equivalent to the second, otherwise 0. Only the first test's IsEquivalentTo
 * is called, so argument order matters if that method is not symmetric.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Sequential.Test;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Syntactic
{
	/// <summary>
	/// A computer of the test relation kind for the syntactic engine.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSYNRtTestRelationKindComputer : IlrRtTestRelationKindComputer
	{
	    [EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSYNRtTestRelationKindComputer()
		{}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetRelationKind(IlrRtTest first, IlrRtTest second)
		{
		    if (first.IsEquivalentTo(second, -1)) {
		        return 4;
		    }
		    return 0;
		}
	}
}
