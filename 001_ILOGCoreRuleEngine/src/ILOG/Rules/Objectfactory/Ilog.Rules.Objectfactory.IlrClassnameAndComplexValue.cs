using System.Collections.Generic;

namespace Ilog.Rules.Objectfactory
{
    /// <summary> <code>IlrClassnameAndComplexValue</code> is an
    /// <code>IlrAbstractClassnameAndValue</code> that represents a complex object
    /// built by a complex constructor or through setters.
    /// </summary>
    /// <seealso cref="IlrObjectFactory">
    /// </seealso>
    /// <seealso cref="IlrAbstractClassnameAndValue">
    /// </seealso>
    public class IlrClassnameAndComplexValue : IlrAbstractClassnameAndValue
    {
        /// <summary>
        /// Maps each member or parameter name to the nested value that rebuilds it, so a complex
        /// value forms a tree of values.
        /// </summary>
        internal IDictionary<string, IlrAbstractClassnameAndValue> values;

        public IlrClassnameAndComplexValue(string classname, IDictionary<string, IlrAbstractClassnameAndValue> values)
            : base(classname)
        {
            this.values = values;
        }

        public IDictionary<string, IlrAbstractClassnameAndValue> GetValues()
        {
            return values;
        }
    }
}
