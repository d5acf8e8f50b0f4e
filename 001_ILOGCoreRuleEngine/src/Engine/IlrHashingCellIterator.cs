/*
 * Walks every IlrCell held in a set of bucket lists, where each IlrList.Get() gives the head of a
 * singly linked chain followed through next. The static factories pick a variant: ArrayIterator
 * scans an array of lists, either over all indexes or over a range in either direction.
 * HashMapIterator scans the values of a Hashtable, and NILIterator yields nothing. Both scanning
 * variants find the next cell before it is asked for, so Next returns that cell and then looks
 * ahead, and HasNext only checks whether a cell was found. Neither scanning variant supports
 * Remove.
 */
using System;
using System.Collections;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine
{

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract class IlrHashingCellIterator : IIterator
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public abstract bool HasNext();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public abstract object Next();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public abstract void Remove();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal static IlrHashingCellIterator CreateIterator(IlrList[] memories)
        {
            return new ArrayIterator(memories);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal static IlrHashingCellIterator CreateIterator(IlrList[] memories, int firstIndex, int lastIndex, bool downIteration)
        {
            return new ArrayIterator(memories, firstIndex, lastIndex, downIteration);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal static IlrHashingCellIterator CreateIterator(Hashtable memories)
        {
            return new HashMapIterator(memories);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal static IlrHashingCellIterator CreateNILIterator()
        {
            return new NILIterator();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool HasNextCell()
        {
            return HasNext();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrCell NextCell()
        {
            return (IlrCell)Next();
        }

        protected IlrHashingCellIterator()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private sealed class NILIterator : IlrHashingCellIterator
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public sealed override bool HasNext()
            {
                return false;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public sealed override object Next()
            {
                return null;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override void Remove()
            {
            }

            public NILIterator()
            {
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private sealed class ArrayIterator : IlrHashingCellIterator
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private const int NIL_INDEX = -1;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IlrList[] memories;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal int currentIndex;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal int lastIndex;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IlrCell currentCell;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal bool downIteration;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal ArrayIterator(IlrList[] memories)
            {
                this.memories = memories;
                currentIndex = 0;
                lastIndex = memories.Length - 1;
                downIteration = false;
                currentCell = memories[currentIndex].Get();
                if (currentCell == null)
                {
                    FindNext();
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal ArrayIterator()
            {
                currentIndex = NIL_INDEX;
                lastIndex = NIL_INDEX;
                currentCell = null;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal ArrayIterator(IlrList[] memories, int firstMemoryKey, int lastIndex, bool downIteration)
            {
                this.memories = memories;
                currentIndex = firstMemoryKey;
                this.lastIndex = lastIndex;
                this.downIteration = downIteration;
                // A start index outside the array leaves the iterator exhausted at once instead of
                // throwing.
                if (currentIndex >= 0 && currentIndex < memories.Length)
                {
                    currentCell = memories[currentIndex].Get();
                    if (currentCell == null)
                    {
                        FindNext();
                    }
                }
                else
                {
                    currentIndex = NIL_INDEX;
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal void FindNextMemoryKey()
            {
                if (downIteration)
                {
                    if (currentIndex > lastIndex)
                    {
                        currentIndex--;
                    }
                    else
                    {
                        currentIndex = NIL_INDEX;
                    }
                }
                else if (currentIndex < lastIndex)
                {
                    currentIndex++;
                }
                else
                {
                    currentIndex = NIL_INDEX;
                }
                if (currentIndex != NIL_INDEX)
                {
                    currentCell = memories[currentIndex].Get();
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void FindNext()
            {
                if (currentCell != null)
                {
                    currentCell = currentCell.next;
                }
                else
                {
                    FindNextMemoryKey();
                }
                // A null cell means either an empty bucket, which is skipped, or the end of the
                // scan, which NIL_INDEX signals.
                while (currentCell == null)
                {
                    if (currentIndex == NIL_INDEX)
                    {
                        return;
                    }
                    FindNextMemoryKey();
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override bool HasNext()
            {
                return currentIndex != NIL_INDEX;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override object Next()
            {
                IlrCell cell = currentCell;
                FindNext();
                return cell;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override void Remove()
            {
                throw new System.NotSupportedException();
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private sealed class HashMapIterator : IlrHashingCellIterator
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal Hashtable memories;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IIterator memIterator;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IlrCell currentCell;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal HashMapIterator(Hashtable memories)
            {
                this.memories = memories;
                // The enumerator is taken once, here. A Hashtable enumerator throws if the table
                // changes while it is in use, so the memories must stay unchanged during
                // iteration. FindNext then moves to the first cell.
                memIterator = new IteratorAdapter(memories.Values.GetEnumerator());
                FindNext();
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void FindNext()
            {
                // currentCell is still null on the first call, so the loop pulls lists until one
                // of them has a head cell.
                if (currentCell != null)
                {
                    currentCell = currentCell.next;
                }
                while (currentCell == null)
                {
                    if (memIterator.HasNext())
                    {
                        IlrList list = (IlrList)memIterator.Next();
                        currentCell = list.Get();
                    }
                    else
                    {
                        // Leaves currentCell null so that HasNext reports the end.
                        currentCell = null;
                        return;
                    }
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override bool HasNext()
            {
                return currentCell != null;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override object Next()
            {
                IlrCell cell = currentCell;
                FindNext();
                return cell;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override void Remove()
            {
                throw new System.NotSupportedException();
            }
        }
    }
}
