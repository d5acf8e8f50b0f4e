/*
 * Walks a rule-engine expression or statement tree as a visitor and gathers, by name, the local
 * variables it reaches. Each local expression adds its local to the table. A let expression
 * removes its own bound local once its parts have been walked, and a local statement puts its
 * variable's name on an exclude list. GetLocals is called afterwards with one local and returns
 * the other collected locals, minus the excluded names. Nothing clears either table, so results
 * build up across every Accept made on the same instance.
 */
using System;
using System.Collections;

using ILOG.CoreRuleEngine.Jit.Lang;

namespace ILOG.CoreRuleEngine.Jit.CodeDom
{
	internal class LocalVariablesCollector:SolbevanJITExprVisitor, SolbevanJITMutableExprVisitor, SolbevanJITStatVisitor
	{
		/// <summary>
		/// Collected locals keyed by name; a later local with the same name replaces the earlier
		/// entry.
		/// </summary>
		protected Hashtable locals = new Hashtable();
		
		/// <summary>
		/// Names declared by local statements; they stay in the locals table but GetLocals filters
		/// them out.
		/// </summary>
		protected ArrayList locals_exclude = new ArrayList();

		public LocalVariablesCollector()
		{
		}
		
		/// <summary>
		/// Adds local variable to the list
		/// </summary>
		/// <param name="local">Local variable</param>
		private void Add(SolbevanJITLocalExpr local)
		{
			this.Add(local.GetLocal());
		}
		
		/// <summary>
		/// Adds local variable to the list
		/// </summary>
		/// <param name="local">Local variable</param>
		private void Add(SolbevanJITLocal local)
		{
			locals[local.GetName()] = local;
		}
		
		private void AddExclude(SolbevanJITLocal local)
		{
			// The name is appended even if already present; entries are never removed.
			locals_exclude.Add(local.GetName());
		}
			
		/// <summary>
		/// Removes local variable from the list
		/// </summary>
		/// <param name="local">Local variable</param>
		private void Remove(SolbevanJITLocalExpr local)
		{
			this.Remove(local.GetLocal());
		}
		
		/// <summary>
		/// Removes local variable from the list
		/// </summary>
		/// <param name="local">Local variable</param>
		private void Remove(SolbevanJITLocal local)
		{
			// Removal is by name, so it also drops a same-named local collected elsewhere in the
			// tree.
			locals.Remove(local.GetName());
		}
		
		/// <summary>
		/// Filters by name, not by reference. Example: with a, b and c collected and c excluded,
		/// GetLocals(a) returns only b. The order of the result follows Hashtable enumeration and
		/// is not defined.
		/// </summary>
		public ArrayList GetLocals(SolbevanJITLocal local)
		{
			string name = local.GetName();	
			ArrayList ret = new ArrayList();
			foreach (SolbevanJITLocal l in locals.Values)
			{
				if (l.GetName() != name && !locals_exclude.Contains(l.GetName()))
				{
					ret.Add(l);
				}				
			}
			return ret;
		}
		
		#region SolbevanJITExprVisitor Members

		public void Visit(SolbevanJITCodeExpr ilxjitcodeexpr)
		{	
			
		}

		public void Visit(SolbevanJITBooleanExpr ilxjitbooleanexpr)
		{
			
		}

		public void Visit(SolbevanJITByteExpr ilxjitbyteexpr)
		{

		}

		public void Visit(SolbevanJITShortExpr ilxjitshortexpr)
		{

		}

		public void Visit(SolbevanJITIntExpr ilxjitintexpr)
		{

		}

		public void Visit(SolbevanJITLongExpr ilxjitlongexpr)
		{
		}

		public void Visit(SolbevanJITFloatExpr ilxjitfloatexpr)
		{

		}

		public void Visit(SolbevanJITDoubleExpr ilxjitdoubleexpr)
		{
   
		}

		public void Visit(SolbevanJITCharExpr ilxjitcharexpr)
		{
			
		}

		public void Visit(SolbevanJITSByteExpr ilxjitsbyteexpr)
		{

		}

		public void Visit(SolbevanJITUShortExpr ilxjitushortexpr)
		{

		}

		public void Visit(SolbevanJITUIntExpr ilxjituintexpr)
		{
		}

		public void Visit(SolbevanJITULongExpr ilxjitulongexpr)
		{

		}

		public void Visit(SolbevanJITDecimalExpr ilxjitdecimalexpr)
		{
		}

		public void Visit(SolbevanJITDateExpr ilxjitdecimalexpr)
		{
		}

		public void Visit(SolbevanJITStringExpr ilxjitstringexpr)
		{
   
		}

		public void Visit(SolbevanJITNullExpr ilxjitnullexpr)
		{

		}

		public void Visit(SolbevanJITThisExpr ilxjitthisexpr)
		{

		}

		/// <summary>
		/// Both operands are walked, first then second, so locals on either side are collected.
		/// </summary>
		public void Visit(SolbevanJITBinaryExpr ilxjitbinaryexpr)
		{
			SolbevanJITExpr arg1 = ilxjitbinaryexpr.GetFirstArgument();
			SolbevanJITExpr arg2 = ilxjitbinaryexpr.GetSecondArgument();
			
			arg1.Accept(this);
			arg2.Accept(this);
		}

		public void Visit(SolbevanJITUnaryExpr ilxjitunaryexpr)
		{
			SolbevanJITExpr arg1 = ilxjitunaryexpr.GetArgument();
			arg1.Accept(this);
		}

		public void Visit(SolbevanJITNaryExpr ilxjitnaryexpr)
		{
			int count = ilxjitnaryexpr.GetArgumentCount();
			for (int i = 0; i < count; i++)
			{
				SolbevanJITExpr e = ilxjitnaryexpr.GetArgumentAt(i);
				e.Accept(this);
			}
		}

		public void Visit(SolbevanJITCastExpr ilxjitcastexpr)
		{
			SolbevanJITExpr arg = ilxjitcastexpr.GetArgument();
			arg.Accept(this);
		}

		public void Visit(SolbevanJITInstanceOfExpr ilxjitinstanceofexpr)
		{
			SolbevanJITExpr arg = ilxjitinstanceofexpr.GetArgument();
			arg.Accept(this);
		}

		public void Visit(SolbevanJITNewExpr ilxjitnewexpr)
		{
			int count = ilxjitnewexpr.GetArgumentCount();
			for (int i = 0; i < count; i++)
			{
				ilxjitnewexpr.GetArgumentAt(i).Accept(this);
			}
		}

		/// <summary>
		/// Construct, length, type, property and annotation expressions are not descended into, so
		/// locals inside them are not collected.
		/// </summary>
		public void Visit(SolbevanJITConstructExpr ilxjitconstructexpr)
		{

		}

		/// <summary>
		/// The target object is walked before the arguments; a null target, as in a static call, is
		/// skipped.
		/// </summary>
		public void Visit(SolbevanJITInvokeExpr ilxjitinvokeexpr)
		{
			int count = ilxjitinvokeexpr.GetArgumentCount();
			if (ilxjitinvokeexpr.GetObject()!=null)
			{
				ilxjitinvokeexpr.GetObject().Accept(this);
			}
			for (int i = 0; i < count; i++)
			{
				ilxjitinvokeexpr.GetArgumentAt(i).Accept(this);
			}
        }

		/// <summary>
		/// Only the length expressions are walked.
		/// </summary>
		public void Visit(SolbevanJITNewArrayExpr ilxjitnewarrayexpr)
		{
			int count = ilxjitnewarrayexpr.GetLengthCount();
			for (int i = 0; i < count; i++)
			{
				ilxjitnewarrayexpr.GetLengthAt(i).Accept(this);
			}
		}

		public void Visit(SolbevanJITNewFilledArrayExpr ilxjitnewfilledarrayexpr)
		{
			int count = ilxjitnewfilledarrayexpr.GetExpressionCount();
			for (int i = 0; i < count; i++)
			{
				ilxjitnewfilledarrayexpr.GetExpressionAt(i).Accept(this);
			}
		}

		public void Visit(SolbevanJITLengthExpr ilxjitlengthexpr)
		{

		}

		/// <summary>
		/// The body expressions and the initial value are walked before the bound local is removed.
		/// If Remove ran first, a use of that local in the body would add it back, and GetLocals
		/// would report it.
		/// </summary>
		public void Visit(SolbevanJITLetExpr ilxjitletexpr)
		{
			int count = ilxjitletexpr.GetExpressionCount();
			for (int i = 0; i < count; i++)
			{
				SolbevanJITExpr e = ilxjitletexpr.GetExpressionAt(i);
				e.Accept(this);
			}

			SolbevanJITLocal local = ilxjitletexpr.GetLocal();
			SolbevanJITExpr init_expr = ilxjitletexpr.GetValue();
			
            init_expr.Accept(this);
			
			Remove(ilxjitletexpr.GetLocal());
		}

		/// <summary>
		/// The initial value and the statement body are walked, and then the bound local is
		/// removed, for the same reason as in the let expression.
		/// </summary>
		public void Visit(SolbevanJITLetStatExpr ilxjitletstatexpr)
		{
			SolbevanJITExpr init_expr = ilxjitletstatexpr.GetValue();
			init_expr.Accept(this);
			SolbevanJITStat body = ilxjitletstatexpr.GetBody();
			body.Accept(this);
			Remove(ilxjitletstatexpr.GetLocal());
		}

		/// <summary>
		/// All three parts are walked with no null check, so each must be present, and a local is
		/// collected even if only one branch reads it.
		/// </summary>
		public void Visit(SolbevanJITIfExpr ilxjitifexpr)
		{
			SolbevanJITExpr ElseExpr = ilxjitifexpr.GetElse();
			SolbevanJITExpr ThenExpr = ilxjitifexpr.GetThen();
			SolbevanJITExpr testExpr = ilxjitifexpr.GetTest();

			testExpr.Accept(this);
			ThenExpr.Accept(this);
			ElseExpr.Accept(this);
		}

		public void Visit(SolbevanJITTypeExpr ilxjitifexpr)
		{

		}

		public void Visit(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITPropertyExpr ilxjitifexpr)
		{

		}
		public void Visit(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITAnnotationExpr ilxjitifexpr)
	    {
            
		}
		/// <summary>
		/// This is the only visit that adds to the table; every other visit only recurses or does
		/// nothing.
		/// </summary>
		public void Visit (ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITLocalExpr ilxjitlocalexpr)
		{
			Add(ilxjitlocalexpr);
		}

		/// <summary>
		/// A field on an object collects locals from that object expression; a static field, which
		/// has a null object, adds nothing.
		/// </summary>
		public void Visit(SolbevanJITFieldExpr ilxjitfieldexpr)
		{
			if (ilxjitfieldexpr.GetObject()!=null)
			{
				ilxjitfieldexpr.GetObject().Accept(this);
			}
		}

		/// <summary>
		/// The array and every index expression are visited, so locals used as indices are
		/// collected.
		/// </summary>
		public void Visit(SolbevanJITIndexExpr ilxjitindexexpr)
		{
			ilxjitindexexpr.GetArray().Accept(this);
			int count = ilxjitindexexpr.GetIndexCount();
			for (int i = 0; i < count; i++)
			{
				ilxjitindexexpr.GetIndexAt(i).Accept(this);
			}
		}

		#endregion
		#region SolbevanJITStatVisitor Members

		void SolbevanJITStatVisitor.Visit(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITCodeStat ilxjitcodestat)
		{
		}

		void SolbevanJITStatVisitor.Visit(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExprStat ilxjitexprstat)
		{
			ilxjitexprstat.GetExpression().Accept(this);
		}

		/// <summary>
		/// The statement count is read again on each pass; statements are walked in order.
		/// </summary>
		void SolbevanJITStatVisitor.Visit(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITBlockStat ilxjitblockstat)
		{
			for (int i=0; i<ilxjitblockstat.GetStatementCount(); i++)
			{
				SolbevanJITStat b = ilxjitblockstat.GetStatementAt(i);
				b.Accept(this);
			}
		}

		/// <summary>
		/// The initial value is walked first, so locals it reads are collected. The declared
		/// variable is excluded rather than removed, so it keeps its table entry but is filtered
		/// out of GetLocals.
		/// </summary>
		void SolbevanJITStatVisitor.Visit(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITLocalStat ilxjitlocalstat)
		{
			SolbevanJITExpr value = ilxjitlocalstat.GetValue();
			value.Accept(this);
			AddExclude(ilxjitlocalstat.GetLocal());			
		}

		void SolbevanJITStatVisitor.Visit(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITBreakStat ilxjitbreakstat)
		{
		}

		void SolbevanJITStatVisitor.Visit(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITContinueStat ilxjitcontinuestat)
		{
    throw new NotImplementedException("SolbevanJITContinueStat");
		}

		void SolbevanJITStatVisitor.Visit(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITTargetStat ilxjittargetstat)
		{
    throw new NotImplementedException("SolbevanJITTargetStat");
		}

		/// <summary>
		/// Unlike the if expression, each part may be null and is then skipped, so an if with no
		/// else is accepted.
		/// </summary>
		void SolbevanJITStatVisitor.Visit(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIfStat ilxjitifstat)
		{
			SolbevanJITExpr cond = ilxjitifstat.GetTest();
			if (cond != null)
			{
				cond.Accept(this);
			}

			SolbevanJITStat thenPart = ilxjitifstat.GetThen();
			if (thenPart != null)
			{
				thenPart.Accept(this);
			}

			SolbevanJITStat elsePart = ilxjitifstat.GetElse();
			if (elsePart != null)
			{
				elsePart.Accept(this);
			}
		}

		void SolbevanJITStatVisitor.Visit(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITWhileStat ilxjitwhilestat)
		{
    throw new NotImplementedException("SolbevanJITWhileStat");
		}

		/// <summary>
		/// Initializers, iterators, loop locals and then the body are walked. Loop locals are never
		/// passed to AddExclude, so they are not filtered out the way a local statement's variable
		/// is.
		/// </summary>
		void SolbevanJITStatVisitor.Visit(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITForStat ilxjitforstat)
		{
			int initsCount = ilxjitforstat.GetInitializerCount();
			for (int i=0; i<initsCount; i++)
			{
				ilxjitforstat.GetInitializerAt(i).Accept(this);
			}
			int iterCount = ilxjitforstat.GetIteratorCount();			
			for (int j=0; j<iterCount; j++)
			{
				ilxjitforstat.GetIteratorAt(j).Accept(this);
			}

			int localCount = ilxjitforstat.GetLocalCount();			
			for (int k=0; k<localCount; k++)
			{
				ilxjitforstat.GetLocalAt(k).Accept(this);
			}			

			SolbevanJITStat body = ilxjitforstat.GetBody();
			body.Accept(this);
		}

		void SolbevanJITStatVisitor.Visit(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITForeachStat ilxjitforeachstat)
		{
    throw new NotImplementedException("SolbevanJITForeachStat");
		}

		/// <summary>
		/// The switch value and case bodies are visited; case labels are not walked.
		/// </summary>
		void SolbevanJITStatVisitor.Visit(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITSwitchStat ilxjitswitchstat)
		{
			ilxjitswitchstat.GetValue().Accept(this);
			int caseCount = ilxjitswitchstat.GetCaseCount();
			for (int i=0; i<caseCount; i++)
			{
				ilxjitswitchstat.GetCaseAt(i).GetBody().Accept(this);
			}
		}

		void SolbevanJITStatVisitor.Visit(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITTryStat ilxjittrystat)
		{
    throw new NotImplementedException("SolbevanJITTryStat");
		}

		void SolbevanJITStatVisitor.Visit(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITThrowStat ilxjitthrowstat)
		{
    throw new NotImplementedException("SolbevanJITThrowStat");
		}

		void SolbevanJITStatVisitor.Visit(ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITReturnStat ilxjitreturnstat)
		{
    throw new NotImplementedException("SolbevanJITReturnStat");
		}

		#endregion
	}
}
