namespace ILOG.Rules.BusinessModel
{
    using System;
    using static ILOG.Rules.ComponentModel.PropertyHolder;

    /// <summary>
    /// <see cref="ILOG.Rules.BusinessModel.BomProperties"/> encapsulates access satellite properties information
    /// for a <see cref="ILOG.Rules.BusinessModel.BomElement"/> instance.
    /// </summary>
    public sealed class BomProperties
    {
        private readonly BomElement  _owner;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner"></param>
        internal BomProperties(BomElement owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            _owner = owner;
        }

        /// <summary>
        /// The Owner of the Properties Collection
        /// </summary>
        public BomElement Owner
        {
            get { return _owner; }
        }

        /// <summary>
        /// This class is an indexer onto the Properties Collection
        /// It returns the value of the named property.
        /// </summary>
        public object this[string propertyName]
        {
            get 
            {
                // Unknown property names read as null and writes to them are silently dropped.
                Descriptor descriptor = _owner.PropertyHolder.Descriptors[propertyName];
                if (descriptor == null)
                {
                    return null;
                }
                return descriptor.GetValue(_owner); 
            }

            set
            {
                Descriptor descriptor = _owner.PropertyHolder.Descriptors[propertyName];
                if (descriptor != null)
                {
                    // The value goes through the descriptor, which applies it to the owner
                    // element.
                    descriptor.SetValue(_owner, value);
                }
            }
        }
    }
}
