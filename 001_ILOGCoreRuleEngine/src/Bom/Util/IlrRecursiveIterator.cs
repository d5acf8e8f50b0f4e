/*
 * Walks a tree of iterators depth-first, in pre-order. Subclasses supply a root iterator and, for
 * each element returned, an optional sub-iterator over that element's children. Next returns every
 * element, including those that have children. It then either descends by pushing the current
 * iterator on a stack, or pops back past exhausted iterators, so HasNext only needs to test the
 * current one. The root iterator is created lazily, on the first HasNext or Next call.
 */
#pragma warning disable 109

namespace ILOG.CoreRuleEngine.Bom.Util
{
	using System;
	using IIterator = global::ILOG.J2CsMapping.Collections.IIterator;
	using System.ComponentModel;

    /// <summary>
	/// A recursive iterator uses iterators that can be descended recursively as
	/// long as <code>hasNext</code> returns <code>true</code>.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrRecursiveIterator : IIterator {

        /// <summary>
		/// Field initDone.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private bool initDone;

        /// <summary>
		/// Field iter.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IIterator iter;

        /// <summary>
		/// Field stack.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private System.Collections.Stack stack;

		[EditorBrowsable(EditorBrowsableState.Never)]
        protected internal abstract IIterator GetRootIterator();

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal abstract IIterator GetSubIterator(object node);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRecursiveIterator() {
            stack = null;
            iter = null;
            initDone = false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void Init() {
            // Runs only once; if the root is null, HasNext stays false and Next returns null.
            if (!initDone) {
                initDone = true;
                iter = GetRootIterator();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool HasNext() {
            Init();
            return iter != null && iter.HasNext();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Next() {
            Init();
            // At the end, Next returns null instead of throwing, and a null element is never
            // descended.
            object o = (iter != null && iter.HasNext()) ? iter.Next() : null;
            if (o != null) {
                IIterator subiter = GetSubIterator(o);
                // An empty sub-iterator is not pushed, so its node is treated like a leaf.
                if (subiter != null && subiter.HasNext()) {
                    if (stack == null) {
                        stack = new System.Collections.Stack();
                    }
                    stack.Push(iter);
                    iter = subiter;
                } else {
                    // Example: returning the last leaf two levels down pops twice, through the
                    // exhausted parent iterator, back to the exhausted root.
                    while (!iter.HasNext() && stack != null && stack.Count != 0) {
                        iter = (IIterator) stack.Pop();
                    }
                }
            }
            return o;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Remove() {
            throw new global::System.NotSupportedException();
        }

    }

}
