/*
 * Presents generic-class information from an underlying model through the composite model's
 * proxies. Queries are forwarded to the wrapped info, and any classes or types it returns are
 * swapped for their proxies. Binding finds the underlying instance whose proxied type parameters
 * equal the requested ones, wraps it in a class proxy, and caches that proxy in a map keyed by the
 * underlying instance. The definition's proxy creates the map and hands it to every instance proxy
 * built from it, so they all share one cache. Listing instances reports only the proxies bound so
 * far.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory.Proxy
{

[Serializable]
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrGenericClassInfoProxy : ILOG.CoreRuleEngine.Bom.IlrClass_Constants.IlrGenericClassInfo
{
  /// <summary>
  /// Model used to turn underlying classes and types into their proxies.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]  
  internal IlrCompositeReflect compositeModel;

  [EditorBrowsable(EditorBrowsableState.Never)]  
  internal ILOG.CoreRuleEngine.Bom.IlrClass_Constants.IlrGenericClassInfo info;

  /// <summary>
  /// Cache from an underlying generic instance to its class proxy, shared by reference between a
  /// definition proxy and the instance proxies it creates.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]  
  internal IDictionary genericInstanceProxies;

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal IlrGenericClassInfoProxy(IlrCompositeReflect compositeReflect, ILOG.CoreRuleEngine.Bom.IlrClass_Constants.IlrGenericClassInfo genericInfo)
  {
    this.compositeModel = compositeReflect;
    this.info = genericInfo;
    this.genericInstanceProxies = new Hashtable();
  }

  /// <summary>
  /// Builds the info for a bound instance: it keeps the definition's model and cache but wraps the
  /// instance's own generic info.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal IlrGenericClassInfoProxy(IlrGenericClassInfoProxy definitionInfo, ILOG.CoreRuleEngine.Bom.IlrClass_Constants.IlrGenericClassInfo genericInfo)
  {
    this.compositeModel = definitionInfo.compositeModel;
    this.info = genericInfo;
    this.genericInstanceProxies = definitionInfo.genericInstanceProxies;
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual ILOG.CoreRuleEngine.Bom.IlrClass BindGenericParameters(ILOG.CoreRuleEngine.Bom.IlrType[] parameters)
  {
    // Linear scan over the underlying instances; the first one whose type parameters compare equal
    // wins, and null is returned when none match or the list is empty.
    IList list = info.GetInstances();
    ILOG.CoreRuleEngine.Bom.Util.IlrGenericParameters left = new ILOG.CoreRuleEngine.Bom.Util.IlrGenericParameters(parameters);
    for (int count = list.Count, i = 0; i < count; i++)
    {
      ILOG.CoreRuleEngine.Bom.IlrClass instance = (ILOG.CoreRuleEngine.Bom.IlrClass) list[i];
      // The comparison is made on the proxies of the instance's type parameters, not on the
      // underlying types.
      ILOG.CoreRuleEngine.Bom.IlrType[] typeProxy = compositeModel.GetTypeProxies(instance.GetGenericInfo().GetTypeParameters());
      ILOG.CoreRuleEngine.Bom.Util.IlrGenericParameters right = new ILOG.CoreRuleEngine.Bom.Util.IlrGenericParameters(typeProxy);
      if (left.Equals(right))
      {
        // Reusing a cached proxy means binding the same parameters twice yields the same IlrClass
        // object.
        ILOG.CoreRuleEngine.Bom.IlrClass result = (ILOG.CoreRuleEngine.Bom.IlrClass) ILOG.J2CsMapping.Collections.Collections.Get(genericInstanceProxies, instance);
        if (result != null)
        {
          return result;
        }
        // The new instance proxy gets an info proxy that shares this cache, so binding through it
        // finds the same entries.
        result = (ILOG.CoreRuleEngine.Bom.IlrClass) new IlrClassProxy(compositeModel, new IlrGenericClassInfoProxy(this, instance.GetGenericInfo()), instance);
        ILOG.J2CsMapping.Collections.Collections.Put(genericInstanceProxies, instance, result);
        return result;
      }
    }
    return null;
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual ILOG.CoreRuleEngine.Bom.IlrClass GetGenericDefinition()
  {
    return (ILOG.CoreRuleEngine.Bom.IlrClass) compositeModel.GetClassProxy(info.GetGenericDefinition());
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual ILOG.CoreRuleEngine.Bom.IlrClass GetRawClass()
  {
    return (ILOG.CoreRuleEngine.Bom.IlrClass) compositeModel.GetClassProxy(info.GetRawClass());
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual ILOG.CoreRuleEngine.Bom.IlrType[] GetTypeParameters()
  {
    return compositeModel.GetTypeProxies(info.GetTypeParameters());
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual bool IsFullyBound()
  {
    return info.IsFullyBound();
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual ILOG.CoreRuleEngine.Bom.IlrType MapParameter(ILOG.CoreRuleEngine.Bom.IlrType originParameter)
  {
    // Returns the given type unchanged; no substitution happens at this level.
    return originParameter;
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual bool IsGenericDefinition()
  {
    return info.IsGenericDefinition();
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual IList GetInstances()
  {
    // Copies the cache values, so only instances already bound through BindGenericParameters
    // appear, and changing the returned list leaves the cache untouched.
    return new ArrayList(genericInstanceProxies.Values);
  }

}

}
