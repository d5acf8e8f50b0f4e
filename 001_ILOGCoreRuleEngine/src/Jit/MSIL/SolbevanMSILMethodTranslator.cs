/*
 * Defines .NET methods from JIT method descriptions in two passes. CreateMethod renames Get_/Set_
 * prefixes, maps the modifiers and resolves parameter and return types through GetType. It then
 * defines the MethodBuilder and registers it by name and parameter types. TranslateMethod resolves
 * the same parameter types, finds that builder by the renamed name, and emits the body with the
 * shared code translator unless the method is abstract or belongs to an interface. CreateMethod
 * must therefore run first for every method that TranslateMethod will handle.
 */
using System;
using System.Reflection.Emit;
using System.Reflection;

namespace ILOG.CoreRuleEngine.Jit.MSIL
{
    internal class SolbevanMSILMethodTranslator : SolbevanMSILTypeTranslator
    {
        private SolbevanMSILCodeTranslator codeTranslator;

        private SolbevanMSILModuleBuilder moduleBuilder;

        private SolbevanJITReflect jitReflect;

        internal SolbevanMSILMethodTranslator(SolbevanJITReflect jitReflect, SolbevanMSILModuleBuilder moduleBuilder, bool autoReturn)
        {
            this.moduleBuilder = moduleBuilder;
            codeTranslator = new SolbevanMSILCodeTranslator(jitReflect, moduleBuilder, autoReturn);
            this.jitReflect = jitReflect;
        }

        /// <summary>
        /// Arrays recurse on the component type and take the array's dimension count as rank, as
        /// array locals do, so a component that is itself an array gives a jagged array.
        /// </summary>
        public static Type GetType(SolbevanMSILModuleBuilder moduleBuilder, SolbevanJITType jitType)
        {

            if (jitType.IsArray())
            {
                Type _tComp = GetType(moduleBuilder, jitType.GetComponentType());
                int rank = jitType.GetDimensionCount();
                return rank == 1 ? _tComp.MakeArrayType() : _tComp.MakeArrayType(rank);
            }
            else
            {
                // A non-array type tries the native mapping first. A null result means the type is
                // being emitted in this module.
                Type t = SolbevanMSILClassTranslator.GetNativeType(jitType, moduleBuilder);
                if ( t == null) t = moduleBuilder.GetType(jitType).GetTypeBuilder();
                return t;
            }

		}

        internal static MethodBuilder CreateMethod(SolbevanMSILModuleBuilder moduleBuilder, SolbevanJITMethodFactory method, SolbevanMSILTypeBuilder cv, bool isInterface)
        {
            // Rewrites the prefix into the get_/set_ form used for .NET accessor names, so
            // Get_Count becomes get_Count. Replace acts on every occurrence in the name, not only
            // the prefix. The new name is stored back on the factory, which is what lets the
            // lookup in TranslateMethod match.
            if (method.GetName().StartsWith("Get_")) method.SetName(method.GetName().Replace("Get_", "get_"));
            else if (method.GetName().StartsWith("Set_")) method.SetName(method.GetName().Replace("Set_", "set_"));

            MethodAttributes attributes = TranslateModifier(method.GetModifiers());
            // Interface members get Abstract on top of whatever the modifiers gave, and
            // TranslateMethod emits no body for them.
            if (isInterface) attributes |= MethodAttributes.Abstract;

            Type[] parameterTypes = new Type[method.GetParameterCount()];
            for (int i = 0; i < method.GetParameterCount(); i++)
            {
                parameterTypes[i] = GetType(moduleBuilder, method.GetParameterTypeAt(i));
            }
            Type returnType = GetType(moduleBuilder, method.GetReturnType());

            MethodBuilder mBuilder = ((TypeBuilder)cv.GetTypeBuilder()).DefineMethod(method.GetName(), attributes, returnType, parameterTypes);
            cv.AddMethod(mBuilder, parameterTypes);

            return mBuilder;
        }



        internal void TranslateMethod(SolbevanJITMethodFactory method, SolbevanMSILTypeBuilder cv, bool isInterface)
        {
            Type[] parameterTypes = new Type[method.GetParameterCount()];
            for (int i = 0; i < method.GetParameterCount(); i++)
            {
                parameterTypes[i] = GetType(moduleBuilder, method.GetParameterTypeAt(i));
            }
            // The key is the method name plus the FullName of each parameter type, so the types
            // resolved here must match the ones CreateMethod resolved exactly.
            MethodBuilder mBuilder = (MethodBuilder)cv.GetMethod(method.GetName(), parameterTypes);

            codeTranslator.SetCurrentType(cv);
            // Abstract and interface methods keep only their signature, and no IL is emitted for
            // them.
            if (!isInterface && !SolbevanJITModifier.IsAbstract(method.GetModifiers()))
            {
                codeTranslator.TranslateCode(method, mBuilder.GetILGenerator());
            }
        }

        /// <summary>
        /// Unlike the constructor and field mappings, protected maps to Family here, and Abstract
        /// and Final are carried over.
        /// </summary>
        private static MethodAttributes TranslateModifier(int jitModifier)
        {

            MethodAttributes attributes = MethodAttributes.PrivateScope;

            if (SolbevanJITModifier.IsPublic(jitModifier)) attributes = MethodAttributes.Public;
            else if (SolbevanJITModifier.IsProtected(jitModifier)) attributes = MethodAttributes.Family;
            else if (SolbevanJITModifier.IsPrivate(jitModifier)) attributes = MethodAttributes.Private;

            if (SolbevanJITModifier.IsStatic(jitModifier)) attributes |= MethodAttributes.Static;

            if (SolbevanJITModifier.IsAbstract(jitModifier)) attributes |= MethodAttributes.Abstract;
			
            if (SolbevanJITModifier.IsFinal(jitModifier)) attributes |= MethodAttributes.Final;
			
            SolbevanJITModifier.IsSynchronized(jitModifier);
            SolbevanJITModifier.IsSynthetic(jitModifier);
			
            SolbevanJITModifier.IsBridge(jitModifier);

            // VtableLayoutMask has the same value as NewSlot, so this gives the method a new
            // vtable slot.
            if ( SolbevanJITModifier.IsNew(jitModifier)) attributes |= MethodAttributes.VtableLayoutMask;

            // An override gets HideBySig and, when not static, Virtual without NewSlot, so it
            // reuses the base slot. Any other instance method becomes Virtual with NewSlot: for
            // example, a public instance non-override gives Public | Virtual | NewSlot.
            if (SolbevanJITModifier.IsOverride(jitModifier))
            {            
                attributes |= MethodAttributes.HideBySig;
                if (!SolbevanJITModifier.IsStatic(jitModifier)) attributes |= MethodAttributes.Virtual;
            }
            else if (!SolbevanJITModifier.IsStatic(jitModifier))
            {
                attributes |= MethodAttributes.VtableLayoutMask;
                attributes |= MethodAttributes.Virtual;
            }



            return attributes;
        }
    }
}
