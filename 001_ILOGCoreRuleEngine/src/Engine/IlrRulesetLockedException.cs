using System;
using ILOG.J2CsMapping.Text;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine
{
	/// <summary>
	/// <para>
	/// This class is internal and should not be used.
	/// </para>
	/// </summary>
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRulesetLockedException : ILOG.J2CsMapping.RuntimeException
	{
		/// <summary>
		/// <para>
		/// This method is internal and should not be used.
		/// </para>
		/// </summary>
		public IlrRulesetLockedException()
		{
		}
	}
}
