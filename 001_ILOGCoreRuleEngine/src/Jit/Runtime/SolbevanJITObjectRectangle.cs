/*
 * Rectangular multi-dimensional array of object references, stored in one flat array whose size
 * comes from the base class. Every Get and Set calls Check with the indexes first and GetBaseIndex
 * second to find the flat slot, so the base class decides both bounds and layout. The type
 * descriptor passed to the base is built from the component type and the dimension count, and it
 * is not cached for object components.
 */
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
namespace ILOG.CoreRuleEngine.Jit.Runtime
{
    public class SolbevanJITObjectRectangle : ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRectangle
    {
        private object[] elements;

        /// <summary>
        /// Leaves elements null; only the public constructors allocate storage.
        /// </summary>
        private SolbevanJITObjectRectangle()
        {
            elements = null;
        }

        public SolbevanJITObjectRectangle(ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType
  componentType, int l1, int l2) : base(ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntime
  .GetObjectRectangleType(componentType, 2), l1, l2)
        {
            // The base constructor has already recorded the lengths, so GetSize can size the flat
            // array here; every slot starts as null.
            elements = new object[GetSize()];
        }

        public SolbevanJITObjectRectangle(ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType
  componentType, int l1, int l2, int l3) : base(ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntime
  .GetObjectRectangleType(componentType, 3), l1, l2, l3)
        {
            elements = new object[GetSize()];
        }

        /// <summary>
        /// The dimension count is taken from lengths.Length, so four or more dimensions go through
        /// this constructor.
        /// </summary>
        public SolbevanJITObjectRectangle(ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType componentType, int[] lengths) : base(ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntime.GetObjectRectangleType(componentType, lengths.Length), lengths)
        {
            elements = new object[GetSize()];
        }

        public object Get(int i1, int i2)
        {
            Check(i1, i2);
            int baseIndex = GetBaseIndex(i1, i2);
            return elements[baseIndex];
        }

        public object Get(int i1, int i2, int i3)
        {
            Check(i1, i2, i3);
            int baseIndex = GetBaseIndex(i1, i2, i3);
            return elements[baseIndex];
        }

        public object Get(int[] indexes)
        {
            Check(indexes);
            int baseIndex = GetBaseIndex(indexes);
            return elements[baseIndex];
        }

        /// <summary>
        /// Returns the value it stored, so a caller can use the assignment as an expression.
        /// </summary>
        public object Set(int i1, int i2, object value_ren)
        {
            Check(i1, i2);
            int baseIndex = GetBaseIndex(i1, i2);
            elements[baseIndex] = value_ren;
            return value_ren;
        }

        public object Set(int i1, int i2, int i3, object value_ren)
        {
            Check(i1, i2, i3);
            int baseIndex = GetBaseIndex(i1, i2, i3);
            elements[baseIndex] = value_ren;
            return value_ren;
        }

        public object Set(int[] indexes, object value_ren)
        {
            Check(indexes);
            int baseIndex = GetBaseIndex(indexes);
            elements[baseIndex] = value_ren;
            return value_ren;
        }
    }
}
