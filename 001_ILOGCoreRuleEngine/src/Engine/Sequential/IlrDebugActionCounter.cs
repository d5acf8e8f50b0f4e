namespace ILOG.CoreRuleEngine.Engine.Sequential {

    /// <summary>
    /// This visitor counts the actions in a statement tree. Each statement handler overwrites
    /// actionCount with that statement's own total rather than adding to it, and GetActionCount
    /// reads the total after the visit.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrDebugActionCounter : ILOG.CoreRuleEngine.Engine.Base.IlrActionExplorer, ILOG.CoreRuleEngine.Engine.Base.IlrTestExplorer, ILOG.CoreRuleEngine.Engine.Base.IlrValueExplorer {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int actionCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="IlrDebugActionCounter"/> class.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDebugActionCounter() {
            actionCount = 0;
        }

        /// <param name="action">
        /// The action.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetActionCount(ILOG.CoreRuleEngine.Engine.Base.IlrRtStatement action) {
            // A missing statement, such as an absent else block element, adds nothing.
            if (action == null) {
                return 0;
            }
            // Compound handlers call GetActionCount for nested blocks while their own running
            // total sits in actionCount. Saving and restoring keeps that total. Example: in an if,
            // the 1 set before the then-branch is counted would otherwise be lost. The finally
            // block also restores the total when a visit throws.
            int back = actionCount;
            try {
                // The count is reset to zero, so a statement whose handler never sets it, such as
                // the task nodes, counts as 0. It does not inherit the parent's partial total.
                actionCount = 0;
                action.ExploreStatement(this);
                return actionCount;
            } finally {
                actionCount = back;
            }
        }

        /// <param name="actions">
        /// The actions.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetActionCount(ILOG.CoreRuleEngine.Engine.Base.IlrRtStatement[] actions) {
            // A null array counts as 0, and so does a null element, through the single-statement
            // overload.
            if (actions == null) {
                return 0;
            }
            int count = actions.Length;
            int res = 0;
            for (int i = 0; i < count; i++) {
                ILOG.CoreRuleEngine.Engine.Base.IlrRtStatement rtAction = actions[i];
                res += this.GetActionCount(rtAction);
            }
            return res;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrRhsBind arg) {
            // Simple statements each count exactly 1.
            actionCount = 1;
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrSimpleAssign arg) {
            actionCount = 1;
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrOperatorAssign arg) {
            actionCount = 1;
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrStaticMethodValue arg) {
            actionCount = 1;
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrMethodValue arg) {
            actionCount = 1;
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrFunctionValue arg) {
            actionCount = 1;
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrRhsExecute arg) {
            // A block adds nothing of its own; only its statements count. Example: a block of two
            // assignments gives 2.
            ILOG.CoreRuleEngine.Engine.Base.IlrRtStatement[] actions = arg.statements;
            this.actionCount = this.GetActionCount(actions);
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrRhsIf arg) {
            ILOG.CoreRuleEngine.Engine.Base.IlrRtStatement[] actions = arg.statements;
            ILOG.CoreRuleEngine.Engine.Base.IlrRtStatement[] elseActions = arg.elseBlock;
            // An if counts 1 for itself plus both branches, and a null else counts 0. Example: two
            // actions in the then-branch and one in the else-branch give 4.
            actionCount = 1;
            actionCount += this.GetActionCount(actions);
            actionCount += this.GetActionCount(elseActions);
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrRhsTryCatchFinally arg) {
            ILOG.CoreRuleEngine.Engine.Base.IlrRtStatement[] actions = arg.statements;
            // A try adds nothing of its own. The total is the body plus every catch block plus the
            // finally block, each only when present.
            this.actionCount = this.GetActionCount(actions);
            if (arg.HasCatchClause()) {
                System.Collections.IList catches = arg.catchBlocks;
                int catchCount = catches.Count;
                for (int i = 0; i < catchCount; i++) {
                    ILOG.CoreRuleEngine.Engine.Base.IlrRhsTryCatchFinally.RhsCatchBlock c = (ILOG.CoreRuleEngine.Engine.Base.IlrRhsTryCatchFinally.RhsCatchBlock)catches[i];
                    ILOG.CoreRuleEngine.Engine.Base.IlrRtStatement[] catchActions = c.statements;
                    this.actionCount += this.GetActionCount(catchActions);
                }
            }
            if (arg.HasFinallyClause()) {
                ILOG.CoreRuleEngine.Engine.Base.IlrRhsTryCatchFinally.RhsFinallyBlock f = arg.finallyBlock;
                ILOG.CoreRuleEngine.Engine.Base.IlrRtStatement[] finallyActions = f.statements;
                this.actionCount += this.GetActionCount(finallyActions);
            }
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrRhsWhile arg) {
            ILOG.CoreRuleEngine.Engine.Base.IlrRtStatement[] actions = arg.statements;
            // A loop counts 1 plus its body. Example: a body of three assignments gives 4.
            actionCount = 1;
            actionCount += this.GetActionCount(actions);
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrRhsFor arg) {
            ILOG.CoreRuleEngine.Engine.Base.IlrRtStatement[] init = arg.initBlock;
            ILOG.CoreRuleEngine.Engine.Base.IlrRtStatement[] step = arg.stepBlock;
            ILOG.CoreRuleEngine.Engine.Base.IlrRtStatement[] actions = arg.statements;
            // A for loop counts 1 plus its init, step and body blocks. Example: one init, one step
            // and three body statements give 6.
            actionCount = 1;
            actionCount += this.GetActionCount(init);
            actionCount += this.GetActionCount(step);
            actionCount += this.GetActionCount(actions);
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrRhsForeach arg) {
            ILOG.CoreRuleEngine.Engine.Base.IlrRtStatement[] actions = arg.statements;
            // A foreach adds nothing of its own, unlike while and for, so only its body counts.
            this.actionCount = this.GetActionCount(actions);
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrRtUnaryValue arg) {
            // A unary value used as a statement counts 1, like an assignment.
            actionCount = 1;
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrRtReturn arg) {
            actionCount = 1;
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrRtThrow arg) {
            actionCount = 1;
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrRhsBreak arg) {
            actionCount = 1;
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrRhsContinue arg) {
            actionCount = 1;
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrRhsAssert arg) {
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue timestamp = arg.timestamp;
            ILOG.CoreRuleEngine.Engine.Base.IlrRtStatement[] initBlock = arg.statements;
            // An assert counts 2 as a base, plus 1 when a timestamp is given, plus its init block.
            // Example: a timestamp and one init statement give 4.
            actionCount = 2;
            if (timestamp != null) {
                actionCount++;
            }
            actionCount += GetActionCount(initBlock);
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrRhsRetract arg) {
            // A retract always counts 2 and has no nested statements to add.
            actionCount = 2;
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrRhsUpdate arg) {
            // An update always counts 2.
            actionCount = 2;
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrRhsApply arg) {
            ILOG.CoreRuleEngine.Engine.Base.IlrRtStatement[] actions = arg.statements;
            // An apply counts 2 plus the statements in its body.
            actionCount = 2;
            actionCount += GetActionCount(actions);
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrRhsModify arg) {
            ILOG.CoreRuleEngine.Engine.Base.IlrRtStatement[] actions = arg.statements;
            // A modify counts 2 plus its body, the same as apply.
            actionCount = 2;
            actionCount += GetActionCount(actions);
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrRtTaskInstance arg) {
            // Task nodes set no count, so they contribute 0 through the reset in GetActionCount.
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrRtTaskIfNode arg) {
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrRtTaskSwitchNode arg) {
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrRtTaskForkNode arg) {
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrRtTaskGotoNode arg) {
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrRtTaskJoinNode arg) {
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreStatement(ILOG.CoreRuleEngine.Engine.Base.IlrRtTaskWhileNode arg) {
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreAssignable(ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding arg) {
            // The statement handlers here never explore assignables, tests or values, so these
            // handlers count nothing and only satisfy the explorer interfaces.
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreAssignable(ILOG.CoreRuleEngine.Engine.Base.IlrRtArrayElement arg) {
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreAssignable(ILOG.CoreRuleEngine.Engine.Base.IlrRtStaticFieldValue arg) {
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreAssignable(ILOG.CoreRuleEngine.Engine.Base.IlrRtFieldValue arg) {
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreAssignable(ILOG.CoreRuleEngine.Engine.Base.IlrRtComponentPropertyValue arg) {
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreAssignable(ILOG.CoreRuleEngine.Engine.Base.IlrRtIndexedComponentPropertyValue arg) {
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreTest(ILOG.CoreRuleEngine.Engine.Base.IlrTrueTest arg) {
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreTest(ILOG.CoreRuleEngine.Engine.Base.IlrRtBinaryTest arg) {
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreTest(ILOG.CoreRuleEngine.Engine.Base.IlrRtInstanceOfTest arg) {
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreTest(ILOG.CoreRuleEngine.Engine.Base.IlrRtUnknownTest arg) {
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreTest(ILOG.CoreRuleEngine.Engine.Base.IlrRtUnaryTemporalTest arg) {
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreTest(ILOG.CoreRuleEngine.Engine.Base.IlrRtBinaryTemporalTest arg) {
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreTest(ILOG.CoreRuleEngine.Engine.Base.IlrNegatedTest arg) {
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreTest(ILOG.CoreRuleEngine.Engine.Base.IlrAndTest arg) {
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreTest(ILOG.CoreRuleEngine.Engine.Base.IlrOrTest arg) {
            return null;
        }

        /// <param name="value_ren">
        /// The value_ren.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtConstantValue value_ren) {
            return null;
        }

        /// <param name="value_ren">
        /// The value_ren.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtContextValue value_ren) {
            return null;
        }

        /// <param name="value_ren">
        /// The value_ren.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtInstanceValue value_ren) {
            return null;
        }

        /// <param name="value_ren">
        /// The value_ren.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding value_ren) {
            return null;
        }

        /// <param name="value_ren">
        /// The value_ren.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtCastValue value_ren) {
            return null;
        }

        /// <param name="value_ren">
        /// The value_ren.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtUnaryValue value_ren) {
            return null;
        }

        /// <param name="value_ren">
        /// The value_ren.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtBinaryValue value_ren) {
            return null;
        }

        /// <param name="value_ren">
        /// The value_ren.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtArrayLength value_ren) {
            return null;
        }

        /// <param name="value_ren">
        /// The value_ren.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtArrayElement value_ren) {
            return null;
        }

        /// <param name="value_ren">
        /// The value_ren.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtObjectValue value_ren) {
            return null;
        }

        /// <param name="value_ren">
        /// The value_ren.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtEventTimeValue value_ren) {
            return null;
        }

        /// <param name="value_ren">
        /// The value_ren.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtStaticFieldValue value_ren) {
            return null;
        }

        /// <param name="value_ren">
        /// The value_ren.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtFieldValue value_ren) {
            return null;
        }

        /// <param name="value_ren">
        /// The value_ren.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtTestValue value_ren) {
            return null;
        }

        /// <param name="value_ren">
        /// The value_ren.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrStaticMethodValue value_ren) {
            return null;
        }

        /// <param name="value_ren">
        /// The value_ren.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrMethodValue value_ren) {
            return null;
        }

        /// <param name="value_ren">
        /// The value_ren.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrFunctionValue value_ren) {
            return null;
        }

        /// <param name="value_ren">
        /// The value_ren.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtNewInstanceValue value_ren) {
            return null;
        }

        /// <param name="value_ren">
        /// The value_ren.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtNewArrayInstanceValue value_ren) {
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtComponentPropertyValue arg) {
            return null;
        }

        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtIndexedComponentPropertyValue arg) {
            return null;
        }

        /// <param name="value_ren">
        /// The value_ren.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtAsValue value_ren) {
            return null;
        }

        /// <param name="value_ren">
        /// The value_ren.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtIntervalValue value_ren) {
            return null;
        }

        /// <param name="value_ren">
        /// The value_ren.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtCollectInSourceValue value_ren) {
            return null;
        }

        /// <param name="value_ren">
        /// The value_ren.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtPropertyAccessValue value_ren) {
            return null;
        }

        /// <param name="value_ren">
        /// The value_ren.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtScopeValue value_ren) {
            return null;
        }
    }
}
