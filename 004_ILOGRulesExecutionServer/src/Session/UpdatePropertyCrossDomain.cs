using System;

namespace ILOG.Rules.ExecutionServer.Session
{

    /// <summary>
    /// Serializable so a property change can be copied across an application domain boundary.
    /// </summary>
    [Serializable]
    internal class UpdatePropertyCrossDomain
    {

        #region fields
        private string mNewValue;
        private string mValue;
        private string mKey;
        #endregion

        internal UpdatePropertyCrossDomain(string key, string oldValue, string newValue)
        {
            this.mKey = key;
            this.mValue = oldValue;
            this.mNewValue = newValue;
        }

        /// <summary>
        /// Return the name of the property.
        /// </summary>
        internal string Key
        {
            get
            {
                return this.mKey;
            }
        }

        /// <summary>
        /// Return the old value of the property.
        /// </summary>
        internal string Value
        {
            get
            {
                return this.mValue;
            }
        }

        /// <summary>
        /// Return the new value of the property.
        /// </summary>
        internal string NewValue
        {
            get
            {
                return this.mNewValue;
            }
        }
    }
}
