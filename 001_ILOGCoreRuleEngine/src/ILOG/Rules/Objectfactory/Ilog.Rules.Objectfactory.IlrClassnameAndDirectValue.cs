namespace Ilog.Rules.Objectfactory
{
    /// <summary> <code>IlrClassnameAndDirectValue</code> is an
    /// <code>IlrAbstractClassnameAndValue</code> that represents either a built-in
    /// Java object or an object represented by a symbolic constant.
    /// </summary>
    /// <seealso cref="IlrObjectFactory">
    /// </seealso>
    /// <seealso cref="IlrAbstractClassnameAndValue">
    /// </seealso>
    public class IlrClassnameAndDirectValue:IlrAbstractClassnameAndValue
    {
        /// <summary>
        /// May hold either a built-in value or a symbolic constant; the reference is stored as
        /// given.
        /// </summary>
        private readonly object value_ren;


        public IlrClassnameAndDirectValue(string classname, object value)
            : base(classname)
        {
            this.value_ren = value;
        }

        public object GetValue()
        {
            return value_ren;
        }
    }
}
