/*
 * Base for loop nodes that iterate over a runtime collection value. It adds the collection to the
 * index and body, which it passes on to the base loop tree; IlrSEQValueCollect, for example,
 * passes all three through.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    /// <summary>Is the superclass of all loop trees on values.</summary>
    /// <seealso cref="IlrSEQValueForeach"> </seealso>

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrSEQValueLoopTree : IlrSEQLoopTree
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtValue collection;

        /// <summary>
        /// This chains to index -1 with a null collection and body, so a subclass can fill them in
        /// later, for example through SetCollection.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQValueLoopTree() : this(-1, null, null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQValueLoopTree(int index, IlrRtValue collection, IlrSEQTree body) : base(index, body)
        {
            // The collection is stored as given, and null is not rejected.
            this.collection = collection;
        }

        /// <summary>Returns the collection.</summary>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtValue GetCollection()
        {
            return this.collection;
        }

        /// <summary>Sets the collection.</summary>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetCollection(IlrRtValue collection)
        {
            this.collection = collection;
        }
    }
}
