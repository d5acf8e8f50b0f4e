/*
 * Holds what IlrSEQTaskFactory produced for one rule task and turns it into execution objects on
 * demand. That output is the matcher definition, class driver, debugger map, jitter, class
 * builder, generated native matcher class and optional structural program. The fields are public,
 * and the factory fills them after construction.
 */
using System;
using ILOG.CoreRuleEngine.Inset;
using ILOG.Rules;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Platform
{
    internal class IlrSEQTask : IlrTaskImpl
    {
        public IlrRuleTask task;
        public RuleSetBase ruleset;
        public IlrTupleMatcherDefinition definition;
        public IlrJitterClassDriver classDriver;
        public IlrJitterDebuggerMap debuggerMap;
        public ILOG.CoreRuleEngine.Jit.CodeDom.ClassBuilder jitClassBuilder;
        public IlrTupleMatcherRulesetJitter rulesetJitter;
        public System.Type nativeMatcherClass;
        public ILOG.CoreRuleEngine.Engine.Sequential.Runtime.IlrSEQRTProgram structuralProgram;
        internal IlrSEQTask(RuleSetBase ruleset, IlrRuleTask task)
        {
            this.ruleset = ruleset;
            this.task = task;
        }

        #region All interface methods

        //From IlrTaskImpl
        public object NewExecTaskImpl(object theTask)
        {
            // theTask must be an IlrExecRuleTask, or the cast throws. A structural definition
            // takes precedence; otherwise the exec task's dynamic-body flag chooses between the
            // dynamic and the static execution kind.
            IlrExecRuleTask execTask = (IlrExecRuleTask)theTask;
            IlrSEQExecTask seqExecTask = null;
            if (definition.IsStructural())
            {
                seqExecTask = new IlrSEQExecStructuralTask(execTask, structuralProgram);
            }
            else if (execTask.GetDynamicBody())
            {
                seqExecTask = new IlrSEQExecDynamicTask(execTask);
            }
            else
            {
                seqExecTask = new IlrSEQExecStaticTask(execTask);
            }
            // All three kinds receive the same jitter, class builder, driver and debugger map,
            // plus a back-reference to this task.
            seqExecTask.rulesetJitter = rulesetJitter;
            seqExecTask.jitClassBuilder = jitClassBuilder;
            seqExecTask.classDriver = classDriver;
            seqExecTask.debuggerMap = debuggerMap;
            seqExecTask.seqTask = this;
            return seqExecTask;
        }

        public System.Type GetNativeMatcherClass()
        {
            return nativeMatcherClass;
        }
        public Object GetMatcherDefinition()
        {
            return definition;
        }

        #endregion //All interface methods        
    }
}
