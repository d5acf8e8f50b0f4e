namespace Ilog.Rules.Objectfactory
{
    /// <summary> <code>IlrAbstractClassnameAndValue</code> is an abstract class that
    /// represents an object produced by a <code>IlrObjectReader</code>.
    /// </summary>
    /// <seealso cref="IlrObjectFactory">
    /// </seealso>
    /// <seealso cref="IlrClassnameAndCollectionValue">
    /// </seealso>
    /// <seealso cref="IlrClassnameAndComplexValue">
    /// </seealso>
    /// <seealso cref="IlrClassnameAndDirectValue">
    /// </seealso>
    /// <seealso cref="IlrClassnameAndMapValue">
    /// </seealso>
    /// <seealso cref="IlrIncrementalObjectFactory">
    /// </seealso>
    public abstract class IlrAbstractClassnameAndValue
    {
        /// <summary>
        /// Set once at construction; every subclass pairs this class name with its own kind of
        /// value.
        /// </summary>
        private readonly string classname;

        protected internal IlrAbstractClassnameAndValue(string classname)
        {
            this.classname = classname;
        }

        public string GetClassname()
        {
            return classname;
        }
    }
}
