using ILOG.CoreRuleEngine.Factory;
using System.Reflection;
using ILOG.J2CsMapping.Collections;

namespace Ilog.Rules.Inset
{
    /// <summary>The interface for getting a value thanks to a method.
    /// 
    /// </summary>
    internal abstract class IlrMethodGetter
    {
        /// <summary>
        /// The reflected method behind this getter; callers read its parameter types and use it
        /// when reporting errors.
        /// </summary>
        public MethodInfo meth;

        /// <summary>Gets a value, by calling a method with arguments. 
        /// 
        /// 
        /// param obj  The object from which the method is to be called.
        /// param args The method's arguments.
        /// return The object returned by the method on the object s.t. the method is applied on
        /// the object.
        /// </summary>
        public abstract object Get(object obj, object[] args);
    }
}
