using ILOG.J2CsMapping.Collections.Generics;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
using System.Runtime.CompilerServices;
using System.Reflection.Emit;
using System;
namespace ILOG.CoreRuleEngine.Jit.MSIL
{
    using ILOG.CoreRuleEngine.Jit.Vm;
    using System;
    using System.Reflection.Emit;
    using System.Text;

    internal abstract class SolbevanMSILTypeTranslator
    {
        /// <summary>
        /// Builds a descriptor string for array, class, rectangle and type-parameter kinds, but
        /// always returns null; primitive kinds produce nothing, and any other kind throws
        /// ArgumentException with the type name.
        /// </summary>
        protected internal object TranslateType(SolbevanJITType jitType)
        {
            object result = null;
            switch (jitType.GetKind())
            {
                case SolbevanJITTypeKind.BOOLEAN:
                case SolbevanJITTypeKind.BYTE:
                case SolbevanJITTypeKind.SHORT:
                case SolbevanJITTypeKind.INT:
                case SolbevanJITTypeKind.LONG:
                case SolbevanJITTypeKind.FLOAT:
                case SolbevanJITTypeKind.DOUBLE:
                case SolbevanJITTypeKind.CHAR:
                case SolbevanJITTypeKind.VOID:
                case SolbevanJITTypeKind.SBYTE:
                case SolbevanJITTypeKind.USHORT:
                case SolbevanJITTypeKind.UINT:
                case SolbevanJITTypeKind.ULONG:
                case SolbevanJITTypeKind.DECIMAL:
                {
                    break;
                }

                case SolbevanJITTypeKind.COMPOUND:
                {
                    StringBuilder builder = new StringBuilder();
                    for (int i = 0; i < jitType.GetDimensionCount(); i++)
                    {
                        builder.Append('[');
                    }
                    builder.Append(TranslateType(jitType.GetComponentType()));
                    builder.Append(';');
                    break;
                }

                case SolbevanJITTypeKind.CLASS:
                case SolbevanJITTypeKind.RECTANGLE:
                case SolbevanJITTypeKind.TYPEPARAMETER:
                {
                    // Class form is "L", the full name with dots turned into slashes, then ";".
                    StringBuilder builder = new StringBuilder("L");
                    builder.Append(jitType.GetFullName().Replace('.', '/'));
                    builder.Append(';');
                    break;
                }

                default:
                {
                    throw new System.ArgumentException(jitType.GetFullName());
                }
            }
            return result;
        }
        public SolbevanMSILTypeTranslator()
        {
        }
    }
}
