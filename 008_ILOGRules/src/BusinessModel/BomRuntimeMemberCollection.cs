namespace ILOG.Rules.BusinessModel
{
    /// <summary>
    /// Represents a collection of BOM runtime member instances that identifies the members
    /// by their unique names.
    /// </summary>
    public class BomRuntimeMemberCollection : IndexedCollection<BomRuntimeMember>
    {
        /// <summary>
        /// Constructs an empty <see cref="BomRuntimeMemberCollection"/> instance.
        /// </summary>
        /// <seealso cref="BomRuntimeMemberCollection.EmptyRuntimeMembers"/>
        public BomRuntimeMemberCollection()
            : base(member => member.UniqueName)
        {
        }

        /// <summary>
        /// Returns <see langword="true"/> if this collection contains an element with the specified unique name.
        /// </summary>
        /// <param name="uniqueName">The unique name to test.</param>
        /// <returns><see langword="true"/> if the collection contains an element with the specified unique name, <see langword="false"/> otherwise.</returns>
        ///
        public bool Contains(string uniqueName)
        {
            // Lookup is by unique name and constant time through the index table.
            return IndexTable.Contains(uniqueName);
        }

        /// <summary>
        /// A shared instance; callers must not add to it, since every type that holds it would see
        /// the change.
        /// </summary>
        internal static readonly BomRuntimeMemberCollection EmptyRuntimeMembers = new BomRuntimeMemberCollection();
    }
}
