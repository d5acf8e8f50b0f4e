/*
 * Keeps one entry per user class together with the objects supplied for it, and maps a rule's
 * class to one of those entries. Entries are found by class identity or by list position.
 * SetInstances appends unknown classes at the end, so positions already handed out stay valid.
 * GetMatch links this to IlrUserDiscMem: it returns the position of the exact class, or of the
 * most specific registered supertype, and says whether instances there need an extra type test.
 */
using System;
using System.Collections;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Util;


using ILOG.CoreRuleEngine.Inset;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;


namespace ILOG.CoreRuleEngine.Engine
{
  using System;
  using System.Collections;
  using ILOG.J2CsMapping.IO;
  using IlrReflectClass = ILOG.CoreRuleEngine.Factory.IlrReflectClass;
  using IlrClass = ILOG.CoreRuleEngine.Bom.IlrClass;

  [Serializable]
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  internal sealed class IlrUserInstances
  {
    /// <summary>
    /// Pairs a class with its instance array; instances stays null until a SetInstances call fills
    /// it.
    /// </summary>
    internal class Item
    {
      internal IlrReflectClass clazz;
      internal Object[] instances;

      internal Item(IlrReflectClass clazz)
      {
        this.clazz = clazz;
      }
    } //class Item

    /// <summary>
    /// Entries are only appended here, in the constructor and in SetInstances, and an entry's
    /// position is the index used by Match and GetInstances(int).
    /// </summary>
    private ArrayList items;

    internal IlrUserInstances(IList classes)
    {
      items = new ArrayList();
      for (int i = 0, csize = classes.Count; i < csize; ++i)
        Collections.Add(items, new Item((IlrReflectClass)classes[i]));
    }

    /// <summary>
    /// Classes are compared by reference, so two distinct reflect objects for the same type count
    /// as different entries.
    /// </summary>
    private Item GetItem(IlrReflectClass clazz)
    {
      for (int i = 0, csize = items.Count; i < csize; ++i)
      {
        Item item = (Item)items[i];
        if (item.clazz == clazz)
          return item;
      }
      return null;
    }

    private int GetItemIndex(IlrReflectClass clazz)
    {
      for (int i = 0, csize = items.Count; i < csize; ++i)
      {
        Item item = (Item)items[i];
        if (item.clazz == clazz)
          return i;
      }
      return -1;
    }

    /// <summary>
    /// Copies a collection into an array and drops null elements; for example {a, null, b} becomes
    /// [a, b].
    /// </summary>
    private Object[] ToArray(ICollection col)
		{
			IIterator it = new IteratorAdapter(col.GetEnumerator());
			IlrVector res = new IlrVector(10);
			while(it.HasNext())
			{
				Object obj = it.Next();
				if(obj != null)
                    res.AddElement(obj);
			}
			return res.ToArray();
		}

    internal IlrReflectClass[] GetClasses()
    {
      int size = items.Count;
      IlrReflectClass[] classes = new IlrReflectClass[size];
      for (int i = 0; i < size; i++)
        classes[i] = ((Item)items[i]).clazz;
      return classes;
    }

    /// <summary>
    /// Returns null for an entry whose instances were never set; an index outside the list throws.
    /// </summary>
    internal Object[] GetInstances(int index)
    {
      return ((Item)items[index]).instances;
    }

    internal Object[] GetInstances(IlrReflectClass clazz)
    {
      Item item = GetItem(clazz);
      return item == null ? null : item.instances;
    }

    /// <summary>
    /// A class not yet present gets a new entry appended at the end, so existing indexes do not
    /// shift.
    /// </summary>
    internal void SetInstances(IlrReflectClass clazz, Object[] instances)
    {
      Item item = GetItem(clazz);
      if (item == null)
      {
        item = new Item(clazz);
        Collections.Add(items, item);
      }
      item.instances = instances;
    }

    /// <summary>
    /// Replaces the instances at an existing position and never adds an entry.
    /// </summary>
    internal void SetInstances(int index, Object[] instances)
    {
      Item item = (Item)items[index];
      item.instances = instances;
    }

    internal void SetInstances(IlrReflectClass clazz, ICollection col)
    {
      SetInstances(clazz, ToArray(col));
    }

    /// <summary>
    /// Collects the registered classes that clazz can be assigned to, that is clazz itself and its
    /// supertypes, in registration order.
    /// </summary>
    private IlrVector GetPossibleMatches(IlrReflectClass clazz)
    {
      IlrReflectClass[] candidates = GetClasses();
      int count = candidates.Length;
      IlrVector res = new IlrVector(3);
      for (int i = 0; i < count; i++)
      {
        if (candidates[i].IsAssignableFrom(clazz))
          res.AddElement(candidates[i]);
      }
      return res;
    }

    /// <summary>
    /// True when no other class in the vector is a subtype of clazz.
    /// </summary>
    private static bool IsMostSpecific(IlrReflectClass clazz, IlrVector vector)
		{
			for (int i = vector.Size(); --i >= 0; )
			{
				IlrReflectClass c = (IlrReflectClass)vector.ElementAt(i);
				if (clazz != c && clazz.IsAssignableFrom(c))
					return false;
			}
			return true;
		}

    internal class Match
    {
      internal int index;
      internal bool needsInstanceOf;

      public Match()
      {
        needsInstanceOf = false;
      }
    }//class Match
    /// <summary>
    /// Example: A and B are registered, B derives from A, and clazz C derives from B. The exact
    /// lookup fails, and the candidates are [A, B]. A is rejected because B is assignable to A, so
    /// B is chosen. Returns null when no registered class is a supertype. needsInstanceOf is set
    /// only when clazz is a class and the chosen entry is an interface.
    /// </summary>
    internal Match GetMatch(IlrReflectClass clazz)
    {
      Match m = new Match();
      m.index = GetItemIndex(clazz);
      if (m.index != -1)
        return m;
      IlrVector vector = GetPossibleMatches(clazz);
      int count = vector.Size();
      if (count == 0)
        return null;
      IlrReflectClass mostSpecific = null;
      for (int i = 0; i < count; i++)
      {
        IlrReflectClass c = (IlrReflectClass)vector.ElementAt(i);
        if (IsMostSpecific(c, vector))
        {
          mostSpecific = c;
          break;
        }
      }
      // Fallback used when no candidate passes IsMostSpecific.
      if (mostSpecific == null)
        mostSpecific = (IlrReflectClass)vector.ElementAt(0);
      m.index = GetItemIndex(mostSpecific);
      m.needsInstanceOf = (!clazz.IsInterface() && mostSpecific.IsInterface());
      return m;
    }
  }//class
}//namespace
