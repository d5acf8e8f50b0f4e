/*
 * Holds an array creation: the array type, an optional component type expression, and a list of
 * length expressions. The node's type is the stored array type itself, not derived from the
 * lengths. The lengths list is created lazily by AddLength or AddLengths and reset to null by
 * ClearLengths, so GetLengthCount reports 0 while it is null. IsComponentTypeRequired is static
 * and decides from an array type alone, without any node.
 */
using System.Collections.Generic;
using ILOG.J2CsMapping.Collections.Generics;

namespace ILOG.CoreRuleEngine.Jit.Lang
{
    public class SolbevanJITNewArrayExpr : SolbevanJITExpr
    {

        private SolbevanJITType arrayType;

        /// <summary>
        /// An expression, not a type object; it stays null until SetComponentType is called.
        /// </summary>
        private SolbevanJITExpr componentType;

        /// <summary>
        /// List[SolbevanJITExpr]
        /// </summary>
        private IList<SolbevanJITExpr> lengths;


        public SolbevanJITNewArrayExpr()
        {
            this.arrayType = null;
            this.componentType = null;
            this.lengths = null;
        }

        public SolbevanJITNewArrayExpr(SolbevanJITType arrayType)
        {
            this.arrayType = arrayType;
            this.componentType = null;
            this.lengths = null;
        }

        public SolbevanJITNewArrayExpr(SolbevanJITType arrayType, SolbevanJITExpr length)
            : this(arrayType)
        {
            this.AddLength(length);
        }

        public SolbevanJITNewArrayExpr(SolbevanJITType arrayType, SolbevanJITExpr[] lengths)
            : this(arrayType)
        {
            this.AddLengths(lengths);
        }

        /// <returns>SolbevanJITType</returns>
        public sealed override SolbevanJITType GetType()
        {
            return this.arrayType;
        }

        /// <returns>SolbevanJITType</returns>
        public SolbevanJITType GetArrayType()
        {
            return this.arrayType;
        }

        public void SetArrayType(SolbevanJITType arrayType)
        {
            this.arrayType = arrayType;
        }

        /// <returns>bool</returns>
        public static bool IsComponentTypeRequired(SolbevanJITType arrayType)
        {
            int dim = arrayType.GetDimensionCount();
            // Only arrays of more than one dimension can return true: 2 dimensions with a
            // reference component type give true, 2 with a non-reference one give false, and 1
            // dimension always gives false.
            if (dim > 1)
            {
                SolbevanJITReflect reflect = arrayType.GetReflect();
                SolbevanJITType elementType = arrayType.GetComponentType();
                return reflect.IsReferenceType(elementType);
            }
            return false;
        }

        /// <returns>SolbevanJITExpr</returns>
        public SolbevanJITExpr GetComponentType()
        {
            return this.componentType;
        }

        public void SetComponentType(SolbevanJITExpr componentType)
        {
            this.componentType = componentType;
        }

        /// <returns>int</returns>
        public int GetLengthCount()
        {
            if (this.lengths != null)
            {
                return this.lengths.Count;
            }
            return 0;
        }

        /// <returns>SolbevanJITExpr</returns>
        public SolbevanJITExpr GetLengthAt(int index)
        {
            // Throws if no length was ever added, because the list is still null; check
            // GetLengthCount first.
            return (SolbevanJITExpr)this.lengths[index];
        }

        public void ClearLengths()
        {
            this.lengths = null;
        }

        public void AddLength(SolbevanJITExpr length)
        {
            if (this.lengths == null)
            {
                this.lengths = new List<SolbevanJITExpr>();
            }
            this.lengths.Add(length);
        }

        public void AddLengths(SolbevanJITExpr[] lengths)
        {
            // A null array throws here; an empty array still leaves an empty, non-null list
            // behind.
            int length = lengths.Length;
            if (this.lengths == null)
            {
                this.lengths = new List<SolbevanJITExpr>();
            }
            for (int i = 0; i < length; i++)
            {
                SolbevanJITExpr l = lengths[i];
                this.lengths.Add(l);
            }
        }

        public sealed override void Accept(SolbevanJITExprVisitor visitor)
        {
            visitor.Visit(this);
        }

    }
}
