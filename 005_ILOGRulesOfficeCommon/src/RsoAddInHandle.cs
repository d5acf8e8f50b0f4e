using Microsoft.Office.Core;
using System;
using System.Runtime.InteropServices;

namespace ILOG.Rules.Office.Common
{
    /// <summary>
    /// Base class for Excel, Word, and Visio add-in handles
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)] // Public COM visible interfaces do not automatically generate COM interfaces
    [ComVisible(true)]
    public abstract class RsoAddInHandle : IRsoAddInHandle
    {
        /// <summary>
        /// Returns the ribbon associated with this add-in.
        /// </summary>
        public abstract IRibbonUI RibbonUI
        {
            get;
        }

        /// <summary>
        /// The <see cref="RsoAddInHandle">add-in handle</see> object is handling all add-in events.
        /// </summary>
        public virtual bool AllowConnect(string progId)
        {
            // By default every progId may connect. Subclasses override this to refuse particular
            // callers.
            return true;
        }

        /// <summary>
        /// Every service type, including IRsoRibbonHandler, yields null here.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IRsoRibbonHandler))
            {
                return null;
            }

            return null;
        }
    }
}
