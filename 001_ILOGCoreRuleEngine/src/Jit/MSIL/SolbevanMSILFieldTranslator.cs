/*
 * Defines .NET fields from JIT field descriptions. The static Translate maps the modifiers to
 * FieldAttributes and resolves the field type. It then defines the field on the wrapped
 * TypeBuilder and registers it by name in the SolbevanMSILTypeBuilder, so later passes can find it
 * with GetField.
 */
using System;
using System.Reflection.Emit;
using System.Reflection;

namespace ILOG.CoreRuleEngine.Jit.MSIL
{
    internal class SolbevanMSILFieldTranslator : SolbevanMSILTypeTranslator
    {
        private SolbevanJITReflect jitReflect;

        private SolbevanMSILModuleBuilder moduleBuilder;


        internal SolbevanMSILFieldTranslator(SolbevanJITReflect jitReflect, SolbevanMSILModuleBuilder moduleBuilder)
        {
            this.jitReflect = jitReflect;
            this.moduleBuilder = moduleBuilder;
        }


        internal static FieldBuilder Translate(SolbevanMSILModuleBuilder moduleBuilder, SolbevanJITFieldFactory field, SolbevanMSILTypeBuilder cv)
        {
            
            FieldAttributes attrs = TranslateModifier(field.GetModifiers());
            Type fieldType = SolbevanMSILClassTranslator.GetNativeType(field.GetType());
            FieldBuilder fBuilder = null;
            // No native type means the field's type is one being emitted in this module, so the
            // module's builder for that type supplies it.
            if (fieldType == null)
            {
                SolbevanMSILTypeBuilder _t = moduleBuilder.GetType(field.GetType());
                fBuilder = ((TypeBuilder)cv.GetTypeBuilder()).DefineField(field.GetName(), _t.GetTypeBuilder(), attrs);
            }
            else
            {
                fBuilder = ((TypeBuilder)cv.GetTypeBuilder()).DefineField(field.GetName(), fieldType, attrs);
            }

            // Fields are registered by name only, so a second field with the same name replaces
            // the first in the store.
            cv.AddField(fBuilder);
            return fBuilder;

        }

        /// <summary>
        /// Visibility maps as it does for constructors: protected becomes Assembly, not Family.
        /// Static is the only other flag carried over, so a modifier with no visibility or static
        /// bits gives PrivateScope.
        /// </summary>
        private static FieldAttributes TranslateModifier(int jitModifier)
        {

            FieldAttributes attributes = FieldAttributes.PrivateScope;

            if (SolbevanJITModifier.IsPublic(jitModifier)) attributes |= FieldAttributes.Public;
            else if (SolbevanJITModifier.IsProtected(jitModifier)) attributes |= FieldAttributes.Assembly;
            else if (SolbevanJITModifier.IsPrivate(jitModifier)) attributes |= FieldAttributes.Private;

            if (SolbevanJITModifier.IsStatic(jitModifier)) attributes |= FieldAttributes.Static;

			
            SolbevanJITModifier.IsFinal(jitModifier);
            SolbevanJITModifier.IsVolatile(jitModifier);
            SolbevanJITModifier.IsTransient(jitModifier);
            SolbevanJITModifier.IsSynthetic(jitModifier);

            return attributes;
        }
    }
}
