using System;

namespace Ilog.Rules.Objectfactory
{
    /// <summary> Thrown by a <code>IlrObjectFactory</code> when the
    /// <code>IlrAbstractClassnameAndValue</code> has a classname that is not known by
    /// the factory.
    /// </summary>
    /// <seealso cref="IlrAbstractClassnameAndValue">
    /// </seealso>
    [Serializable]
    public class IlrUnknownClassException : Exception
    {
        /// <summary> Constructs an exception for a classname that is not known by the
        /// factory.
        /// 
        /// </summary>
        /// <param name="classname">An unknown classname.
        /// </param>
        public IlrUnknownClassException(string classname)
            : base("Unknown class " + classname)
        {
            // Kept so that callers can read the offending class name without parsing the message.
            this.classname = classname;
        }

        internal string classname;

        /// <summary> Returns the unknown classname.
        /// 
        /// </summary>
        /// <returns> The unknown classname.
        /// </returns>
        public string GetClassname()
        {
            return classname;
        }
    }
}
