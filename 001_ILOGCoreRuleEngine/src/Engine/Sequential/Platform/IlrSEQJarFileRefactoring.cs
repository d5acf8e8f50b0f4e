/*
 * Rewrites the class names stored in a sequential jar file's properties using a renaming taken
 * from an IlrCompiledTaskRefactoring. The constructor copies that refactoring's package and class
 * mappings into a SolbevanJITRefactoring once, and every later rename is looked up in that map
 * through RefactorClassName. Refactor builds fresh properties and copies the firing settings
 * unchanged. It renames the matcher class name, the matched class names, the reflect pools of the
 * class driver and ruleset metadata pools, and the type names of the structural program. The pools
 * and the program are fetched with the stored reflect, renamed in place, then set on the new
 * properties.
 */
using System;
using ILOG.CoreRuleEngine.Engine.Sequential.Runtime;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Jit;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Platform
{
    public class IlrSEQJarFileRefactoring
    {
        /// <summary>
        /// Reflect handed to the property getters that load the class driver pool, the ruleset
        /// metadata pool and the structural program; null when built by the protected constructor.
        /// </summary>
        private IlrReflect reflect;
        /// <summary>
        /// Rename map filled once at construction and only read afterwards; with no refactoring it
        /// is empty, and every lookup then leaves names unchanged.
        /// </summary>
        private SolbevanJITRefactoring jitRefactoring;
        /// <summary>
        /// Builds an instance with no reflect and an empty rename map.
        /// </summary>
        protected IlrSEQJarFileRefactoring()
            : this(null, null)
        {
        }
        public IlrSEQJarFileRefactoring(IlrReflect reflect, IlrCompiledTaskRefactoring refactoring)
        {
            this.reflect = reflect;
            this.jitRefactoring = GetJITRefactoring(refactoring);
        }
        /// <summary>
        /// Package mappings are put before class mappings; both come from the refactoring passed
        /// in, and a null refactoring leaves the mapping empty.
        /// </summary>
        private static SolbevanJITRefactoring GetJITRefactoring(IlrCompiledTaskRefactoring refactoring)
        {
            SolbevanJITRefactoring jitRefactoring = new SolbevanJITRefactoring();
            if (refactoring != null)
            {
                PutPackageNameRefactorings(refactoring, jitRefactoring);
                PutClassNameRefactorings(refactoring, jitRefactoring);
            }
            return jitRefactoring;
        }
        private static void PutPackageNameRefactorings(IlrCompiledTaskRefactoring refactoring, SolbevanJITRefactoring jitRefactoring)
        {
            // Each refactored package name is paired with its replacement from the same
            // refactoring; GetRefactoredPackageNames must return a non-null array, since its
            // length is read directly.
            string[] packageNames = refactoring.GetRefactoredPackageNames();
            int length = packageNames.Length;
            for (int i = 0; i < length; i++)
            {
                string oldPackage = packageNames[i];
                string newPackage = refactoring.GetPackageNameRefactoring(oldPackage);
                jitRefactoring.PutPackageNameRefactoring(oldPackage, newPackage);
            }
        }
        private static void PutClassNameRefactorings(IlrCompiledTaskRefactoring refactoring, SolbevanJITRefactoring jitRefactoring)
        {
            // Same pairing as for packages, one map entry per refactored class name.
            string[] classNames = refactoring.GetRefactoredClassNames();
            int length = classNames.Length;
            for (int i = 0; i < length; i++)
            {
                string oldClass = classNames[i];
                string newClass = refactoring.GetClassNameRefactoring(oldClass);
                jitRefactoring.PutClassNameRefactoring(oldClass, newClass);
            }
        }
        public IlrSEQJarFile Refactor(IlrSEQJarFile jarFile)
        {
            // The returned jar file is a new instance whose only content is the refactored
            // properties.
            IlrSEQJarFile newJarFile = new IlrSEQJarFile();
            IlrSEQJarFile.SEQProperties oldProperties = jarFile.GetProperties();
            IlrSEQJarFile.SEQProperties newProperties = Refactor(oldProperties);
            newJarFile.PutProperties(newProperties);
            return newJarFile;
        }
        public IlrSEQJarFile.SEQProperties Refactor(IlrSEQJarFile.SEQProperties oldProperties)
        {
            IlrSEQJarFile.SEQProperties newProperties = new IlrSEQJarFile.SEQProperties();
            // Firing settings carry no class names, so they are copied as they are.
            bool firingAll = oldProperties.GetFiringAll();
            int firingLimit = oldProperties.GetFiringLimit();
            newProperties.SetFiringAll(firingAll);
            newProperties.SetFiringLimit(firingLimit);
            // Each step reads one entry from the old properties and writes the matching entry of
            // the new ones; no step depends on another's result.
            RefactorMatcherClassName(oldProperties, newProperties);
            RefactorMatchedClassesNames(oldProperties, newProperties);
            RefactorClassDriverPool(oldProperties, newProperties);
            RefactorRulesetMetaDataPool(oldProperties, newProperties);
            RefactorStructuralProgram(oldProperties, newProperties);
            return newProperties;
        }
        protected void RefactorMatcherClassName(IlrSEQJarFile.SEQProperties oldProperties, IlrSEQJarFile.SEQProperties newProperties)
        {
            string oldMatcherClassName = oldProperties.GetMatcherClassName();
            string newMatcherClassName = RefactorClassName(oldMatcherClassName);
            newProperties.SetMatcherClassName(newMatcherClassName);
        }
        protected void RefactorMatchedClassesNames(IlrSEQJarFile.SEQProperties oldProperties, IlrSEQJarFile.SEQProperties newProperties)
        {
            // Builds a parallel array of the same length, so position i of the new list is the
            // rename of position i of the old one; an empty list gives an empty list.
            string[] oldMatchedClassesNames = oldProperties.GetMatchedClassesNames();
            int count = oldMatchedClassesNames.Length;
            string[] newMatchedClassesNames = new string[count];
            for (int i = 0; i < count; i++)
            {
                string oldMatchedClassName = oldMatchedClassesNames[i];
                string newMatchedClassName = RefactorClassName(oldMatchedClassName);
                newMatchedClassesNames[i] = newMatchedClassName;
            }
            newProperties.SetMatchedClassesNames(newMatchedClassesNames);
        }
        protected void RefactorClassDriverPool(IlrSEQJarFile.SEQProperties oldProperties, IlrSEQJarFile.SEQProperties newProperties)
        {
            // A null pool is passed to the new properties as null; otherwise its reflect pool is
            // renamed in place before the same pool object is set.
            IlrJitterClassDriverPool pool = oldProperties.GetClassDriverPool(reflect);
            if (pool != null)
            {
                IlrReflectPool reflectPool = pool.GetReflectPool();
                RefactorReflectPool(reflectPool);
            }
            newProperties.SetClassDriverPool(pool);
        }
        protected void RefactorRulesetMetaDataPool(IlrSEQJarFile.SEQProperties oldProperties, IlrSEQJarFile.SEQProperties newProperties)
        {
            IlrRulesetMetaDataPool pool = oldProperties.GetRulesetMetaDataPool(reflect);
            if (pool != null)
            {
                IlrReflectPool reflectPool = pool.GetReflectPool();
                RefactorReflectPool(reflectPool);
            }
            newProperties.SetRulesetMetaDataPool(pool);
        }
        protected void RefactorStructuralProgram(IlrSEQJarFile.SEQProperties oldProperties, IlrSEQJarFile.SEQProperties newProperties)
        {
            // Same pattern as the pools: a missing program stays null, while a present one has its
            // type-name table renamed in place.
            IlrSEQRTProgram program = oldProperties.GetStructuralProgram(reflect);
            if (program != null)
            {
                RefactorStructuralProgram(program);
            }
            newProperties.SetStructuralProgram(program);
        }
        private void RefactorStructuralProgram(IlrSEQRTProgram program)
        {
            RefactorStructuralProgramData(program.data);
        }
        private void RefactorStructuralProgramData(IlrSEQRTProgramData data)
        {
            // Only the typeNames table of the program data is touched; the rest of the program
            // data stays as read.
            RefactorTypeNames(data.typeNames);
        }
        private void RefactorTypeNames(IlrSEQRTTypeName[] typeNames)
        {
            int count = typeNames.Length;
            for (int i = 0; i < count; i++)
            {
                IlrSEQRTTypeName typeName = typeNames[i];
                RefactorTypeName(typeName);
            }
        }
        private void RefactorTypeName(IlrSEQRTTypeName typeName)
        {
            // Renames the name itself, then recurses into the component type name and into every
            // generic parameter's type name and constraint bound types, so nested names such as a
            // parameter of a parameter are reached too. Null parts are skipped.
            string fullName = typeName.GetFullName();
            IlrSEQRTTypeName componentTypeName = typeName.GetComponentTypeName();
            int parameterCount = typeName.GetParameterCount();
            if (fullName != null)
            {
                fullName = RefactorClassName(fullName);
                typeName.SetFullName(fullName);
            }
            if (componentTypeName != null)
            {
                RefactorTypeName(componentTypeName);
            }
            for (int iParameter = 0; iParameter < parameterCount; iParameter++)
            {
                IlrSEQRTTypeName.Parameter parameter = typeName.GetParameter(iParameter);
                IlrSEQRTTypeName parameterTypeName = parameter.GetTypeName();
                int constraintCount = parameter.GetConstraintCount();
                if (parameterTypeName != null)
                {
                    RefactorTypeName(parameterTypeName);
                }
                for (int iConstraint = 0; iConstraint < constraintCount; iConstraint++)
                {
                    IlrSEQRTTypeName.Constraint constraint = parameter.GetConstraint(iConstraint);
                    IlrSEQRTTypeName boundTypeName = constraint.GetBoundTypeName();
                    if (boundTypeName != null)
                    {
                        RefactorTypeName(boundTypeName);
                    }
                }
            }
        }
        protected void RefactorReflectPool(IlrReflectPool pool)
        {
            RefactorClassDatas(pool);
        }
        protected void RefactorClassDatas(IlrReflectPool pool)
        {
            // Visits the class data entries by index, from 0 up to GetClassDataCount() - 1.
            int count = pool.GetClassDataCount();
            for (int i = 0; i < count; i++)
            {
                IlrReflectPool.ClassData classData = pool.GetClassData(i);
                RefactorClassData(classData);
            }
        }
        protected void RefactorClassData(IlrReflectPool.ClassData classData)
        {
            int kind = classData.kind;
            // Only entries whose kind is 15 have their name string rewritten; entries of any other
            // kind keep their names.
            if (kind == 15)
            {
                IlrReflectPool.StringData nameData = classData.nameData;
                String oldName = nameData.value_ren;
                String newName = RefactorClassName(oldName);
                nameData.value_ren = newName;
            }
        }
        protected String RefactorClassName(String oldName)
        {
            // A null lookup result means the map has no entry for this name, so the name is kept.
            // Example: with one mapping from "a.B" to "c.D", "a.B" gives "c.D", while "x.Y" is
            // returned as "x.Y".
            String newName = jitRefactoring.GetClassNameRefactoring(oldName);
            if (newName == null)
            {
                newName = oldName;
            }
            return newName;
        }
    }
}
