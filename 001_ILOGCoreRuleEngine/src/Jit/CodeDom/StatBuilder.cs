#define J2CS
using System;
using System.CodeDom;
using ILOG.CoreRuleEngine.Jit.Lang;

namespace ILOG.CoreRuleEngine.Jit.CodeDom
{
	internal partial class StatBuilder : SolbevanJITStatVisitor
	{
		virtual public ClassBuilder ClassBuilder
		{
			get
			{
				return classBuilder;
				
			}
			
		}
		protected internal ClassBuilder classBuilder;
		protected internal SolbevanJITStat currentStatement;
		
		protected internal System.CodeDom.CodeStatementCollection statCollection;
		protected internal ExprBuilder exprBuilder;
        /// <summary>
        /// Each builder owns one statement and its own collection; nested statements get a fresh
        /// builder, so collections are never shared between levels.
        /// </summary>
        public StatBuilder(ClassBuilder classBuilder, SolbevanJITStat stat)
        {
            this.classBuilder = classBuilder;
            this.currentStatement = stat;
            //Expression builder create
            this.exprBuilder = new ExprBuilder(this);
        }
        /// <summary>
        /// Starts a new collection on every call, so calling Generate twice rebuilds the output
        /// rather than appending to the earlier result.
        /// </summary>
        public CodeStatementCollection Generate()
        {
            statCollection = new CodeStatementCollection();
            //traversing the statement by the visitor
            currentStatement.Accept(this);
            return Validate();
        }
        /// <summary>
        /// Runs Validate on every top-level statement that implements ICodeObject; plain CodeDom
        /// statements are passed through unchecked.
        /// </summary>
        protected internal CodeStatementCollection Validate()
        {
            System.CodeDom.CodeStatement loopVar = null;
            System.CodeDom.CodeStatementCollection loopTo = statCollection;
            int endLoop = loopTo.Count;
            for (int ptr = 0;ptr < endLoop;ptr++)
            {
                loopVar = loopTo[ptr];

                if (loopVar is ICodeObject)
                    ((ICodeObject)loopVar).Validate();//we verify that there is no error
            }
            return statCollection;
        }
        //expression statement
        public void Visit(SolbevanJITExprStat stat)
        {
            SolbevanJITExpr jitExpr = stat.GetExpression();
            // call to expression builder
            CodeExpression expr = exprBuilder.Generate(jitExpr);
            //we add the code statement expression
            CodeDom.ExpressionStatement exprStat = new ExpressionStatement(expr);
            ICodeObject codeObj = exprStat;
            if (codeObj != null)
            {
                codeObj.Validate();
            }
            //we add the expression in the code statement collection
            statCollection.Add(exprStat);
        }
        //block statement
        public void Visit(SolbevanJITBlockStat stat) 
        {
            // Each child is built by its own builder and the results are flattened into one block,
            // so a child producing several statements adds all of them in order.
            int count = stat.GetStatementCount();
            System.CodeDom.CodeStatementCollection blockList = new System.CodeDom.CodeStatementCollection();
            for (int i = 0; i < count; i++)
            {
                SolbevanJITStat loopStat = stat.GetStatementAt(i);
                //create an new statement builder and traversing the stat
                StatBuilder statBuilder = new StatBuilder(classBuilder, loopStat);
                //add the result of the travering
                blockList.AddRange(statBuilder.Generate());
            }
            CodeBlockStatement codeStat = new CodeBlockStatement();
            codeStat.Body.AddRange(blockList);
            statCollection.Add(codeStat);
        }
		//variable statement
		public void  Visit(SolbevanJITLocalStat stat)
		{
			//get the name of the variable
			System.String name = stat.GetLocal().GetName();
			//get the type of the variable
			SolbevanJITType localType = stat.GetLocal().GetType();
			// The initializer is cast to the declared local type so the generated source compiles
			// even when the value expression has a narrower or different type.
			CodeVariableDeclarationStatement declaration = new CodeVariableDeclarationStatement(classBuilder.MakeType(localType), name);
            //build the value of variable
            declaration.InitExpression = classBuilder.Cast(localType, exprBuilder.Generate(stat.GetValue()));
			// we add the declaration in code statement collection
			statCollection.Add(declaration);
		}
		//opaque code statement
		public void  Visit(SolbevanJITCodeStat stat)
		{
			// Only CodeDom statements and expressions can be carried into the generated source.
			object code = stat.GetCode();
			if (code is CodeStatement)
			{
				statCollection.Add((CodeStatement)code);
			}
			else if (code is CodeExpression)
			{
				statCollection.Add(new ExpressionStatement((CodeExpression)code));
			}
			else
			{
				throw new ArgumentException("code");
			}
		}
		//break target statement
		public void  Visit(SolbevanJITTargetStat stat)
		{
			// CodeDom has no labelled break, so the wrapped statement is generated as it is.
			StatBuilder statBuilder = new StatBuilder(classBuilder, stat.GetStatement());
			statCollection.AddRange(statBuilder.Generate());
		}
		//break statement
		public void  Visit(SolbevanJITBreakStat stat)
		{
			// The target is read but not used; the CodeDom break always leaves the innermost
			// enclosing loop or switch.
			stat.GetTarget();
			statCollection.Add(new CodeBreakStatement());
		}
		//continue statement
		public void  Visit(SolbevanJITContinueStat stat)
		{
			// As with break, the target is ignored and the continue applies to the innermost
			// enclosing loop.
			stat.GetTarget();
			statCollection.Add(new CodeContinueStatement());
		}
		//if statement
        public void Visit(SolbevanJITIfStat stat)
        {
            SolbevanJITStat elseStat = stat.GetElse();
            SolbevanJITExpr test = stat.GetTest();
            SolbevanJITStat thenStat = stat.GetThen();

            CodeExpression testExpr = exprBuilder.Generate(test);//build the test
            //Create the code statement if
            CodeConditionStatement conditionStat = new CodeConditionStatement(testExpr);
            StatBuilder statBuilder = null;
            // A null branch leaves TrueStatements or FalseStatements empty; an empty false branch
            // produces no else clause.
            if (thenStat != null)
            {
                //create an new statement builder
                statBuilder = new StatBuilder(classBuilder, thenStat);
                CodeStatementCollection codeColl = statBuilder.Generate();
                //add the resulted statement in code statement collection of if
                conditionStat.TrueStatements.AddRange(codeColl);
            }
            if (elseStat != null)
            {
                //create an new statement builder
                statBuilder = new StatBuilder(classBuilder, elseStat);
                CodeStatementCollection codeColl = statBuilder.Generate();
                //add the resulted statement in code statement collection of else
                conditionStat.FalseStatements.AddRange(codeColl);
            }
            statCollection.Add(conditionStat);
        }
        //while statement
        public void Visit(SolbevanJITWhileStat stat)
        {
            SolbevanJITStat body = stat.GetBody();
            SolbevanJITExpr test = stat.GetTest();
            //build the test
            CodeExpression testExpr = exprBuilder.Generate(test);
            //create an statement builder
            StatBuilder statBuilder = new StatBuilder(classBuilder, body);
            //add the resulted statement in code statement collection of while
            CodeStatementCollection codeColl = statBuilder.Generate();
            // The test is generated before the body, so expression-builder side effects happen in
            // that order.
            CodeWhileStatement whileStat = new CodeWhileStatement(testExpr);
            whileStat.Body.AddRange(codeColl);
            statCollection.Add(whileStat);
        }
        //for statement
        public void Visit(SolbevanJITForStat stat)
        {
            // Despite its name, this holds the loop body, which is built below into forStat.Body.
            SolbevanJITStat init = stat.GetBody();
            int localCount = stat.GetLocalCount();
            CodeStatementCollection initList = new CodeStatementCollection();
            // Loop locals become the Inits of the for statement, in declaration order.
            for (int i = 0; i < localCount; i++)
            {
                SolbevanJITStat local = stat.GetLocalAt(i);
                //create an new statement builder
                StatBuilder statBuilder = new StatBuilder(classBuilder, local);
                //add the resulted statement in code statement collection of initializer part
                initList.AddRange(statBuilder.Generate());
            }

            // These initializer expressions are added to Inits after the local declarations.
            int initializerCount = stat.GetInitializerCount();
            // we build initializers expression
            CodeExpressionCollection initExprCol = new CodeExpressionCollection();
            for (int i = 0; i < initializerCount; i++)
            {
                SolbevanJITExpr initExpr = stat.GetInitializerAt(i);
                initExprCol.Add(exprBuilder.Generate(initExpr));
            }

            int iteratorCount = stat.GetIteratorCount();
            // we build iterators expression
            CodeExpressionCollection ittExprCol = new CodeExpressionCollection();
            for (int i = 0; i < iteratorCount; i++)
            {
                //while counter we build the iterators' expression
                SolbevanJITExpr iteratorExpr = stat.GetIteratorAt(i);
                ittExprCol.Add(exprBuilder.Generate(iteratorExpr));
            }

            SolbevanJITExpr test = stat.GetTest();
            CodeExpression testExpr = exprBuilder.Generate(test);//build the test

            //create an new statement builder
            StatBuilder statBuilder2 = new StatBuilder(classBuilder, init);
            //add the resulted statement in code statement collection of for
            CodeStatementCollection initStat = statBuilder2.Generate();
            CodeForStatement forStat = new CodeForStatement();
            forStat.Test = testExpr;
            forStat.Body.AddRange(initStat);

            forStat.Incrs.AddRange(ittExprCol);
            // Inits is filled last, but CodeDom emits parts in fixed order, so the position of
            // this call does not change the generated loop.
            forStat.Inits.AddRange(initList);
            foreach (CodeExpression initExprItem in initExprCol)
                forStat.Inits.Add(new CodeExpressionStatement(initExprItem));
            statCollection.Add(forStat);
        }
		//foreach statement
		public void  Visit(SolbevanJITForeachStat stat)
		{
			SolbevanJITStat body = stat.GetBody();
			SolbevanJITExpr inValue = stat.GetCollection();
			SolbevanJITLocal local = stat.GetLocal();
			
			// The loop variable type is made by classBuilder.MakeType, as for local declarations,
			// so generic types keep their type arguments.
			System.CodeDom.CodeTypeReference type = classBuilder.MakeType(local.GetType());
			CodeForeachStatement forEachStat = new CodeForeachStatement(local.GetName(), type);
			//create an new statement builder
			StatBuilder statBuilder = new StatBuilder(classBuilder, body);
			//add the resulted statement in code statement collection of foreach
			forEachStat.Body.AddRange(statBuilder.Generate());
			
			forEachStat.Collection = exprBuilder.Generate(inValue);
			
			statCollection.Add(forEachStat);
		}
		//switch statement
		public void  Visit(SolbevanJITSwitchStat stat)
		{
			SolbevanJITExpr test = stat.GetValue();
			int count = stat.GetCaseCount();
			System.CodeDom.CodeStatementCollection caseStatList = new CodeStatementCollection();
			for (int i = 0; i < count; i++)
			{
				SolbevanJITSwitchStat.Case currentCase = stat.GetCaseAt(i);
				// Every case value is cast to the type of the switch value, so case labels and the
				// switcher share one type.
				CodeExpression testExpr = classBuilder.Cast(test.GetType(), exprBuilder.Generate(currentCase.GetValue()));
				//create an new statement builder
				StatBuilder statBuilder = new StatBuilder(classBuilder, currentCase.GetBody());
				//add the resulted statement in code statement collection of switch
				System.CodeDom.CodeStatementCollection caseStat = statBuilder.Generate();
				CodeCaseStatement codeCase = new CodeCaseStatement();
				codeCase.Value = testExpr;
				codeCase.Body.AddRange(caseStat);
				caseStatList.Add(codeCase);
			}
			SolbevanJITStat defaultStat = stat.GetDefault();
			//build the test
			CodeExpression testExpr2 = exprBuilder.Generate(test);
			testExpr2 = classBuilder.Cast(test.GetType(), testExpr2);
			
			//create the switch statement
			CodeSwitchStatement switchSt = new CodeSwitchStatement();
			// Cases replaces the property's collection with this one instead of adding to it.
			switchSt.Cases = caseStatList;
			switchSt.Switcher = testExpr2;

			// With no default statement the switch gets no default clause at all.
			if (defaultStat != null)
			{
				//create an new statement builder
				StatBuilder statBuilder1 = new StatBuilder(classBuilder, defaultStat);
				//add the resulted statement in code statement collection of default 
				System.CodeDom.CodeStatementCollection defaultSt = statBuilder1.Generate();
				switchSt.Default = defaultSt;
			}
			
			statCollection.Add(switchSt);
		}
		//try-catch-finally statement
		public void  Visit(SolbevanJITTryStat stat)
		{
			int catchCount = stat.GetCatchCount();
			SolbevanJITStat finalizer = stat.GetFinally();
			SolbevanJITStat body = stat.GetBody();
			
			CodeTryCatchFinallyStatement tryStat = new CodeTryCatchFinallyStatement();
			
			//create an new statement builder
			StatBuilder statBuilder = new StatBuilder(classBuilder, body);
			//add the resulted statement in the try code statement collection
			CodeStatementCollection tryBlock = statBuilder.Generate();
			
			CodeStatementCollection finallyBlock = null;
			if (finalizer != null)
			{
				//create an new statement builder for finally
				statBuilder = new StatBuilder(classBuilder, finalizer);
				//add the resulted statement in the finally code statement collection
				finallyBlock = statBuilder.Generate();
			}
			// we build the catch part
			CodeCatchClauseCollection tryCatchColl = new CodeCatchClauseCollection();
			// Catch clauses keep source order, which matters because the first matching clause
			// handles the exception.
			for (int i = 0; i < catchCount; i++)
			{
				SolbevanJITTryStat.Catch currentCatch = stat.GetCatchAt(i);
				CodeStatementCollection catchBlock = null;
				if (currentCatch.GetBody() != null)
				{
					//create an new statement builder
					statBuilder = new StatBuilder(classBuilder, currentCatch.GetBody());
					//add the resulted statement in the catch code statement collection
					catchBlock = statBuilder.Generate();
				}
				SolbevanJITLocal currentException = currentCatch.GetException();
				
				// Each catch declares its exception variable with the name and full type name of
				// the tree's local.
				tryCatchColl.Add(new CodeCatchClause(currentException.GetName(), new CodeTypeReference(currentException.GetType().GetFullName())));
				
				if (catchBlock != null)
				{
					// tryCatchColl[i] is the clause just added, since exactly one clause is added
					// per iteration.
					tryCatchColl[i].Statements.AddRange(catchBlock);
				}
				
			}
			tryStat.TryStatements.AddRange(tryBlock);
			tryStat.CatchClauses.AddRange(tryCatchColl);
			
			// finallyBlock is only non-null when finalizer is non-null, so this test guards the
			// AddRange.
			if (finalizer != null)
			{
				tryStat.FinallyStatements.AddRange(finallyBlock);
			}
			statCollection.Add(tryStat);
		}
		//throw statement
		public void  Visit(SolbevanJITThrowStat stat)
		{
			SolbevanJITExpr exprException = stat.GetException();
			CodeThrowExceptionStatement throwStat = new CodeThrowExceptionStatement();
			//build the exception expression
			throwStat.ToThrow = exprBuilder.Generate(exprException);
			statCollection.Add(throwStat);
		}
		//return statement
		public void  Visit(SolbevanJITReturnStat stat)
		{
			SolbevanJITType type = stat.GetType();
			SolbevanJITExpr value = stat.GetValue();
			CodeMethodReturnStatement returnStat = new CodeMethodReturnStatement();
			// A null value gives a bare return, for methods returning void.
			if (value != null)
			{
				//build the value expression
				CodeExpression returnExpr = exprBuilder.Generate(value);
				// The value is cast to the statement's type so it matches the method's declared
				// return type.
				returnStat.Expression = classBuilder.Cast(type, returnExpr);
			}
			statCollection.Add(returnStat);
		}
	}
}
