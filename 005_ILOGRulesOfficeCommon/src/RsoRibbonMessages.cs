/*
 * Builds ribbon resource keys by joining a control id and a suffix with '#'. A few keys are
 * redirected to other keys before the text is read from this type's embedded resources. The alias
 * table is filled once in the static constructor and only read afterwards, and the resource
 * manager is created on first use and then shared.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Resources;
using System.Globalization;

#endregion

namespace ILOG.Rules.Office.Common
{
    /// <summary>
    /// Provides resource access for ribbon customization.
    /// </summary>
    public static class RsoRibbonMessages
    {
        /// <summary>
        /// Maps a composed key to the key that is actually read, so Office-menu entries reuse the
        /// group and button texts.
        /// </summary>
        private static readonly Dictionary<string, string> ResourcesAliases;
        private static ResourceManager _resources;

        static RsoRibbonMessages()
        {
            ResourcesAliases = new Dictionary<string, string>();
            ResourcesAliases["Rso.Server.Menu#Label"] = "Rso.Server.Group#Label";
            ResourcesAliases["Rso.Server.CheckIn.OfficeMenu#Label"] = "Rso.Server.CheckIn#Label";
            ResourcesAliases["Rso.Server.CheckIn.OfficeMenu#Description"] = "Rso.Server.CheckIn#Supertip";
            ResourcesAliases["Rso.Server.DiscardCheckOut.OfficeMenu#Label"] = "Rso.Server.DiscardCheckOut#Label";
            ResourcesAliases["Rso.Server.DiscardCheckOut.OfficeMenu#Description"] = "Rso.Server.DiscardCheckOut#Supertip";
        }

        /// <summary>
        /// Gets the resource manager.
        /// </summary>
        public static ResourceManager Resources
        {
            get
            {
                if (_resources == null)
                {
                    Type type = typeof(RsoRibbonMessages);
                    // Double-checked lock: the outer test avoids locking once the manager exists,
                    // and the inner test stops two threads that both saw null from each creating
                    // one.
                    lock (type)
                    {
                        if (_resources == null)
                        {
                            _resources = new ResourceManager(type.FullName, type.Assembly);
                        }
                    }
                }
                return _resources;
            }
        }

        /// <summary>
        /// Retrieves a given resource for a given control.
        /// </summary>
        /// <param name="controlId">the control Id</param>
        /// <param name="resourceName">the resource suffix to be applied to the control Id</param>
        /// <returns>the resource text</returns>
        public static string GetResource(string controlId, string resourceName)
        {
            // Invariant culture keeps the key independent of the user's culture. For example,
            // ("Rso.Server.Menu", "Label") gives "Rso.Server.Menu#Label", which is aliased to
            // "Rso.Server.Group#Label".
            string name = String.Format(CultureInfo.InvariantCulture, "{0}#{1}", controlId, resourceName);
            string alias;
            if (!ResourcesAliases.TryGetValue(name, out alias))
            {
                return Resources.GetString(name);
            }
            else
            {
                return Resources.GetString(alias);
            }
        }
    }
}
