/*
 * Chains several IIterator sources into one iterator that yields each source's elements in the
 * order the sources were added. The sources sit in a list, and a cursor index marks the source
 * being drained. HasNext and Next both move that cursor forward past exhausted sources, so the
 * cursor only grows. A single object can be added by wrapping it in a one-element iterator.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Bom.Util {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrConcatenationIterator : IIterator {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IList subiters;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int iterIndex;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrConcatenationIterator() {
            iterIndex = 0;
            subiters = new ArrayList();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrConcatenationIterator(IIterator iter1, IIterator iter2) {
            iterIndex = 0;
            subiters = new ArrayList();
            AddSubIterator(iter1);
            AddSubIterator(iter2);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrConcatenationIterator(IIterator iter1, IIterator iter2, IIterator iter3) {
            iterIndex = 0;
            subiters = new ArrayList();
            AddSubIterator(iter1);
            AddSubIterator(iter2);
            AddSubIterator(iter3);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrConcatenationIterator(IIterator[] iters) {
            iterIndex = 0;
            subiters = new ArrayList();
            for (int i = 0; i < iters.Length; i++) {
                AddSubIterator(iters[i]);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IIterator GetSubIterator(int index) {
            // An out-of-range index gives null instead of throwing, and HasNext and Next also
            // guard against null.
            if (index < 0 || index >= subiters.Count) {
                return null;
            }
            else {
                return (IIterator)subiters[index];
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrConcatenationIterator AddSubIterator(IIterator iter) {
            if (iter != null) {
                Collections.Add((ICollection)subiters, iter);
            }
            return this;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrConcatenationIterator AddItem(object item) {
            if (item != null) {
                ArrayList list = new ArrayList();
                Collections.Add((ICollection)list, item);
                AddSubIterator(new IteratorAdapter(list.GetEnumerator()));
            }
            return this;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool HasNext() {
            // Skips empty sources. With sources [empty, {x}], the first call moves iterIndex from
            // 0 to 1 and returns true.
            while ((iterIndex < subiters.Count)) {
                IIterator iter = GetSubIterator(iterIndex);
                if (iter != null && iter.HasNext()) {
                    return true;
                }
                iterIndex++;
            }
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual object Next() {
            // Returns null once every source is exhausted rather than throwing, and a null element
            // from a source looks the same.
            while ((iterIndex < subiters.Count)) {
                IIterator iter = GetSubIterator(iterIndex);
                if (iter != null && iter.HasNext()) {
                    return iter.Next();
                }
                iterIndex++;
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Remove() {
            throw new NotSupportedException();
        }
    }
}
