namespace ILOG.Rules.BusinessModel
{
    /// <summary>
    /// A collection of type references accessible by an integer index or by the type full name.
    /// </summary>
    public class BomTypeRefCollection : IndexedCollection<BomTypeRef>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public BomTypeRefCollection()
            : base(delegate(BomTypeRef typeRef)
            {
                // The full name is the lookup key, so two references with the same full name share
                // a key.
                return typeRef.FullName;
            })
        { }
    }
}
