/*
 * Holds the type arguments of one generic use. It can say whether that list can run as it is,
 * compare two lists position by position, and print the list as a generic signature. The
 * constructor stores the array reference it is given, and GetTypeParameters returns that same
 * array. A caller that changes the array therefore changes this object's hash, equality and
 * executability too.
 */
using System;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Util {

    using ILOG.CoreRuleEngine.Bom.Util;

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Serializable]
    public class IlrGenericParameters
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        readonly ILOG.CoreRuleEngine.Bom.IlrType[] typeParameters;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrGenericParameters(ILOG.CoreRuleEngine.Bom.IlrType[] typeParameters)
        {
            this.typeParameters = typeParameters;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ILOG.CoreRuleEngine.Bom.IlrType[] GetTypeParameters()
        {
            return typeParameters;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsExecutable()
        {
            // A list is executable when no argument is a type variable or a wildcard and every
            // generic class argument is fully bound. A class with null generic info is not generic
            // and passes, and so does any other kind of type. An empty list is executable.
            foreach (ILOG.CoreRuleEngine.Bom.IlrType typeParameter in typeParameters)
            {
                if (typeParameter is ILOG.CoreRuleEngine.Bom.IlrClass)
                {
                    ILOG.CoreRuleEngine.Bom.IlrGenericInfo genericInfo = ((ILOG.CoreRuleEngine.Bom.IlrClass)typeParameter).GetGenericInfo();
                    if (genericInfo != null && !genericInfo.IsFullyBound())
                        return false;
                } 
                else if (typeParameter is ILOG.CoreRuleEngine.Bom.IlrTypeVariable)
                    return false;
                else if (typeParameter is ILOG.CoreRuleEngine.Bom.IlrWildcardType)
                    return false;
            }
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetHashCode()
        {
            int hashCode = 0;
            // The sum ignores order, so [A, B] and [B, A] hash alike while Equals still tells them
            // apart. Equal lists always give equal sums. Overflow wraps, as addition is unchecked
            // by default.
            for (int i = typeParameters.Length, j = 0; j < i; j++)
            {
                hashCode += typeParameters[j].GetHashCode();
            }
            return hashCode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool Equals(System.Object obj)
        {
            // The same reference returns true at once, and null or any other type fails the is
            // test and returns false. Otherwise the lengths must match and then each position must
            // match by the elements' own Equals.
            if (this == obj)
                return true;
            if (!(obj is IlrGenericParameters))
                return false;
            IlrGenericParameters other = (IlrGenericParameters) obj;
            int i = typeParameters.Length;
            if (i != other.typeParameters.Length)
                return false;
            for (int j = 0; j < i; j++)
            {
                if (!typeParameters[j].Equals(other.typeParameters[j]))
                    return false;
            }
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.String ToString()
        {
            ILOG.CoreRuleEngine.Bom.Util.IlrClassUtilities.GenericSignatureWriter writer = 
                new ILOG.CoreRuleEngine.Bom.Util.IlrClassUtilities.GenericSignatureWriter(null);
            writer.Write(typeParameters);
            return writer.ToString();
        }
    }
}
