/*
 * A growable object array with an explicit count. Elements sit in slots 0 to elementCount - 1, and
 * the removal and shrink methods null out the slots they vacate. Growth goes through
 * EnsureCapacity, either by a fixed step or by doubling. Lookups compare by reference.
 */
using System;

namespace ILOG.CoreRuleEngine.Engine
{
  using System;
  using ILOG.J2CsMapping.IO;

  [Serializable]
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class IlrVector
  {
    /// <summary>
    /// Backing array; its length is the capacity, not the size.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal Object[] elementData;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal int elementCount;
    /// <summary>
    /// Fixed growth step; a value of 0 or less makes EnsureCapacity double the capacity instead.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal int capacityIncrement;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal IlrVector(int initialCapacity, int capacityIncrement)
    {
      elementData = new Object[initialCapacity];
      this.capacityIncrement = capacityIncrement;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal IlrVector(int initialCapacity)
      : this(initialCapacity, 0)
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal IlrVector()
      : this(10)
    {
    }

    /// <summary>
    /// The target must hold at least Size() elements, or Array.Copy throws.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal void CopyInto(Object[] anArray)
    {
      System.Array.Copy(elementData, 0, anArray, 0, elementCount);
    }

    /// <summary>
    /// Returns a new array of exactly Size() elements.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal Object[] ToArray()
    {
      Object[] res = new Object[elementCount];
      System.Array.Copy(elementData, 0, res, 0, elementCount);
      return res;
    }

    /// <summary>
    /// Returns the backing array itself, not a copy, including unused slots; writes through it
    /// change the vector.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal Object[] Array()
    {
      return elementData;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal int Capacity()
    {
      return elementData.Length;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal int Size()
    {
      return elementCount;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal bool IsEmpty()
    {
      return elementCount == 0;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal bool Contains(Object elem)
    {
      return IndexOf(elem, 0) >= 0;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal int IndexOf(Object elem)
    {
      return IndexOf(elem, 0);
    }

    /// <summary>
    /// Uses == on object, which is reference identity rather than Equals, so an equal but distinct
    /// string is not found. The search starts at index and returns -1 when nothing matches.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal int IndexOf(Object elem, int index)
    {
      for (int i = index; i < elementCount; i++)
        if (elem == elementData[i])
          return i;
      return -1;
    }

    /// <summary>
    /// On an empty vector the start index is -1, the loop never runs, and the result is -1.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal int LastIndexOf(Object elem)
    {
      return LastIndexOf(elem, elementCount - 1);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal int LastIndexOf(Object elem, int index)
    {
      for (int i = index; i >= 0; i--)
      {
        if (elem == elementData[i])
          return i;
      }
      return -1;
    }

    /// <summary>
    /// The index is checked only against the capacity, so reading between Size() and the capacity
    /// returns that slot's content instead of failing.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal Object ElementAt(int index)
    {
      return elementData[index];
    }

    /// <summary>
    /// Has no empty check, unlike LastElement: on an empty vector it returns whatever slot 0 holds,
    /// or throws if the capacity is zero.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal Object FirstElement()
    {
      return elementData[0];
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal Object LastElement()
    {
      if (elementCount == 0)
        throw new InvalidOperationException();
      return elementData[elementCount - 1];
    }

    /// <summary>
    /// Does not change the count, so writing past Size() stores a value that the count does not
    /// cover.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal void SetElementAt(Object obj, int index)
    {
      elementData[index] = obj;
    }

    /// <summary>
    /// Example: with count 5 and index 1, j = 3 moves slots 2–4 down to 1–3, then slot 4 is cleared
    /// so it holds no reference. With index count - 1, j = 0 and the method only clears the slot.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal void RemoveElementAt(int index)
    {
      int j = elementCount - index - 1;
      if (j > 0)
      {
        System.Array.Copy(elementData, index + 1, elementData, index, j);
      }
      elementCount--;
      elementData[elementCount] = null;
    }

    /// <summary>
    /// index may equal Size() to append. Otherwise slots index to count - 1 shift right by one; for
    /// example, count 3 and index 1 copy two elements from slot 1 to slot 2.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal void InsertElementAt(Object obj, int index)
    {
      EnsureCapacity(elementCount + 1);
      System.Array.Copy(elementData, index, elementData, index + 1, elementCount - index);
      elementData[index] = obj;
      elementCount++;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal void AddElement(Object obj)
    {
      EnsureCapacity(elementCount + 1);
      int i;
      i = elementCount++;
      elementData[i] = obj;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal bool RemoveElement(Object obj)
    {
      int i = IndexOf(obj);
      if (i >= 0)
      {
        RemoveElementAt(i);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Clears the references so removed objects can be collected; the capacity stays the same.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal void RemoveAllElements()
    {
      for (int i = 0; i < elementCount; i++)
        elementData[i] = null;
      elementCount = 0;
    }

    /// <summary>
    /// Example: capacity 10, increment 0, need 11 gives 20; increment 4 gives 14; need 25 from 10
    /// with doubling gives 20, which is below 25, so 25 is used. A capacity of 0 doubles to 0, so
    /// minCapacity wins.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal void EnsureCapacity(int minCapacity)
    {
      int oldCapacity = elementData.Length;
      if (minCapacity > oldCapacity)
      {
        Object[] oldData = elementData;
        int newCapacity = (capacityIncrement > 0) ?
                            (oldCapacity + capacityIncrement) : (oldCapacity * 2);
        if (newCapacity < minCapacity)
        {
          newCapacity = minCapacity;
        }
        elementData = new Object[newCapacity];
        System.Array.Copy(oldData, 0, elementData, 0, elementCount);
      }
    }

    /// <summary>
    /// Shrinks the capacity to the count; an empty vector gets a zero-length array, and the next
    /// add then grows it through the minCapacity rule.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal void TrimToSize()
    {
      int s = elementData.Length;
      if (elementCount < s)
      {
        Object[] tmp = elementData;
        elementData = new Object[elementCount];
        System.Array.Copy(tmp, 0, elementData, 0, elementCount);
      }
    }

    /// <summary>
    /// Growing exposes the slots past the old count, normally null; shrinking nulls the discarded
    /// slots.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal void SetSize(int newSize)
    {
      if (newSize > elementCount)
      {
        EnsureCapacity(newSize);
      }
      else
      {
        for (int i = newSize; i < elementCount; i++)
          elementData[i] = null;
      }
      elementCount = newSize;
    }
  }//class
}//namespace
