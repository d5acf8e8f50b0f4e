namespace ILOG.CoreRuleEngine.Engine.Util
{
    using System;
    using System.ComponentModel;

    /// <summary>
    ///  Class for adjusting identification of objects according to
    /// their class.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrClassSupport
    {
        /// <summary>
        /// The general <code>IlrClassSupport</code>, it will be assumed
        /// for all objects unless others <code>IlrClassSupport</code> be defined.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly IlrClassSupport DEFAULT = new IlrClassSupport();

        /// <returns> <c>true</c> if this is the strategy by default,
        /// <c>false</c>otherwise.</returns>
        /// <seealso cref="DEFAULT"/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsDefault()
        {
            // The base strategy always reports itself as the default; a subclass that changes
            // identity rules should override this to return false so callers can tell it apart
            // from DEFAULT.
            return true;
        }

        /// <returns> <c>true</c> if object1 = object2,
        /// <c>false</c> otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool SameObject(Object object1, Object object2)
        {
            // Both parameters are typed as Object, so this is reference identity, not Equals: two
            // distinct objects with equal contents count as different.
            return object1 == object2;
        }

        /// <returns>HashCode for a <code>key</code> <see cref="System.Object"/></returns>
        public virtual int GetHashCode(Object key)
        {
            // A null key hashes to -1 instead of throwing, so null can still be looked up. A
            // non-null key whose own hash is -1 lands in the same bucket.
            if (key == null)
                return -1;
            // Uses the object's own hash, which may be content-based even though SameObject
            // compares by reference.
            return key.GetHashCode();
        }
    }
}
