/*
 * Keeps one dynamic module and a map from full type name to its type builder wrapper, so later
 * translation passes can look up types that earlier passes declared. DefineType creates and
 * registers a builder, GetType resolves names and array descriptors from the map, and Save writes
 * the assembly to disk only when debug is set.
 */
using ILOG.J2CsMapping.Collections.Generics;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
namespace ILOG.CoreRuleEngine.Jit.MSIL
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Reflection.Emit;

    /// <summary>
    /// Store the module and the types defined in a module
    /// </summary>
    public class SolbevanMSILModuleBuilder
    {
        public ModuleBuilder moduleBuilder;

        /// <summary>
        /// Keyed by the emitted type's FullName; registering a second type with the same name
        /// replaces the first.
        /// </summary>
        IDictionary<string, SolbevanMSILTypeBuilder> typesStore;

        string moduleName;

        AssemblyBuilder assemblyBuilder;

        bool debug;

        public SolbevanMSILModuleBuilder(AssemblyBuilder assemblyBuilder, string name, bool debug)
        {
            this.assemblyBuilder = assemblyBuilder;
            this.moduleName = name;
            // The module is named after the assembly plus ".dll" and is created with symbol
            // information enabled; Save writes to the same file name.
            this.moduleBuilder = assemblyBuilder.DefineDynamicModule(moduleName + ".dll", true);
            typesStore = new Dictionary<string, SolbevanMSILTypeBuilder>();
            this.debug = debug;
        }

        public SolbevanMSILTypeBuilder GetType(string name)
        {
            SolbevanMSILTypeBuilder type = null;
            // A missing name throws KeyNotFoundException carrying that name; it never returns
            // null.
            typesStore.TryGetValue(name,out type);
            if (type != null) return type;
            throw new KeyNotFoundException(name);
        }

        public SolbevanMSILTypeBuilder GetType(SolbevanJITType type)
        {
            // Array descriptors recurse one level per array layer, and each level wraps the
            // component's builder in a one-dimension array type, so only the innermost component
            // must be in the store.
            if (type.IsArray())
            {
                SolbevanJITType componentType = type.GetComponentType();
                SolbevanMSILTypeBuilder typeComponent = GetType(componentType);
                return typeComponent.MakeArrayType(1);
            }
            return GetType(type.GetFullName());
        }

        public void AddType(SolbevanMSILTypeBuilder tBuilder)
        {
            typesStore[tBuilder.GetTypeBuilder().FullName] = tBuilder;
        }

        internal SolbevanMSILTypeBuilder DefineType(string internalName, TypeAttributes attrs, Type parent, Type[] interfaces)
        {
            SolbevanMSILTypeBuilder typeBuilder = new SolbevanMSILTypeBuilder(moduleBuilder.DefineType(internalName, attrs, parent, interfaces));
            AddType(typeBuilder);
            return typeBuilder;
        }

        internal Type[] CreateTypes()
        {
            return moduleBuilder.GetTypes();
        }

        internal void Save()
        {
            // Only an assembly defined for saving can be written, and the class builder uses
            // RunAndSave exactly when debug is true.
            if (debug)
                assemblyBuilder.Save(moduleName + ".dll");
        }
    }
}
