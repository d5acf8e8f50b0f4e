/*
 * Context for building objects from classname-and-value trees. It owns a default error manager and
 * a registry of signatures keyed by class name. ReadObject passes each non-null value to the
 * factory together with this context.
 */
using System.Collections.Generic;

using ILOG.J2CsMapping.Collections.Generics;

using IlrErrorManager = ILOG.CoreRuleEngine.Base.IlrErrorManager;
using IlrDefaultErrorManager = ILOG.CoreRuleEngine.Base.IlrDefaultErrorManager;


namespace Ilog.Rules.Objectfactory
{
    public class IlrObjectFactoryGraphContext:IlrObjectFactoryContext
    {
        internal IlrErrorManager errorManager;

        internal IDictionary<string, IlrObjectFactorySignature> name2Signature;

        public IlrObjectFactoryGraphContext()
        {
            errorManager = new IlrDefaultErrorManager();
            name2Signature = new Dictionary<string, IlrObjectFactorySignature>();
        }

        public virtual IlrErrorManager GetErrorManager()
        {
            return errorManager;
        }

        /// <summary>
        /// Returns null for a null classnameAndValue without calling the factory; otherwise the
        /// result comes from factory.CreateInstance, with this object passed as the context.
        /// </summary>
        public virtual object ReadObject(object instance, IlrAbstractClassnameAndValue classnameAndValue,
                                         IlrObjectFactory factory)
        {
            if (classnameAndValue == null)
            {
                return null;
            }
            return factory.CreateInstance(this, classnameAndValue);
        }

        public virtual void AddSignature(string classname, IlrObjectFactorySignature signature)
        {
            Collections.Put(name2Signature, classname, signature);
        }

        public virtual void RemoveSignature(string classname)
        {
            Collections.Remove(name2Signature, classname);
        }

        public virtual IlrObjectFactorySignature GetSignature(string classname)
        {
            return (IlrObjectFactorySignature)Collections.Get(name2Signature, classname);
        }
    }
}
