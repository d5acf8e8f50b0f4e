/*
 * Turns class factories into emitted types in three passes that
 * SolbevanMSILClassBuilder.BuildClasses runs over all factories in turn. DefineType declares each
 * type with its parent and interfaces, DefineMembers declares its fields, methods and
 * constructors, and Translate emits method and constructor bodies and then finalizes the type.
 * Each pass finds the earlier pass's work through the shared SolbevanMSILModuleBuilder, whose
 * store maps full names to type builders, so a lookup throws KeyNotFoundException if an earlier
 * pass never registered the name. GetNativeType converts engine type descriptors into runtime
 * types and falls back to the module store for types still being built.
 */
using ILOG.J2CsMapping.Collections.Generics;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
namespace ILOG.CoreRuleEngine.Jit.MSIL
{
    using ILOG.CoreRuleEngine.Jit.Vm;
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Reflection.Emit;

    /// <summary>
    /// Translater of class factories to MSIL type systems.
    /// </summary>
    internal class SolbevanMSILClassTranslator
    {
        /// <summary>
        /// Used by GetTypes to list every type in the dynamic assembly once all passes are done.
        /// </summary>
        private AssemblyBuilder assemblyBuilder;

        /// <summary>
        /// Shared with the member translators; type builders registered by DefineType are found
        /// again here by full name.
        /// </summary>
        private SolbevanMSILModuleBuilder moduleBuilder;

        private SolbevanMSILFieldTranslator fieldTranslator;

        private SolbevanMSILMethodTranslator methodTranslator;

        private SolbevanMSILConstructorTranslator constructorTranslator;

        /// <summary>
        /// Stays null unless the trace property is set; IsDebug treats any non-null value as debug
        /// mode.
        /// </summary>
        private string traceDirectory;

        private Type[] createdTypes;

        /// <summary>
        /// Constructor of the MSIL class translater.
        /// </summary>
        internal SolbevanMSILClassTranslator(AssemblyBuilder assemblyBuilder, SolbevanMSILModuleBuilder moduleBuilder, SolbevanJITReflect jitReflect, IDictionary<string, object> properties)
        {
            traceDirectory = null;
            // When the trace property is present its value must be a string, otherwise the cast
            // throws InvalidCastException.
            if (Collections.Get(properties, SolbevanJITClassBuilder.TRACE_FILE_DIR) != null)
            {
                this.traceDirectory = (string)properties[SolbevanJITClassBuilder.TRACE_FILE_DIR];
            }
            // Defaults to false when the property is absent; SolbevanMSILClassBuilder puts true
            // here when it is given no properties. A stored value must be a boxed bool for the
            // cast below to succeed.
            bool autoReturn = false;
            if (Collections.Get(properties, SolbevanMSILClassBuilder.AUTO_RETURN) != null)
            {
                autoReturn = (bool)properties[SolbevanMSILClassBuilder.AUTO_RETURN];
            }
            this.assemblyBuilder = assemblyBuilder;
            this.moduleBuilder = moduleBuilder;
            // All three member translators share the same reflect object and module, and the
            // method and constructor translators get the same auto-return setting.
            fieldTranslator = new SolbevanMSILFieldTranslator(jitReflect, moduleBuilder);
            methodTranslator = new SolbevanMSILMethodTranslator(jitReflect, moduleBuilder, autoReturn);
            constructorTranslator = new SolbevanMSILConstructorTranslator(jitReflect, moduleBuilder, autoReturn);
        }

        /// <summary>
        /// Translate the class according to the class factory
        /// </summary>
        internal void Translate(SolbevanJITClassFactory classFactory)
        {
            // DefineType and DefineMembers must already have run for this factory, because the
            // type builder lookup below throws KeyNotFoundException for a name that was never
            // defined.
            Initialize(classFactory.GetFullName());
            TranslateClassModifier(classFactory.GetModifiers());
            string classFactoryFullName = classFactory.GetFullName();
            SolbevanMSILTypeBuilder typeBuilder = moduleBuilder.GetType(classFactoryFullName);
            bool isInterface = SolbevanJITModifier.IsInterface(classFactory.GetModifiers());
            // Bodies are emitted in factory order, methods first and constructors after;
            // isInterface is passed so the method translator can treat interface members
            // separately.
            for (int i = 0; i < classFactory.GetMethodCount(); i++)
            {
                methodTranslator.TranslateMethod(classFactory.GetMethodAt(i), typeBuilder, isInterface);
            }        
            for (int i = 0; i < classFactory.GetConstructorCount(); i++)
            {
                constructorTranslator.TranslateConstructor(classFactory.GetConstructorAt(i), typeBuilder);
            }
            // Runs only after every method and constructor body of this type has been emitted.
            Finalization(classFactory.GetFullName());
        }

        /// <summary>
        /// Maps engine modifier bits to type attributes through an else-if chain, so interface wins
        /// over abstract and abstract wins over final. Public final gives Public | Sealed; abstract
        /// final gives only Abstract, plus Public if that bit is set. A type without the public bit
        /// gets NotPublic.
        /// </summary>
        private static TypeAttributes TranslateClassModifier(int jitModifiers)
        {
            TypeAttributes classModifier = TypeAttributes.NotPublic;
            if (SolbevanJITModifier.IsPublic(jitModifiers))
            {
                classModifier = TypeAttributes.Public;
            }
            if (SolbevanJITModifier.IsInterface(jitModifiers))
            {
                // ClassSemanticsMask has the same single bit as TypeAttributes.Interface, so this
                // marks the type as an interface, which must also be abstract.
                classModifier |= TypeAttributes.ClassSemanticsMask;
                classModifier |= TypeAttributes.Abstract;
            }
            else if (SolbevanJITModifier.IsAbstract(jitModifiers))
            {
                classModifier |= TypeAttributes.Abstract;
            }
            else if (SolbevanJITModifier.IsFinal(jitModifiers))
            {
                classModifier |= TypeAttributes.Sealed;
            }
            return classModifier;
        }

        private void Initialize(string name)
        {}
        

        public void Finalization(string name)
        {
            moduleBuilder.GetType(name).Finalize();
        }

        private bool IsDebug()
        {
            return traceDirectory != null;
        }

        internal string GetTraceDirectory()
        {
            return traceDirectory;
        }

        /// <summary>
        /// Return an array containing all created types
        /// </summary>
        internal Type[] GetTypes()
        {
            // The assembly is written to disk first, which the module builder does only in debug
            // mode.
            moduleBuilder.Save();
            // The result is kept in createdTypes as well as returned.
            return createdTypes = assemblyBuilder.GetTypes();
        }

        internal static FieldInfo GetNativeField(SolbevanJITField field)
        {
            // Only native fields carry a FieldInfo; any other field kind throws
            // NotImplementedException.
            if (field is SolbevanJITNativeField)
            {
                return ((SolbevanJITNativeField)field).GetNativeField();
            }
            else
                throw new System.NotImplementedException();
        }

        /// <summary>
        /// Returns null for a type that is neither a native class nor a generic instance; callers
        /// use that null to fall back to a type being built in this module. A generic instance's
        /// type arguments fall back the same way, to the given module's types.
        /// </summary>
        public static System.Type GetNativeType(SolbevanJITType jitType, SolbevanMSILModuleBuilder moduleBuilder = null)
        {
            if (jitType is SolbevanJITNativeClass)
            {
                return ((SolbevanJITNativeClass)jitType).GetNativeClass();
            }
            else if (jitType is SolbevanJITGenericTypeInstance)
            {
                SolbevanJITGenericTypeInstance jitGenericInstance = (SolbevanJITGenericTypeInstance)jitType;
                string fullName = jitGenericInstance.GetFullName();
                int count = jitGenericInstance.GetDeclaredTypeParameterCount();
                System.Type genericType = null;
                // When the generic type is itself a generic instance, one more level is unwrapped
                // to reach the type that the arguments are applied to.
                if (jitGenericInstance.GetGenericType() is SolbevanJITGenericTypeInstance)
                {
                    genericType = GetNativeType(jitGenericInstance.GetGenericType().GetGenericType());
                }
                else
                {
                    genericType = GetNativeType(jitGenericInstance.GetGenericType());
                }
                System.Type[] newParameters = new System.Type[count];
                // Each type argument is converted separately. An argument that is neither native
                // nor a generic instance is resolved through the module, for example a type being
                // defined in the same pass.
                for (int i = 0; i < count; i++)
                {
                    SolbevanJITType newClass = jitGenericInstance.GetDeclaredTypeParameterAt(i);
                    newParameters[i] = GetNativeType(newClass, moduleBuilder);
                    if (newParameters[i] == null)
                    {
                        newParameters[i] = SolbevanMSILMethodTranslator.GetType(moduleBuilder, newClass);
                    }
                }
                // MakeGenericType needs an open definition, so a closed type such as List<int> is
                // first turned into List<> before the new arguments are applied.
                if (!genericType.IsGenericTypeDefinition)
                {
                    genericType = genericType.GetGenericTypeDefinition();
                }
                return genericType.MakeGenericType(newParameters);
            }
            else return null;
        }

        /// <summary>
        /// No module is passed here, so an entry that is neither native nor a generic instance
        /// comes back null at the same position; the output always has the input's length.
        /// </summary>
        public static System.Type[] GetNativeTypes(SolbevanJITType[] jitTypes)
        {
            System.Type[] types = new System.Type[jitTypes.Length];
            int i =0;
            foreach (SolbevanJITType jitType in jitTypes)
            {
                types[i++] = GetNativeType(jitType);
            }
            return types;
        }

        internal static void DefineType(SolbevanMSILModuleBuilder moduleBuilder, SolbevanJITClassFactory classFactory)
        {
            // Complete is called on the factory before any of its modifiers, supertypes or names
            // are read.
            classFactory.Complete();
            // modifier            
            TypeAttributes classModifier = TranslateClassModifier(classFactory.GetModifiers());
            string classFactoryFullName = classFactory.GetFullName();
            // A factory without a superclass derives from Object.
            Type parentType = typeof (Object);
            if (classFactory.GetSuperClass() != null)
            {
                // A superclass that is not native must already be registered in the module store.
                // Factories for supertypes therefore have to come before their subtypes in the
                // array that BuildClasses walks; otherwise the store lookup throws
                // KeyNotFoundException.
                parentType = GetNativeType(classFactory.GetSuperClass(), moduleBuilder);
                if (parentType == null)
                {
                    parentType = moduleBuilder.GetType(classFactory.GetSuperClass()).GetTypeBuilder();
                }
            }
            // Stays null when there are no super interfaces, which ModuleBuilder.DefineType
            // accepts.
            Type[] interfaces = null;
            if (classFactory.GetSuperInterfaceCount() > 0)
            {
                interfaces = new Type[classFactory.GetSuperInterfaceCount()];
                for (int i = 0; i < classFactory.GetSuperInterfaceCount(); i++)
                {
                        interfaces[i] = GetNativeType(classFactory.GetSuperInterfaceAt(i), moduleBuilder);
                    if (interfaces[i] == null)
                    {
                        // The superclass ordering rule applies here too: a non-native interface
                        // must have been defined by an earlier call.
                        interfaces[i] = moduleBuilder.GetType(classFactory.GetSuperInterfaceAt(i)).GetTypeBuilder();
                    }
                }
            }
            // Registers the new builder under its full name, so later passes and later subtypes
            // can find it.
            moduleBuilder.DefineType(classFactoryFullName, classModifier, parentType, interfaces);
        }

        /// <summary>
        /// BuildClasses runs this for every factory before any Translate call, so the fields,
        /// methods and constructors of all types are declared before any body is emitted.
        /// </summary>
        internal static void DefineMembers(SolbevanMSILModuleBuilder moduleBuilder, SolbevanJITClassFactory classFactory)
        {
            TypeAttributes classModifier = TranslateClassModifier(classFactory.GetModifiers());
            string classFullName = classFactory.GetFullName();
            SolbevanMSILTypeBuilder typeBuilder = moduleBuilder.GetType(classFullName);
            // Create fields
            for (int i = 0; i < classFactory.GetFieldCount(); i++)// fields defintion
            {
                SolbevanMSILFieldTranslator.Translate(moduleBuilder, classFactory.GetFieldAt(i), typeBuilder);
            }
            bool isInterface = SolbevanJITModifier.IsInterface(classFactory.GetModifiers());
            //Create methods
            for (int i = 0; i < classFactory.GetMethodCount(); i++)// methods defintion
            {
                // Members are declared here through the static translator calls; Translate later
                // runs the instance translators over the same members in the same order.
                SolbevanMSILMethodTranslator.CreateMethod(moduleBuilder, classFactory.GetMethodAt(i), typeBuilder, isInterface);
            }
            // Create constructors
            for (int i = 0; i < classFactory.GetConstructorCount(); i++)
            {
                SolbevanMSILConstructorTranslator.CreateConstructor(moduleBuilder, classFactory.GetConstructorAt(i), typeBuilder);
            }
        }
    }
}
