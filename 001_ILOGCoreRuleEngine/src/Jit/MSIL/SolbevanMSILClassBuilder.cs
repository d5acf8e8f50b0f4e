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
    using System.Threading;
    using System.ComponentModel;


    /// <summary>
    /// Builder of classes with MSIL code
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SolbevanMSILClassBuilder : SolbevanJITClassBuilder
    {
        /// <summary>
        /// The translator.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
SolbevanMSILClassTranslator
         classTranslator
        { get; set; }
        SolbevanMSILModuleBuilder
         moduleBuilder
        { get; set; }
        /// <summary>
        /// Decides both the assembly access mode and whether GetTypes writes the assembly to disk.
        /// </summary>
        static bool
         DEBUG
        = true;

        /// <summary>
        /// auto_return : used the add of return at the end of the sequence of instructions of a method.
        /// If not present no return will be added.
        /// Valid value (true | false)
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
public static string
         AUTO_RETURN
        = "ilog.jit.asm.autoReturn";

        /// <summary>
        /// Constructor of a builder
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
public SolbevanMSILClassBuilder(SolbevanJITReflect
         reflect
        ) : this
        (reflect, null)
        {}

        /// <summary>
        /// Constructor of a builder
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
public SolbevanMSILClassBuilder(SolbevanJITReflect
         reflect
        , IDictionary<string, object>
         properties
        )
        {if (properties == null)
            {properties = new Dictionary<string, object>();Collections.Put(properties, AUTO_RETURN, true);}AppDomain domain = Thread.GetDomain();AssemblyName name = new AssemblyName();name.Name = "DynamicModule-Generated" + DateTime.Now.ToString().Replace(" ", "").Replace("/", "").Replace(":", "");AssemblyBuilder assemblyBuilder = null;if (DEBUG)
            {assemblyBuilder = domain.DefineDynamicAssembly(name, AssemblyBuilderAccess.RunAndSave);}else
            {assemblyBuilder = domain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Run);}Type debuggableType = typeof(System.Diagnostics.DebuggableAttribute);ConstructorInfo debuggableAttributeConstructorInfo = debuggableType.GetConstructor(new Type[] { typeof(System.Diagnostics.DebuggableAttribute.DebuggingModes) });CustomAttributeBuilder debuggableCustomAttribute = new CustomAttributeBuilder(debuggableAttributeConstructorInfo, new object[] { System.Diagnostics.DebuggableAttribute.DebuggingModes.Default | System.Diagnostics.DebuggableAttribute.DebuggingModes.DisableOptimizations });assemblyBuilder.SetCustomAttribute(debuggableCustomAttribute);moduleBuilder = new SolbevanMSILModuleBuilder(assemblyBuilder, name.Name, DEBUG);moduleBuilder.moduleBuilder.DefineDocument("Source.txt", Guid.Empty, Guid.Empty, Guid.Empty);classTranslator = new SolbevanMSILClassTranslator(assemblyBuilder, moduleBuilder, reflect, properties);
        }

        /// <summary>
        /// This method is used to translate all class factories.
        /// </summary>
        /// <param name="factories">The class factories to translate.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
public void BuildClasses(SolbevanJITClassFactory[]
         factories
        )
        {
            // Three passes: every type is declared first, then all members, then all bodies, so
            // that bases, interfaces, field types and method signatures can refer to any type in
            // the batch, whatever its position in the array.
            foreach (SolbevanJITClassFactory jitClassFactory in
         factories
        )
                SolbevanMSILClassTranslator.DefineType(moduleBuilder, jitClassFactory);foreach (SolbevanJITClassFactory jitClassFactory in
         factories
        )
                SolbevanMSILClassTranslator.DefineMembers(moduleBuilder, jitClassFactory);foreach (SolbevanJITClassFactory jitClassFactory in
         factories
        )
                classTranslator.Translate(jitClassFactory);
        }

        /// <summary>
        /// Returns an array containing the built types
        /// </summary>
public System.Type[] GetTypes(
        )
        {
            // Also saves the assembly when built in debug mode.
            return classTranslator.GetTypes();
        }
    }
}
