using System.Collections.Generic;
using ILOG.J2CsMapping.Collections.Generics;
namespace ILOG.CoreRuleEngine.Jit.Lang
{

	public class SolbevanJITTryStat : SolbevanJITStat
	{
		/// <summary>
		/// One catch clause; the one-argument constructor leaves the body null, which the writer
		/// prints as an empty brace pair until SetBody fills it.
		/// </summary>
		public class Catch
		{
			private SolbevanJITLocal exception;
			private SolbevanJITStat body;
			public Catch()
			{
				exception = null;
				body = null;
			}
			public Catch(SolbevanJITLocal exception)
			{
				this.exception = exception;
				this.body = null;
			}
			public SolbevanJITLocal GetException()
			{
				return exception;
			}
			public void SetException(SolbevanJITLocal exception)
			{
				this.exception = exception;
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
		private SolbevanJITStat body;
		private IList<SolbevanJITTryStat.Catch> catches;
		private SolbevanJITStat fnally;
		public SolbevanJITTryStat()
		{
			body = null;
			catches = new List<SolbevanJITTryStat.Catch>();
			fnally = null;
		}
		public SolbevanJITStat GetBody()
		{
			return body;
		}
		public void SetBody(SolbevanJITStat body)
		{
			this.body = body;
		}
		public int GetCatchCount()
		{
			return catches.Count;
		}
		public SolbevanJITTryStat.Catch GetCatchAt(int index)
		{
			return catches[index];
		}
		public void AddCatch(SolbevanJITTryStat.Catch ctch)
		{
			catches.Add(ctch);
		}
		/// <summary>
		/// Drops all catch clauses while keeping the body and the finally statement.
		/// </summary>
		public void ClearCatches()
		{
			Collections.Clear(catches);
		}
		public SolbevanJITStat GetFinally()
		{
			return fnally;
		}
		public void SetFinally(SolbevanJITStat fnally)
		{
			this.fnally = fnally;
		}
		public sealed override void Accept(SolbevanJITStatVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
