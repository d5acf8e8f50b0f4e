using System.Collections.Generic;
using ILOG.J2CsMapping.Collections.Generics;
namespace ILOG.CoreRuleEngine.Jit.Lang
{

	public class SolbevanJITSwitchStat : SolbevanJITStat
	{
		/// <summary>
		/// One case label; a null body means the label has no statements of its own.
		/// </summary>
		public class Case
		{
			private SolbevanJITExpr value;
			private SolbevanJITStat body;
			public Case()
			{
				this.value = null;
				this.body = null;
			}
			public Case(SolbevanJITExpr value, SolbevanJITStat body)
			{
				this.value = value;
				this.body = body;
			}
			public SolbevanJITExpr GetValue()
			{
				return value;
			}
			public void SetValue(SolbevanJITExpr value)
			{
				this.value = value;
			}
			public SolbevanJITStat GetBody()
			{
				return body;
			}
			public void SetBody(SolbevanJITStat body)
			{
				this.body = body;
			}
		}
		private SolbevanJITExpr value;
		private IList<SolbevanJITSwitchStat.Case> cases;
		/// <summary>
		/// Default branch; when null, no default section is printed.
		/// </summary>
		private SolbevanJITStat dfault;
		public SolbevanJITSwitchStat()
		{
			value = null;
			cases = new List<SolbevanJITSwitchStat.Case>();
			dfault = null;
		}
		public SolbevanJITExpr GetValue()
		{
			return value;
		}
		public void SetValue(SolbevanJITExpr value)
		{
			this.value = value;
		}
		public int GetCaseCount()
		{
			return cases.Count;
		}
		public SolbevanJITSwitchStat.Case GetCaseAt(int index)
		{
			return cases[index];
		}
		public void AddCase(SolbevanJITSwitchStat.Case cse)
		{
			cases.Add(cse);
		}
		/// <summary>
		/// Removes all cases but keeps the tested value and the default.
		/// </summary>
		public void ClearCases()
		{
			Collections.Clear(cases);
		}
		public SolbevanJITStat GetDefault()
		{
			return dfault;
		}
		public void SetDefault(SolbevanJITStat dfault)
		{
			this.dfault = dfault;
		}
		public sealed override void Accept(SolbevanJITStatVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
