using System.Collections;

namespace Ilog.Rules.Objectfactory
{
    /// <summary> <code>IlrClassnameAndMapValue</code> is an
    /// <code>IlrAbstractClassnameAndValue</code> that represents a map.
    /// </summary>
    /// <seealso cref="IlrObjectFactory">
    /// </seealso>
    /// <seealso cref="IlrAbstractClassnameAndValue">
    /// </seealso>
    public class IlrClassnameAndMapValue:IlrAbstractClassnameAndValue
    {
        /// <summary>
        /// The map is kept by reference, so changes the caller makes later are visible through
        /// GetMap.
        /// </summary>
        private readonly IDictionary map;

        public IlrClassnameAndMapValue(string classname, IDictionary map)
            : base(classname)
        {
            this.map = map;
        }

        public IDictionary GetMap()
        {
            return map;
        }
    }
}
