/*
 * Exposes the generic information of one underlying method through the composite model, forwarding
 * queries to that method's generic info and returning proxies instead of underlying methods and
 * types. Every method result (a bound instance, the instance list, the raw method) is produced the
 * same way. The code fetches the class proxy for the wrapped method's declaring class and asks it
 * for the method proxy of the underlying result. No cache is kept here; proxy identity depends on
 * what the class proxy returns.
 */
using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory.Proxy
{

[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrGenericMethodInfoProxy : ILOG.CoreRuleEngine.Bom.IlrMethod_Constants.IlrGenericMethodInfo
{
  [EditorBrowsable(EditorBrowsableState.Never)]  
  internal IlrCompositeReflect compositeModel;

  /// <summary>
  /// The wrapped method; its declaring class selects the class proxy used to produce every method
  /// proxy returned here.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]  
  internal ILOG.CoreRuleEngine.Bom.IlrMethod realMethod;

  [EditorBrowsable(EditorBrowsableState.Never)]  
  internal ILOG.CoreRuleEngine.Bom.IlrMethod_Constants.IlrGenericMethodInfo info;

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal IlrGenericMethodInfoProxy(IlrCompositeReflect compositeReflect, ILOG.CoreRuleEngine.Bom.IlrMethod method)
  {
    this.compositeModel = compositeReflect;
    this.realMethod = method;
    // Captured once at construction, so later queries use this info object rather than asking the
    // method again.
    this.info = method.GetGenericInfo();
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual ILOG.CoreRuleEngine.Bom.IlrMethod BindGenericParameters(ILOG.CoreRuleEngine.Bom.IlrType[] parameters)
  {
    // The first instance whose proxied type parameters equal the requested ones is chosen; with no
    // match, or no instances, the result is null.
    IList instanceList = info.GetInstances();
    ILOG.CoreRuleEngine.Bom.Util.IlrGenericParameters left = new ILOG.CoreRuleEngine.Bom.Util.IlrGenericParameters(parameters);
    int num = instanceList.Count;
    int i = 0;
    while (i < num)
    {
      ILOG.CoreRuleEngine.Bom.IlrMethod method = (ILOG.CoreRuleEngine.Bom.IlrMethod) instanceList[i];
      ILOG.CoreRuleEngine.Bom.IlrType[] typeProxy = compositeModel.GetTypeProxies(method.GetGenericInfo().GetTypeParameters());
      ILOG.CoreRuleEngine.Bom.Util.IlrGenericParameters right = new ILOG.CoreRuleEngine.Bom.Util.IlrGenericParameters(typeProxy);
      if (left.Equals(right))
      {
        // The matching underlying method is returned as its method proxy, like
        // GetInstances and GetRawMethod.
        IlrClassProxy cls = (IlrClassProxy) compositeModel.GetClassProxy(realMethod.GetDeclaringClass());
        return cls.GetMethodProxy(method);
      }
      i++;
    }
    return null;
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
    // Hands back the given type unchanged.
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
    IlrClassProxy cls = (IlrClassProxy) compositeModel.GetClassProxy(realMethod.GetDeclaringClass());
    IList list = info.GetInstances();
    int count = list.Count;
    // Presized to the instance count; the result keeps the underlying order, with one method proxy
    // per instance.
    IList result = new ArrayList(count);
    for (int i = 0; (i < count); i++)
    {
      ILOG.J2CsMapping.Collections.Collections.Add(result, cls.GetMethodProxy((ILOG.CoreRuleEngine.Bom.IlrMethod) list[i]));
    }
    return result;
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual ILOG.CoreRuleEngine.Bom.IlrMethod GetRawMethod()
  {
    IlrClassProxy cls = (IlrClassProxy) compositeModel.GetClassProxy(realMethod.GetDeclaringClass());
    // The raw method is likewise resolved through the declaring class's proxy, not returned as the
    // underlying method.
    return cls.GetMethodProxy(info.GetRawMethod());
  }

}

}
