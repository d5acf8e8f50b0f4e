/*
 * Runtime descriptor for a rectangular array: a component type plus a dimension count, with kind
 * RECTANGLE. SolbevanJITRuntime caches these per primitive component for two and three dimensions.
 */
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
namespace ILOG.CoreRuleEngine.Jit.Runtime
{
    public class SolbevanJITRectangleType : ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType
  
    {
        private ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType componentType;

        private int dimensionCount;

        /// <summary>
        /// Leaves both fields empty; only the public constructor sets them.
        /// </summary>
        private SolbevanJITRectangleType()
        {
            componentType = null;
            dimensionCount = 0;
        }

        public SolbevanJITRectangleType(ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType
  componentType, int dimensionCount)
        {
            this.componentType = componentType;
            this.dimensionCount = dimensionCount;
        }

        public int GetKind()
        {
            return ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType_Constants.RECTANGLE
  ;
        }

        public ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType GetComponentType(
  )
        {
            return componentType;
        }

        public int GetDimensionCount()
        {
            return dimensionCount;
        }

        /// <summary>
        /// A rectangle is a subtype only of another rectangle with the same dimension count whose
        /// component is a supertype of this one's component. A 2-D int rectangle checked against a
        /// 3-D int rectangle gives false, and any non-rectangle gives false.
        /// </summary>
        public virtual bool IsSubTypeOf(ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRuntimeType
  other)
        {
            if (other is ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRectangleType)
            {
                ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRectangleType otherRectangle = (
          ILOG.CoreRuleEngine.Jit.Runtime.SolbevanJITRectangleType)other;
                if (dimensionCount == otherRectangle.dimensionCount)
                {
                    return componentType.IsSubTypeOf(otherRectangle.componentType);
                }
            }
            return false;
        }
    }
}
