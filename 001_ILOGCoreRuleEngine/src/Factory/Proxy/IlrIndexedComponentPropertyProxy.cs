/*
 * Adapts an underlying indexed component property to the reflective indexer interface, on top of
 * the general component-property proxy. Its index parameters are rewritten as proxy handlers.
 * Everything argument-related (matching, counts, types, wildcard detection) is derived from that
 * rewritten list through GetParameters. The argument descriptor and the wildcard flag are computed
 * on first request and then kept, so they reflect the parameters as they were at that moment.
 * Reader and writer invokers come from the reflective read and write methods when those exist.
 */
using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory.Proxy
{

[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrIndexedComponentPropertyProxy : IlrComponentPropertyProxy, IlrReflectIndexedComponentProperty
{
  /// <summary>
  /// Built lazily from GetParameters by GetArgument; null means not built yet.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]  
  private IlrReflectArgument argument;

  /// <summary>
  /// Boxed bool used as a three-state cache: null until HasWildcardArgument first runs, then true
  /// or false.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]  
  private object hasWildcardArgument;

  [EditorBrowsable(EditorBrowsableState.Never)]  
  private ILOG.CoreRuleEngine.Bom.IlrIndexedComponentProperty indexedProperty;

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal IlrIndexedComponentPropertyProxy(IlrCompositeReflect compositeModel, ILOG.CoreRuleEngine.Bom.IlrIndexedComponentProperty property): base(compositeModel, property)
  {
    this.indexedProperty = property;
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual ILOG.CoreRuleEngine.Bom.IlrIndexedComponentProperty GetXOMIndexedComponentProperty()
  {
    // Returns the proxy itself rather than the wrapped property, so callers keep working through
    // the proxy layer.
    return this;
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual IlrReflectClass GetIndexedType()
  {
    return (IlrReflectClass) compositeModel.GetTypeProxy(property.GetPropertyType());
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual IlrClassDriver_Constants.Invoker GetIndexedReaderInvoker()
  {
    IlrReflectMethod method = GetReflectReadMethod();
    // A property without a read method yields no reader invoker instead of failing.
    if (method != null)
    {
      return method.GetInvoker();
    }
    return null;
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual IlrClassDriver_Constants.Invoker GetIndexedWriterInvoker()
  {
    // Same rule for writing: with no write method the result is null.
    IlrReflectMethod method = GetReflectWriteMethod();
    if (method != null)
    {
      return method.GetInvoker();
    }
    return null;
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual bool Match(IlrReflectClass[] argumentTypes)
  {
    // Matching uses the regular match kind against the cached argument descriptor.
    return GetArgument().Match((ILOG.CoreRuleEngine.Bom.IlrType[]) argumentTypes, IlrReflectArgument.MatchKind.REGULAR);
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual IlrReflectArgument GetArgument()
  {
    if (argument == null)
    {
      argument = new IlrReflectArgument(GetParameters());
    }
    return argument;
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual int GetArgumentNumber()
  {
    // A null parameter list counts as zero arguments.
    IList param = GetParameters();
    if (param != null)
    {
      return param.Count;
    }
    return 0;
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual IlrReflectClass[] GetArgumentTypes()
  {
    return GetArgument().GetTypes();
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual IlrReflectClass GetLastArgumentType()
  {
    IlrReflectClass[] types = GetArgument().GetTypes();
    // Assumes at least one argument type: with an empty array the index is -1 and the access
    // throws.
    return types[types.Length - 1];
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual bool HasWildcardArgument()
  {
    if (hasWildcardArgument == null)
    {
      // Computed once; later changes to the parameters are not reflected.
      hasWildcardArgument = IlrXomUtilities.ComputeHasWildcardArgument(GetParameters()) ? true : false;
    }
    return (bool) hasWildcardArgument;
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual bool IsMostSpecific(IList indexers)
  {
    return IlrXomUtilities.IsMostSpecific(this, indexers);
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual bool IsMostSpecific(IList members, IlrReflectArgument.MatchKind matchKind)
  {
    return IlrXomUtilities.IsMostSpecific(this, members, matchKind);
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual IList GetIndexParameters()
  {
    IList param = indexedProperty.GetParameters();
    // Null and empty both give a count of zero, and in that case the original value, null or the
    // empty list, is returned as is.
    int proxies = param == null ? 0 : param.Count;
    if (proxies == 0)
    {
      return param;
    }
    IList result = new ArrayList(proxies);
    for (int i = 0; i < proxies; i++)
    {
      // Each parameter is wrapped in a handler typed as IlrParameter; for example, two underlying
      // parameters give a new two-element list of handlers in the same order.
      ILOG.J2CsMapping.Collections.Collections.Add(result, IlrProxyUtilities.CreatePolyvalentHandler(compositeModel, typeof(ILOG.CoreRuleEngine.Bom.IlrParameter), param[i]));
    }
    return result;
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual IList GetParameters()
  {
    // Routes every parameter-based member of this class through the proxied index parameters.
    return GetIndexParameters();
  }

}

}
