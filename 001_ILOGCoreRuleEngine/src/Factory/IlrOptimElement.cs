/*
 * Abstract base for an optimization element over reflected members: subclasses say which method it
 * wraps, whether it is a finder or a hasher and which classes it applies to, while this class
 * holds the shared flags and the member mapping. Configuration runs through the setters after
 * construction, and SetMapping must come before GetArgumentNumber, which reads the array length
 * directly. GetKeyIntDomain turns one mapped member's bounded domain into an integer range, giving
 * null when the mapping, domain, bounds or member type do not allow one.
 */
using ILOG.CoreRuleEngine.Bom;
using System;
using System.ComponentModel;


namespace ILOG.CoreRuleEngine.Factory
{
    [System.Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract class IlrOptimElement
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal ILOG.CoreRuleEngine.Factory.IlrReflectMember[] mapping;

        /// <summary>
        /// No setter in this class, so it stays false unless a subclass or code in the same
        /// assembly sets it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal bool unary;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal bool constant;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal bool accurate;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal bool inequalitySupported;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public abstract IlrReflectMethod GetMethod();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public abstract bool IsFinder();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public abstract bool IsHasher();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public abstract bool IsApplicable
            (IlrReflectClass clazz);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrOptimElement()
        {
            mapping = null;
            unary = false;
            constant = false;
            accurate = false;
            inequalitySupported = false;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetMapping
            (IlrReflectMember[] mapping_0)
        {
            // The array is stored by reference, so later changes by the caller show here and
            // through GetFieldMapping.
            mapping = mapping_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetConstant
            (bool constant_0)
        {
            constant = constant_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetAccurate
            (bool accurate_0)
        {
            accurate = accurate_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetInequalitySupported
            (bool inequalitySupported_0)
        {
            inequalitySupported = inequalitySupported_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsUnary()
        {
            return unary;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsConstant()
        {
            return constant;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsAccurate()
        {
            return accurate;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsInequalitySupported()
        {
            return inequalitySupported;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrReflectMember[] GetFieldMapping()
        {
            return mapping;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int[] GetKeyIntDomain
            (int mappingIx)
        {
            int[] result = null;
            object lowerValue = null;
            object higherValue = null;
            // An index past the end gives null, but a negative index reaches mapping[mappingIx]
            // and throws IndexOutOfRangeException.
            if (mapping == null || mappingIx >= mapping.Length)
            {
                return null;
            }
            IlrReflectMember ilrReflectMember = mapping[mappingIx];
            System.Type nativeClass = ilrReflectMember.GetMemberType().GetNativeClass();
            ILOG.CoreRuleEngine.Bom.IlrDomain domain = ilrReflectMember.GetDomain();
            // Only a bounded domain whose two bounds are both actual values yields a range; any
            // other domain, or a bound of another kind, leaves both values null and the result
            // null.
            if (domain is ILOG.CoreRuleEngine.Bom.IlrBoundedDomain)
            {
                ILOG.CoreRuleEngine.Bom.IlrBoundedDomain ilrBoundedDomain = (ILOG.CoreRuleEngine.Bom.IlrBoundedDomain)domain;
                ILOG.CoreRuleEngine.Bom.IlrAbstractValue lowerBound = ilrBoundedDomain.GetLowerBound();
                ILOG.CoreRuleEngine.Bom.IlrAbstractValue higherBound = ilrBoundedDomain.GetHigherBound();
                if (lowerBound is ILOG.CoreRuleEngine.Bom.IlrActualValue && higherBound is ILOG.CoreRuleEngine.Bom.IlrActualValue)
                {
                    lowerValue = ((ILOG.CoreRuleEngine.Bom.IlrActualValue)lowerBound).GetValue();
                    higherValue = ((ILOG.CoreRuleEngine.Bom.IlrActualValue)higherBound).GetValue();
                }
            }
            // A null actual value on either side also gives null.
            if (lowerValue != null && higherValue != null)
            {
                // Integral types convert directly; a long bound outside the int range makes
                // Convert.ToInt32 throw OverflowException. Any other type, such as char or
                // decimal, matches neither branch and gives null.
                if (nativeClass == typeof(byte) || nativeClass == typeof(short) || nativeClass == typeof(int) || nativeClass == typeof(long))
                {
                    result = new int[2]
                        {
                            System.Convert.ToInt32(lowerValue),
                            System.Convert.ToInt32(higherValue)
                        };
                }
                else if (nativeClass == typeof(float) || nativeClass == typeof(double))
                {
                    // Floating bounds are widened outward to whole numbers so the integer range
                    // still covers the domain: [1.5, 3.2] becomes [1, 4], and [-2.5, -0.5] becomes
                    // [-3, 0]. A result outside the int range throws OverflowException.
                    double floorValue = System.Math.Floor(System.Convert.ToDouble(lowerValue));
                    double ceilingValue = System.Math.Ceiling(System.Convert.ToDouble(higherValue));
                    double? boxedFloor = new System.Nullable<double>(floorValue);
                    double? boxedCeiling = new System.Nullable<double>(ceilingValue);
                    result = new int[2]
                        {
                            System.Convert.ToInt32(boxedFloor),
                            System.Convert.ToInt32(boxedCeiling)
                        };
                }
            }
            return result;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetArgumentNumber()
        {
            // Throws NullReferenceException when no mapping has been set, unlike GetKeyIntDomain,
            // which returns null in that case.
            return mapping.Length;
        }
    }
}
