/*
 * Turns a JIT constructor description into a .NET constructor in two passes. CreateConstructor
 * maps the modifiers and parameter types, defines the ConstructorBuilder on the wrapped
 * TypeBuilder and registers it in the SolbevanMSILTypeBuilder under a signature key.
 * TranslateConstructor later works out the same attributes and parameter types again, uses them to
 * look up that builder, and passes its ILGenerator to a shared SolbevanMSILCodeTranslator to emit
 * the body. The lookup finds the builder only when both passes produce identical parameter types
 * and the same static flag.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace ILOG.CoreRuleEngine.Jit.MSIL
{
    internal class SolbevanMSILConstructorTranslator : SolbevanMSILTypeTranslator
    {
        private SolbevanMSILCodeTranslator codeTranslator;
        private SolbevanMSILModuleBuilder moduleBuilder;

        internal SolbevanMSILConstructorTranslator(SolbevanJITReflect jitReflect, SolbevanMSILModuleBuilder moduleBuilder, bool autoReturn)
        {
            this.moduleBuilder = moduleBuilder;
            // One code translator is created here and reused for every constructor this instance
            // translates.
            codeTranslator = new SolbevanMSILCodeTranslator(jitReflect, moduleBuilder, autoReturn);
        }

        internal static ConstructorBuilder CreateConstructor(SolbevanMSILModuleBuilder moduleBuilder, SolbevanJITConstructorFactory method, SolbevanMSILTypeBuilder cv)
        {
            MethodAttributes attributes = TranslateModifier(method.GetModifiers());
            Type[] parameterTypes = new Type[method.GetParameterCount()];
            for (int i = 0; i < method.GetParameterCount(); i++)
            {
                // Built-in types come from GetNativeType. A null result means the type is being
                // emitted in this module, so the module supplies its TypeBuilder.
                parameterTypes[i] = SolbevanMSILClassTranslator.GetNativeType(method.GetParameterTypeAt(i));
                if (parameterTypes[i] == null) parameterTypes[i] = moduleBuilder.GetType(method.GetParameterTypeAt(i)).GetTypeBuilder();
            }

            ConstructorBuilder cBuilder = ((TypeBuilder)cv.GetTypeBuilder()).DefineConstructor(attributes, CallingConventions.Standard, parameterTypes);
            cv.AddConstructor(cBuilder, attributes, parameterTypes);

            return cBuilder;
        }

        internal void TranslateConstructor(SolbevanJITConstructorFactory method, SolbevanMSILTypeBuilder cv)
        {
            MethodAttributes attributes = TranslateModifier(method.GetModifiers());
            Type[] parameterTypes = new Type[method.GetParameterCount()];

            for (int i = 0; i < method.GetParameterCount(); i++)
            {
                parameterTypes[i] = SolbevanMSILClassTranslator.GetNativeType(method.GetParameterTypeAt(i));
                if (parameterTypes[i] == null)
                {
                    parameterTypes[i] = moduleBuilder.GetType(method.GetParameterTypeAt(i)).GetTypeBuilder();
                    if (parameterTypes[i] == null)
                    {
                        System.Console.WriteLine("Unable to found type : " + method.GetParameterTypeAt(i));
                    }
                }
            }

            // The cast needs CreateConstructor to have registered a builder for these parameter
            // types and this static flag. With no such builder, GetConstructor returns null and
            // the GetILGenerator call below throws.
            ConstructorBuilder cBuilder = (ConstructorBuilder)cv.GetConstructor(parameterTypes, attributes);

            // The current type is set before each body is translated, because the code translator
            // is shared across types.
            codeTranslator.SetCurrentType(cv);
            codeTranslator.TranslateCode(method, cBuilder.GetILGenerator());
        }



        /// <summary>
        /// Only visibility and static are mapped. Public becomes Public, protected becomes Assembly
        /// and private becomes Private. With none of them the result stays PrivateScope (zero). The
        /// checks run in that order, so a modifier marked both public and private yields Public.
        /// </summary>
        public static MethodAttributes TranslateModifier(int jitModifier)
        {
            MethodAttributes attributes = MethodAttributes.PrivateScope;

            if (SolbevanJITModifier.IsPublic(jitModifier)) attributes |= MethodAttributes.Public;
            else if (SolbevanJITModifier.IsProtected(jitModifier)) attributes |= MethodAttributes.Assembly;
            else if (SolbevanJITModifier.IsPrivate(jitModifier)) attributes |= MethodAttributes.Private;

            if (SolbevanJITModifier.IsStatic(jitModifier)) attributes |= MethodAttributes.Static;

            SolbevanJITModifier.IsAbstract(jitModifier);
            SolbevanJITModifier.IsFinal(jitModifier);
            SolbevanJITModifier.IsSynthetic(jitModifier);

            return attributes;
        }
    }
}
