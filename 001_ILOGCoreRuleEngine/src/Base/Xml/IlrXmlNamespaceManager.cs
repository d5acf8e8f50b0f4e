/*
 * Keeps a two-way mapping between XML namespace prefixes and namespace URIs in two hashtables that
 * each write updates together. It also hands out generated prefixes built from a root string and a
 * running counter. GetNewPrefix reuses a namespace's existing prefix or picks the first free
 * generated one, and Reset empties both maps and restarts the counter.
 */
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Base.Xml
{
  /// <exclude/>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrXmlNamespaceManager
  {

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal int counter;

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal Hashtable namespaceFromPrefix;

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal Hashtable prefixFromNamespace;

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrXmlNamespaceManager()
    {
      prefixFromNamespace = new Hashtable();
      namespaceFromPrefix = new Hashtable();
      counter = 0;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void AddNamespace(string prefix, string ns)
    {
      // Both maps are written so that GetNamespace and GetPrefix stay inverse lookups of each
      // other.
      Collections.Put(namespaceFromPrefix, prefix, ns);
      Collections.Put(prefixFromNamespace, ns, prefix);
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string GetNamespace(string prefix)
    {
      return (string)Collections.Get(namespaceFromPrefix, prefix);
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string GetPrefix(string ns)
    {
      return (string)Collections.Get(prefixFromNamespace, ns);
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IIterator IteratePrefix()
    {
      // Yields prefixes only, taken from the keys of the prefix-to-namespace map, in hashtable
      // order rather than the order they were added.
      return new IteratorAdapter(new ListSet(namespaceFromPrefix.Keys).GetEnumerator());
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string GetNewPrefix(string ns, string rootPrefix)
    {
      string p = GetPrefix(ns);
      if (p != null)
        return p;

      // Tries root plus counter and skips names already bound to some namespace: with root "ns",
      // counter 0 and "ns0" taken, it registers "ns1" and leaves the counter at 2.
      p = rootPrefix + (counter++); 
      while (GetNamespace(p) != null)
        p = rootPrefix + (counter++);
      AddNamespace(p, ns);
      return p;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Reset()
    {
      namespaceFromPrefix.Clear();
      prefixFromNamespace.Clear();
      counter = 0;
    }
  }
}
