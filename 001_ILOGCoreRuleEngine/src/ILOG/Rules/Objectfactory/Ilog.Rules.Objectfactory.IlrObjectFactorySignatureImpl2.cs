/*
 * A signature that carries only a kind and has no parameters: GetParameter returns null for any
 * name, and all three parameter collections are empty.
 */
using System.Collections.Generic;

using ILOG.J2CsMapping.Collections.Generics;
using IlrObjectFactorySignature_Constants = Ilog.Rules.Objectfactory.IlrObjectFactorySignature_Constants;

namespace Ilog.Rules.Objectfactory
{
    public class IlrObjectFactorySignatureImpl2:IlrObjectFactorySignature
    {
        /// <summary>
        /// Set once by the constructor and returned unchanged by GetKind.
        /// </summary>
        private IlrObjectFactorySignature_Constants.Kind kind;

        public IlrObjectFactorySignatureImpl2(IlrObjectFactorySignature_Constants.Kind kind)
        {
            this.kind = kind;
        }

        public virtual IlrObjectFactorySignature_Constants.Kind
            GetKind()
        {
            return kind;
        }

        public virtual IlrObjectFactoryParameter GetParameter(string name)
        {
            return null;
        }

        public virtual ICollection<IlrObjectFactoryParameter> GetAllParameters()
        {
            // Each call returns the EmptyList helper's result, so callers have no parameters to
            // iterate.
            return Collections.EmptyList<IlrObjectFactoryParameter>();
        }

        public virtual ICollection<IlrObjectFactoryParameter> GetMandatoryParameters()
        {
            return Collections.EmptyList<IlrObjectFactoryParameter>();
        }

        public virtual ICollection<IlrObjectFactoryParameter> GetOptionalParameters()
        {
            return Collections.EmptyList<IlrObjectFactoryParameter>();
        }
    }
}
