/*
 * Holds add-in services and drives their lifecycle. RegisterAll calls Register in insertion order,
 * and DisposeAll disposes in reverse order, so each service is disposed before those added ahead
 * of it.
 */
using System;
using System.Collections.ObjectModel;

namespace ILOG.Rules.Office.Common.Services
{
    /// <summary>
    /// Services keyed by their runtime type, so only one instance per type can be added.
    /// </summary>
    public class RsoServiceCollection : KeyedCollection<Type, IRsoService>
    {
        #region Overrides

        protected override Type GetKeyForItem(IRsoService service)
        {
            return service.GetType();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Lookup uses the exact runtime type, so asking for an interface or a base type returns
        /// null, as does a type that was never added.
        /// </summary>
        public IRsoService GetService(Type serviceType)
        {
            IRsoService service;
            TryGetValue(serviceType, out service);

            return service;
        }

        public bool TryGetValue(Type serviceType, out IRsoService service)
        {
            if (!Contains(serviceType))
            {
                service = null;
                return false;
            }

            service = this[serviceType];
            return true;
        }
        #endregion

        public void RegisterAll()
        {
            for(int i=0; i < Count; ++i)
            {
                this[i].Register();
            }
        }

        public void DisposeAll()
        {
            for(int i=Count-1; i >= 0; --i)
            {
                this[i].Dispose();
            }
        }
    }
}
