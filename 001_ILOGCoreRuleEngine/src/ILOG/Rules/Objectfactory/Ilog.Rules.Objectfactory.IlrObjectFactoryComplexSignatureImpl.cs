/*
 * Describes a complex object-factory signature built from a collection of parameters. The
 * constructor indexes the parameters by name for GetParameter. It splits them into mandatory ones,
 * kept in input order, and optional ones, sorted by name with ParameterNameComparer, and then
 * builds allParameters from these two lists. The getters return the stored lists themselves, so
 * changes made through them reach the signature.
 */
using System;
using System.Collections.Generic;

using ILOG.J2CsMapping.Collections.Generics;


namespace Ilog.Rules.Objectfactory
{
    public class IlrObjectFactoryComplexSignatureImpl:IlrObjectFactorySignature
    {
        internal IDictionary<string, IlrObjectFactoryParameter> name2ParameterMap;

        internal IList<IlrObjectFactoryParameter> mandatoryParameters;

        internal IList<IlrObjectFactoryParameter> optionalParameters;

        internal IList<IlrObjectFactoryParameter> allParameters;

        public IlrObjectFactoryComplexSignatureImpl(ICollection<IlrObjectFactoryParameter> parameters)
        {
            name2ParameterMap = new Dictionary<string, IlrObjectFactoryParameter>();
            mandatoryParameters = new List<IlrObjectFactoryParameter>();
            optionalParameters = new List<IlrObjectFactoryParameter>();
            // Example: the input c (optional), a (mandatory), b (optional) gives the mandatory
            // list [a] and, after the sort, the optional list [b, c].
            foreach (IlrObjectFactoryParameter parameter in parameters)
            {
                Collections.Put(name2ParameterMap, parameter.GetName(), parameter);
                if (parameter.IsMandatory())
                {
                    Collections.Add(mandatoryParameters, parameter);
                }
                else
                {
                    Collections.Add(optionalParameters, parameter);
                }
            }
            Collections.Sort(optionalParameters, new ParameterNameComparer());
            // allParameters starts as a copy of the mandatory list, so the mandatory parameters
            // come first.
            allParameters = new List<IlrObjectFactoryParameter>(mandatoryParameters);
            Collections.AddAll(optionalParameters, allParameters);
        }

        public virtual IlrObjectFactorySignature_Constants.Kind GetKind()
        {
            return IlrObjectFactorySignature_Constants.Kind.COMPLEX;
        }

        public virtual IlrObjectFactoryParameter GetParameter(string name)
        {
            return (IlrObjectFactoryParameter)Collections.Get(name2ParameterMap, name);
        }

        public virtual ICollection<IlrObjectFactoryParameter> GetAllParameters()
        {
            return allParameters;
        }

        public virtual ICollection<IlrObjectFactoryParameter> GetMandatoryParameters()
        {
            return mandatoryParameters;
        }

        public virtual ICollection<IlrObjectFactoryParameter> GetOptionalParameters()
        {
            return optionalParameters;
        }

        public sealed class ParameterNameComparer : IComparer<IlrObjectFactoryParameter>
        {
            public int Compare(IlrObjectFactoryParameter o1, IlrObjectFactoryParameter o2)
            {
                // Ordinal comparison sorts by character codes, so "Zip" comes before "amount".
                return string.CompareOrdinal(o1.GetName(), o2.GetName());
            }
        }
    }
}
