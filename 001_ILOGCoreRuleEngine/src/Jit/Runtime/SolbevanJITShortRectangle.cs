/*
 * Rectangular array of shorts stored flat, using the same Check-then-GetBaseIndex access pattern
 * as the object rectangle. Its two- and three-dimension descriptors come from the shared cache in
 * SolbevanJITRuntime, so all instances with one of those dimension counts share a single
 * descriptor, while four or more dimensions get a new descriptor each time.
 */
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
namespace ILOG.CoreRuleEngine.Jit.Runtime
{
    public class SolbevanJITShortRectangle : ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRectangle
  
    {
        private short[] elements;

        private SolbevanJITShortRectangle()
        {
            elements = null;
        }

        public SolbevanJITShortRectangle(int l1, int l2) : base(ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntime
  .GetShortRectangleType(2), l1, l2)
        {
            // Every slot starts at zero, the default value for short.
            elements = new short[GetSize()];
        }

        public SolbevanJITShortRectangle(int l1, int l2, int l3) : base(ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntime
  .GetShortRectangleType(3), l1, l2, l3)
        {
            elements = new short[GetSize()];
        }

        /// <summary>
        /// lengths.Length is the dimension count, so passing two lengths here reaches the same
        /// cached descriptor as the (l1, l2) constructor.
        /// </summary>
        public SolbevanJITShortRectangle(int[] lengths) : base(ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntime.GetShortRectangleType(lengths.Length), lengths)
        {
            elements = new short[GetSize()];
        }

        public short Get(int i1, int i2)
        {
            Check(i1, i2);
            int baseIndex = GetBaseIndex(i1, i2);
            return elements[baseIndex];
        }

        public short Get(int i1, int i2, int i3)
        {
            Check(i1, i2, i3);
            int baseIndex = GetBaseIndex(i1, i2, i3);
            return elements[baseIndex];
        }

        public short Get(int[] indexes)
        {
            Check(indexes);
            int baseIndex = GetBaseIndex(indexes);
            return elements[baseIndex];
        }

        public short Set(int i1, int i2, short
  value_ren)
        {
            Check(i1, i2);
            int baseIndex = GetBaseIndex(i1, i2);
            elements[baseIndex] = value_ren;
            return value_ren;
        }

        public short Set(int i1, int i2
  , int i3, short value_ren)
        {
            Check(i1, i2, i3);
            int baseIndex = GetBaseIndex(i1, i2, i3);
            elements[baseIndex] = value_ren;
            return value_ren;
        }

        /// <summary>
        /// Returns the value it stored, so a caller can use the assignment as an expression.
        /// </summary>
        public short Set(int[] indexes, short
  value_ren)
        {
            Check(indexes);
            int baseIndex = GetBaseIndex(indexes);
            elements[baseIndex] = value_ren;
            return value_ren;
        }
    }
}
