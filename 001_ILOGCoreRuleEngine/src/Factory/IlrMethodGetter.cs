/*
 * Pairs a method with its generated invoker delegate, both filled by IlrGetterGenerator.
 */
using System.Reflection;
namespace ILOG.CoreRuleEngine.Factory {
public class IlrMethodGetter {
    public MethodInfo meth;
    public MethodInvocation Method;
 }
}
