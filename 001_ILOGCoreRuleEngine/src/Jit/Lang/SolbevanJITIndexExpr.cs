/*
 * Holds an array element access: the array expression kept by the base class plus one or more
 * index expressions. The index list is created lazily by the first AddIndex or AddIndexes call and
 * dropped again by ClearIndexes, so GetIndexCount reports 0 whenever it is null. GetType compares
 * the number of indexes with the array type's dimension count to decide between an element and a
 * smaller array. The node is also a mutable expression, and the general Accept casts its visitor
 * to SolbevanJITMutableExprVisitor, so a visitor lacking that interface causes an
 * InvalidCastException.
 */
using System.Collections.Generic;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Collections.Generics;

namespace ILOG.CoreRuleEngine.Jit.Lang
{
    public class SolbevanJITIndexExpr : SolbevanJITArrayExpr, SolbevanJITMutableExpr
    {

        /// <summary>
        /// the index expressions of this index Expression
        /// </summary>
        private IList<SolbevanJITExpr> indexes;


        public SolbevanJITIndexExpr()
            : base()
        {
            this.indexes = null;
        }

        public SolbevanJITIndexExpr(SolbevanJITExpr array)
            : base(array)
        {
            this.indexes = null;
        }

        /// <summary>
        /// Chaining to the array-only constructor leaves the list null, and AddIndex then creates
        /// it with this single index.
        /// </summary>
        public SolbevanJITIndexExpr(SolbevanJITExpr array, SolbevanJITExpr index)
            : this(array)
        {
            this.AddIndex(index);
        }

        /// <param name="array"></param>
        /// <param name="indexes"> indexed expressions.</param>
        public SolbevanJITIndexExpr(SolbevanJITExpr array, SolbevanJITExpr[] indexes)
            : this(array)
        {
            this.AddIndexes(indexes);
        }

        /// <returns> SolbevanJITType of this index expression.</returns>
        public sealed override SolbevanJITType GetType()
        {
            SolbevanJITExpr array = this.GetArray();
            SolbevanJITType t = array.GetType();
            SolbevanJITType baseType = t.GetComponentType();
            int dim = t.GetDimensionCount();
            int index = this.GetIndexCount();
            // Dimensions left after indexing: for an array type with 3 dimensions and 1 index this
            // is 2, so the component type is turned into a 2-dimension array through
            // GetArrayType(2); with 2 indexes on 2 dimensions it is 0 and the component type
            // itself is returned.
            int nDimRes = dim - index;
            if (nDimRes == 0)
            {
                // explicit dereference
                return baseType;
            }
            SolbevanJITType resType = baseType.GetArrayType(nDimRes);
            return resType;
        }


        /// <returns> int, Returns the number of indexes of this expression.</returns>
        public int GetIndexCount()
        {
            if (this.indexes != null)
            {
                return this.indexes.Count;
            }
            return 0;
        }

        /// <param name="index"></param>
        /// <returns> SolbevanJITExpr, The indexed expression at index.</returns>
        public SolbevanJITExpr GetIndexAt(int index)
        {
            // Throws if no index was ever added, because the list is still null; check
            // GetIndexCount first.
            return (SolbevanJITExpr)this.indexes[index];
        }

        public void ClearIndexes()
        {
            this.indexes = null;
        }

        public void AddIndex(SolbevanJITExpr index)
        {
            if (this.indexes == null)
            {
                this.indexes = new List<SolbevanJITExpr>();
            }
            this.indexes.Add(index);
        }

        public void AddIndexes(SolbevanJITExpr[] indexes)
        {
            // A null array throws here; an empty array still leaves an empty, non-null list
            // behind.
            int length = indexes.Length;
            if (this.indexes == null)
            {
                this.indexes = new List<SolbevanJITExpr>();
            }
            for (int i = 0; i < length; i++)
            {
                SolbevanJITExpr index = indexes[i];
                this.indexes.Add(index);
            }
        }

        /// <seealso cref="SolbevanJITExpr.Accept(SolbevanJITExprVisitor)"/>
        public sealed override void Accept(SolbevanJITExprVisitor visitor)
        {
            ((SolbevanJITMutableExprVisitor)visitor).Visit(this);
        }

        /// <seealso cref="SolbevanJITMutableExpr.Accept(SolbevanJITMutableExprVisitor)"/>
        public void Accept(SolbevanJITMutableExprVisitor visitor)
        {
            visitor.Visit(this);
        }

    }
}
