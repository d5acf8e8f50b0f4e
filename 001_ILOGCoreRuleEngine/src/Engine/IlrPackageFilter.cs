/*
 * Agenda filter that passes a rule instance only when the part of its rule name before the last
 * dot equals the configured package name; a null package name passes only names with no dot.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine
{

	[EditorBrowsable(EditorBrowsableState.Never)]
	[Serializable]
	public class IlrPackageFilter:IlrAgendaFilter
	{
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string packageName;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrPackageFilter(string packageName_0)
		{
			this.packageName = packageName_0;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool ToFire(RuleInstance instance)
		{
			string instanceName = instance.GetRuleName();
			// Example: "a.b.Rule" yields "a.b" and matches only packageName "a.b", while "Rule"
			// matches only a null packageName.
			int lastDot = instanceName.LastIndexOf('.');
			if (lastDot == - 1)
			{
				return this.packageName == null;
			}
			if (this.packageName == null)
			{
				return false;
			}
			string instancePackage = instanceName.Substring(0, lastDot);
			return instancePackage.Equals(this.packageName);
		}
	}
}
