/*
 * Keeps a scoped table of keyed objects: AddObject appends the key to keysIndexed and stores the
 * value in objects, and EnterBlock and ExitBlock pair up through an internal stack of saved key
 * counts, so leaving a block drops the keys added since it was entered. Named marks hold shallow
 * copies of both collections, and BeginMark and EndMark swap such copies in as the live state. A
 * separate delayedObjects table keeps entries out of the scope until ActivateDelayedObjects moves
 * them in through AddObject. Reset clears all of it, including marks and open blocks.
 */
using ILOG.J2CsMapping.Collections;
using System;
using System.Collections;
using System.ComponentModel;


namespace ILOG.CoreRuleEngine.Factory
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrObjectStack
    {
        /// <summary>
        /// LIFO stack built on ArrayList: the last list element is the top, so Push appends and
        /// Peek and Pop work on index Count - 1.
        /// </summary>
        [System.Serializable]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal sealed class IlrStack : ArrayList
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IlrStack()
            {
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal object Push(object obj0)
            {
                ILOG.J2CsMapping.Collections.Collections.Add(this, obj0);
                return obj0;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal object Peek()
            {
                int count = Count;
                if (count == 0)
                {
                    throw new System.Exception();
                }
                return this[count - 1];
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal object Pop()
            {
                int count = Count;
                // An empty stack throws a plain System.Exception, which is where an ExitBlock
                // without a matching EnterBlock ends up.
                if (count == 0)
                {
                    throw new System.Exception();
                }
                return ILOG.J2CsMapping.Collections.Collections.RemoveAt(this, count - 1);
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal bool Empty()
            {
                return Count == 0;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal int Search(object obj0)
            {
                // Returns the 1-based distance from the top of the most recent equal element: with
                // 5 items and the last match at index 3 the result is 5 - 3 = 2, the top itself
                // gives 1, and no match gives -1.
                int index = LastIndexOf(obj0);
                if (index >= 0)
                {
                    return Count - index;
                }
                return -1;
            }
        }

        /// <summary>
        /// Insertion-ordered keys of the live scope; its length is the size GetSize reports, and
        /// the counts EnterBlock saves are positions in it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal System.Collections.ArrayList keysIndexed;

        /// <summary>
        /// Key-to-value table for the live scope; ExitBlock, marks and Reset keep it in step with
        /// keysIndexed.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal System.Collections.Hashtable objects;

        /// <summary>
        /// One saved keysIndexed count per open block, pushed by EnterBlock and popped by
        /// ExitBlock.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrObjectStack.IlrStack stack;

        /// <summary>
        /// Entries kept apart from the scope: GetObject does not see them until
        /// ActivateDelayedObjects copies them into objects.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Hashtable delayedObjects;

        /// <summary>
        /// Mark snapshots created by SetMark, looked up by name.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Hashtable marks;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrObjectStack()
        {
            marks = new System.Collections.Hashtable();
            delayedObjects = new System.Collections.Hashtable();
            stack = new IlrObjectStack.IlrStack();
            objects = new System.Collections.Hashtable(32);
            keysIndexed = new System.Collections.ArrayList(20);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetSize()
        {
            // Counts entries in keysIndexed, not entries in objects.
            return keysIndexed.Count;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsEmpty()
        {
            return GetSize() == 0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void AddObject(object key, object obj0)
        {
            // The key's position in keysIndexed is what ExitBlock compares with the count saved by
            // EnterBlock, so this list must be appended to on every add.
            ILOG.J2CsMapping.Collections.Collections.Add(keysIndexed, key);
            ILOG.J2CsMapping.Collections.Collections.Put(objects, key, obj0);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object GetObject(object key)
        {
            return ILOG.J2CsMapping.Collections.Collections.Get(objects, key);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object GetDelayedObject(object key)
        {
            // Reads only the delayed table; a key added through AddObject is not found here.
            return ILOG.J2CsMapping.Collections.Collections.Get(delayedObjects, key);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void AddDelayedObject(object key, object obj0)
        {
            ILOG.J2CsMapping.Collections.Collections.Put(delayedObjects, key, obj0);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Reset()
        {
            // Also empties the block stack, so an ExitBlock after Reset has no saved count to pop
            // and throws.
            ILOG.J2CsMapping.Collections.Collections.Clear(keysIndexed);
            objects.Clear();
            ILOG.J2CsMapping.Collections.Collections.Clear(stack);
            delayedObjects.Clear();
            marks.Clear();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void EnterBlock()
        {
            // Saves the current key count as the block boundary; with 3 keys this pushes 3, and
            // the matching ExitBlock trims the list back to 3.
            stack.Push(keysIndexed.Count);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrObjectStack.Mark GetMark
            (string name_0)
        {
            // Gives null for an unknown name; ContainsMark relies on that.
            return (IlrObjectStack.Mark)ILOG.J2CsMapping.Collections.Collections.Get(marks, name_0);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool ContainsMark
            (string name_0)
        {
            return !(GetMark(name_0) == null);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetMark
            (string name_0)
        {
            // Snapshots the current keysIndexed and objects by shallow copy; setting the same name
            // again replaces the earlier snapshot.
            ILOG.J2CsMapping.Collections.Collections.Put(marks, name_0, new IlrObjectStack.Mark(this, name_0));
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrObjectStack.Mark BeginMark
            (string name_0)
        {
            // This snapshot is taken before any switch, so handing it to EndMark later restores
            // the state that was live when BeginMark was called.
            IlrObjectStack.Mark current = new IlrObjectStack.Mark(this, null);
            IlrObjectStack.Mark existing = GetMark(name_0);
            // With no mark of that name the live state stays as it is and only the snapshot is
            // taken.
            if (existing != null)
            {
                // The named mark's stored collections are assigned by reference, so AddObject and
                // ExitBlock calls made before EndMark act on that mark's collections.
                keysIndexed = existing.markIndexedKeys;
                objects = existing.markObjects;
            }
            return current;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void EndMark
            (IlrObjectStack.Mark mark)
        {
            // Only keysIndexed and objects are replaced; the block stack and delayedObjects keep
            // their current contents.
            keysIndexed = mark.markIndexedKeys;
            objects = mark.markObjects;
        }

        public void ActivateDelayedObjects()
        {
            // Hashtable enumeration order is not defined, so the order in which delayed keys join
            // keysIndexed is not fixed; delayedObjects itself is left as it is.
            foreach (object obj in delayedObjects)
            {
                System.Collections.DictionaryEntry dictionaryEntry = (System.Collections.DictionaryEntry)obj;
                AddObject(dictionaryEntry.Key, dictionaryEntry.Value);
            }
        }

        public void ExitBlock()
        {
            // The saved count comes from the matching EnterBlock; if it is not below the current
            // size, for example after EndMark swapped in a shorter list, nothing is removed.
            int i = System.Convert.ToInt32(stack.Pop());
            // Removes the block's keys from objects and from keysIndexed, so GetSize no longer
            // includes them.
            if (i != keysIndexed.Count && i < keysIndexed.Count)
            {
                // With a saved count of 3 and 5 keys, the range covers indexes 3 and 4: both keys
                // leave objects first, then the list is cut back to 3 entries.
                foreach (object key in keysIndexed.GetRange(i, keysIndexed.Count - i))
                {
                    objects.Remove(key);
                }
                keysIndexed.RemoveRange(i, keysIndexed.Count - i);
            }
        }

        /// <summary>
        /// Snapshot built at construction from shallow copies of the owner's keysIndexed and
        /// objects, so later changes to the live collections do not show in it, while the stored
        /// keys and values are shared.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class Mark
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal string name;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal System.Collections.ArrayList markIndexedKeys;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal System.Collections.Hashtable markObjects;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal Mark(IlrObjectStack ilrObjectStack, string name_0)
            {
                outer_IlrObjectStack = ilrObjectStack;

                // name is null for the snapshots BeginMark returns.
                name = name_0;
                markIndexedKeys = (System.Collections.ArrayList)outer_IlrObjectStack.keysIndexed.Clone();
                markObjects = (System.Collections.Hashtable)outer_IlrObjectStack.objects.Clone();
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private IlrObjectStack outer_IlrObjectStack;
        }
    }
}
