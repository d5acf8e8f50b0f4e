/*
 * Finds enum fields declared on a type, holding the reflect object passed to its public
 * constructor, but it reports every field as not an enum field and gives every type the shared
 * empty array.
 */
using System;
using System.Reflection;

namespace ILOG.CoreRuleEngine.Jit.Vm
{
    class SolbevanJITCSharpNativeEnumFieldFinder : SolbevanJITNativeEnumFieldFinder
   {
       public static readonly FieldInfo[] NO_NATIVE_FIELDS = new FieldInfo[0];
       /// <summary>
       /// Stays null when the private constructor is used.
       /// </summary>
       private SolbevanJITReflect reflect;

        private SolbevanJITCSharpNativeEnumFieldFinder()
            : base()
        {
            reflect = null;
        }

        public SolbevanJITCSharpNativeEnumFieldFinder(SolbevanJITReflect ilxjitreflect)
        {
          reflect = ilxjitreflect;
        }
        
        public bool IsDeclaredEnumField(FieldInfo field)
        {
            // Returns false for every field, a null field included.
            return false;
        }

        /// <summary>
        /// Returns the shared empty array, never null, even when clazz is null.
        /// </summary>
        public FieldInfo[] GetDeclaredEnumFields(Type clazz)
        {
            return NO_NATIVE_FIELDS;
        }
    }
}
