using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    /// <summary>Does a collect on values.</summary>

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQValueCollect : IlrSEQValueLoopTree
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList collectors;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool isSingle;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQValueCollect() : this(-1, null, null, false)
        {
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQValueCollect(int index, IlrRtValue collection, IlrSEQTree body, bool isSingle) : base(index,
            collection, body)
        {
            // Starts empty on every construction path, so GetCollectorCount is 0 and GetCollectors
            // returns an empty array until collectors are added.
            this.collectors = new System.Collections.ArrayList();
            this.isSingle = isSingle;
        }

        /// <summary>Returns the number of collectors in the list.</summary>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetCollectorCount()
        {
            return this.collectors.Count;
        }

        /// <summary>Returns the specified collector in the list.</summary>
        /// <param name="index">The index of the collector to get</param>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQCollector GetCollector(int index)
        {
            // An index outside 0 to count minus 1 throws, as ArrayList indexing does.
            return (IlrSEQCollector) this.collectors[index];
        }

        /// <summary>Returns all the collectors in the list.</summary>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQCollector[] GetCollectors()
        {
            int count = this.collectors.Count;
            IlrSEQCollector[] template = new IlrSEQCollector[count];
            // The template is sized to the count so the returned array has no spare slots; it is a
            // new array, so changing it does not change the list.
            IlrSEQCollector[] rc = (IlrSEQCollector[]) Collections.ToArray(this.collectors, template);
            return rc;
        }

        /// <summary>Adds a collector to the list.</summary>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddCollector(IlrSEQCollector collector)
        {
            // No check for duplicates or null is made here; the same collector added twice is
            // listed twice, and the writer prints both.
            Collections.Add(this.collectors, collector);
        }

        /// <summary>Returns whether the collect must be a single or can have several occurences.
        /// </summary>
        /// <returns>true if the collect must be a single</returns>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsSingle()
        {
            return this.isSingle;
        }

        /// <summary>Sets whether the collect must be a single or can have several occurences.
        /// </summary>
        /// <param name="on">true if the collect must be a single</param>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetSingle(bool on)
        {
            this.isSingle = on;
        }

        /// <seealso cref="IlrSEQTree.Accept(IlrSEQTreeVisitor)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQTreeVisitor visitor)
        {
            // Sealed so every value collect reaches the visitor's value collect overload.
            visitor.Visit(this);
        }
    }

}
