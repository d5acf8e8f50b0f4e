namespace ILOG.CoreRuleEngine.Jit
{
	
	using SolbevanJITCharExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITCharExpr;
	using SolbevanJITNewArrayExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITNewArrayExpr;
	using SolbevanJITDateExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITDateExpr;
	using SolbevanJITLetStatExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITLetStatExpr;
	using SolbevanJITLetExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITLetExpr;
	using SolbevanJITUShortExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITUShortExpr;
	using SolbevanJITSByteExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITSByteExpr;
	using SolbevanJITTypeExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITTypeExpr;
	using SolbevanJITSwitchStat = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITSwitchStat;
	using SolbevanJITTryStat = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITTryStat;
	using SolbevanJITStatVisitor = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITStatVisitor;
	using SolbevanJITNewFilledArrayExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITNewFilledArrayExpr;
	using SolbevanJITDecimalExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITDecimalExpr;
	using SolbevanJITStringExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITStringExpr;
	using SolbevanJITAnnotationExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITAnnotationExpr;
	using SolbevanJITBooleanExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITBooleanExpr;
	using SolbevanJITLongExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITLongExpr;
	using SolbevanJITNewExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITNewExpr;
	using SolbevanJITForeachStat = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITForeachStat;
	using SolbevanJITExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr;
	using SolbevanJITStat = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITStat;
	using SolbevanJITIntExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIntExpr;
	using SolbevanJITDoubleExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITDoubleExpr;
	using SolbevanJITCodeExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITCodeExpr;
	using SolbevanJITIndexExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIndexExpr;
	using SolbevanJITFloatExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITFloatExpr;
	using SolbevanJITUnaryExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITUnaryExpr;
	using SolbevanJITInvokeExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInvokeExpr;
	using SolbevanJITThisExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITThisExpr;
	using SolbevanJITForStat = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITForStat;
	using SolbevanJITContinueStat = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITContinueStat;
	using SolbevanJITExprStat = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExprStat;
	using SolbevanJITBreakStat = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITBreakStat;
	using SolbevanJITBinaryExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITBinaryExpr;
	using SolbevanJITExprVisitor = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExprVisitor;
	using SolbevanJITCodeStat = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITCodeStat;
	using SolbevanJITCastExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITCastExpr;
	using SolbevanJITInstanceOfExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITInstanceOfExpr;
	using SolbevanJITReturnStat = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITReturnStat;
	using SolbevanJITLocalStat = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITLocalStat;
	using SolbevanJITIfExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIfExpr;
	using SolbevanJITTargetStat = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITTargetStat;
	using SolbevanJITMutableExprVisitor = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITMutableExprVisitor;
	using SolbevanJITLocalExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITLocalExpr;
	using SolbevanJITThrowStat = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITThrowStat;
	using SolbevanJITWhileStat = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITWhileStat;
	using SolbevanJITShortExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITShortExpr;
	using SolbevanJITFieldExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITFieldExpr;
	using SolbevanJITLengthExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITLengthExpr;
	using SolbevanJITNullExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITNullExpr;
	using SolbevanJITIfStat = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIfStat;
	using SolbevanJITByteExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITByteExpr;
	using SolbevanJITNaryExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITNaryExpr;
	using SolbevanJITUIntExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITUIntExpr;
	using SolbevanJITULongExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITULongExpr;
	using SolbevanJITBlockStat = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITBlockStat;
	using SolbevanJITConstructExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITConstructExpr;
	using SolbevanJITCallExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITCallExpr;
	using SolbevanJITPropertyExpr = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITPropertyExpr;
	using StringUtil = ILOG.J2CsMapping.Util.StringUtil;
	/// <summary> Class obfuscator.</summary>
	public abstract class SolbevanJITClassObfuscator:SolbevanJITFactoryVisitor, SolbevanJITStatVisitor, SolbevanJITExprVisitor, SolbevanJITMutableExprVisitor
	{

		/// <summary> The default prefix: "<code>Ox</code>".</summary>
		public const System.String DEFAULT_PREFIX = "Ox";
		
		/// <summary> The default index: 54321.</summary>
		public const int DEFAULT_INDEX = 54321;
		
		/// <summary> The name prefix.</summary>
		private System.String prefix;
		
		/// <summary> The name index.</summary>
		private int index;

		/// <summary> Tests if the specified member is obfuscable.</summary>
		
		public abstract bool IsObfuscable(SolbevanJITMemberFactory factory);
		/// <summary> Constructs an obfuscator.</summary>
		
		public SolbevanJITClassObfuscator()
		{
			// The counter is shared by every member and local that gets renamed, so each name is
			// unique within one run. Reset restores this same starting state.
			prefix = DEFAULT_PREFIX;
			index = DEFAULT_INDEX;
		}
		
		/// <summary> Obfuscates (factory).</summary>
		
		public void Obfuscate(SolbevanJITClassFactory factory)
		{
			// Renaming happens before sorting, so the sorts see the new names.
			factory.VisitConstructors(this);
			factory.VisitFields(this);
			factory.VisitMethods(this);
			
			// Sorting happens after every visit, so no visitor iterates over a list while it is
			// being reordered.
			factory.SortConstructors();
			factory.SortFields();
			factory.SortMethods();
		}
		
		/// <summary> Resets the obufscator state.</summary>
		
		public void Reset()
		{
			prefix = DEFAULT_PREFIX;
			index = DEFAULT_INDEX;
		}
		
		/// <summary> Returns the name prefix.</summary>
		
		public System.String GetPrefix()
		{
			return prefix;
		}
		
		/// <summary> Sets the name prefix.</summary>
		
		public void SetPrefix(System.String prefix)
		{
			this.prefix = prefix;
		}
		
		/// <summary> Returns the next name.</summary>
		
		private System.String GetNextName()
		{
			// For example, with the defaults the first names are "Ox12345", then "Ox22345", then
			// "Ox32345".
			return prefix + GetNextIndexName();
		}
		
		/// <summary> Returns the next name index.</summary>
		
		private System.String GetNextIndexName()
		{
			int nextIndex = GetNextIndex();
			System.String nextName = nextIndex.ToString();
			char[] nextNameChars = (nextName.ToCharArray());
            
			int count = nextNameChars.Length;
			int mid = count / 2;
			// This swaps characters in place from both ends. An odd middle digit stays where it
			// is.
			for (int i = 0; i < mid; i++)
			{
				int reverseIndex = count - i - 1;
				char ch = nextNameChars[i];
				nextNameChars[i] = nextNameChars[reverseIndex];
				nextNameChars[reverseIndex] = ch;
			}
			return (StringUtil.NewString(nextNameChars));
		}
		
		/// <summary> Returns the next name index.</summary>
		
		private int GetNextIndex()
		{
			// Post-increment returns the current value and then advances the counter, so no value
			// is handed out twice until Reset.
			return index++;
		}
		
		/// <summary> Obfuscates the specified expression.</summary>
		
		private void Obfuscate(SolbevanJITExpr expression)
		{
			expression.Accept(this);
		}
		
		/// <summary> Obfuscates the specified statement.</summary>
		
		private void Obfuscate(SolbevanJITStat statement)
		{
			statement.Accept(this);
		}
		
		/// <summary> Obfuscates the specified local.</summary>
		
		private void Obfuscate(SolbevanJITLocal local)
		{
			System.String obfuscatedName = GetNextName();
			local.SetName(obfuscatedName);
		}
		
		/// <summary> Obfuscates the parameters of the specified function.</summary>
		
		private void ObfuscateParameters(SolbevanJITFunctionFactory factory)
		{
			int count = factory.GetParameterCount();
			for (int i = 0; i < count; i++)
			{
				SolbevanJITLocal param = factory.GetParameterAt(i);
				Obfuscate(param);
			}
		}
		
		/// <summary> Obfuscate the arguments of the specified expression.</summary>
		
		private void ObfuscateArguments(SolbevanJITCallExpr expression)
		{
			int count = expression.GetArgumentCount();
			for (int i = 0; i < count; i++)
			{
				SolbevanJITExpr arg = expression.GetArgumentAt(i);
				Obfuscate(arg);
			}
		}
		
		/// <summary> Visits the specified class factory.</summary>
		
		public void  Visit(SolbevanJITClassFactory factory)
		{
		}
		
		/// <summary> Visits the specified field factory.</summary>
		
		public void  Visit(SolbevanJITFieldFactory factory)
		{
			if (IsObfuscable(factory))
			{
				System.String name = GetNextName();
				factory.SetName(name);
			}
		}
		
		/// <summary> Visits the specified constructor factory.</summary>
		
		public void  Visit(SolbevanJITConstructorFactory factory)
		{
			if (IsObfuscable(factory))
			{
				SolbevanJITStat body = factory.GetBody();
				// Parameters are renamed before the body, so they take the lower numbers.
				ObfuscateParameters(factory);
				if (body != null)
				{
					Obfuscate(body);
				}
			}
		}
		
		/// <summary> Visits the specified method factory.</summary>
		
		public void  Visit(SolbevanJITMethodFactory factory)
		{
			if (IsObfuscable(factory))
			{
				// The method takes its new name before its parameters and body locals, so it gets
				// the lowest number of the group.
				System.String name = GetNextName();
				SolbevanJITStat body = factory.GetBody();
				factory.SetName(name);
				ObfuscateParameters(factory);
				if (body != null)
				{
					Obfuscate(body);
				}
			}
		}
		
		/// <summary> Visits the specified property factory.</summary>
		
		public void  Visit(SolbevanJITPropertyFactory factory)
		{
		}
		
		/// <summary> Visits the specified code statement.</summary>
		
		public void  Visit(SolbevanJITCodeStat statement)
		{
		}
		
		/// <summary> Visits the specified expression statement.</summary>
		
		public void  Visit(SolbevanJITExprStat statement)
		{
			SolbevanJITExpr expression = statement.GetExpression();
			Obfuscate(expression);
		}
		
		/// <summary> Visits the specified block statement.</summary>
		
		public void  Visit(SolbevanJITBlockStat statement)
		{
			int count = statement.GetStatementCount();
			for (int i = 0; i < count; i++)
			{
				SolbevanJITStat s = statement.GetStatementAt(i);
				Obfuscate(s);
			}
		}
		
		/// <summary> Visits the specified local statement.</summary>
		
		public void  Visit(SolbevanJITLocalStat statement)
		{
			SolbevanJITLocal local = statement.GetLocal();
			SolbevanJITExpr value = statement.GetValue();
			Obfuscate(local);
			Obfuscate(value);
		}
		
		/// <summary> Visits the specified break statement.</summary>
		
		public void  Visit(SolbevanJITBreakStat statement)
		{
		}
		
		/// <summary> Visits the specified continue statement.</summary>
		
		public void  Visit(SolbevanJITContinueStat statement)
		{
		}
		
		/// <summary> Visits the specified target statement.</summary>
		
		public void  Visit(SolbevanJITTargetStat statement)
		{
			SolbevanJITStat s = statement.GetStatement();
			Obfuscate(s);
		}
		
		/// <summary> Visits the specified if statement.</summary>
		
		public void  Visit(SolbevanJITIfStat statement)
		{
			SolbevanJITExpr test = statement.GetTest();
			SolbevanJITStat thenClause = statement.GetThen();
			SolbevanJITStat elseClause = statement.GetElse();
			Obfuscate(test);
			if (thenClause != null)
			{
				Obfuscate(thenClause);
			}
			if (elseClause != null)
			{
				Obfuscate(elseClause);
			}
		}
		
		/// <summary> Visits the specified while statement.</summary>
		
		public void  Visit(SolbevanJITWhileStat statement)
		{
			SolbevanJITExpr test = statement.GetTest();
			SolbevanJITStat body = statement.GetBody();
			Obfuscate(test);
			if (body != null)
			{
				Obfuscate(body);
			}
		}
		
		/// <summary> Visits the specified for statement.</summary>
		
		public void  Visit(SolbevanJITForStat statement)
		{
			int localCount = statement.GetLocalCount();
			int initCount = statement.GetInitializerCount();
			SolbevanJITExpr test = statement.GetTest();
			int iterCount = statement.GetIteratorCount();
			SolbevanJITStat body = statement.GetBody();
			for (int i = 0; i < localCount; i++)
			{
				// For-loop locals are local statements, so they are dispatched through Accept to
				// the local-statement visitor.
				SolbevanJITLocalStat local = statement.GetLocalAt(i);
				Obfuscate(local);
			}
			for (int i = 0; i < initCount; i++)
			{
				SolbevanJITExpr init = statement.GetInitializerAt(i);
				Obfuscate(init);
			}
			if (test != null)
			{
				Obfuscate(test);
			}
			for (int i = 0; i < iterCount; i++)
			{
				SolbevanJITExpr iter = statement.GetIteratorAt(i);
				Obfuscate(iter);
			}
			if (body != null)
			{
				Obfuscate(body);
			}
		}
		
		/// <summary> Visits the specified for each statement.</summary>
		
		public void  Visit(SolbevanJITForeachStat statement)
		{
			SolbevanJITLocal local = statement.GetLocal();
			SolbevanJITExpr collection = statement.GetCollection();
			SolbevanJITStat body = statement.GetBody();
			Obfuscate(local);
			Obfuscate(collection);
			if (body != null)
			{
				Obfuscate(body);
			}
		}
		
		/// <summary> Visits the specified switch statement.</summary>
		
		public void  Visit(SolbevanJITSwitchStat statement)
		{
			SolbevanJITExpr test = statement.GetValue();
			int count = statement.GetCaseCount();
			SolbevanJITStat defaultClause = statement.GetDefault();
			Obfuscate(test);
			for (int i = 0; i < count; i++)
			{
				SolbevanJITSwitchStat.Case clause = statement.GetCaseAt(i);
				SolbevanJITExpr value = clause.GetValue();
				SolbevanJITStat body = clause.GetBody();
				Obfuscate(value);
				if (body != null)
				{
					Obfuscate(body);
				}
			}
			if (defaultClause != null)
			{
				Obfuscate(defaultClause);
			}
		}
		
		/// <summary> Visits the specified try statement.</summary>
		
		public void  Visit(SolbevanJITTryStat statement)
		{
			SolbevanJITStat tryBody = statement.GetBody();
			int count = statement.GetCatchCount();
			SolbevanJITStat finallyClause = statement.GetFinally();
			if (tryBody != null)
			{
				Obfuscate(tryBody);
			}
			for (int i = 0; i < count; i++)
			{
				SolbevanJITTryStat.Catch catchClause = statement.GetCatchAt(i);
				// Each catch variable receives a fresh name, even when several catches use the
				// same exception type.
				SolbevanJITLocal exception = catchClause.GetException();
				SolbevanJITStat catchBody = catchClause.GetBody();
				Obfuscate(exception);
				if (catchBody != null)
				{
					Obfuscate(catchBody);
				}
			}
			if (finallyClause != null)
			{
				Obfuscate(finallyClause);
			}
		}
		
		/// <summary> Visits the specified throw statement.</summary>
		
		public void  Visit(SolbevanJITThrowStat statement)
		{
			SolbevanJITExpr expression = statement.GetException();
			if (expression != null)
			{
				Obfuscate(expression);
			}
		}
		
		/// <summary> Visits the specified return statement.</summary>
		
		public void  Visit(SolbevanJITReturnStat statement)
		{
			SolbevanJITExpr expression = statement.GetValue();
			if (expression != null)
			{
				Obfuscate(expression);
			}
		}
		
		/// <summary> Visits the specified Java code expression.</summary>
		
		public void  Visit(SolbevanJITCodeExpr expression)
		{
		}
		
		/// <summary> Visits the specified boolean expression.</summary>
		
		public void  Visit(SolbevanJITBooleanExpr expression)
		{
		}
		
		/// <summary> Visits the specified byte expression.</summary>
		
		public void  Visit(SolbevanJITByteExpr expression)
		{
		}
		
		/// <summary> Visits the specified short expression.</summary>
		
		public void  Visit(SolbevanJITShortExpr expression)
		{
		}
		
		/// <summary> Visits the specified int expression.</summary>
		
		public void  Visit(SolbevanJITIntExpr expression)
		{
		}
		
		/// <summary> Visits the specified long expression.</summary>
		
		public void  Visit(SolbevanJITLongExpr expression)
		{
		}
		
		/// <summary> Visits the specified float expression.</summary>
		
		public void  Visit(SolbevanJITFloatExpr expression)
		{
		}
		
		/// <summary> Visits the specified double expression.</summary>
		
		public void  Visit(SolbevanJITDoubleExpr expression)
		{
		}
		
		/// <summary> Visits the specified char expression.</summary>
		
		public void  Visit(SolbevanJITCharExpr expression)
		{
		}
		
		/// <summary> Visits the specified sbyte expression.</summary>
		
		public void  Visit(SolbevanJITSByteExpr expression)
		{
		}
		
		/// <summary> Visits the specified ushort expression.</summary>
		
		public void  Visit(SolbevanJITUShortExpr expression)
		{
		}
		
		/// <summary> Visits the specified int expression.</summary>
		
		public void  Visit(SolbevanJITUIntExpr expression)
		{
		}
		
		/// <summary> Visits the specified ulong expression.</summary>
		
		public void  Visit(SolbevanJITULongExpr expression)
		{
		}

		/// <summary> Visits the specified decimal expression.</summary>
		
		public void  Visit(SolbevanJITDecimalExpr expression)
		{
		}
		
		/// <summary> Visits the specified date expression.</summary>
		
		public void  Visit(SolbevanJITDateExpr expression)
		{
		}
		
		/// <summary> Visits the specified String expression.</summary>
		
		public void  Visit(SolbevanJITStringExpr expression)
		{
		}
		
		/// <summary> Visits the specified type expression.</summary>
		
		public void  Visit(SolbevanJITTypeExpr expression)
		{
		}
		
		/// <summary> Visits the specified annotation expression.</summary>
		
		public void  Visit(SolbevanJITAnnotationExpr expression)
		{
		}
		
		/// <summary> Visits the specified null expression.</summary>
		
		public void  Visit(SolbevanJITNullExpr expression)
		{
		}
		
		/// <summary> Visits the specified this expression.</summary>
		
		public void  Visit(SolbevanJITThisExpr expression)
		{
		}
		
		/// <summary> Visits the specified binary expression.</summary>
		
		public void  Visit(SolbevanJITBinaryExpr expression)
		{
			SolbevanJITExpr args0 = expression.GetFirstArgument();
			SolbevanJITExpr args1 = expression.GetSecondArgument();
			Obfuscate(args0);
			Obfuscate(args1);
		}
		
		/// <summary> Visits the specified unary expression.</summary>
		
		public void  Visit(SolbevanJITUnaryExpr expression)
		{
			SolbevanJITExpr args = expression.GetArgument();
			Obfuscate(args);
		}
		
		/// <summary> Visits the specified naru expression.</summary>
		
		public void  Visit(SolbevanJITNaryExpr expression)
		{
			int count = expression.GetArgumentCount();
			for (int i = 0; i < count; i++)
			{
				SolbevanJITExpr args = expression.GetArgumentAt(i);
				Obfuscate(args);
			}
		}
		
		/// <summary> Visits the specified cast expression.</summary>
		
		public void  Visit(SolbevanJITCastExpr expression)
		{
			SolbevanJITExpr args = expression.GetArgument();
			Obfuscate(args);
		}
		
		/// <summary> Visits the specified instance of expression.</summary>
		
		public void  Visit(SolbevanJITInstanceOfExpr expression)
		{
			SolbevanJITExpr args = expression.GetArgument();
			Obfuscate(args);
		}
		
		/// <summary> Visits the specified new expression.</summary>
		
		public void  Visit(SolbevanJITNewExpr expression)
		{
			ObfuscateArguments(expression);
		}
		/// <summary> Visits the specified construct expression.</summary>
		
		public void  Visit(SolbevanJITConstructExpr expression)
		{
			ObfuscateArguments(expression);
		}
		
		/// <summary> Visits the specified invoke expression.</summary>
		
		public void  Visit(SolbevanJITInvokeExpr expression)
		{
			SolbevanJITExpr obj = expression.GetObject();
			// Static calls have no target object, so the target is visited only when it is
			// present.
			if (obj != null)
			{
				Obfuscate(obj);
			}
			ObfuscateArguments(expression);
		}

		/// <summary> Visits the specified new array node.</summary>
		
		public void  Visit(SolbevanJITNewArrayExpr expression)
		{
			int count = expression.GetLengthCount();
			for (int i = 0; i < count; i++)
			{
				SolbevanJITExpr length = expression.GetLengthAt(i);
				Obfuscate(length);
			}
		}
		
		/// <summary> Visits the specified new filled array expression.</summary>
		
		public void  Visit(SolbevanJITNewFilledArrayExpr expression)
		{
			int count = expression.GetExpressionCount();
			for (int i = 0; i < count; i++)
			{
				SolbevanJITExpr expr = expression.GetExpressionAt(i);
				Obfuscate(expr);
			}
		}
		
		/// <summary> Visits the specified length expression.</summary>
		
		public void  Visit(SolbevanJITLengthExpr expression)
		{
			SolbevanJITExpr array = expression.GetArray();
			Obfuscate(array);
		}
		
		/// <summary> Visits the specified let expression.</summary>
		
		public void  Visit(SolbevanJITLetExpr expression)
		{
			SolbevanJITLocal local = expression.GetLocal();
			SolbevanJITExpr value = expression.GetValue();
			int count = expression.GetExpressionCount();
			Obfuscate(local);
			Obfuscate(value);
			for (int i = 0; i < count; i++)
			{
				SolbevanJITExpr expr = expression.GetExpressionAt(i);
				Obfuscate(expr);
			}
		}
		
		/// <summary> Visits the specified let statement expression.</summary>
		
		public void  Visit(SolbevanJITLetStatExpr expression)
		{
			SolbevanJITLocal local = expression.GetLocal();
			SolbevanJITExpr value = expression.GetValue();
			SolbevanJITStat body = expression.GetBody();
			Obfuscate(local);
			Obfuscate(value);
			// The body is visited without a null check, so a let statement must always have a
			// body.
			Obfuscate(body);
		}
		
		/// <summary> Visits the specified if expression.</summary>
		
		public void  Visit(SolbevanJITIfExpr expression)
		{
			SolbevanJITExpr test = expression.GetTest();
			SolbevanJITExpr thenClause = expression.GetThen();
			SolbevanJITExpr elseClause = expression.GetElse();
			Obfuscate(test);
			// Both branches of an if expression are visited without null checks, so both must be
			// present.
			Obfuscate(thenClause);
			Obfuscate(elseClause);
		}
		
		/// <summary> Visits the specified local expression.</summary>
		
		public virtual void  Visit(SolbevanJITLocalExpr expression)
		{
		}
		
		/// <summary> Visits the specified field expression.</summary>
		
		public virtual void  Visit(SolbevanJITFieldExpr expression)
		{
			SolbevanJITExpr obj = expression.GetObject();
			// Static field accesses have no target object, so it is visited only when present. The
			// field name itself is not changed here.
			if (obj != null)
			{
				Obfuscate(obj);
			}
		}
		
		/// <summary> Visits the specified property expression.</summary>
		
		public virtual void  Visit(SolbevanJITPropertyExpr expression)
		{
			SolbevanJITExpr obj = expression.GetObject();
			if (obj != null)
			{
				Obfuscate(obj);
			}
			ObfuscateArguments(expression);
		}
		
		/// <summary> Visits the specified index expression.</summary>
		
		public virtual void  Visit(SolbevanJITIndexExpr expression)
		{
			SolbevanJITExpr array = expression.GetArray();
			int count = expression.GetIndexCount();
			Obfuscate(array);
			for (int i = 0; i < count; i++)
			{
				SolbevanJITExpr index = expression.GetIndexAt(i);
				Obfuscate(index);
			}
		}
	}
}
