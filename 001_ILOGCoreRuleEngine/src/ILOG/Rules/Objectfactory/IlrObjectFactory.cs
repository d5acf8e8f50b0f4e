/*
 * Builds objects from class names and values. A factory lists the signatures it accepts for a
 * class name, names one as default, and creates an instance from a classname-and-value pair in a
 * context. The context provides an error manager, reads nested objects through a given factory,
 * and holds a per-class-name signature registry. A signature gives its kind and its parameters,
 * split into mandatory and optional.
 */
namespace Ilog.Rules.Objectfactory {
    using System.Collections.Generic;

    public interface IlrObjectFactory {
        ICollection<IlrObjectFactorySignature> GetSignatures(string classname);

        IlrObjectFactorySignature GetDefaultSignature(string classname);

        object CreateInstance(IlrObjectFactoryContext context, IlrAbstractClassnameAndValue classnameAndValue);
    }

    public interface IlrObjectFactoryContext {
        ILOG.CoreRuleEngine.Base.IlrErrorManager GetErrorManager();

        object ReadObject(object instance, IlrAbstractClassnameAndValue classnameAndValue, IlrObjectFactory factory);

        void AddSignature(string classname, IlrObjectFactorySignature signature);

        void RemoveSignature(string classname);

        IlrObjectFactorySignature GetSignature(string classname);
    }

    public interface IlrObjectFactorySignature {
        IlrObjectFactorySignature_Constants.Kind GetKind();

        IlrObjectFactoryParameter GetParameter(string name);

        ICollection<IlrObjectFactoryParameter> GetAllParameters();

        ICollection<IlrObjectFactoryParameter> GetMandatoryParameters();

        ICollection<IlrObjectFactoryParameter> GetOptionalParameters();
    }
}
