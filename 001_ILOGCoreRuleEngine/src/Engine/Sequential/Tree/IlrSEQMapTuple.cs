/*
 * Holds a tree node that pairs an integer mapping array with a body subtree, and supplies static
 * checks that compare two mappings position by position. The mapping and the body are plain
 * settable fields that may be null. Accept passes the node to the visitor's map-tuple overload,
 * which is how IlrSEQMapTupleUnifier reaches the case where it merges two such nodes. That unifier
 * uses IsSubMappingOf to decide whether two map-tuple nodes can become one node.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQMapTuple : IlrSEQTree
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int[] mapping;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTree body;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQMapTuple() : this((int[])null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQMapTuple(int[] mapping_0) : this(mapping_0, (IlrSEQTree)null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQMapTuple(int[] mapping_0, IlrSEQTree body_1)
        {
            mapping = mapping_0;
            body = body_1;
        }

        /// <returns><code>True</code>, if <code>mapping</code> is the identity
        ///         mapping; <code>false</code>, otherwise.
        ///         <br>
        ///</br></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool IsIdentityMapping(int[] mapping_0)
        {
            // A null array throws NullReferenceException here. An empty array has no positions to
            // check, so it counts as the identity. Example: [0,1,2] is the identity, while [0,2,1]
            // fails at index 1 because the value there is 2.
            int count = mapping_0.Length;
            for (int index = 0; index < count; index++)
            {
                int value = mapping_0[index];
                if (value != index)
                {
                    return false;
                }

            }

            return true;
        }

        /// <returns><code>True</code>, if <code>first</code> is a submapping of
        ///         <code>second</code>; <code>false</code>, otherwise.
        ///         <br>
        ///</br></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool IsSubMappingOf(int[] first, int[] second)
        {
            int firstLength = first.Length;
            int secondLength = second.Length;
            // Only the shared prefix is compared, so first must be a prefix of second. [0,1]
            // against [0,1,2] passes the loop and then the length check, giving true. [0,1,2]
            // against [0,1] also passes the loop but fails the length check. [0,2] against [0,1,2]
            // fails at index 1.
            int commonLength = System.Math.Min(firstLength, secondLength);
            for (int index = 0; index < commonLength; index++)
            {
                int firstValue = first[index];
                int secondValue = second[index];
                if (firstValue != secondValue)
                {
                    return false;
                }

            }

            return firstLength <= secondLength;
        }

        /// <returns><code>True</code>, if <code>first</code> and
        ///         <code>second</code> are equivalent mappings; <code>false</code>,
        ///         otherwise.
        ///         <br>
        ///</br></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool IsMappingEquivalentTo(int[] first, int[] second)
        {
            int firstLength = first.Length;
            int secondLength = second.Length;
            // Unequal lengths rule out equivalence before any element is read. So [0,1] and
            // [0,1,2] are not equivalent here, even though the first is a submapping of the
            // second.
            if (firstLength != secondLength)
            {
                return false;
            }

            for (int index = 0; index < firstLength; index++)
            {
                int firstValue = first[index];
                int secondValue = second[index];
                if (firstValue != secondValue)
                {
                    return false;
                }

            }

            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int[] GetMapping()
        {
            return mapping;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetMapping(int[] mapping_0)
        {
            mapping = mapping_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree GetBody()
        {
            return body;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetBody(IlrSEQTree body_0)
        {
            body = body_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Accept(IlrSEQTreeVisitor visitor)
        {
            // The static type of this selects the visitor's IlrSEQMapTuple overload.
            visitor.Visit(this);
        }
    }
}
