#region

using System;
using System.IO;
#endregion

namespace ILOG.Rules.ExecutionServer.Xu
{
	/// <summary>
	/// Represents a specialized <code>RuleSet</code> loaded from a byte
	/// array.
	/// It is a <code>RuleSet</code> no linked with file system.
	/// </summary>
	/// 
	[Serializable]
	class DeployedRuleset: RuleSet
	{
		/// <summary>
		/// Creates a new <code>DeployedRuleset</code> with the
		/// BRL array passed in parameter.
		/// </summary>
		/// <param name="brc">BRL as byte array</param>
		internal DeployedRuleset(byte[] brc)
		{
			// The whole binary ruleset is held in memory. The stream is closed only if loading
			// succeeds.
			MemoryStream stream = new MemoryStream(brc);
			LoadBinaryRuleSet(stream);
			stream.Close();
		}
	}
}
