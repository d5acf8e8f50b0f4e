/*
 * Compiles rule tasks for the sequential engine into native matcher classes. One factory owns a
 * single reflect shared by three jitters (plain, dynamic and structural) and one class builder,
 * and reuses them for every task it builds. NewTaskImpl creates the matcher definition, and
 * GenerateJITClasses picks the jitter that fits it. The superclass chain of the generated class is
 * then built into a System.Type, and everything is packed into an IlrSEQTask. Error messages
 * accumulate in a lazily created list that the interface methods read.
 */
using System;
using System.Collections;
using System.IO;
using ILOG.CoreRuleEngine.Engine.Sequential.Code;
using ILOG.CoreRuleEngine.Engine.Sequential.Runtime;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Jit;
using ILOG.CoreRuleEngine.Jit.Vm;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.Rules;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Platform
{
    internal class IlrSEQTaskFactory : IlrTaskImplFactory
    {
        /// <summary>
        /// Created once in the constructor and shared by all three jitters, so they translate
        /// against the same reflect.
        /// </summary>
        public SolbevanJITReflect jitReflect;
        public IlrTupleMatcherRulesetJitter rulesetJitter;
        public IlrDynamicTupleMatcherRulesetJitter dynamicRulesetJitter;
        public IlrStructuralTupleMatcherRulesetJitter structuralRulesetJitter;
        public ILOG.CoreRuleEngine.Jit.CodeDom.ClassBuilder jitClassBuilder;
        public RuleSetBase ruleset;
        /// <summary>
        /// Created by the first AddError; null means no errors so far, which the error getters
        /// treat as an empty list.
        /// </summary>
        private ArrayList errors;

        public IlrSEQTaskFactory(RuleSetBase ruleset)
        {
            this.ruleset = ruleset;
            jitReflect = new SolbevanJITCSharpReflect();
            rulesetJitter = new IlrTupleMatcherRulesetJitter(jitReflect);
            dynamicRulesetJitter = new IlrDynamicTupleMatcherRulesetJitter(jitReflect);
            structuralRulesetJitter = new IlrStructuralTupleMatcherRulesetJitter(jitReflect);
            jitClassBuilder = new ILOG.CoreRuleEngine.Jit.CodeDom.ClassBuilder();
        }
        public void Compile(TaskBase theTask, RuleBase[] rules, Stream stream)
        {
            IlrRuleTask task = (IlrRuleTask)theTask;
            IlrTupleMatcherDefinition definition = new IlrTupleMatcherDefinition(ruleset, task, rules);
            IlrJitterClassDriver classDriver = new IlrJitterClassDriver();

        }
        public IlrTaskImpl NewTaskImpl(TaskBase theTask, RuleBase[] rules)
        {
            IlrRuleTask task = (IlrRuleTask)theTask;
            IlrTupleMatcherDefinition definition = new IlrTupleMatcherDefinition(ruleset, task, rules);
            IlrSEQRTProgramFactory programFactory = null;
            IlrSEQRTProgram program = null;
            IlrJitterClassDriver classDriver = new IlrJitterClassDriver();
            IlrJitterDebuggerMap debuggerMap = null;
            // A debugger map exists only when the definition asks for runtime debug; a null map
            // turns debugging off in GenerateJITClasses.
            if (definition.HasRuntimeDebug())
            {
                debuggerMap = new IlrJitterDebuggerMap();
            }
            // Only structural definitions need a program factory, which the structural jitter
            // fills during translation.
            if (definition.IsStructural())
            {
                programFactory = new IlrSEQRTProgramFactory();
            }
            System.Type nativeMatcherClass = GenerateJITClasses(definition, classDriver, debuggerMap, programFactory);
            // Must come after GenerateJITClasses, because the program is read from the factory the
            // structural jitter has just filled; for non-structural tasks program stays null.
            if (definition.IsStructural())
            {
                program = programFactory.GetProgram();
            }
            // The task gets the factory's shared jitter and class builder together with its own
            // driver, map, definition and native class.
            IlrSEQTask seqTask = new IlrSEQTask(ruleset, task);
            seqTask.classDriver = classDriver;
            seqTask.debuggerMap = debuggerMap;
            seqTask.rulesetJitter = rulesetJitter;
            seqTask.jitClassBuilder = jitClassBuilder;
            seqTask.definition = definition;
            seqTask.nativeMatcherClass = nativeMatcherClass;
            seqTask.structuralProgram = program;
            return seqTask;
        }
        public IlrTaskImpl NewTaskImpl(IlrCompiledTask theTask, Stream stream,
                                       IlrReflect reflect, IlrCompiledTaskRefactoring refactor)
        {
            return null;
        }
        private System.Type GenerateJITClasses(IlrTupleMatcherDefinition definition,
            IlrJitterClassDriver classDriver,
            IlrJitterDebuggerMap debuggerMap,
            IlrSEQRTProgramFactory programFactory)
        {
            IlrRuleTask task = definition.GetTask();
            SolbevanJITClassFactory clazz = null;
            // A task with no rule selector uses the plain jitter, and one with a selector uses the
            // dynamic jitter; a structural definition takes precedence over both.
            bool selectorless = (task.GetRuleSelector() == null);
            bool doDebug = (debuggerMap != null);
            if (definition.IsStructural())
            {
                // The debugger map is attached to the shared jitter only for one translation and
                // detached in finally, so a later task never writes into this map, even when
                // Translate throws. The map is committed only after a successful translation.
                structuralRulesetJitter.SetDebuggerMap(debuggerMap);
                try
                {
                    clazz = structuralRulesetJitter.Translate(definition, classDriver, programFactory);
                    if (doDebug)
                    {
                        debuggerMap.Commit();
                    }
                }
                finally
                {
                    structuralRulesetJitter.SetDebuggerMap(null);
                }
            }
            else if (selectorless)
            {
                rulesetJitter.SetDebuggerMap(debuggerMap);
                try
                {
                    clazz = rulesetJitter.Translate(definition, classDriver);
                    if (doDebug)
                    {
                        debuggerMap.Commit();
                    }
                }
                finally
                {
                    rulesetJitter.SetDebuggerMap(null);
                }
            }
            else
            {
                dynamicRulesetJitter.SetDebuggerMap(debuggerMap);
                try
                {
                    clazz = dynamicRulesetJitter.Translate(definition, classDriver);
                    if (doDebug)
                    {
                        debuggerMap.Commit();
                    }
                }
                finally
                {
                    dynamicRulesetJitter.SetDebuggerMap(null);
                }
            }
            PropertyList properties = task.properties;
            string key = "ilog.rules.engine.sequential.debug";
            // With the debug property on, a GeneratedClassNumber counter found in the properties
            // is incremented by one, so a stored 4 becomes 5. The default of -1 stands for an
            // absent counter, and then nothing is stored.
            if (properties.GetBoolean(key, false))
            {
                key = "ilog.rules.engine.sequential.debug.GeneratedClassNumber";
                int n = properties.GetInt(key, -1);
                if (n != -1)
                {
                    properties.PutInt(key, n + 1);
                }
                key = "ilog.rules.engine.sequential.debug.FileName";
                String filename = properties.GetString(key, null);
                if (filename != null)
                {
                    Write(clazz, filename);
                }
            }
            // The hierarchy lists the generated class first, followed by its superclasses, and
            // ends at the first ancestor that is not a class factory.
            SolbevanJITClassFactory[] hierarchy = GetHierarchy(clazz);
            String tracedir = definition.GetTraceDirectory();
            if (tracedir != null)
            {
                Write(hierarchy, tracedir);
            }
            return BuildHierarchy(hierarchy);
        }
        private SolbevanJITClassFactory[] GetHierarchy(SolbevanJITClassFactory clazz)
        {
            System.Collections.ArrayList list = new System.Collections.ArrayList();
            SolbevanJITType type = clazz;
            // Stops as soon as the type is not a SolbevanJITClassFactory, including a null super
            // type, since "is" is false for null. Example: a factory A whose superclass factory B
            // extends a non-factory type gives [A, B].
            while (type is SolbevanJITClassFactory)
            {
                SolbevanJITClassFactory clazzD = (SolbevanJITClassFactory)type;
                list.Add(clazzD);
                type = clazzD.GetSuperClass();
            }
            SolbevanJITClassFactory[] array = (SolbevanJITClassFactory[])list.ToArray(typeof(SolbevanJITClassFactory));
            return array;
        }
        private System.Type BuildHierarchy(SolbevanJITClassFactory[] classes)
        {
            // The class builder receives the whole chain at once and returns the native type that
            // becomes the task's native matcher class.
            Type nativeClass = jitClassBuilder.Build(classes);
            return nativeClass;
        }
        private void Write(SolbevanJITClassFactory[] classes, String tracedir)
        {
            int length = classes.Length;
            for (int i = 0; i < length; i++)
            {
                SolbevanJITClassFactory clazz = classes[i];
                String name = clazz.GetFullName();
                String filename = name.Replace('.', '_') + ".jit";
            }
        }
        private void Write(SolbevanJITClassFactory factory, String filename)
        {
            try
            {
                SolbevanJITClassWriter writer = new SolbevanJITClassWriter();
            }
            catch (Exception)
            {
            }
        }
        private void AddError(String message, String taskName)
        {
            // The list stays null until the first error is added.
            if (errors == null)
            {
                errors = new ArrayList();
            }
            // The task name is the single format argument of the message.
            errors.Add(IlrMessages.Format(message, (object[])new String[] { taskName }));
        }

        #region All interface methods

        // From IlrTaskImplFactory
        public bool HasErrors()
        {
            // True only when at least one error was added.
            return errors != null && errors.Count > 0;
        }
        public int GetErrorCount()
        {

            if (errors == null)
            {
                return 0;
            }
            return errors.Count;
        }
        public String GetErrorAt(int index)
        {
            if (errors == null)
            {
                return null;
            }
            // An index at or past the error count yields null instead of an exception.
            if (index >= errors.Count)
            {
                return null;
            }
            return (String)errors[index];
        }
        #endregion // All interface methods
    }
}
