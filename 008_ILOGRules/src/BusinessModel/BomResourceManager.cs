using System;
using System.Resources;
using System.Linq;
using System.Text;
using System.ComponentModel.Design;
using System.Globalization;
using ILOG.Rules.ComponentModel;

namespace ILOG.Rules.BusinessModel
{
    /// <summary>
    /// Default implementation of a BOM resource manager.
    /// </summary>
    /// <remarks>This resource manager uses resource providers. You may specify a provider in the constructor
    /// that provides access to a specific resource manager for a given element, and which may
    /// return null if no specific manager exists.</remarks>
    public class BomResourceManager : IBomResourceManager
    {
        private readonly Func<BomElement, ResourceManager> _resourceProvider;

        public BomResourceManager() : this(null) { }

        public BomResourceManager(Func<BomElement, ResourceManager> resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }


        #region IBomResourceManager Members

        public virtual string GetResource(BomElement element, string name, CultureInfo culture)
        {
            if (culture == null)
            {
                culture = CultureInfo.InvariantCulture;
            }

            string _resKey = element.GetResourceKey(name);

            //Try user resources
            ResourceManager _userResMgr = GetResourceManager(element);
            // Order of lookup: the element's own manager, then the boot resources, then the value
            // stored on the element.
            string _result = _userResMgr != null ? _userResMgr.GetString(_resKey, culture) : null;
            //Fallback to boot resource manager
            if (_result == null)
            {
                _result = BomResourceHelper.BootResourceManager.GetString(_resKey, culture);
            }

            // Fallback to display text for simple properties
            if (_result == null)
            {
                // Values that are not strings on the element are not returned.
                _result = element.GetPropertyData(name) as string;
            }
            return _result;
        }

        public virtual void SetResource(BomElement element, string name, string value, CultureInfo culture)
        {
            // The culture is ignored; the value is written to the element for every culture.
            element.SetPropertyData(name, value);
        }

        public virtual void Clear()
        {
        }


        #endregion

        #region Utilities

        protected ResourceManager GetResourceManager(BomElement element)
        {
            return _resourceProvider == null ? null : _resourceProvider(element);
        }

        /// <summary>
        /// A global resource provider that loads resources from a project or model .resx file.
        /// </summary>
        /// <param name="baseResxPath">The base .resx path.</param>
        public static BomResourceManager CreateFileBasedResourceManager(string baseResxPath)
        {
            ResXResourceManager resMgr = new ResXResourceManager(baseResxPath);
            // Every element is given the same .resx manager, which is shared and caches its loaded
            // files.
            return new BomResourceManager((element) => { return resMgr; });
        }
        #endregion
    }
}
