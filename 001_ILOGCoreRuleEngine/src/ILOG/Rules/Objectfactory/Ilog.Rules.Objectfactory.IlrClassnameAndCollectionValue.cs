using System.Collections;

namespace Ilog.Rules.Objectfactory
{
    /// <summary> <code>IlrClassnameAndCollectionValue</code> is an
    /// <code>IlrAbstractClassnameAndValue</code> that represents a collection (e.g.,
    /// an array).
    /// </summary>
    /// <seealso cref="IlrObjectFactory">
    /// </seealso>
    /// <seealso cref="IlrAbstractClassnameAndValue">
    /// </seealso>
    public class IlrClassnameAndCollectionValue:IlrAbstractClassnameAndValue
    {
        /// <summary>
        /// The collection is kept by reference, so changes the caller makes later are visible
        /// through GetValues.
        /// </summary>
        private readonly ICollection values;

        public IlrClassnameAndCollectionValue(string classname, ICollection values)
            : base(classname)
        {
            this.values = values;
        }

        public ICollection GetValues()
        {
            return values;
        }
    }
}
