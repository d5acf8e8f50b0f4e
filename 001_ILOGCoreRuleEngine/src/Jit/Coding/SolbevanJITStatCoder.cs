/*
 * Turns statement trees into instruction chains and returns each chain's head from Code. Code
 * calls Accept, which dispatches to a Visit overload. Nested statements are coded through further
 * Code calls, and expression work goes to the wrapping coder. Loop tests are reduced first, so
 * constant or zero-compared tests get specialised factory forms. Switches are folded when their
 * value is constant, or else become a table switch, a lookup switch or a rewritten if chain. Try
 * statements with a finally turn the finally body into a subroutine, and every exit path calls it
 * through jsr nodes.
 */
using System;
using System.Collections;
using ILOG.CoreRuleEngine.Jit.Code;
using ILOG.CoreRuleEngine.Jit.Lang;

namespace ILOG.CoreRuleEngine.Jit.Coding{
	

	/// <summary>
	/// Statement visitor that turns each statement into a chain of linked SolbevanJITCode nodes, with
	/// the head of the chain left in code. Break, continue and finally targets are kept on a stack
	/// in the shared coding context. Every push is matched by a PopEvent in a finally block, so the
	/// stack stays balanced when coding throws.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class SolbevanJITStatCoder: SolbevanJITStatVisitor{
	    
	    /**
	     * Constructs a new statement coder
	     * The coder wrapping this coder is the parameter to this constructor.
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public SolbevanJITStatCoder(SolbevanJITCoder coder_0){
	        // Every collaborator is taken from the wrapping coder once, so later calls reuse the
	        // same reflect, code factory and node factory. The coding context is created per
	        // coder, so two coders never share a break, continue or finally stack. The default
	        // foreach strategy is built on the same reflect, and SetForeachRewriter can replace
	        // it.
	        coder = coder_0;
	        reflect = coder_0.GetReflect();
	        factory = coder_0.GetCodeFactory();
	        nodeFactory = reflect.GetNodeFactory();
	        context = new SolbevanJITCodingContext();
	        foreachRewriter = new SolbevanJITDefaultForeachRewriter(reflect);
	        code = null;
	    }
	    
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private SolbevanJITStatCoder(){}
	    
	    /**
	     * Gets the coder containing this coder
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public SolbevanJITCoder GetCoder(){
	        return coder;
	    }
	    
	    /**
	     * Gets the java reflect factory. This is a convenient method and
	     * is equivalent to GetCoder().GetReflect().
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public SolbevanJITReflect GetReflect(){
	        return reflect;
	    }

	    /**
	     * Gets the node factory. The node factory is used to create
	     * nodes when rewriting expressions. This is a convenient
	     * method and is equivalent to GetReflect().GetNodeFactory().
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public SolbevanJITNodeFactory GetNodeFactory(){
	        return nodeFactory;
	    }
	    
	    /**
	     * Gets the instruction factory
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public SolbevanJITCodeFactory GetCodeFactory(){
	        return factory;
	    }
	    
	    /**
	     * Gets the coding context shared by statements
	     * of the method being JIT compiled.
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public SolbevanJITCodingContext GetContext(){
	        return context;
	    }

	    /**
	     * Gets the strategy to rewrite foreach statements
	     * @see #setForeachRewriter
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public SolbevanJITForeachRewriter GetForeachRewriter(){
	        return foreachRewriter;
	    }
	    
	    /**
	     * Sets the strategy to rewrite foreach statements.
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public void SetForeachRewriter(SolbevanJITForeachRewriter rewriter){
	        // Every later foreach visit uses the new strategy. If its Rewrite returns null,
	        // Visit(SolbevanJITForeachStat) throws SolbevanJITBadNodeException for that statement.
	        foreachRewriter = rewriter;
	    }
	    
	    /**
	     * Rewrites an expression trying to reduce it as much as possible.
	     * This is a convenient method calling reduce on the
	     * reflect of this coder.
	     * @see SolbevanJITReflect#reduce
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public SolbevanJITExpr Reduce(SolbevanJITExpr expression){
	        // The loop and switch visitors call this before they inspect a test or a case value,
	        // so whatever constants the reflect folds here decides which specialised coding path
	        // is taken.
	        return reflect.Reduce(expression);
	    }
	    
	    /**
	     * Gets the code for this expression, supposing this is
	     * the value/result of this expression which is pushed on the
	     * stack. This is the same as the coder.codeExprGet method.
	     * @see SolbevanJITCoder#codeExprGet
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public SolbevanJITCode CodeExprGet(SolbevanJITExpr expression){
	        return coder.CodeExprGet(expression);
	    }

	    /**
	     * Suppose this expression has code code producing a value/result x.
	     * This method gets the code following code which take x in the stack as parameter.
	     * This is the same as the coder.codeStatGet method.
	     * @see SolbevanJITCoder#codeStatGet
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public SolbevanJITCode CodeStatGet(SolbevanJITExpr expression){
	        // Used for expression statements, for-loop initializers and iterators, and the value
	        // of an empty table or lookup switch, where only the side effects of evaluating the
	        // expression matter.
	        return coder.CodeStatGet(expression);
	    }
	    
	    /**
	     * Code an increment expression of x by value. The started value ret_0 of
	     * expression x will be the result of this expression in the stack (ret_1).
	     * The function computes the value x + value that will be stored in memory.
	     * This is the same as the coder.codePreIncr method.
	     * @see SolbevanJITCoder#codePreIncr
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public SolbevanJITCode CodePreIncr(SolbevanJITExpr expression, int value_ren){
	        return coder.CodePreIncr(expression, value_ren);
	    }
	    
	    /**
	     * Code an post increment expression of x by value. The started value ret_0
	     * of expression x will be the result of this expression in the stack (ret_1).
	     * The function computes the value x + value that will be stored in memory.
	     * This is the same as the coder.codePostIncr method.
	     * @see SolbevanJITCoder#codePostIncr
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public SolbevanJITCode CodePostIncr(SolbevanJITExpr expression, int value_ren){
	        return coder.CodePostIncr(expression, value_ren);
	    }

	    /**
	     * Code an increment expression of x by value. The started value ret_0
	     * of expression x will be the first element of stack and will be
	     * removed by this call of the function. The function computes
	     * the value x + value that will be stored in memory.
	     * This is the same as the coder.codeStatIncr method.
	     * @see SolbevanJITCoder#codeStatIncr
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public SolbevanJITCode CodeStatIncr(SolbevanJITExpr expression, int value_ren){
	        return coder.CodeStatIncr(expression, value_ren);
	    }

	    /**
	     * Code a put in expression
	     * This is the same method called on the coder.
	     * @see SolbevanJITCoder#codeExprPut
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public SolbevanJITCode CodeExprPut(SolbevanJITExpr first, int oper, SolbevanJITExpr second){
	        return coder.CodeExprPut(first, oper, second);
	    }
	    
	    /**
	     * Code a put in statement
	     * This is the same method called on the coder.
	     * @see SolbevanJITCoder#codeStatPut
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public SolbevanJITCode CodeStatPut(SolbevanJITExpr first, int oper, SolbevanJITExpr second){
	        return coder.CodeStatPut(first, oper, second);
	    }
	    
	    /**
	     * Code an if statement
	     * This is the same method called on the coder.
	     * @see SolbevanJITCoder#codeStatIf
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public SolbevanJITCode CodeStatIf(SolbevanJITExpr test, SolbevanJITCode thenCode, SolbevanJITCode elseCode){
	        // Both branch chains are built before this call, and either may be null when the if
	        // statement lacks that branch.
	        return coder.CodeStatIf(test, thenCode, elseCode);
	    }
	    
	    /**
	     * Generates code for a top statement.
	     * If flag clearContext is true this calls context.clear() before compiling
	     * statement.
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public SolbevanJITCode Code(SolbevanJITStat statement, bool clearContext){
	        // Clearing drops any break, continue or finally entries left in the context, so a top
	        // statement starts from an empty stack. Nested statements go through the one-argument
	        // overload and keep the enclosing context.
	        if (clearContext){
	            context.Clear();
	        }
	        return Code(statement);
	    }

	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public SolbevanJITCode Code(SolbevanJITStat statement){
	        SolbevanJITCode result = null;
	        
	        try {
	            // Accept dispatches back to the Visit overload matching the statement's runtime
	            // type, and that overload leaves its chain head in code.
	            statement.Accept(this);
	            result = code;
	        }finally {
	            // The result is captured before the reset. Because the reset is in a finally
	            // block, a visit that throws leaves no chain behind for the next Code call to
	            // return by mistake.
	            code = null;
	        }
	        return result;
	    }

	    /**
	     * Generates the code for an instruction statement
	     * The code of the statement is returned by the function.
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public virtual void Visit(SolbevanJITCodeStat statement){
	        Object o = statement.GetCode();
	        // The statement carries a ready-made instruction, and it is linked as is. The cast
	        // throws InvalidCastException if the payload is some other type.
	        code = (SolbevanJITCode)o;
	    }

	    /**
	     * Generates the code for an expression statement
	     * The code of the statement is returned by the function.
	     * An expression statement may be seen as code for
	     * an expression and after coding this code it is necessary
	     * to code code popping the value computed for the expression.
	     * This is the role of the codeStat function.
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public virtual void Visit(SolbevanJITExprStat statement){
	        SolbevanJITExpr expression = statement.GetExpression();
	        code = CodeStatGet(expression);
	    }
	    
	    /**
	     * Generates the code for a block statement
	     * The code of the statement is returned by the function.
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public virtual void Visit(SolbevanJITBlockStat statement){
	        int size = statement.GetStatementCount();
	        // The scope push and pop bracket all the statements, so locals declared inside the
	        // block belong to its scope. An empty block still yields the push followed directly by
	        // the pop.
	        SolbevanJITCode startBlock = factory.MakePushScope();
	        SolbevanJITCode endBlock = factory.MakePopScope();
	        SolbevanJITCode lastCode = startBlock;
	        for (int i = 0; i < size; i ++){
	            SolbevanJITStat stat = statement.GetStatementAt(i);
	            
	            SolbevanJITCode statCode = Code(stat);
	            // lastCode holds the head of the previous statement's chain, not its tail, so each
	            // new chain is appended through that head. The same head-to-head chaining is used
	            // by the for-part builders and the switch builders below.
	            lastCode.Append(statCode);
	            lastCode = statCode;
	        }
	        lastCode.Append(endBlock);
	        code = startBlock;
	    }

	    /**
	     * Generates the code for a local variable declaration
	     * and store the value stat is initialized with.
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public virtual void Visit(SolbevanJITLocalStat statement){
	        SolbevanJITLocal local = statement.GetLocal();
	        SolbevanJITExpr value_ren = statement.GetValue();
	        // The store is typed by the initializing expression, not by the local itself.
	        SolbevanJITType type = value_ren.GetType();
	        
	        SolbevanJITCode valueCode = CodeExprGet(value_ren);
	        // The emitted order is: push the local, store the value, then mark the local started.
	        // The value chain is passed to MakeStore rather than linked in front of it, so the
	        // local is started only after its initial value is written.
	        SolbevanJITCode lastCode = factory.MakePushLocal(local);
	        SolbevanJITCode start = factory.MakeStartLocal(local);
	        SolbevanJITCode store = factory.MakeStore(local, valueCode, type);
	        lastCode.Append(store);
	        store.Append(start);
	        code = lastCode;
	    }

	    /**
	     * Generates the code for a break statement
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public virtual void Visit(SolbevanJITBreakStat statement){
	        SolbevanJITStat target = statement.GetTarget();
	        // Both lookups use the statement that the break names. MakeJsrSequence turns the
	        // finallys the context reports for that target into consecutive subroutine calls.
	        SolbevanJITTarget breakTarget = context.GetBreakTarget(target);
	        SolbevanJITTarget[] finallys = context.GetBreakFinallys(target);
	        SolbevanJITCode finallyCode = factory.MakeJsrSequence(finallys);
	        SolbevanJITCode branchCode = factory.MakeGoto(breakTarget);
	        // A null sequence means no finally has to run, so the goto stands alone. Otherwise
	        // each finally is called before the jump, e.g. a break out of a try with a finally
	        // emits a jsr and then the goto.
	        if (finallyCode == null){
	            code = branchCode;
	            return;
	        }
	        finallyCode.Append(branchCode);
	        code = finallyCode;
	    }

	    /**
	     * Generates the code for a continue statement
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public virtual void Visit(SolbevanJITContinueStat statement){
	        SolbevanJITStat target = statement.GetTarget();
	        // This has the same shape as break, but resolves against the continue entries. For a
	        // foreach, Visit(SolbevanJITForeachStat) has pushed a continue change for that
	        // statement before coding the rewritten loop, and this lookup sees that entry.
	        SolbevanJITTarget continueTarget = context.GetContinueTarget(target);
	        SolbevanJITTarget[] finallys = context.GetContinueFinallys(target);
	        SolbevanJITCode finallyCode = factory.MakeJsrSequence(finallys);
	        SolbevanJITCode branchCode = factory.MakeGoto(continueTarget);
	        if (finallyCode == null){
	            code = branchCode;
	            return;
	        }
	        finallyCode.Append(branchCode);
	        code = finallyCode;
	    }

	    /**
	     * Generates the code for a target statement
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public virtual void Visit(SolbevanJITTargetStat statement){
	        SolbevanJITStat body = statement.GetStatement();
	        // A labelled statement gets only a break target, with no continue entry. With a null
	        // body nothing is pushed and code is not assigned here.
	        if (body != null){
	            SolbevanJITTarget breakTarget = factory.MakeTarget();
	            context.PushBreakTarget(statement, breakTarget);
	            try {
	                SolbevanJITCode bodyCode = Code(body);
	                // The break target is placed right after the body, so a break naming this
	                // statement lands just past it.
	                bodyCode.Append(breakTarget);
	                code = bodyCode;
	            }finally {
	                context.PopEvent();
	            }
	        }
	    }

	    /**
	     * Generates the code for an if statement
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public virtual void Visit(SolbevanJITIfStat statement){
	        SolbevanJITExpr test = statement.GetTest();
	        SolbevanJITStat thenBody = statement.GetThen();
	        SolbevanJITStat elseBody = statement.GetElse();
	        // Both branches are coded before the test is handed to the coder, and a missing branch
	        // reaches CodeStatIf as null.
	        SolbevanJITCode thenCode = thenBody == null ? null : Code(thenBody);
	        SolbevanJITCode elseCode = elseBody == null ? null : Code(elseBody);
	        code = CodeStatIf(test, thenCode, elseCode);
	    }

	    /**
	     * Generates the code for a while statement
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public virtual void Visit(SolbevanJITWhileStat statement){
	        SolbevanJITExpr test = statement.GetTest();
	        SolbevanJITStat body = statement.GetBody();
	        // Both targets are created and pushed before the body is coded, so break and continue
	        // statements inside the body resolve to them. The two pops in the finally block undo
	        // exactly these two pushes.
	        SolbevanJITTarget breakTarget = factory.MakeTarget();
	        SolbevanJITTarget continueTarget = factory.MakeTarget();
	        context.PushBreakTarget(statement, breakTarget);
	        context.PushContinueTarget(statement, continueTarget);
	        try {
	            // The body is coded before the test is reduced, and its chain is handed unchanged
	            // to whichever builder is chosen below. A null body stays null.
	            SolbevanJITCode bodyCode = body == null ? null : Code(body);
	            
	            // If reduction leaves a boolean constant, the loop is built without evaluating any
	            // test at run time.
	            test = Reduce(test);
	            if (test.IsBoolean()){
	                bool value_ren = test.GetBoolean();
	                CodeWhileBoolean(value_ren, continueTarget, breakTarget, bodyCode);
	                return;
	            }

	            // Operator codes 13 to 18 go to the six comparison builders in the order EQ, NE,
	            // LT, LE, GT, GE. Any other operator, or a test that is not a binary expression,
	            // falls out of the switch to the general CodeWhile path, which evaluates the test
	            // as a value.
	            if (test is SolbevanJITBinaryExpr){
	                SolbevanJITBinaryExpr binaryExpr = (SolbevanJITBinaryExpr)test;
	                int oper = binaryExpr.GetOperator();
	                switch (oper){
	                    case 13:
	                        CodeWhileEQ(binaryExpr, continueTarget, breakTarget, bodyCode);
	                        return;
	                        
	                    case 14:
	                        CodeWhileNE(binaryExpr, continueTarget, breakTarget, bodyCode);
	                        return;
	                        
	                    case 15:
	                        CodeWhileLT(binaryExpr, continueTarget, breakTarget, bodyCode);
	                        return;

	                    case 16:
	                        CodeWhileLE(binaryExpr, continueTarget, breakTarget, bodyCode);
	                        return;

	                    case 17:
	                        CodeWhileGT(binaryExpr, continueTarget, breakTarget, bodyCode);
	                        return;
	                        
	                    case 18:
	                        CodeWhileGE(binaryExpr, continueTarget, breakTarget, bodyCode);
	                        return;
	                }
	            }

	            CodeWhile(test, continueTarget, breakTarget, bodyCode);
	        }
	        finally {
	            context.PopEvent();
	            context.PopEvent();
	        }
	    }

	    /**
	     * Generates the code for a for statement
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public virtual void Visit(SolbevanJITForStat statement){
	        SolbevanJITExpr test = statement.GetTest();
	        SolbevanJITStat body = statement.GetBody();
	        SolbevanJITTarget breakTarget = factory.MakeTarget();
	        SolbevanJITTarget continueTarget = factory.MakeTarget();
	        context.PushBreakTarget(statement, breakTarget);
	        context.PushContinueTarget(statement, continueTarget);
	        try {
	            // The parts are coded in this order: locals, initializers, iterators, body. All of
	            // them are coded while this loop's targets are on the stack, and each part is null
	            // when the statement has none.
	            SolbevanJITCode localCode = MakeLocalCode(statement);
	            SolbevanJITCode initializerCode = MakeInitializerCode(statement);
	            SolbevanJITCode iteratorCode = MakeIteratorCode(statement);
	            SolbevanJITCode bodyCode = body == null ? null : Code(body);
	            
	            // A missing test is treated as the constant true, so for (;;) uses the same
	            // builder as a test that reduces to true.
	            if (test == null){
	                CodeForBoolean(localCode, initializerCode, true, iteratorCode, continueTarget, breakTarget, bodyCode);
	                return;
	            }
	            
	            test = Reduce(test);
	            if (test.IsBoolean()){
	                bool value_ren = test.GetBoolean();
	                CodeForBoolean(localCode, initializerCode, value_ren, iteratorCode, continueTarget, breakTarget, bodyCode);
	                return;
	            }
	            
	            // The dispatch on operator codes 13 to 18 matches the while visitor. The for
	            // builders also receive the locals, initializers and iterators.
	            if (test is SolbevanJITBinaryExpr){
	                SolbevanJITBinaryExpr binaryExpr = (SolbevanJITBinaryExpr)test;
	                int oper = binaryExpr.GetOperator();
	                switch (oper){
	                    case 13:
	                        CodeForEQ(localCode, initializerCode, binaryExpr, iteratorCode, continueTarget, breakTarget, bodyCode);
	                        return;
	                        
	                    case 14:
	                        CodeForNE(localCode, initializerCode, binaryExpr, iteratorCode, continueTarget, breakTarget, bodyCode);
	                        return;
	                        
	                    case 15:
	                        CodeForLT(localCode, initializerCode, binaryExpr, iteratorCode, continueTarget, breakTarget, bodyCode);
	                        return;

	                    case 16:
	                        CodeForLE(localCode, initializerCode, binaryExpr, iteratorCode, continueTarget, breakTarget, bodyCode);
	                        return;

	                    case 17:
	                        CodeForGT(localCode, initializerCode, binaryExpr, iteratorCode, continueTarget, breakTarget, bodyCode);
	                        return;
	                        
	                    case 18:
	                        CodeForGE(localCode, initializerCode, binaryExpr, iteratorCode, continueTarget, breakTarget, bodyCode);
	                        return;
	                }
	            }

	            CodeFor(localCode, initializerCode, test, iteratorCode, continueTarget, breakTarget, bodyCode);
	        }
	        finally {
	            context.PopEvent();
	            context.PopEvent();
	        }
	    }

	    /**
	     * Generates the code for a foreach statement
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public virtual void Visit(SolbevanJITForeachStat statement){
	        // The rewriter supplies a replacement statement plus the statements against which
	        // breaks and continues naming the foreach are resolved. A null result is rejected
	        // before anything is pushed, so that throw leaves the context untouched.
	        SolbevanJITForeachRewriting result = foreachRewriter.Rewrite(statement);
	        if (result == null){
	            throw new SolbevanJITBadNodeException(statement);
	        }
	        
	        SolbevanJITStat defaultStatement = result.GetStatement();
	        SolbevanJITStat defaultBreakStatement = result.GetBreakStatement();
	        SolbevanJITStat defaultContinueStatement = result.GetContinueStatement();
	        
	        // Both change entries are keyed by the original foreach statement, so breaks and
	        // continues naming it while the replacement is coded are resolved against the
	        // rewritten statements.
	        context.PushBreakChange(statement, defaultBreakStatement);
	        context.PushContinueChange(statement, defaultContinueStatement);
	        try {
	            code = Code(defaultStatement);
	        }finally {
	            context.PopEvent();
	            context.PopEvent();
	        }
	    }


	    /**
	     * Generates the code for a switch statement
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public virtual void Visit(SolbevanJITSwitchStat statement){
	        SolbevanJITExpr value_ren = statement.GetValue();
	        // Only the reduced value is checked and coded, so a value that folds to a constant
	        // takes the constant path in CodeSwitch, and no dispatch code is emitted for it.
	        SolbevanJITExpr caseValue = Reduce(value_ren);
	        SolbevanJITTarget breakTarget = factory.MakeTarget();
	        // The break target is pushed before validation, so if a check below throws, the pop in
	        // the finally block still matches it.
	        context.PushBreakTarget(statement, breakTarget);
	        try {
	            if (!IsSwitchValue(caseValue)){
	                throw new SolbevanJITBadNodeException(statement);
	            }
	            
	            int casesCount = statement.GetCaseCount();
	            SolbevanJITSwitchStat.Case[] cases = new SolbevanJITSwitchStat.Case[casesCount];
	            SolbevanJITStat dfault = statement.GetDefault();
	            
	            // Each case value is reduced and must then be a numeric constant. A rejected value
	            // is reported as the bad node, not the switch. The rebuilt cases keep their
	            // original bodies and order, and only the value is replaced by its reduced form.
	            for (int i = 0; i < casesCount; i ++){
	                SolbevanJITSwitchStat.Case ctch = statement.GetCaseAt(i);
	                SolbevanJITExpr caseValue_unc = ctch.GetValue();
	                SolbevanJITExpr reducedCaseValue = Reduce(caseValue_unc);
	                if (!IsCaseValue(reducedCaseValue)){
	                    throw new SolbevanJITBadNodeException(reducedCaseValue);
	                }
	                
	                SolbevanJITStat body = ctch.GetBody();
	                SolbevanJITSwitchStat.Case reducedCase = nodeFactory.MakeCase(reducedCaseValue, body);
	                cases[i] = reducedCase;
	            }
	            
	            CodeSwitch(statement, caseValue, cases, dfault, breakTarget);
	        }
	        finally {
	            context.PopEvent();
	        }
	    }

	    /**
	     * Generates the code for a try statement
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public virtual void Visit(SolbevanJITTryStat statement){
	        SolbevanJITStat body = statement.GetBody();
	        SolbevanJITStat finallyBody = statement.GetFinally();
	        int catchCount = statement.GetCatchCount();
	        // Without a body, the catches are ignored. If there is also no finally, a single no-op
	        // results. Otherwise the finally body is coded inline as plain statements, with no
	        // subroutine and no context push.
	        if (body == null){
	            if (finallyBody == null){
	                code = factory.MakeNop();
	                return;
	            }
	            SolbevanJITCode finallyCode = Code(finallyBody);
	            code = finallyCode;
	            return;
	        }
	        if (finallyBody == null){
	            // With no finally, the body sits between the bodyStart and bodyEnd targets inside
	            // its own scope. Both targets are handed to every catch handler.
	            SolbevanJITCode start = factory.MakePushScope();
	            SolbevanJITTarget bodyStart = factory.MakeTarget();
	            SolbevanJITCode bodyCode = Code(body);
	            SolbevanJITTarget bodyEnd = factory.MakeTarget();
	            SolbevanJITCode end = factory.MakePopScope();
	            
	            start.Append(bodyStart);
	            bodyStart.Append(bodyCode);
	            bodyCode.Append(bodyEnd);
	            bodyEnd.Append(end);
	            
	            // On normal completion control jumps over the handlers to exit. Each handler is
	            // linked after the previous handler's entry target and is built to finish at exit.
	            // With two catches the chain is: push, bodyStart, body, bodyEnd, pop, goto exit,
	            // handler1, entry1, handler2, entry2, exit.
	            if (catchCount != 0){
	                SolbevanJITTarget exit = factory.MakeTarget();
	                SolbevanJITCode exitCode = factory.MakeGoto(exit);
	                SolbevanJITCode lastCatch = null;
	                
	                end.Append(exitCode);
	                lastCatch = exitCode;
	                for (int i = 0; i < catchCount; i ++){
	                    SolbevanJITTryStat.Catch ctch = statement.GetCatchAt(i);
	                    SolbevanJITHandler handler = MakeHandler(ctch, bodyStart, bodyEnd, exit);
	                    SolbevanJITTarget current = handler.GetEntry();
	                    
	                    lastCatch.Append(handler);
	                    handler.Append(current);
	                    lastCatch = current;
	                }
	                lastCatch.Append(exit);
	            }
	            code = start;
	            return;
	        }
	        // The finally body is coded before it is pushed, so a break, continue or return inside
	        // the finally itself does not call this subroutine. Everything coded while it is
	        // pushed does, including the catch bodies built by MakeHandler below.
	        SolbevanJITTarget finallyProc = MakeFinally(finallyBody);
	        context.PushFinally(finallyProc);
	        try {
	            SolbevanJITCode start = factory.MakePushScope();
	            SolbevanJITCode throwablePushScope = factory.MakePushScope();
	            SolbevanJITTarget bodyStart = factory.MakeTarget();
	            SolbevanJITCode bodyCode = Code(body);
	            SolbevanJITTarget bodyEnd = factory.MakeTarget();
	            SolbevanJITCode bodyPopScope = factory.MakePopScope();
	            SolbevanJITTarget protectedEnd = factory.MakeTarget();
	            // On normal completion the body leaves its inner scope, calls the finally
	            // subroutine once, and then jumps to protectedEnd, past every handler.
	            SolbevanJITCode gotoFinallyCode = factory.MakeJsr(finallyProc);
	            SolbevanJITCode gotoAfterCode = factory.MakeGoto(protectedEnd);
	            
	            /* Any exception handler */
	            SolbevanJITTarget throwHandlerStart = factory.MakeTarget();
	            // The catch-all handler gets bodyStart and throwHandlerStart as its bounds.
	            // throwHandlerStart is placed after the last catch handler, so these bounds
	            // enclose both the body and all the catch code.
	            SolbevanJITHandler throwHandler = factory.MakeFinallyHandler(bodyStart, throwHandlerStart, finallyProc);
	            SolbevanJITTarget throwHandlerEntry = throwHandler.GetEntry();
	            SolbevanJITCode throwablePopScope = factory.MakePopScope();
	            SolbevanJITCode lastCatch = null;
	            
	            /* Generate code */
	            start.Append(throwablePushScope);
	            throwablePushScope.Append(bodyStart);

	            bodyStart.Append(bodyCode);
	            bodyCode.Append(bodyEnd);
	            
	            bodyEnd.Append(bodyPopScope);
	            bodyPopScope.Append(gotoFinallyCode);
	            gotoFinallyCode.Append(gotoAfterCode);
	            lastCatch = gotoAfterCode;
	            
	            for (int i = 0; i < catchCount; i ++){
	                SolbevanJITTryStat.Catch ctch = statement.GetCatchAt(i);
	                // Each catch body is followed by its own call to the finally subroutine and
	                // exits at protectedEnd, just as the normal path does.
	                SolbevanJITHandler handler = MakeHandler(ctch, bodyStart, bodyEnd, finallyProc, protectedEnd);
	                SolbevanJITTarget handlerEntry = handler.GetEntry();
	                
	                lastCatch.Append(handler);
	                handler.Append(handlerEntry);
	                lastCatch = handlerEntry;
	            }
	            /* Any exception handling code */
	            lastCatch.Append(throwHandlerStart);
	            // The chain ends with the catch-all handler, its entry, the inline finally
	            // subroutine, the outer scope pop and protectedEnd. protectedEnd is where the
	            // normal path's goto and every catch exit land.
	            throwHandlerStart.Append(throwHandler);
	            throwHandler.Append(throwHandlerEntry);
	            throwHandlerEntry.Append(finallyProc);
	            finallyProc.Append(throwablePopScope);
	            throwablePopScope.Append(protectedEnd);           
	            
	            code = start;
	        }
	        finally{
	            context.PopEvent();
	        }
	    }

	    /**
	     * Generates the code for a throw statement
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public virtual void Visit(SolbevanJITThrowStat statement){
	        SolbevanJITExpr e = statement.GetException();
	        SolbevanJITType t = e.GetType();
	        // The exception value is evaluated first, and MakeThrow receives that expression's
	        // static type.
	        SolbevanJITCode ce = CodeExprGet(e);
	        SolbevanJITCode ct = factory.MakeThrow(t);
	        ce.Append(ct);
	        code = ce;
	    }

	    /**
	     * Generates the code for a return statement
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public virtual void Visit(SolbevanJITReturnStat statement){
	        SolbevanJITExpr v = statement.GetValue();
	        // Unlike break and continue, a return asks the context for its finallys without naming
	        // any target statement.
	        SolbevanJITTarget[] finallys = context.GetReturnFinallys();
	        SolbevanJITCode cfs = factory.MakeJsrSequence(finallys);
	        if (v == null){
	            // A void return calls the finally subroutines, if there are any, and then returns.
	            SolbevanJITCode cr0 = factory.MakeReturn();
	            if (cfs == null){
	                code = cr0;
	                return;
	            }
	            cfs.Append(cr0);
	            code = cfs;
	            return;
	        }
	        SolbevanJITType vt = v.GetType();
	        SolbevanJITType mt = statement.GetType();
	        // With a value, the value is computed and cast from its own type to the statement's
	        // type before the finally calls. The finallys therefore run after the returned value
	        // is evaluated. For example, return x + 1 inside try/finally emits the sum, the cast,
	        // the jsr, then the typed return.
	        SolbevanJITCode cv = CodeExprGet(v);
	        SolbevanJITCode cc = factory.MakeCast(cv, vt, mt);
	        SolbevanJITCode cr = factory.MakeReturn(mt);
	        if (cfs == null){
	            cc.Append(cr);
	        }
	        else {
	            cc.Append(cfs);
	            cfs.Append(cr);
	        }
	        code = cc;
	    }
	    
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeWhileBoolean(bool value_ren, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        // A loop is emitted only for a true constant with a body, laid out as continueTarget,
	        // body, goto continueTarget, breakTarget. A false test, or a true test with no body,
	        // yields a single no-op. In that case the pushed targets are never placed, so while
	        // (true) with an empty body produces no loop.
	        if (value_ren && (bodyCode != null)){
	            SolbevanJITCode branchCode = factory.MakeGoto(continueTarget);
	            continueTarget.Append(bodyCode);
	            bodyCode.Append(branchCode);
	            branchCode.Append(breakTarget);
	            code = continueTarget;
	            return;
	        }
	        code = factory.MakeNop();
	    }

	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeWhileEQ(SolbevanJITBinaryExpr test, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        // This specialises equality against a constant operand, and only the other operand is
	        // coded. A boolean constant goes to MakeWhileBoolean with that constant. An int zero
	        // compared with an integer-typed operand gets MakeWhileInt mode 0. A null goes to
	        // MakeWhileNull. The right operand is checked for a constant only when the left one is
	        // not constant. A nonzero int, a zero against a non-integer type, or any other
	        // constant falls through to the two-operand form.
	        SolbevanJITExpr first = test.GetFirstArgument();
	        SolbevanJITExpr second = test.GetSecondArgument();
	        first = Reduce(first);
	        second = Reduce(second);
	        if (first.IsConstant()){
	            if (first.IsBoolean()){
	                bool value_ren = first.GetBoolean();
	                SolbevanJITType type = second.GetType();
	                SolbevanJITCode valueCode = CodeExprGet(second);
	                code = factory.MakeWhileBoolean(value_ren, valueCode, type, continueTarget, breakTarget, bodyCode);
	                return;
	            }
	            if (first.IsInt()){
	                int value_ren = first.GetInt();
	                // Example: while (0 == n) with n of an integer type becomes MakeWhileInt(0,
	                // code of n, ...), and n is evaluated once per test with no separate zero
	                // load.
	                if (value_ren == 0){
	                    SolbevanJITType type = second.GetType();
	                    if (reflect.IsIntNumberType(type)){
	                        SolbevanJITCode valueCode = CodeExprGet(second);
	                        code = factory.MakeWhileInt(0, valueCode, type, continueTarget, breakTarget, bodyCode);
	                        return;
	                    }
	                }
	            }
	            else if (first.IsNull()){
	                SolbevanJITType type = second.GetType();
	                SolbevanJITCode valueCode = CodeExprGet(second);
	                code = factory.MakeWhileNull(valueCode, type, continueTarget, breakTarget, bodyCode);
	                return;
	            }
	        }
	        else if (second.IsConstant()){
	            if (second.IsBoolean()){
	                bool value_ren = second.GetBoolean();
	                SolbevanJITType type = first.GetType();
	                SolbevanJITCode valueCode = CodeExprGet(first);
	                code = factory.MakeWhileBoolean(value_ren, valueCode, type, continueTarget, breakTarget, bodyCode);
	                return;
	            }
	            if (second.IsInt()){
	                int value_ren = second.GetInt();
	                if (value_ren == 0){
	                    SolbevanJITType type = first.GetType();
	                    if (reflect.IsIntNumberType(type)){
	                        SolbevanJITCode valueCode = CodeExprGet(first);
	                        code = factory.MakeWhileInt(0, valueCode, type, continueTarget, breakTarget, bodyCode);
	                        return;
	                    }
	                }
	            }
	            else if (second.IsNull()){
	                SolbevanJITType type = first.GetType();
	                SolbevanJITCode valueCode = CodeExprGet(first);
	                code = factory.MakeWhileNull(valueCode, type, continueTarget, breakTarget, bodyCode);
	                return;
	            }
	        }

	        CodeWhileEQ(first, second, continueTarget, breakTarget, bodyCode);
	    }

	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeWhileNE(SolbevanJITBinaryExpr test, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        // This mirrors CodeWhileEQ with the sense inverted. The boolean constant is negated,
	        // so while (x != false) is built as MakeWhileBoolean(true, x). An int zero uses mode 1
	        // instead of 0, and null uses MakeWhileNonNull.
	        SolbevanJITExpr first = test.GetFirstArgument();
	        SolbevanJITExpr second = test.GetSecondArgument();
	        first = Reduce(first);
	        second = Reduce(second);
	        if (first.IsConstant()){
	            if (first.IsBoolean()){
	                bool value_ren_1 = first.GetBoolean();
	                SolbevanJITType type = second.GetType();
	                SolbevanJITCode valueCode = CodeExprGet(second);
	                code = factory.MakeWhileBoolean(!value_ren_1, valueCode, type, continueTarget, breakTarget, bodyCode);
	                return;
	            }
	            if (first.IsInt()){
	                int value_ren = first.GetInt();
	                if (value_ren == 0){
	                    SolbevanJITType type = second.GetType();
	                    if (reflect.IsIntNumberType(type)){
	                        SolbevanJITCode valueCode = CodeExprGet(second);
	                        code = factory.MakeWhileInt(1, valueCode, type, continueTarget, breakTarget, bodyCode);
	                        return;
	                    }
	                }
	            }
	            else if (first.IsNull()){
	                SolbevanJITType type = second.GetType();
	                SolbevanJITCode valueCode = CodeExprGet(second);
	                code = factory.MakeWhileNonNull(valueCode, type, continueTarget, breakTarget, bodyCode);
	                return;
	            }
	        }
	        else if (second.IsConstant()){
	            if (second.IsBoolean()){
	                bool value_ren_2 = second.GetBoolean();
	                SolbevanJITType type = first.GetType();
	                SolbevanJITCode valueCode = CodeExprGet(first);
	                code = factory.MakeWhileBoolean(!value_ren_2, valueCode, type, continueTarget, breakTarget, bodyCode);
	                return;
	            }
	            if (second.IsInt()){
	                int value_ren = second.GetInt();
	                if (value_ren == 0){
	                    SolbevanJITType type = first.GetType();
	                    if (reflect.IsIntNumberType(type)){
	                        SolbevanJITCode valueCode = CodeExprGet(first);
	                        code = factory.MakeWhileInt(1, valueCode, type, continueTarget, breakTarget, bodyCode);
	                        return;
	                    }
	                }
	            }
	            else if (second.IsNull()){
	                SolbevanJITType type = first.GetType();
	                SolbevanJITCode valueCode = CodeExprGet(first);
	                code = factory.MakeWhileNonNull(valueCode, type, continueTarget, breakTarget, bodyCode);
	                return;
	            }
	        }

	        CodeWhileNE(first, second, continueTarget, breakTarget, bodyCode);
	    }

	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeWhileGT(SolbevanJITBinaryExpr test, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        // Only an int zero is special-cased, and IsConstant is not consulted. If the left
	        // operand is an int, the right operand is never examined, even when the left value is
	        // nonzero. Zero on the left uses mode 2, the mode the general LT form passes. Zero on
	        // the right uses mode 4, that of the general GT form. So while (0 > n) and while (n <
	        // 0) are built alike.
	        SolbevanJITExpr first = test.GetFirstArgument();
	        SolbevanJITExpr second = test.GetSecondArgument();
	        first = Reduce(first);
	        second = Reduce(second);
	        if (first.IsInt()){
	            int value_ren_1 = first.GetInt();
	            if (value_ren_1 == 0){
	                SolbevanJITType type = second.GetType();
	                if (reflect.IsIntNumberType(type)){
	                    SolbevanJITCode valueCode = CodeExprGet(second);
	                    code = factory.MakeWhileInt(2, valueCode, type, continueTarget, breakTarget, bodyCode);
	                    return;
	                }
	            }
	        }
	        else if (second.IsInt()){
	            int value_ren_2 = second.GetInt();
	            if (value_ren_2 == 0){
	                SolbevanJITType type = first.GetType();
	                if (reflect.IsIntNumberType(type)){
	                    SolbevanJITCode valueCode = CodeExprGet(first);
	                    code = factory.MakeWhileInt(4, valueCode, type, continueTarget, breakTarget, bodyCode);
	                    return;
	                }
	            }
	        }

	        CodeWhileGT(first, second, continueTarget, breakTarget, bodyCode);
	    }

	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeWhileGE(SolbevanJITBinaryExpr test, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        // This has the same shape as CodeWhileGT. Zero on the left uses mode 3, the general LE
	        // mode, so 0 >= n is built like n <= 0. Zero on the right uses mode 5, the general GE
	        // mode.
	        SolbevanJITExpr first = test.GetFirstArgument();
	        SolbevanJITExpr second = test.GetSecondArgument();
	        first = Reduce(first);
	        second = Reduce(second);
	        if (first.IsInt()){
	            int value_ren_1 = first.GetInt();
	            if (value_ren_1 == 0){
	                SolbevanJITType type = second.GetType();
	                if (reflect.IsIntNumberType(type)){
	                    SolbevanJITCode valueCode = CodeExprGet(second);
	                    code = factory.MakeWhileInt(3, valueCode, type, continueTarget, breakTarget, bodyCode);
	                    return;
	                }
	            }
	        }
	        else if (second.IsInt()){
	            int value_ren_2 = second.GetInt();
	            if (value_ren_2 == 0){
	                SolbevanJITType type = first.GetType();
	                if (reflect.IsIntNumberType(type)){
	                    SolbevanJITCode valueCode = CodeExprGet(first);
	                    code = factory.MakeWhileInt(5, valueCode, type, continueTarget, breakTarget, bodyCode);
	                    return;
	                }
	            }
	        }

	        CodeWhileGE(first, second, continueTarget, breakTarget, bodyCode);
	    }

	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeWhileLT(SolbevanJITBinaryExpr test, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        // Zero on the left uses mode 4, so 0 < n is built like n > 0. Zero on the right uses
	        // mode 2, the general LT mode. As in CodeWhileGT, an int on the left stops the check
	        // of the right operand.
	        SolbevanJITExpr first = test.GetFirstArgument();
	        SolbevanJITExpr second = test.GetSecondArgument();
	        first = Reduce(first);
	        second = Reduce(second);
	        if (first.IsInt()){
	            int value_ren_1 = first.GetInt();
	            if (value_ren_1 == 0){
	                SolbevanJITType type = second.GetType();
	                if (reflect.IsIntNumberType(type)){
	                    SolbevanJITCode valueCode = CodeExprGet(second);
	                    code = factory.MakeWhileInt(4, valueCode, type, continueTarget, breakTarget, bodyCode);
	                    return;
	                }
	            }
	        }
	        else if (second.IsInt()){
	            int value_ren_2 = second.GetInt();
	            if (value_ren_2 == 0){
	                SolbevanJITType type = first.GetType();
	                if (reflect.IsIntNumberType(type)){
	                    SolbevanJITCode valueCode = CodeExprGet(first);
	                    code = factory.MakeWhileInt(2, valueCode, type, continueTarget, breakTarget, bodyCode);
	                    return;
	                }
	            }
	        }

	        CodeWhileLT(first, second, continueTarget, breakTarget, bodyCode);
	    }

	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeWhileLE(SolbevanJITBinaryExpr test, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        // Zero on the left uses mode 5, so 0 <= n is built like n >= 0. Zero on the right uses
	        // mode 3, the general LE mode.
	        SolbevanJITExpr first = test.GetFirstArgument();
	        SolbevanJITExpr second = test.GetSecondArgument();
	        first = Reduce(first);
	        second = Reduce(second);
	        if (first.IsInt()){
	            int value_ren_1 = first.GetInt();
	            if (value_ren_1 == 0){
	                SolbevanJITType type = second.GetType();
	                if (reflect.IsIntNumberType(type)){
	                    SolbevanJITCode valueCode = CodeExprGet(second);
	                    code = factory.MakeWhileInt(5, valueCode, type, continueTarget, breakTarget, bodyCode);
	                    return;
	                }
	            }
	        }
	        else if (second.IsInt()){
	            int value_ren_2 = second.GetInt();
	            if (value_ren_2 == 0){
	                SolbevanJITType type = first.GetType();
	                if (reflect.IsIntNumberType(type)){
	                    SolbevanJITCode valueCode = CodeExprGet(first);
	                    code = factory.MakeWhileInt(3, valueCode, type, continueTarget, breakTarget, bodyCode);
	                    return;
	                }
	            }
	        }

	        CodeWhileLE(first, second, continueTarget, breakTarget, bodyCode);
	    }

	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeWhileEQ(SolbevanJITExpr first, SolbevanJITExpr second, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        // The two-operand forms only pick a mode: 0 for EQ, 1 for NE, 2 for LT, 3 for LE, 4
	        // for GT and 5 for GE. These are the same modes the zero special cases pass.
	        CodeWhileEquality(0, first, second, continueTarget, breakTarget, bodyCode);
	    }
	    
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeWhileNE(SolbevanJITExpr first, SolbevanJITExpr second, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        CodeWhileEquality(1, first, second, continueTarget, breakTarget, bodyCode);
	    }
	    
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeWhileGT(SolbevanJITExpr first, SolbevanJITExpr second, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        CodeWhileComparison(4, first, second, continueTarget, breakTarget, bodyCode);
	    }

	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeWhileGE(SolbevanJITExpr first, SolbevanJITExpr second, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        CodeWhileComparison(5, first, second, continueTarget, breakTarget, bodyCode);
	    }

	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeWhileLT(SolbevanJITExpr first, SolbevanJITExpr second, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        CodeWhileComparison(2, first, second, continueTarget, breakTarget, bodyCode);
	    }

	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeWhileLE(SolbevanJITExpr first, SolbevanJITExpr second, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        CodeWhileComparison(3, first, second, continueTarget, breakTarget, bodyCode);
	    }

	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeWhileEquality(int oper, SolbevanJITExpr first, SolbevanJITExpr second, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        // Equality and comparison differ only in how the common operand type is chosen:
	        // GetEqualityPromotion here, GetComparisonPromotion in the next method. Both operands
	        // are coded, left first, and passed with their own types alongside the promotion.
	        SolbevanJITType firstType = first.GetType();
	        SolbevanJITType secondType = second.GetType();
	        SolbevanJITCode firstCode = CodeExprGet(first);
	        SolbevanJITCode secondCode = CodeExprGet(second);
	        SolbevanJITType promotion = reflect.GetEqualityPromotion(firstType, secondType);
	        code = factory.MakeWhileTest(oper, promotion, firstCode, firstType, secondCode, secondType, continueTarget, breakTarget, bodyCode);
	    }
	    
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeWhileComparison(int oper, SolbevanJITExpr first, SolbevanJITExpr second, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        SolbevanJITType firstType = first.GetType();
	        SolbevanJITType secondType = second.GetType();
	        SolbevanJITCode firstCode = CodeExprGet(first);
	        SolbevanJITCode secondCode = CodeExprGet(second);
	        SolbevanJITType promotion = reflect.GetComparisonPromotion(firstType, secondType);
	        code = factory.MakeWhileTest(oper, promotion, firstCode, firstType, secondCode, secondType, continueTarget, breakTarget, bodyCode);
	    }
	    
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeWhile(SolbevanJITExpr test, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        // This is the fallback for any test not matched above. The test is coded as a value,
	        // and MakeWhileTrue receives its chain and type.
	        SolbevanJITType testType = test.GetType();
	        SolbevanJITCode testCode = CodeExprGet(test);
	        code = factory.MakeWhileTrue(testCode, testType, continueTarget, breakTarget, bodyCode);
	    }

	    /**
	     * Generates the code for the iterating variables/local variables in for statement
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private SolbevanJITCode MakeLocalCode(SolbevanJITForStat statement){
	        // Locals go through Code, so Visit(SolbevanJITLocalStat) builds each one. The result
	        // is the first local's chain with the rest appended through heads, or null when the
	        // statement declares none.
	        int localCount = statement.GetLocalCount();
	        SolbevanJITCode localCode = null;
	        SolbevanJITCode lastLocal = null;
	        for (int i = 0; i < localCount; i ++){
	            SolbevanJITLocalStat lc = statement.GetLocalAt(i);
	            SolbevanJITCode localItCode = Code(lc);
	            if (lastLocal == null){
	                localCode = localItCode;
	            }
	            else {
	                lastLocal.Append(localItCode);
	            }
	            lastLocal = localItCode;
	        }
	        return localCode;
	    }

	    /**
	     * Generates the code initializers in for statement
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private SolbevanJITCode MakeInitializerCode(SolbevanJITForStat statement){
	        // Each initializer is coded in statement form, so its value is discarded. The result
	        // is null when there are no initializers, and the loop builders then skip that part.
	        int initCount = statement.GetInitializerCount();
	        SolbevanJITCode initCode = null;
	        SolbevanJITCode lastInit = null;
	        for (int i = 0; i < initCount; i ++){
	            SolbevanJITExpr initExpr = statement.GetInitializerAt(i);
	            SolbevanJITCode initItCode = CodeStatGet(initExpr);
	            if (lastInit == null){
	                initCode = initItCode;
	            }
	            else {
	                lastInit.Append(initItCode);
	            }
	            lastInit = initItCode;
	        }
	        return initCode;
	    }

	    /**
	     * Generates the code iterators in for statement
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private SolbevanJITCode MakeIteratorCode(SolbevanJITForStat statement){
	        // The iterators are built like the initializers. In CodeForBoolean they are placed
	        // after the continue target, so a continue still runs them.
	        int iterCount = statement.GetIteratorCount();
	        SolbevanJITCode iterCode = null;
	        SolbevanJITCode lastIter = null;
	        for (int i = 0; i < iterCount; i ++){
	            SolbevanJITExpr itField = statement.GetIteratorAt(i);
	            SolbevanJITCode itCode = CodeStatGet(itField);
	            if (lastIter == null){
	                iterCode = itCode;
	            }
	            else{
	                lastIter.Append(itCode);
	            }
	            lastIter = itCode;
	        }
	        return iterCode;
	    }

	    /**
	     * Generates the code for a for statement when condition is a boolean constant
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeForBoolean(SolbevanJITCode localCode, SolbevanJITCode initializerCode, bool value_ren, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        // The for loop gets its own scope around its locals and initializers. These run once
	        // even when the constant is false or the body is absent. In those cases only the
	        // scope, locals and initializers are emitted, and the continue and break targets are
	        // never placed.
	        SolbevanJITCode startCode = factory.MakePushScope();
	        SolbevanJITCode endCode = factory.MakePopScope();
	        SolbevanJITCode currCode = startCode;
	        if (localCode != null){
	            currCode.Append(localCode);
	            currCode = localCode;
	        }
	        if (initializerCode != null){
	            currCode.Append(initializerCode);
	            currCode = initializerCode;
	        }
	        // The loop is laid out as loopStart, body, continueTarget, iterators, goto loopStart,
	        // breakTarget. Because continueTarget comes before the iterators, for (int i = 0;
	        // true; i++) { continue; } still increments i before jumping back.
	        if (value_ren && (bodyCode != null)){
	            SolbevanJITTarget loopStart = factory.MakeTarget();
	            SolbevanJITCode branchCode = factory.MakeGoto(loopStart);
	            currCode.Append(loopStart);
	            loopStart.Append(bodyCode);
	            bodyCode.Append(continueTarget);
	            if (iteratorCode == null){
	                continueTarget.Append(branchCode);
	            }
	            else {
	                continueTarget.Append(iteratorCode);
	                iteratorCode.Append(branchCode);
	            }
	            branchCode.Append(breakTarget);
	            currCode = breakTarget;
	        }
	        // The pop comes after breakTarget, so leaving the loop by break still closes the
	        // loop's scope.
	        currCode.Append(endCode);
	        code = startCode;
	    }

	    /**
	     * Generates the code for a for statement when condition is an equality test
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeForEQ(SolbevanJITCode localCode, SolbevanJITCode initializerCode, SolbevanJITBinaryExpr test, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        // This runs the same constant analysis as CodeWhileEQ, with the same modes and
	        // fallbacks. The factory also receives the locals, initializers and iterators, so the
	        // special forms keep the full for layout.
	        SolbevanJITExpr first = test.GetFirstArgument();
	        SolbevanJITExpr second = test.GetSecondArgument();
	        first = Reduce(first);
	        second = Reduce(second);
	        if (first.IsConstant()){
	            if (first.IsBoolean()){
	                bool value_ren = first.GetBoolean();
	                SolbevanJITType type = second.GetType();
	                SolbevanJITCode valueCode = CodeExprGet(second);
	                code = factory.MakeForBoolean(localCode, initializerCode, value_ren, valueCode, type, iteratorCode, continueTarget, breakTarget, bodyCode);
	                return;
	            }
	            if (first.IsInt()){
	                int value_ren = first.GetInt();
	                if (value_ren == 0){
	                    SolbevanJITType type = second.GetType();
	                    if (reflect.IsIntNumberType(type)){
	                        SolbevanJITCode valueCode = CodeExprGet(second);
	                        code = factory.MakeForInt(localCode, initializerCode, 0, valueCode, type, iteratorCode, continueTarget, breakTarget, bodyCode);
	                        return;
	                    }
	                }
	            }
	            else if (first.IsNull()){
	                SolbevanJITType type = second.GetType();
	                SolbevanJITCode valueCode = CodeExprGet(second);
	                code = factory.MakeForNull(localCode, initializerCode, valueCode, type, iteratorCode, continueTarget, breakTarget, bodyCode);
	                return;
	            }
	        }
	        else if (second.IsConstant()){
	            if (second.IsBoolean()){
	                bool value_ren = second.GetBoolean();
	                SolbevanJITType type = first.GetType();
	                SolbevanJITCode valueCode = CodeExprGet(first);
	                code = factory.MakeForBoolean(localCode, initializerCode, value_ren, valueCode, type, iteratorCode, continueTarget, breakTarget, bodyCode);
	                return;
	            }
	            if (second.IsInt()){
	                int value_ren = second.GetInt();
	                if (value_ren == 0){
	                    SolbevanJITType type = first.GetType();
	                    if (reflect.IsIntNumberType(type)){
	                        SolbevanJITCode valueCode = CodeExprGet(first);
	                        code = factory.MakeForInt(localCode, initializerCode, 0, valueCode, type, iteratorCode, continueTarget, breakTarget, bodyCode);
	                        return;
	                    }
	                }
	            }
	            else if (second.IsNull()){
	                SolbevanJITType type = first.GetType();
	                SolbevanJITCode valueCode = CodeExprGet(first);
	                code = factory.MakeForNull(localCode, initializerCode, valueCode, type, iteratorCode, continueTarget, breakTarget, bodyCode);
	                return;
	            }
	        }

	        CodeForEQ(localCode, initializerCode, first, second, iteratorCode, continueTarget, breakTarget, bodyCode);
	    }

	    /**
	     * Generates the code for a for statement when condition is a non equality test
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeForNE(SolbevanJITCode localCode, SolbevanJITCode initializerCode, SolbevanJITBinaryExpr test, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        // This runs the same analysis as CodeWhileNE: a negated boolean constant, mode 1 for
	        // an int zero, and MakeForNonNull for null. The for parts are passed through.
	        SolbevanJITExpr first = test.GetFirstArgument();
	        SolbevanJITExpr second = test.GetSecondArgument();
	        first = Reduce(first);
	        second = Reduce(second);
	        if (first.IsConstant()){
	            if (first.IsBoolean()){
	                bool value_ren_1 = first.GetBoolean();
	                SolbevanJITType type = second.GetType();
	                SolbevanJITCode valueCode = CodeExprGet(second);
	                code = factory.MakeForBoolean(localCode, initializerCode, !value_ren_1, valueCode, type, iteratorCode, continueTarget, breakTarget, bodyCode);
	                return;
	            }
	            if (first.IsInt()){
	                int value_ren = first.GetInt();
	                if (value_ren == 0){
	                    SolbevanJITType type = second.GetType();
	                    if (reflect.IsIntNumberType(type)){
	                        SolbevanJITCode valueCode = CodeExprGet(second);
	                        code = factory.MakeForInt(localCode, initializerCode, 1, valueCode, type, iteratorCode, continueTarget, breakTarget, bodyCode);
	                        return;
	                    }
	                }
	            }
	            else if (first.IsNull()){
	                // Code(SolbevanJITStat) puts every visit's result in the shared field code, and
	                // each nested Code call clears it afterwards. Callers must therefore take the
	                // returned value at once and never read code after a nested Code call.
	                SolbevanJITType type = second.GetType();
	                SolbevanJITCode valueCode = CodeExprGet(second);
	                code = factory.MakeForNonNull(localCode, initializerCode, valueCode, type, iteratorCode, continueTarget, breakTarget, bodyCode);
	                return;
	            }
	        }
	        else if (second.IsConstant()){
	            if (second.IsBoolean()){
	                bool value_ren_2 = second.GetBoolean();
	                SolbevanJITType type = first.GetType();
	                SolbevanJITCode valueCode = CodeExprGet(first);
	                code = factory.MakeForBoolean(localCode, initializerCode, !value_ren_2, valueCode, type, iteratorCode, continueTarget, breakTarget, bodyCode);
	                return;
	            }
	            if (second.IsInt()){
	                int value_ren = second.GetInt();
	                if (value_ren == 0){
	                    SolbevanJITType type = first.GetType();
	                    if (reflect.IsIntNumberType(type)){
	                        SolbevanJITCode valueCode = CodeExprGet(first);
	                        code = factory.MakeForInt(localCode, initializerCode, 1, valueCode, type, iteratorCode, continueTarget, breakTarget, bodyCode);
	                        return;
	                    }
	                }
	            }
	            else if (second.IsNull()){
	                SolbevanJITType type = first.GetType();
	                SolbevanJITCode valueCode = CodeExprGet(first);
	                code = factory.MakeForNonNull(localCode, initializerCode, valueCode, type, iteratorCode, continueTarget, breakTarget, bodyCode);
	                return;
	            }
	        }

	        CodeForNE(localCode, initializerCode, first, second, iteratorCode, continueTarget, breakTarget, bodyCode);
	    }

	    /**
	     * Generates the code for a for statement when condition is a greater than test
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeForGT(SolbevanJITCode localCode, SolbevanJITCode initializerCode, SolbevanJITBinaryExpr test, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        // The modes match CodeWhileGT: 2 with zero on the left and 4 with zero on the right. A
	        // left int operand again stops the check of the right one.
	        SolbevanJITExpr first = test.GetFirstArgument();
	        SolbevanJITExpr second = test.GetSecondArgument();
	        first = Reduce(first);
	        second = Reduce(second);
	        if (first.IsInt()){
	            int value_ren_1 = first.GetInt();
	            if (value_ren_1 == 0){
	                SolbevanJITType type = second.GetType();
	                if (reflect.IsIntNumberType(type)){
	                    SolbevanJITCode valueCode = CodeExprGet(second);
	                    code = factory.MakeForInt(localCode, initializerCode, 2, valueCode, type, iteratorCode, continueTarget, breakTarget, bodyCode);
	                    return;
	                }
	            }
	        }
	        else if (second.IsInt()){
	            int value_ren_2 = second.GetInt();
	            if (value_ren_2 == 0){
	                SolbevanJITType type = first.GetType();
	                if (reflect.IsIntNumberType(type)){
	                    SolbevanJITCode valueCode = CodeExprGet(first);
	                    code = factory.MakeForInt(localCode, initializerCode, 4, valueCode, type, iteratorCode, continueTarget, breakTarget, bodyCode);
	                    return;
	                }
	            }
	        }

	        CodeForGT(localCode, initializerCode, first, second, iteratorCode, continueTarget, breakTarget, bodyCode);
	    }

	    /**
	     * Generates the code for a for statement when condition is a greater than equal test
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeForGE(SolbevanJITCode localCode, SolbevanJITCode initializerCode, SolbevanJITBinaryExpr test, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        // The modes match CodeWhileGE: 3 with zero on the left and 5 with zero on the right.
	        SolbevanJITExpr first = test.GetFirstArgument();
	        SolbevanJITExpr second = test.GetSecondArgument();
	        first = Reduce(first);
	        second = Reduce(second);
	        if (first.IsInt()){
	            int value_ren_1 = first.GetInt();
	            if (value_ren_1 == 0){
	                SolbevanJITType type = second.GetType();
	                if (reflect.IsIntNumberType(type)){
	                    SolbevanJITCode valueCode = CodeExprGet(second);
	                    code = factory.MakeForInt(localCode, initializerCode, 3, valueCode, type, iteratorCode, continueTarget, breakTarget, bodyCode);
	                    return;
	                }
	            }
	        }
	        else if (second.IsInt()){
	            int value_ren_2 = second.GetInt();
	            if (value_ren_2 == 0){
	                SolbevanJITType type = first.GetType();
	                if (reflect.IsIntNumberType(type)){
	                    SolbevanJITCode valueCode = CodeExprGet(first);
	                    code = factory.MakeForInt(localCode, initializerCode, 5, valueCode, type, iteratorCode, continueTarget, breakTarget, bodyCode);
	                    return;
	                }
	            }
	        }

	        CodeForGE(localCode, initializerCode, first, second, iteratorCode, continueTarget, breakTarget, bodyCode);
	    }

	    /**
	     * Generates the code for a for statement when condition is a less than test
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeForLT(SolbevanJITCode localCode, SolbevanJITCode initializerCode, SolbevanJITBinaryExpr test, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        // The modes match CodeWhileLT: 4 with zero on the left and 2 with zero on the right.
	        SolbevanJITExpr first = test.GetFirstArgument();
	        SolbevanJITExpr second = test.GetSecondArgument();
	        first = Reduce(first);
	        second = Reduce(second);
	        if (first.IsInt()){
	            int value_ren_1 = first.GetInt();
	            if (value_ren_1 == 0){
	                SolbevanJITType type = second.GetType();
	                if (reflect.IsIntNumberType(type)){
	                    SolbevanJITCode valueCode = CodeExprGet(second);
	                    code = factory.MakeForInt(localCode, initializerCode, 4, valueCode, type, iteratorCode, continueTarget, breakTarget, bodyCode);
	                    return;
	                }
	            }
	        }
	        else if (second.IsInt()){
	            int value_ren_2 = second.GetInt();
	            if (value_ren_2 == 0){
	                SolbevanJITType type = first.GetType();
	                if (reflect.IsIntNumberType(type)){
	                    SolbevanJITCode valueCode = CodeExprGet(first);
	                    code = factory.MakeForInt(localCode, initializerCode, 2, valueCode, type, iteratorCode, continueTarget, breakTarget, bodyCode);
	                    return;
	                }
	            }
	        }

	        CodeForLT(localCode, initializerCode, first, second, iteratorCode, continueTarget, breakTarget, bodyCode);
	    }

	    /**
	     * Generates the code for a for statement when condition is a less than equal test
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeForLE(SolbevanJITCode localCode, SolbevanJITCode initializerCode, SolbevanJITBinaryExpr test, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        // The modes match CodeWhileLE: 5 with zero on the left and 3 with zero on the right.
	        SolbevanJITExpr first = test.GetFirstArgument();
	        SolbevanJITExpr second = test.GetSecondArgument();
	        first = Reduce(first);
	        second = Reduce(second);
	        if (first.IsInt()){
	            int value_ren_1 = first.GetInt();
	            if (value_ren_1 == 0){
	                SolbevanJITType type = second.GetType();
	                if (reflect.IsIntNumberType(type)){
	                    SolbevanJITCode valueCode = CodeExprGet(second);
	                    code = factory.MakeForInt(localCode, initializerCode, 5, valueCode, type, iteratorCode, continueTarget, breakTarget, bodyCode);
	                    return;
	                }
	            }
	        }
	        else if (second.IsInt()){
	            int value_ren_2 = second.GetInt();
	            if (value_ren_2 == 0){
	                SolbevanJITType type = first.GetType();
	                if (reflect.IsIntNumberType(type)){
	                    SolbevanJITCode valueCode = CodeExprGet(first);
	                    code = factory.MakeForInt(localCode, initializerCode, 3, valueCode, type, iteratorCode, continueTarget, breakTarget, bodyCode);
	                    return;
	                }
	            }
	        }

	        CodeForLE(localCode, initializerCode, first, second, iteratorCode, continueTarget, breakTarget, bodyCode);
	    }

	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeForEQ(SolbevanJITCode localCode, SolbevanJITCode initializerCode, SolbevanJITExpr first, SolbevanJITExpr second, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        // The two-operand for forms pass the same modes as the while forms and hand the for
	        // parts on unchanged.
	        CodeForEquality(localCode, initializerCode, 0, first, second, iteratorCode, continueTarget, breakTarget, bodyCode);
	    }

	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeForNE(SolbevanJITCode localCode, SolbevanJITCode initializerCode, SolbevanJITExpr first, SolbevanJITExpr second, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        CodeForEquality(localCode, initializerCode, 1, first, second, iteratorCode, continueTarget, breakTarget, bodyCode);
	    }

	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeForGT(SolbevanJITCode localCode, SolbevanJITCode initializerCode, SolbevanJITExpr first, SolbevanJITExpr second, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        CodeForComparison(localCode, initializerCode, 4, first, second, iteratorCode, continueTarget, breakTarget, bodyCode);
	    }

	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeForGE(SolbevanJITCode localCode, SolbevanJITCode initializerCode, SolbevanJITExpr first, SolbevanJITExpr second, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        CodeForComparison(localCode, initializerCode, 5, first, second, iteratorCode, continueTarget, breakTarget, bodyCode);
	    }

	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeForLT(SolbevanJITCode localCode, SolbevanJITCode initializerCode, SolbevanJITExpr first, SolbevanJITExpr second, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        CodeForComparison(localCode, initializerCode, 2, first, second, iteratorCode, continueTarget, breakTarget, bodyCode);
	    }

	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeForLE(SolbevanJITCode localCode, SolbevanJITCode initializerCode, SolbevanJITExpr first, SolbevanJITExpr second, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        CodeForComparison(localCode, initializerCode, 3, first, second, iteratorCode, continueTarget, breakTarget, bodyCode);
	    }

	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeForEquality(SolbevanJITCode localCode, SolbevanJITCode initializerCode, int oper, SolbevanJITExpr first, SolbevanJITExpr second, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        // Like CodeWhileEquality, with the locals, initializers and iterators forwarded to
	        // MakeForTest.
	        SolbevanJITType firstType = first.GetType();
	        SolbevanJITType secondType = second.GetType();
	        SolbevanJITCode firstCode = CodeExprGet(first);
	        SolbevanJITCode secondCode = CodeExprGet(second);
	        SolbevanJITType promotion = reflect.GetEqualityPromotion(firstType, secondType);
	        code = factory.MakeForTest(localCode, initializerCode, oper, promotion, firstCode, firstType, secondCode, secondType, iteratorCode, continueTarget, breakTarget, bodyCode);
	    }
	    
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeForComparison(SolbevanJITCode localCode, SolbevanJITCode initializerCode, int oper, SolbevanJITExpr first, SolbevanJITExpr second, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        SolbevanJITType firstType = first.GetType();
	        SolbevanJITType secondType = second.GetType();
	        SolbevanJITCode firstCode = CodeExprGet(first);
	        SolbevanJITCode secondCode = CodeExprGet(second);
	        SolbevanJITType promotion = reflect.GetComparisonPromotion(firstType, secondType);
	        code = factory.MakeForTest(localCode, initializerCode, oper, promotion, firstCode, firstType, secondCode, secondType, iteratorCode, continueTarget, breakTarget, bodyCode);
	    }
	    
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeFor(SolbevanJITCode localCode, SolbevanJITCode initializerCode, SolbevanJITExpr test, SolbevanJITCode iteratorCode, SolbevanJITTarget continueTarget, SolbevanJITTarget breakTarget, SolbevanJITCode bodyCode){
	        // This is the fallback for a for test that none of the above matched. The test is
	        // coded as a value and handed to MakeForTest's general counterpart MakeForTrue.
	        SolbevanJITType testType = test.GetType();
	        SolbevanJITCode testCode = CodeExprGet(test);
	        code = factory.MakeForTrue(localCode, initializerCode, testCode, testType, iteratorCode, continueTarget, breakTarget, bodyCode);
	    }

	    /**
	     * Coding an handler statement
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private SolbevanJITHandler MakeHandler(SolbevanJITTryStat.Catch ctch, SolbevanJITTarget start, SolbevanJITTarget end, SolbevanJITTarget exit){
	        // The catch body is coded here, so it sees the targets and finallys the context holds
	        // at this point of the try. A missing body gives null code. start, end, the caught
	        // local and exit are passed to the factory unchanged.
	        SolbevanJITLocal exception = ctch.GetException();
	        SolbevanJITStat handlerBody = ctch.GetBody();
	        SolbevanJITCode code = handlerBody == null ? null : Code(handlerBody);
	        SolbevanJITHandler handler = factory.MakeHandler(start, end, exception, code, exit);
	        return handler;
	    }

	    /**
	     * Coding a catch handler which jumps to the finally subroutine
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private SolbevanJITHandler MakeHandler(SolbevanJITTryStat.Catch ctch, SolbevanJITTarget start, SolbevanJITTarget end, SolbevanJITTarget finallyEntry, SolbevanJITTarget exit){
	        // Used when the try has a finally. The catch body is followed by a call to the finally
	        // subroutine, and a catch with no body consists of that call alone. The caller passes
	        // protectedEnd as exit.
	        SolbevanJITLocal exception = ctch.GetException();
	        SolbevanJITStat handlerBody = ctch.GetBody();
	        SolbevanJITCode jsrToFinally = factory.MakeJsr(finallyEntry);
	        SolbevanJITCode code = null;
	        SolbevanJITHandler handler = null;
	        if (handlerBody == null){
	            code = jsrToFinally;
	        }
	        else {
	            code = Code(handlerBody);
	            code.Append(jsrToFinally);
	        }
	        handler = factory.MakeHandler(start, end, exception, code, exit);
	        return handler;
	    }
	    
	    /**
	     * Coding a finally block statement
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private SolbevanJITTarget MakeFinally(SolbevanJITStat body){
	        // The finally body becomes a subroutine target that jsr nodes call. Its body is coded
	        // before Visit(SolbevanJITTryStat) pushes it.
	        SolbevanJITCode bodyCode = Code(body);
	        SolbevanJITTarget result = factory.MakeSubRoutine(bodyCode);
	        return result;
	    }
	    
	    /**
	     * Returns true if the reduced or statically resolved value_ren
	     * may be used as value_ren in switch.
	     * @exclude
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private bool IsSwitchValue(SolbevanJITExpr value_ren){
	        // Any numeric type is accepted, constant or not. A value that is not numeric makes
	        // Visit(SolbevanJITSwitchStat) throw for the whole switch.
	        SolbevanJITType type = value_ren.GetType();
	        return reflect.IsNumberType(type);
	    }
	    
	    /**
	     * Returns true if the reduced or statically resolved value_ren
	     * may be used as a case value_ren in switch.
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private bool IsCaseValue(SolbevanJITExpr value_ren){
	        // A case value must be constant after reduction and also numeric, so a case whose
	        // value reads a variable is rejected.
	        if (!value_ren.IsConstant()){
	            return false;
	        }
	        SolbevanJITType type = value_ren.GetType();
	        return reflect.IsNumberType(type);
	    }
	    
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeSwitch(SolbevanJITSwitchStat statement, SolbevanJITExpr value_ren, SolbevanJITSwitchStat.Case[] cases, SolbevanJITStat dfault, SolbevanJITTarget breakTarget){
	        // A constant value is resolved while coding, so only the selected statements are
	        // emitted and no dispatch remains. Otherwise the value's type kind chooses the runtime
	        // form.
	        if (value_ren.IsConstant()){
	            CodeConstantSwitch(statement, value_ren, cases, dfault, breakTarget);
	            return;
	        }
	        CodeVariableSwitch(statement, value_ren, cases, dfault, breakTarget);
	    }
	    
	    /**
	     * Generate code for constant switch
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeConstantSwitch(SolbevanJITSwitchStat statement, SolbevanJITExpr value_ren, SolbevanJITSwitchStat.Case[] cases, SolbevanJITStat dfault, SolbevanJITTarget breakTarget){
	        // With no match, the result is the default body followed by the break target, or just
	        // the break target when there is no default. With a match, the case bodies from the
	        // match onward run in order and then the default, which models fall-through. Example:
	        // cases 1, 2, 3 plus a default with constant 2 give the bodies of cases 2 and 3, then
	        // the default.
	        int index = GetCaseIndexOf(cases, value_ren);
	        if (index == -1){
	            if (dfault != null){
	                SolbevanJITCode defaultCode = Code(dfault);
	                defaultCode.Append(breakTarget);
	                code = defaultCode;
	                return;
	            }
	            code = breakTarget;
	            return ;
	        }
	        ArrayList statements = GetSwitchStatementsFrom(cases, dfault, index);
	        CodeSwitchStatements(statements, breakTarget);
	    }
	    
	    /**
	     * Returns -1 if constant is not a case.
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private int GetCaseIndexOf(SolbevanJITSwitchStat.Case[] cases, SolbevanJITExpr constant){
	        // The value's type kind decides how it is read: kinds 1, 2, 3 and 7 as int, 4 as long,
	        // 5 as float and 6 as double. Any other kind yields -1, which leads to the no-match
	        // path.
	        SolbevanJITType type = constant.GetType();
	        switch (type.GetKind()){
	            case 1:
	            case 2:
	            case 3:
	            case 7:
	                int intValue = constant.GetInt();
	                return GetIntCaseIndex(intValue, cases);
	            case 4:
	                long longValue = constant.GetLong();
	                return GetLongCaseIndex(longValue, cases);
	            case 5:
	                float floatValue = constant.GetFloat();
	                return GetFloatCaseIndex(floatValue, cases);
	            case 6:
	                double doubleValue = constant.GetDouble();
	                return GetDoubleCaseIndex(doubleValue, cases);
	        }
	        return -1;
	    }
	    
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private int GetIntCaseIndex(int value_ren, SolbevanJITSwitchStat.Case[] cases){
	        // This is a linear search that returns the first matching case, so with duplicate
	        // values the earlier case wins. Cases whose constant is not an int are skipped, so a
	        // long case 2 never matches an int value 2.
	        int len = cases.Length;
	        for (int i = 0; i < len; i ++){
	            SolbevanJITSwitchStat.Case ctch = cases[i];
	            SolbevanJITExpr constant = ctch.GetValue();
	            if (constant.IsInt()){
	                int caseValue = constant.GetInt();
	                if (value_ren == caseValue){
	                    return i;
	                }
	            }
	        }
	        return -1;
	    }

	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private int GetLongCaseIndex(long value_ren, SolbevanJITSwitchStat.Case[] cases){
	        // The same search over long case constants only, with the first match winning.
	        int len = cases.Length;
	        for (int i = 0; i < len; i ++){
	            SolbevanJITSwitchStat.Case ctch = cases[i];
	            SolbevanJITExpr constant = ctch.GetValue();
	            if (constant.IsLong()){
	                long caseValue = constant.GetLong();
	                if (value_ren == caseValue){
	                    return i;
	                }
	            }
	        }
	        return -1;
	    }

	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private int GetFloatCaseIndex(float value_ren, SolbevanJITSwitchStat.Case[] cases){
	        // Uses float ==, so a NaN value never matches any case and takes the no-match path,
	        // while 0.0f and -0.0f compare equal.
	        int len = cases.Length;
	        for (int i = 0; i < len; i ++){
	            SolbevanJITSwitchStat.Case ctch = cases[i];
	            SolbevanJITExpr constant = ctch.GetValue();
	            if (constant.IsFloat()){
	                float caseValue = constant.GetFloat();
	                if (value_ren == caseValue){
	                    return i;
	                }
	            }
	        }
	        return -1;
	    }

	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private int GetDoubleCaseIndex(double value_ren, SolbevanJITSwitchStat.Case[] cases){
	        // Uses double ==, with the same NaN and signed-zero behaviour as the float search.
	        int len = cases.Length;
	        for (int i = 0; i < len; i ++){
	            SolbevanJITSwitchStat.Case ctch = cases[i];
	            SolbevanJITExpr constant = ctch.GetValue();
	            if (constant.IsDouble()){
	                double caseValue = constant.GetDouble();
	                if (value_ren == caseValue){
	                    return i;
	                }
	            }
	        }
	        return -1;
	    }
	    
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private ArrayList GetSwitchStatementsFrom(SolbevanJITSwitchStat.Case[] cases, SolbevanJITStat dfault, int index){
	        // Null case bodies are skipped. The default, when present, is always appended after
	        // every case body from the index onward.
	        ArrayList result = new ArrayList();
	        int size = cases.Length;
	        for (int i = index; i < size; i ++){
	            SolbevanJITSwitchStat.Case ctch = cases[i];
	            SolbevanJITStat statement = ctch.GetBody();
	            if (statement != null){
	                ILOG.J2CsMapping.Collections.Collections.Add(result, statement);
	            }
	        }
	        if (dfault != null){
	            ILOG.J2CsMapping.Collections.Collections.Add(result, dfault);
	        }
	        return result;
	    }
	    
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeSwitchStatements(ArrayList statements, SolbevanJITTarget breakTarget){
	        // Statements are coded in list order and chained through heads. The chain always ends
	        // at the break target, which is the whole result when the list is empty.
	        int count = statements.Count;
	        SolbevanJITCode start = null;
	        SolbevanJITCode last = null;
	        for (int i = 0; i < count; i ++){
	            SolbevanJITStat s = (SolbevanJITStat)statements[i];
	            SolbevanJITCode c = Code(s);
	            if (last == null){
	                start = c;
	            }
	            else {
	                last.Append(c);
	            }
	            last = c;
	        }
	        if (last == null){
	            start = breakTarget;
	        }
	        else {
	            last.Append(breakTarget);
	        }
	        code = start;
	    }
	    
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeVariableSwitch(SolbevanJITSwitchStat statement, SolbevanJITExpr value_ren, SolbevanJITSwitchStat.Case[] cases, SolbevanJITStat dfault, SolbevanJITTarget breakTarget){
	        // Kinds 1, 2, 3, 7, 15, 16 and 17 may use table or lookup dispatch. Kinds 4, 5, 6 and
	        // 18 always become an if chain. Any other kind throws for the switch statement.
	        SolbevanJITType type = value_ren.GetType();
	        switch (type.GetKind()){
	            case 1:
	            case 2:
	            case 3:
	            case 7:
	            case 15:
	            case 16:
	            case 17:
	                CodeVariableIntSwitch(statement, value_ren, cases, dfault, breakTarget);
	                return;
	                
	            case 4:
	            case 5:
	            case 6:
	            case 18:
	                CodeIfSwitch(statement, value_ren, cases, dfault);
	                return;
	            
	            default:
	                throw new SolbevanJITBadNodeException(statement);
	        }
	    }
	    
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeVariableIntSwitch(SolbevanJITSwitchStat statement, SolbevanJITExpr value_ren, SolbevanJITSwitchStat.Case[] cases, SolbevanJITStat dfault, SolbevanJITTarget breakTarget){
	        // Table dispatch is preferred for consecutive values, then lookup dispatch for
	        // strictly increasing values, then the if chain. Example: 1, 2, 3 gives a table, 1, 5,
	        // 9 a lookup, and 5, 1 an if chain.
	        if (AreIntCasesContiguous(cases)){
	            CodeTableSwitch(statement, value_ren, cases, dfault, breakTarget);
	            return;
	        }
	        if (AreIntCasesSorted(cases)){
	            CodeLookupSwitch(statement, value_ren, cases, dfault, breakTarget);
	            return;
	        }
	        CodeIfSwitch(statement, value_ren, cases, dfault);
	    }
	    
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private bool AreIntCasesContiguous(SolbevanJITSwitchStat.Case[] cases){
	        int size = cases.Length;
	        switch (size){
	            case 0:
	            case 1:
	                return true;
	                
	            default:
	                SolbevanJITSwitchStat.Case ctch = cases[0];
	                SolbevanJITExpr constant = ctch.GetValue();
	                int last = constant.GetInt();
	                for (int i = 1; i < size; i ++){
	                    SolbevanJITSwitchStat.Case next = cases[i];
	                    SolbevanJITExpr nextConstant = next.GetValue();
	                    int value_ren = nextConstant.GetInt();
	                    if (value_ren == (last + 1)){
	                        last = value_ren;
	                    }
	                    else {
	                        return false;
	                    }
	                }
	                break;
	        }
	        return true;
	    }

	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private bool AreIntCasesSorted(SolbevanJITSwitchStat.Case[] cases){
	        int size = cases.Length;
	        switch (size){
	            case 0:
	            case 1:
	                return true;
	                
	            default:
	                SolbevanJITSwitchStat.Case ctch = cases[0];
	                SolbevanJITExpr constant = ctch.GetValue();
	                int last = constant.GetInt();
	                for (int i = 1; i < size; i ++){
	                    SolbevanJITSwitchStat.Case next = cases[i];
	                    SolbevanJITExpr nextConstant = next.GetValue();
	                    int value_ren = nextConstant.GetInt();
	                    if (value_ren > last){
	                        last = value_ren;
	                    }
	                    else {
	                        return false;
	                    }
	                }
	                break;
	        }
	        return true;
	    }
	    
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeTableSwitch(SolbevanJITSwitchStat statement, SolbevanJITExpr value_ren, SolbevanJITSwitchStat.Case[] cases, SolbevanJITStat dfault, SolbevanJITTarget breakTarget){
	        int size = cases.Length;
	        // With no cases the value is still evaluated for its side effects and discarded,
	        // followed by the default and then the break target. No table is built.
	        if (size == 0){
	            SolbevanJITCode compute = CodeStatGet(value_ren);
	            if (dfault != null){
	                SolbevanJITCode body = Code(dfault);
	                compute.Append(body);
	            }
	            compute.Append(breakTarget);
	            
	            code = compute;
	            return;
	        }
	        SolbevanJITCode computeCode = CodeExprGet(value_ren);
	        SolbevanJITType type = value_ren.GetType();
	        SolbevanJITType intType = reflect.GetIntType();
	        // The value is cast to the int type before dispatch, so values of other integer kinds
	        // reach the table as int.
	        SolbevanJITCode castCode = factory.MakeCast(computeCode, type, intType);
	        SolbevanJITTableSwitch table = factory.MakeTableSwitch();
	        SolbevanJITSwitchStat.Case ctch = cases[0];
	        SolbevanJITExpr constant = ctch.GetValue();
	        // The offset is the negated first case value, e.g. -10 for cases 10, 11, 12. Since the
	        // cases are contiguous, the i-th added target belongs to value first + i.
	        int offset = -constant.GetInt();
	        SolbevanJITTarget d = factory.MakeTarget();
	        SolbevanJITCode lastCode = table;
	        table.SetOffset(offset);
	        // targets maps a body object to its target, so a body shared by several cases is
	        // emitted once. This happens only when IsAMoveableCaseBlock accepts the body. A body
	        // that can fall through gets a fresh target and a fresh copy per case, so each copy
	        // falls into the target that follows it.
	        IDictionary targets = new Hashtable();
	        for (int i = 0; i < size; i ++){
	            SolbevanJITSwitchStat.Case cs = cases[i];
	            SolbevanJITStat body = cs.GetBody();
	            SolbevanJITTarget target = (SolbevanJITTarget)targets[body];
	            if (target == null){
	                target = factory.MakeTarget();
	                if (IsAMoveableCaseBlock(body)){
	                    ILOG.J2CsMapping.Collections.Collections.Put(targets, body, target);
	                }
	                
	                if (body != null){
	                    SolbevanJITCode bodyCode = Code(body);
	                    target.Append(bodyCode);
	                }
	                // Targets are chained in case order after the table. Each body falls into the
	                // next case's target, then into the default target d, then into the break
	                // target. A reused target is not chained a second time.
	                lastCode.Append(target);
	                lastCode = target;
	            }
	            // Every case adds one table entry, reused or not, so the entry positions stay
	            // aligned with the consecutive case values.
	            table.AddTarget(target);
	        }
	        if (dfault != null){
	            SolbevanJITCode bd = Code(dfault);
	            d.Append(bd);
	        }
	        
	        // d is placed even without a default, so unmatched values jump straight through it to
	        // the break target.
	        table.SetDefaultTarget(d);
	        lastCode.Append(d);
	        d.Append(breakTarget);
	        
	        // The result runs value, cast, table, then the case targets, the default and the break
	        // target.
	        castCode.Append(table);
	        code = castCode;
	    }
	    
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeLookupSwitch(SolbevanJITSwitchStat statement, SolbevanJITExpr value_ren, SolbevanJITSwitchStat.Case[] cases, SolbevanJITStat dfault, SolbevanJITTarget breakTarget){
	        int size = cases.Length;
	        // This uses the same layout and empty-switch handling as CodeTableSwitch. Here each
	        // case adds a value and target pair instead of a positional entry, so only strict
	        // ordering is required.
	        if (size == 0){
	            SolbevanJITCode compute = CodeStatGet(value_ren);
	            if (dfault != null){
	                SolbevanJITCode body = Code(dfault);
	                compute.Append(body);
	            }
	            compute.Append(breakTarget);
	            
	            code = compute;
	            return;
	        }
	        SolbevanJITCode computeCode = CodeExprGet(value_ren);
	        SolbevanJITType type = value_ren.GetType();
	        SolbevanJITType intType = reflect.GetIntType();
	        SolbevanJITCode castCode = factory.MakeCast(computeCode, type, intType);
	        SolbevanJITSwitch lookup = factory.MakeSwitch();
	        SolbevanJITTarget d = factory.MakeTarget();
	        SolbevanJITCode lastCode = lookup;
	        IDictionary targets = new Hashtable();
	        for (int i = 0; i < size; i ++){
	            SolbevanJITSwitchStat.Case ctch = cases[i];
	            SolbevanJITExpr constant = ctch.GetValue();
	            int cv = constant.GetInt();
	            SolbevanJITStat body = ctch.GetBody();
	            SolbevanJITTarget target = (SolbevanJITTarget)targets[body];
	            if (target == null){
	                target = factory.MakeTarget();
	                if (body != null){
	                    SolbevanJITCode bodyCode = Code(body);
	                    target.Append(bodyCode);
	                }
	                lastCode.Append(target);
	                lastCode = target;
	                if (IsAMoveableCaseBlock(body)){
	                    ILOG.J2CsMapping.Collections.Collections.Put(targets, body, target);
	                }
	            }
	            // The pair is added even when the target was reused, so two cases sharing one
	            // ending-in-break body both map to the same target.
	            SolbevanJITSwitch.Case switchCase = factory.MakeSwitchCase(cv, target);
	            lookup.AddCase(switchCase);
	        }
	        if (dfault != null){
	            SolbevanJITCode bd = Code(dfault);
	            d.Append(bd);
	        }
	        
	        lookup.SetDefaultTarget(d);
	        lastCode.Append(d);
	        d.Append(breakTarget);
	        
	        castCode.Append(lookup);
	        code = castCode;
	    }
	    
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private void CodeIfSwitch(SolbevanJITSwitchStat statement, SolbevanJITExpr value_ren, SolbevanJITSwitchStat.Case[] cases, SolbevanJITStat dfault){
	        // The switch is rewritten as statement nodes and coded. The result is a for loop whose
	        // block stores the value in a new local and sets a new flag local to false. For each
	        // case it runs if (flag || v == case) { body; flag = true; }, then the default, then a
	        // break that ends the loop after one pass.
	        SolbevanJITBlockStat root = nodeFactory.MakeBlock();
	        SolbevanJITForStat loop = nodeFactory.MakeFor();
	        SolbevanJITBreakStat breakStat = nodeFactory.MakeBreak(loop);
	        String vName = reflect.GetNextName();
	        SolbevanJITLocalStat v = nodeFactory.MakeLocal(0, vName, value_ren);
	        SolbevanJITLocalExpr vLoad = nodeFactory.MakeRef(v);
	        String defaultFlagName = reflect.GetNextName();
	        SolbevanJITLocalStat defaultFlag = nodeFactory.MakeFalseLocal(0, defaultFlagName);
	        SolbevanJITLocalExpr defaultFlagLoad = nodeFactory.MakeRef(defaultFlag);
	        // One assignment node, flag = true, is shared by every case block.
	        SolbevanJITExpr dfltAssign = nodeFactory.MakeASSIGN(defaultFlagLoad, true);
	        SolbevanJITExprStat dfltAssignStat = nodeFactory.MakeStat(dfltAssign);
	        int size = cases.Length;
	        root.AddStatement(v);
	        root.AddStatement(defaultFlag);
	        for (int i = 0; i < size; i ++){
	            SolbevanJITSwitchStat.Case cs = cases[i];
	            SolbevanJITExpr cv = cs.GetValue();
	            SolbevanJITStat body = cs.GetBody();
	            // Once a case matches, the flag keeps every later case block running, which
	            // reproduces fall-through. Example: cases 1 and 2 with a default and value 1: case
	            // 1 matches and sets the flag, case 2 runs too, then the default, unless a body
	            // breaks out first.
	            SolbevanJITExpr test = nodeFactory.MakeEQ(vLoad, cv);
	            SolbevanJITExpr dflt = nodeFactory.MakeCOND_OR(defaultFlagLoad, test);
	            SolbevanJITBlockStat caseBlock = nodeFactory.MakeBlock();
	            SolbevanJITIfStat caseCode = nodeFactory.MakeIf(dflt, caseBlock);
	            if (body != null){
	                caseBlock.AddStatement(body);
	            }
	            caseBlock.AddStatement(dfltAssignStat);
	            root.AddStatement(caseCode);
	        }
	        // The default comes after all cases. It runs whenever no break has left the loop
	        // first, including when no case matched.
	        if (dfault != null){
	            root.AddStatement(dfault);
	        }
	        root.AddStatement(breakStat);
	        loop.SetBody(root);
	        // The break change keyed by the original switch sends its breaks to the synthetic
	        // loop. That loop is then coded like any other for statement, with its own targets.
	        context.PushBreakChange(statement, loop);
	        try {
	            code = Code(loop);
	        }finally {
	            context.PopEvent();
	        }
	    }
	    
	    /**
	     * compute label statement for switch
	     */
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private bool IsAMoveableCaseBlock(SolbevanJITStat caseBlock){
	        // A body counts when it is a break or a return, or a block whose last statement is
	        // one, looking one level deep. So { a; break; } counts, while { } and { a; } do not. A
	        // block ending in another block that ends in break does not count, and a null body
	        // never counts.
	        if (caseBlock == null){
	            return false;
	        }
	        if (caseBlock is SolbevanJITBlockStat){
	            SolbevanJITBlockStat blockBlock = (SolbevanJITBlockStat)caseBlock;
	            int blockCount = blockBlock.GetStatementCount();
	            if (blockCount == 0){
	                return false;
	            }
	            caseBlock = blockBlock.GetStatementAt(blockCount - 1);
	        }
	        return (caseBlock is SolbevanJITBreakStat) || (caseBlock is SolbevanJITReturnStat);
	    }
	    
	    /// <summary>
	    /// The wrapping coder, which does all expression coding.
	    /// </summary>
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private SolbevanJITCoder coder;
	    
	    /// <summary>
	    /// Answers type questions, reduces expressions, chooses promotions and supplies new local
	    /// names.
	    /// </summary>
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private SolbevanJITReflect reflect;
	    
	    /// <summary>
	    /// Builds every instruction, target, handler and switch node linked into the chains.
	    /// </summary>
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private SolbevanJITCodeFactory factory;
	    
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private SolbevanJITNodeFactory nodeFactory;
	    
	    /// <summary>
	    /// Holds the break, continue and finally entries for the method being coded. Within this
	    /// class it is cleared only by Code with clearContext true.
	    /// </summary>
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private SolbevanJITCodingContext context;
	    
	    /// <summary>
	    /// The strategy each foreach visit uses to obtain a replacement statement.
	    /// </summary>
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private SolbevanJITForeachRewriter foreachRewriter;
	    
	    /// <summary>
	    /// Result slot for the visit in progress. Visit overloads and private builders assign it,
	    /// and Code reads it and resets it to null.
	    /// </summary>
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    private SolbevanJITCode code;
	    
	}
}
