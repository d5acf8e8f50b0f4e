/*
 * Maps engine runtime kinds to .NET types and hands out shared descriptor objects. Each primitive
 * class descriptor lives in its own static field and is created on first request, and descriptors
 * for other types are kept in a dictionary keyed by Type. Rectangle descriptors go through the
 * private GetRectangleType, which uses a fixed table with one row per component kind and one slot
 * per dimension count minus two. Every method that creates or caches a descriptor is marked
 * Synchronized, which on a static method locks the type object itself, so concurrent first calls
 * end up with one shared instance.
 */
using ILOG.J2CsMapping.Collections.Generics;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
namespace ILOG.CoreRuleEngine.Jit.Runtime
{
    using System;
    /// <summary>
    /// Static factory and cache for runtime type descriptors. Primitive class types are created
    /// once on demand; rectangle types of two and three dimensions are cached per primitive component kind.
    /// </summary>
    public abstract class SolbevanJITRuntime
    {
        /// <summary>
        /// GetTypeIndex returns this for kinds that have no row. If it is used as a row index with
        /// a dimension count of two or three, the row access throws IndexOutOfRangeException.
        /// </summary>
        private const int ILLEGAL_INDEX = -1;

        /// <summary>
        /// Row indexes 0 to 8 match the primitive kind codes in SolbevanJITRuntimeType_Constants,
        /// and GetTypeIndex returns the same numbers as literals; OBJECT_INDEX 9 gathers class and
        /// rectangle components.
        /// </summary>
        private const int BOOLEAN_INDEX = 0;

        private const int BYTE_INDEX = 1;

        private const int SHORT_INDEX = 2;

        private const int INT_INDEX = 3;

        private const int LONG_INDEX = 4;

        private const int FLOAT_INDEX = 5;

        private const int DOUBLE_INDEX = 6;

        private const int CHAR_INDEX = 7;

        private const int VOID_INDEX = 8;

        private const int OBJECT_INDEX = 9;

        /// <summary>
        /// Number of table rows, one for each index above.
        /// </summary>
        private const int INDEX_COUNT = 10;

        /// <summary>
        /// Subtracted from a dimension count to get the slot: two dimensions go to slot 0 and three
        /// to slot 1.
        /// </summary>
        private const int DIMENSION_OFFSET = 2;

        /// <summary>
        /// Slots per row; a dimension count of four or more gives a slot index at or past this
        /// value and is not cached.
        /// </summary>
        private const int DIMENSION_LENGTH = 2;

        /// <summary>
        /// Set lazily by GetBooleanType under the type lock; the other primitive fields follow the
        /// same pattern with their own getters.
        /// </summary>
        private static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType booleanType = null
  ;

        private static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType byteType = null;

        private static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType shortType = null;

        private static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType intType = null;

        private static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType longType = null;

        private static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType floatType = null;

        private static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType doubleType = null;

        private static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType charType = null;

        private static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType voidType = null;

        /// <summary>
        /// Created by the first GetClassType call and never cleared, so each Type ever requested
        /// keeps its descriptor for as long as the class is loaded.
        /// </summary>
        private static IDictionary<Type, ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType> classTypes = null
  ;

        /// <summary>
        /// A 10 by 2 table whose slots start out null. The OBJECT_INDEX row is never written,
        /// because GetRectangleType skips the cache for that index.
        /// </summary>
        private static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRectangleType[][] rectangleTypes = 
  (ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRectangleType[][])ILOG.J2CsMapping.Collections.Arrays.CreateJaggedArray(typeof(ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRectangleType), INDEX_COUNT, DIMENSION_LENGTH);

        protected internal SolbevanJITRuntime()
        {
        }

        /// <summary>
        /// True when a value of first can be stored in a variable of second.
        /// IsSubTypeOf(typeof(string), typeof(object)) is true, the reverse is false, and every
        /// type counts as a subtype of itself.
        /// </summary>
        public static bool IsSubTypeOf(Type first, Type second)
        {
            return second.IsAssignableFrom(first);
        }

        public static Type GetVoidClass()
        {
            return typeof(void);
        }

        public static Type GetBooleanClass()
        {
            return typeof(bool);
        }

        public static Type GetByteClass()
        {
            return typeof(byte);
        }

        public static Type GetShortClass()
        {
            return typeof(short);
        }

        public static Type GetIntClass()
        {
            return typeof(int);
        }

        public static Type GetLongClass()
        {
            return typeof(long);
        }

        public static Type GetFloatClass()
        {
            return typeof(float);
        }

        public static Type GetDoubleClass()
        {
            return typeof(double);
        }

        public static Type GetCharClass()
        {
            return typeof(char);
        }

        /// <summary>
        /// Any exception from the name lookup becomes a null result, so callers test for null
        /// instead of catching.
        /// </summary>
        public static Type GetClass(string
  name)
        {
            try
            {
                return Helper.GetNativeType(name);
            }
            catch (Exception)
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType GetBooleanType()
  
        {
            {
                // The null test and the assignment both happen inside the lock, so two first
                // callers cannot each create their own descriptor.
                if (booleanType == null)
                {
                    booleanType = new ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType(typeof(bool));
                }
                return booleanType;
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType GetByteType()
  
        {
            {
                if (byteType == null)
                {
                    byteType = new ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType(typeof(byte));
                }
                return byteType;
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType GetShortType()
  
        {
            {
                if (shortType == null)
                {
                    shortType = new ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType(typeof(short));
                }
                return shortType;
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType GetIntType()
  
        {
            {
                if (intType == null)
                {
                    intType = new ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType(typeof(int));
                }
                return intType;
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType GetLongType()
  
        {
            {
                if (longType == null)
                {
                    longType = new ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType(typeof(long));
                }
                return longType;
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType GetFloatType()
  
        {
            {
                if (floatType == null)
                {
                    floatType = new ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType(typeof(float));
                }
                return floatType;
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType GetDoubleType()
  
        {
            {
                if (doubleType == null)
                {
                    doubleType = new ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType(typeof(double));
                }
                return doubleType;
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType GetCharType()
  
        {
            {
                if (charType == null)
                {
                    charType = new ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType(typeof(char));
                }
                return charType;
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType GetVoidType()
  
        {
            {
                if (voidType == null)
                {
                    voidType = new ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType(typeof(void));
                }
                return voidType;
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType GetClassType(Type
  clazz)
        {
            {
                if (classTypes == null)
                {
                    classTypes = new Dictionary<System.Type, ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType
              >();
                }
                ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType
           clazzType = (ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType
          )Collections.Get(classTypes,clazz);
                // A Type seen for the first time is wrapped and stored, and later calls with the
                // same Type return that stored object.
                if (clazzType == null)
                {
                    clazzType = new ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType(clazz);
                    Collections.Put(classTypes,clazz,clazzType);
                }
                return clazzType;
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITClassType GetClassType(string
  name)
        {
            // Calls the Type overload while already holding the type lock; Monitor locks are
            // reentrant, so the nested Synchronized call does not block.
            Type
       clazz = GetClass(name);
            if (clazz != null)
            {
                return GetClassType(clazz);
            }
            // An unknown name yields null rather than an exception, because GetClass absorbs
            // lookup failures.
            return null;
        }

        /// <summary>
        /// Maps a runtime kind to a table row. Each primitive kind maps to its own code, class and
        /// rectangle kinds both map to 9 (OBJECT_INDEX), and any other kind maps to ILLEGAL_INDEX
        /// (-1).
        /// </summary>
        private static int GetTypeIndex(ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType
  type)
        {
            int
       kind = type.GetKind();
            {
                switch (kind)
                {
                    case ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType_Constants.BOOLEAN
      :
                    {
                        return 0;
                    }

                    case ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType_Constants.BYTE:
                    {
                        return 1;
                    }

                    case ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType_Constants.SHORT
      :
                    {
                        return 2;
                    }

                    case ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType_Constants.INT:
                    {
                        return 3;
                    }

                    case ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType_Constants.LONG
      :
                    {
                        return 4;
                    }

                    case ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType_Constants.FLOAT
      :
                    {
                        return 5;
                    }

                    case ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType_Constants.DOUBLE
      :
                    {
                        return 6;
                    }

                    case ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType_Constants.CHAR
      :
                    {
                        return 7;
                    }

                    case ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType_Constants.VOID
      :
                    {
                        return 8;
                    }

                    case ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType_Constants.CLASS
      :
                    case ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType_Constants.RECTANGLE
      :
                    {
                        return 9;
                    }

                    default:
                    {
                        return ILLEGAL_INDEX;
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRectangleType GetRectangleType
  (int componentTypeIndex, ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType
  componentType, int dimensionCount)
        {
            // Example: a 3-D int rectangle gets slot 3 - 2 = 1 in row 3, while a 5-D one gets slot
            // 3, fails the test below and receives a fresh descriptor. The dimension count must be
            // at least two, because a smaller one makes the slot negative and the array access
            // throws IndexOutOfRangeException.
            int
       typeIndex = dimensionCount - DIMENSION_OFFSET;
            if (typeIndex < DIMENSION_LENGTH && componentTypeIndex != OBJECT_INDEX)
            {
                ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRectangleType[]
           rectangleTypeArray = rectangleTypes[componentTypeIndex];
                // Class components do not reach this row lookup, since the object row cannot tell
                // one class component type from another.
                if (rectangleTypeArray[typeIndex] == null)
                {
                    rectangleTypeArray[typeIndex] = new ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRectangleType
              (componentType, dimensionCount);
                }
                return rectangleTypeArray[typeIndex];
            }
            else
            {
                // The uncached path serves object components and counts of four or more
                // dimensions; two calls with equal arguments return distinct objects.
                return new ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRectangleType(componentType,dimensionCount);
            }
        }

        /// <summary>
        /// The typed wrappers differ only in the primitive class descriptor and the row they pass.
        /// Each one uses the shared primitive descriptor as its component, so equal dimension
        /// counts of two or three return the same cached object.
        /// </summary>
        public static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRectangleType
  GetBooleanRectangleType(int dimensionCount)
        {
            ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType
       type = GetBooleanType();
            return GetRectangleType(BOOLEAN_INDEX,type,dimensionCount);
        }

        public static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRectangleType
  GetByteRectangleType(int dimensionCount)
        {
            ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType
       type = GetByteType();
            return GetRectangleType(BYTE_INDEX,type,dimensionCount);
        }

        public static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRectangleType
  GetShortRectangleType(int dimensionCount)
        {
            ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType
       type = GetShortType();
            return GetRectangleType(SHORT_INDEX,type,dimensionCount);
        }

        public static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRectangleType
  GetIntRectangleType(int dimensionCount)
        {
            ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType
       type = GetIntType();
            return GetRectangleType(INT_INDEX,type,dimensionCount);
        }

        public static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRectangleType
  GetLongRectangleType(int dimensionCount)
        {
            ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType
       type = GetLongType();
            return GetRectangleType(LONG_INDEX,type,dimensionCount);
        }

        public static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRectangleType
  GetFloatRectangleType(int dimensionCount)
        {
            ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType
       type = GetFloatType();
            return GetRectangleType(FLOAT_INDEX,type,dimensionCount);
        }

        public static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRectangleType
  GetDoubleRectangleType(int dimensionCount)
        {
            ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType
       type = GetDoubleType();
            return GetRectangleType(DOUBLE_INDEX,type,dimensionCount);
        }

        public static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRectangleType
  GetCharRectangleType(int dimensionCount)
        {
            ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType
       type = GetCharType();
            return GetRectangleType(CHAR_INDEX,type,dimensionCount);
        }

        /// <summary>
        /// Class components are not cached, so each call builds a descriptor for the component type given.
        /// </summary>
        public static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRectangleType
  GetObjectRectangleType(ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType
  componentType, int dimensionCount)
        {
            return GetRectangleType(OBJECT_INDEX,componentType,dimensionCount);
        }

        /// <summary>
        /// The row is chosen from the component's kind. A component whose kind is a primitive code
        /// therefore shares the cache with the typed wrappers, while a class or rectangle component
        /// is never cached.
        /// </summary>
        public static ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRectangleType
  GetRectangleType(ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType
  componentType, int dimensionCount)
        {
            int
       typeIndex = GetTypeIndex(componentType);
            return GetRectangleType(typeIndex,componentType,dimensionCount);
        }
    }
}
