/*
 * Represents a rule task restored from a precompiled sequential jar instead of compiled from
 * rules. The internal constructor stores the factory and reflect, then Initialize obtains the jar
 * file, passing it through IlrSEQJarFileRefactoring when a refactoring is supplied. It then reads
 * the jar's properties and keeps the class driver and structural program. As a side effect,
 * ruleset metadata from the jar is added to the factory's ruleset. NewExecTaskImpl creates the
 * execution objects, each wrapping this task so it can read the getters.
 */
using System;
using System.IO;
using ILOG.CoreRuleEngine.Engine.Sequential.Runtime;
using ILOG.CoreRuleEngine.Factory;
using ILOG.Rules;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Platform
{
    public class IlrSEQJarTask : IlrTaskImpl
    {
        private IlrSEQTaskFactory taskFactory;
        private IlrReflect reflect;
        private IlrSEQJarFile.SEQProperties jarProperties;
        private System.Type matcherClass;
        private IlrJitterClassDriver classDriver;
        private IlrSEQRTProgram structuralProgram;
        private IlrSEQJarTask()
            : base()
        {
            // Leaves every field null.
            taskFactory = null;
            reflect = null;
            jarProperties = null;
            matcherClass = null;
            classDriver = null;
            structuralProgram = null;
        }

        internal IlrSEQJarTask(IlrSEQTaskFactory taskFactory, IlrCompiledTask task,
                               StreamReader stream, IlrReflect reflect, IlrCompiledTaskRefactoring refactoring)
            : base()
        {
            this.taskFactory = taskFactory;
            this.reflect = reflect;
            this.jarProperties = null;
            this.matcherClass = null;
            this.classDriver = null;
            this.structuralProgram = null;
            Initialize(taskFactory, stream, reflect, refactoring);
        }
        private void Initialize(IlrSEQTaskFactory taskFactory, StreamReader stream,
                                IlrReflect reflect, IlrCompiledTaskRefactoring refactoring)
        {
            // A failure while reading the jar properties, building the class driver or adding
            // metadata is rethrown as a UserRuntimeException built from the caught exception, so
            // callers see a single exception type.
            try
            {
                IlrSEQJarFile jarFile = GetJarFile(stream, reflect, refactoring);
                IlrSEQJarFile.SEQProperties jarProperties = jarFile.GetProperties();
                string matcherClassName = jarProperties.GetMatcherClassName();
                IlrJitterClassDriverPool pool = jarProperties.GetClassDriverPool(reflect);
                IlrRulesetMetaDataPool metaDataPool = jarProperties.GetRulesetMetaDataPool(reflect);
                IlrSEQRTProgram structuralProgram = jarProperties.GetStructuralProgram(reflect);
                System.Type matcherClass = null;
                RuleSetBase ruleset = taskFactory.ruleset;
                // Fields are assigned only after the properties, pools and program have all been
                // read, so a failure in those reads leaves them as the constructor set them.
                this.jarProperties = jarProperties;
                this.matcherClass = matcherClass;
                this.classDriver = GetClassDriver(pool);
                this.structuralProgram = structuralProgram;
                // Runs last, after the task fields are set; a null metadata pool adds nothing.
                AddRulesetMetaDataTo(metaDataPool, ruleset);
            }
            catch (Exception e)
            {
                throw new UserRuntimeException(e);
            }
        }
        private IlrJitterClassDriver GetClassDriver(IlrJitterClassDriverPool pool)
        {
            // A jar without a class driver pool yields a null driver instead of an exception.
            if (pool == null)
            {
                return null;
            }
            return new IlrJitterClassDriver(pool);
        }
        private void AddRulesetMetaDataTo(IlrRulesetMetaDataPool pool, RuleSetBase ruleset)
        {
            if (pool != null)
            {
                pool.AddTo(ruleset);
            }
        }
        private static IlrSEQJarFile GetJarFile(StreamReader stream, IlrReflect reflect, IlrCompiledTaskRefactoring refactoring)
        {
            IlrSEQJarFile jarFile = new IlrSEQJarFile();
            // Without a refactoring the jar file is used as is; with one, Refactor returns a new
            // jar file whose properties carry renamed class names.
            if (refactoring != null)
            {
                IlrSEQJarFileRefactoring jarRefactoring =
                    new IlrSEQJarFileRefactoring(reflect, refactoring);
                jarFile = jarRefactoring.Refactor(jarFile);
            }
            return jarFile;
        }
        internal IlrSEQTaskFactory GetTaskFactory()
        {
            return this.taskFactory;
        }
        public IlrReflect GetReflect()
        {
            return reflect;
        }
        public IlrSEQJarFile.SEQProperties GetJarProperties()
        {
            return jarProperties;
        }
        public IlrJitterClassDriver GetClassDriver()
        {
            return classDriver;
        }
        public IlrSEQRTProgram GetStructuralProgram()
        {
            return structuralProgram;
        }

        #region All interface methods

        // From IlrTaskImpl
        public object NewExecTaskImpl(object theTask)
        {
            // Each call creates a new execution object bound to this task; the theTask argument is
            // not used.
            IlrSEQExecJarTask execTask = new IlrSEQExecJarTask(this);
            return execTask;
        }
        public System.Type GetNativeMatcherClass()
        {
            return matcherClass;
        }
        public Object GetMatcherDefinition()
        {
            // A jar task keeps no matcher definition, so asking for one raises
            // NotSupportedException.
            throw new NotSupportedException();
        }

        #endregion //All interface methods
    }
}
