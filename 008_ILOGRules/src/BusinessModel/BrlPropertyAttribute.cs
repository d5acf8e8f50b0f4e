using System;

namespace ILOG.Rules.BusinessModel
{
    /// <summary>
    /// Allows to tag a given property as being BAL-only.
    /// </summary>
    /// <remarks>
    /// <p>
    /// Any property that has at least one attribute of
    /// this type set to <c>true</c> will be considered as
    /// a BAL-only property.
    /// For backward compatibility, any property having
    /// no attribute of this type is considered as being
    /// a property irrespective of the languages.
    /// </p>
    /// </remarks>
    /// <example>
    /// <b>Example: </b>
    /// <p>
    /// This example illustrates how to use BrlPropertyAttribute
    /// to annotate a property representing the velocity of a given
    /// soldier (BAL property called: velocity of soldier) and
    /// a property someSoldier that is a shortcut to get
    /// a randomly chosen soldier (no language).
    /// </p>
    /// <code>
    /// public class Soldier {
    ///     private float _velocity;
    ///     [BrlProperty(true)]
    ///     public float Velocity {
    ///         get { return _velocity; }
    ///         set { _velocity = value; }
    ///     }
    ///     
    ///     [BrlProperty(false)]
    ///     public Soldier SomeSoldier {
    ///         get { return RandomGenerator.Instance.RandomSoldier(); }
    ///     }
    /// }
    /// </code>
    /// </example>
    public sealed class BrlPropertyAttribute : Attribute
    {
        /// <summary>
        /// Attribute indicating a BAL-only property.
        /// </summary>
        public static readonly BrlPropertyAttribute Yes = new BrlPropertyAttribute(true);

        /// <summary>
        /// Attribute indicating a property that is not a BAL-only property.
        /// </summary>
        public static readonly BrlPropertyAttribute No = new BrlPropertyAttribute(false);

        /// <summary>
        /// By default, we consider properties to be not BAL properties.
        /// </summary>
        public static readonly BrlPropertyAttribute Default = No;

        /// <summary>
        /// This flag is the only state, and it drives Equals, GetHashCode and IsDefaultAttribute.
        /// </summary>
        private bool _isBrlProperty;

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        /// <param name="isBrlProperty"><c>true</c> if this property is a BAL-only property, <c>false</c> otherwise.</param>
        public BrlPropertyAttribute(bool isBrlProperty)
        {
            _isBrlProperty = isBrlProperty;
        }

        /// <summary>
        /// Indicates if this property is a BAL-only property.
        /// </summary>
        public bool IsBrlProperty
        {
            get { return _isBrlProperty; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance equals a specified object.
        /// </summary>
        /// <param name="obj">An object to compare to this instance.</param>
        /// <returns><c>true</c> if value equals the value of this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            // Equality is by flag value, so a new BrlPropertyAttribute(false) equals No and
            // Default.
            BrlPropertyAttribute bpa = obj as BrlPropertyAttribute;
            if (bpa != null)
            {
                return bpa.IsBrlProperty == _isBrlProperty;
            }
            return false;
        }

        /// <summary>
        /// Overrides hash code computation.
        /// </summary>
        /// <returns>The hash code for this object.</returns>
        public override int GetHashCode()
        {
            return _isBrlProperty.GetHashCode();
        }

        /// <summary>
        /// Returns whether the value of this instance is the default value.
        /// </summary>
        /// <returns><c>true</c> if this property is not tagged as a BAL-only property, <c>false</c> otherwise.</returns>
        public override bool IsDefaultAttribute()
        {
            // A false flag is the default, matching Default = No, so tools treat an untagged
            // property like one tagged false.
            return _isBrlProperty == false;
        }
    }
}
