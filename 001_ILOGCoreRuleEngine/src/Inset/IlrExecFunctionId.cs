/*
 * Pairs a function's identifier string with an integer index; the call nodes in this namespace
 * pass both to env.executer.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecFunctionId
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
        public string functionId;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int index;
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecFunctionId(string functionId_0, int index_1)
		{
			functionId = functionId_0;
			index = index_1;
		}
	}
}
