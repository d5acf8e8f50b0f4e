/*
 * Base class offering TranslateType, which dispatches on an engine type's kind. Primitive kinds
 * are skipped, arrays recurse into their component type, class, interface and type-variable kinds
 * build a descriptor from the full name, and any other kind is rejected.
 */
using ILOG.J2CsMapping.Collections.Generics;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
namespace ILOG.CoreRuleEngine.Jit.MSIL
{
    using System.Text;

    internal abstract class SolbevanMSILTypeTranslator
    {
        /// <summary>
        /// Builds a descriptor string for array, class, interface and type-variable kinds, but
        /// always returns null; primitive kinds produce nothing, and any other kind throws
        /// ArgumentException with the type name.
        /// </summary>
        protected internal object TranslateType(SolbevanJITType jitType)
        {
            object result = null;
            switch (jitType.GetKind())
            {
                case SolbevanJITType_Constants.BOOLEAN:
                case SolbevanJITType_Constants.BYTE:
                case SolbevanJITType_Constants.SHORT:
                case SolbevanJITType_Constants.INT:
                case SolbevanJITType_Constants.LONG:
                case SolbevanJITType_Constants.FLOAT:
                case SolbevanJITType_Constants.DOUBLE:
                case SolbevanJITType_Constants.CHAR:
                case SolbevanJITType_Constants.VOID:
                case SolbevanJITType_Constants.SBYTE:
                case SolbevanJITType_Constants.USHORT:
                case SolbevanJITType_Constants.UINT:
                case SolbevanJITType_Constants.ULONG:
                case SolbevanJITType_Constants.DECIMAL:
                {
                    break;
                }

                case SolbevanJITType_Constants.ARRAY:
                {
                    StringBuilder builder = new StringBuilder();
                    // Adds one '[' per dimension, then the component's text, then a closing ';'.
                    for (int i = 0; i < jitType.GetDimensionCount(); i++)
                    {
                        builder.Append('[');
                    }
                    builder.Append(TranslateType(jitType.GetComponentType()));
                    builder.Append(';');
                    break;
                }

                case SolbevanJITType_Constants.CLASS:
                case SolbevanJITType_Constants.INTERFACE:
                case SolbevanJITType_Constants.VARIABLE:
                {
                    // For a class named a.b.C this builds "La/b/C;": the dots become slashes, with
                    // an "L" prefix and a ';' terminator.
                    StringBuilder builder = new StringBuilder("L");
                    builder.Append(jitType.GetFullName().Replace('.', '/'));
                    builder.Append(';');
                    break;
                }

                default:
                {
                    // The unknown kind's type name becomes the exception message.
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
