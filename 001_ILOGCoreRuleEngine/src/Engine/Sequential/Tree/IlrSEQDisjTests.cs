/*
 * A multi-way test node: a singly linked list of entries, each pairing a runtime test with its own
 * true tree, plus one false tree for the node as a whole. AddEntry prepends, so the most recently
 * added entry sits at index 0. The copy and replace-at-index constructors build new nodes that
 * share list links with their source instead of copying the whole list, which leaves the source
 * unchanged. The nested Iterator walks that list link by link and counts positions.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree {
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.J2CsMapping.Util;

[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class IlrSEQDisjTests : IlrSEQTree {
    /// <summary>
    /// Head of the entry list; null when there are no entries.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrSEQDisjTests.EntryLink links;
    /// <summary>
    /// Entry count, raised by AddEntry and copied unchanged by the copy and replace constructors.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private int size;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrSEQTree falseTree;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrSEQDisjTests() {
        links = null;
        size = 0;
        falseTree = null;
    }

    /// <summary>
    /// Shares the source's whole chain, so the two nodes hold the same entries. A later AddEntry on
    /// either node prepends a new link and leaves the other's list as it was, but setters on a
    /// shared Entry affect both.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrSEQDisjTests(IlrSEQDisjTests source) {
        links = source.links;
        size = source.size;
        falseTree = source.falseTree;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrSEQDisjTests(IlrSEQDisjTests source, int index_0, IlrRtTest test_1, IlrSEQTree trueTree_2) : this(source, index_0, new IlrSEQDisjTests.Entry(test_1, trueTree_2)) {
    }

    /// <summary>
    /// Replaces, rather than inserts, the entry at index_0; the size copied from source stays
    /// correct because the count does not change.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrSEQDisjTests(IlrSEQDisjTests source, int index_0, IlrSEQDisjTests.Entry entry) : this(source) {
        if (index_0 == 0) {
            // At index 0 only the head link is new, and the rest of the source chain is reused.
            links = new IlrSEQDisjTests.EntryLink(entry, links.tail);
        } else {
            // For a later position, the links before index_0 are copied and everything after it is
            // shared. With source [A, B, C] and index 1, A is copied, link stops at B, and the
            // result is [A', X, C], where C is the same link object as in source.
            IlrSEQDisjTests.EntryLink newLinks = null;
            IlrSEQDisjTests.EntryLink last = null;
            IlrSEQDisjTests.EntryLink link = source.links;
            // index_0 must be less than the source's entry count, since the loop follows tail with
            // no null check.
            for (; index_0 != 0; index_0--) {
                IlrSEQDisjTests.EntryLink newLink = new IlrSEQDisjTests.EntryLink(link.head, null);
                if (last == null) {
                    last = newLink;
                    newLinks = newLink;
                } else {
                    last.tail = newLink;
                    last = newLink;
                }
                link = link.tail;
            }
            // Skips the replaced entry at link by attaching the new entry straight to link.tail.
            last.tail = new IlrSEQDisjTests.EntryLink(entry, link.tail);
            links = newLinks;
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrSEQDisjTests.Iterator GetIterator() {
        return new IlrSEQDisjTests.Iterator(links, 0);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public int GetEntryCount() {
        return size;
    }

    /// <summary>
    /// Walks index_0 links from the head, so index 0 is the most recently added entry; the index
    /// must lie within the count, as no bounds check is made.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrSEQDisjTests.Entry GetEntry(int index_0) {
        IlrSEQDisjTests.EntryLink link = links;
        for (; index_0 != 0; index_0--) {
            link = link.tail;
        }
        return link.head;
    }

    /// <summary>
    /// Prepends in constant time without touching existing links, which is what keeps the sharing
    /// done by the constructors above intact.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public void AddEntry(IlrSEQDisjTests.Entry entry) {
        links = new IlrSEQDisjTests.EntryLink(entry, links);
        size++;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrSEQDisjTests.Entry AddEntry(IlrRtTest test_0, IlrSEQTree trueTree_1) {
        IlrSEQDisjTests.Entry entry = new IlrSEQDisjTests.Entry(test_0, trueTree_1);
        AddEntry(entry);
        return entry;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrSEQTree GetFalseTree() {
        return falseTree;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public void SetFalseTree(IlrSEQTree tree) {
        falseTree = tree;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Accept(IlrSEQTreeVisitor visitor) {
        visitor.Visit(this);
    }

    /// <summary>
    /// One alternative of the test node, a test and the subtree tied to it; it is mutable and may
    /// be reachable from several nodes through shared links.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class Entry {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrRtTest test;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQTree trueTree;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Entry() : this((IlrRtTest) null, (IlrSEQTree) null) {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Entry(IlrRtTest test_0, IlrSEQTree trueTree_1) {
            this.test = test_0;
            this.trueTree = trueTree_1;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrRtTest GetTest() {
            return test;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetTest(IlrRtTest test_0) {
            this.test = test_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQTree GetTrueTree() {
            return trueTree;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetTrueTree(IlrSEQTree tree) {
            trueTree = tree;
        }
    }

    /// <summary>
    /// List cell whose head is the entry and whose tail is the rest of the chain. Its fields are
    /// public, which lets the constructors above build and splice chains directly.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class EntryLink {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQDisjTests.Entry head;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQDisjTests.EntryLink tail;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public EntryLink() : this((IlrSEQDisjTests.Entry) null, (IlrSEQDisjTests.EntryLink) null) {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public EntryLink(IlrSEQDisjTests.Entry head_0, IlrSEQDisjTests.EntryLink tail_1) {
            this.head = head_0;
            this.tail = tail_1;
        }
    }

    /// <summary>
    /// Cursor over the link chain that tracks the position alongside the link; GetIterator starts
    /// it at the head with index 0.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class Iterator {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQDisjTests.EntryLink link;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int index;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Iterator() : this((IlrSEQDisjTests.EntryLink) null, 0) {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Iterator(IlrSEQDisjTests.EntryLink link_0, int index_1) {
            this.link = link_0;
            this.index = index_1;
        }

        /// <summary>
        /// False once the cursor has run past the last link, and false from the start for an empty
        /// list.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool HasEntry() {
            return link != null;
        }

        /// <summary>
        /// Must be called only while HasEntry is true, since it reads link.tail.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Next() {
            link = link.tail;
            index++;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQDisjTests.Entry GetEntry() {
            return link.head;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetIndex() {
            return index;
        }

        /// <summary>
        /// Compares link identity, not position. Two iterators over different nodes that share a
        /// tail reach each other at the first shared link, and two finished iterators, both at
        /// null, always match.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool Reaches(IlrSEQDisjTests.Iterator other) {
            return link == other.link;
        }
    }
}
}
