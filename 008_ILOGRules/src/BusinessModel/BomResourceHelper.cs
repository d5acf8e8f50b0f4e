using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Globalization;


namespace ILOG.Rules.BusinessModel
{
    /// <summary>
    /// A collection of useful extension methods for resource management.
    /// </summary>
    public static class BomResourceHelper
    {
        #region Constants and static members

        static readonly object SyncRoot = new object();
        /// <summary>
        /// Gets the resource manager that contains boot resources for the model.
        /// </summary>
        public static ResourceManager BootResourceManager
        {
            get
            {
                // Double-checked locking; the field is volatile, so other threads never see a
                // partly built manager.
                if (_bootResourceManager == null)
                {
                    lock (SyncRoot)
                    {
                        if (_bootResourceManager == null)
                        {
                            // The resources are named after the BomModel namespace plus ".Model"
                            // in the BomModel assembly.
                            string valueMmgrBaseName = typeof(BomModel).Namespace + ".Model";
                            _bootResourceManager = new ResourceManager(valueMmgrBaseName, typeof(BomModel).Assembly);
                        }
                    }
                }
                return _bootResourceManager;
            }
        }

        /// <summary>
        /// Only properties marked [Localizable(true)] are exported or applied.
        /// </summary>
        private static readonly Attribute[] LocPropertiesAttr = { LocalizableAttribute.Yes };

        private static volatile ResourceManager _bootResourceManager;

        #endregion



        #region Resource extraction methods

        /// <summary>
        /// Returns a representation of the localized resources.
        /// </summary>
        /// <param name="model">The BOM model.</param>
        /// <param name="resetProperties">If true, displayText and verbalization resources will be changed to null.</param>
        /// <returns>A resource dictionary, where key is element.UniqueName + '#' + property name.</returns>
        public static IDictionary<string, string> ExportResources(this BomModel model, bool resetProperties)
        {
            // A model without a language falls back to the invariant culture, so the resource
            // manager is always consulted here.
            return ExportResources(model, model.Language ?? CultureInfo.InvariantCulture, resetProperties);
        }

        /// <summary>
        /// Returns a representation of the localized resources. If the resource manager is not available,
        /// returns the standard properties displayText and verbalization, if available.
        /// </summary>
        /// <param name="model">The BOM model.</param>
        /// <param name="culture">The desired culture.</param>
        /// <param name="resetProperties">If true, displayText and verbalization resources will be changed to null.</param>
        /// <returns>A resource dictionary, where key is element.UniqueName + '#' + property name.</returns>
        /// <seealso cref="ApplyResources"/>
        public static IDictionary<string, string> ExportResources(this BomModel model, CultureInfo culture, bool resetProperties)
        {
            // A null culture means the resource manager is skipped, and values are read from the
            // element properties instead.
            IBomResourceManager resMgr = culture == null ? null : model.ResourceManager;
            return ExportResources(resMgr, BomUtilities.SelectNonExternalMembers(model), culture, resetProperties);
        }

        /// <summary>
        /// Returns a representation of the localized resources. If the resource manager is not available,
        /// returns the standard properties displayText and verbalization, if available.
        /// </summary>
        /// <param name="resMgr">The resource manager, may be null.</param>
        /// <param name="members">The members to process.</param>
        /// <param name="culture">The desired culture.</param>
        /// <param name="resetProperties">If true, displayText and verbalization resources will be changed to null.</param>
        /// <returns>A resource dictionary, where key is element.UniqueName + '#' + property name.</returns>
        public static IDictionary<string, string> ExportResources(IBomResourceManager resMgr, IEnumerable<BomMember> members, CultureInfo culture, bool resetProperties)
        {
            Dictionary<string, string> resources = new Dictionary<string, string>();
            foreach (BomMember member in members)
            {
                try
                {
                    // Each member gets a new visited set, so the same accessor reached from two
                    // members is exported under each of them.
                    HashSet<string> visitedElements = new HashSet<string>(); // visited elements for recursion test
                    CollectResources(resMgr, member, culture, resetProperties, resources, visitedElements);
                }
                catch
                {
                    // should not happen
                }
            }

            return resources;
        }

        private static void CollectResources(IBomResourceManager resMgr, BomElement element, CultureInfo culture, bool resetProperties,
            IDictionary<string, string> resources, HashSet<string> visitedElements)
        {
            // Elements are marked by UniqueName before their accessors are visited, so cycles stop
            // here.
            if (element == null || visitedElements.Contains(element.UniqueName))
            {
                return; // avoid recursion
            }
            visitedElements.Add(element.UniqueName);

            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(element, LocPropertiesAttr);
            foreach (PropertyDescriptor prop in properties)
            {
                string resource;
                if (resMgr != null)
                {
                    resource = resMgr.GetResource(element, prop.Name, culture);
                }
                else
                {
                    // Without a manager, the value stored on the element itself is exported
                    // instead.
                    resource = PropertyToResource(prop, element.GetPropertyData(prop.Name));
                }

                if (resource != null)
                {
                    resources[GetResourceKey(element, prop.Name)] = resource;
                }
                if (resetProperties)
                {
                    // The reset happens after the read, so the value just exported is not lost.
                    element.SetPropertyData(prop.Name, null); // usual resource table will be used
                }
            }

            // Visit sub properties and methods
            BomProperty prp = element as BomProperty;
            if (prp != null)
            {
                if (prp.GetMethod != null)
                {
                    CollectResources(resMgr, prp.GetMethod, culture, resetProperties, resources, visitedElements);
                }
                if (prp.SetMethod != null)
                {
                    CollectResources(resMgr, prp.SetMethod, culture, resetProperties, resources, visitedElements);
                }
            }
        }

        #endregion

        #region Resource application

        /// <summary>
        /// Take the resource values from a resource dictionary and apply them to the BOM model.
        /// </summary>
        /// <param name="model">The BOM model.</param>
        /// <param name="resources">A dictionary for which key is element.UniqueName + '#' + property name
        /// and value is the resource value.</param>
        /// <param name="reset">If true, resets the localizable properties in the BOM model before
        /// applying new ones.</param>
        public static void ImportResources(this BomModel model, IDictionary<string, string> resources, bool reset)
        {
            foreach (BomMember member in BomUtilities.SelectNonExternalMembers(model))
            {
                ApplyResources(member, resources, reset);
            }
        }

        /// <summary>
        /// Take the resource values from a resource dictionary and apply them to the BOM element.
        /// </summary>
        /// <param name="element">The targeted BOM element.</param>
        /// <param name="resources">A dictionary for which key is element.UniqueName + '#' + property name
        /// and value is the resource value.</param>
        /// <param name="reset">If true, resets the localizable properties in the BOM model before
        /// applying new ones.</param>
        public static void ApplyResources(this BomElement element, IDictionary<string, string> resources, bool reset)
        {
            PropertyDescriptorCollection _properties = TypeDescriptor.GetProperties(element, LocPropertiesAttr);
            foreach (PropertyDescriptor _prop in _properties)
            {
                string _resKey = GetResourceKey(element, _prop.Name);
                string _resource;
                if (resources.TryGetValue(_resKey, out _resource))
                {
                    ApplyResource(element, _prop, _resource);
                }
                else if (reset)
                {
                    element.SetPropertyData(_prop.Name, null);
                }
            }
        }

        /// <summary>
        ///  Applies a resource to a BOM element property.
        /// </summary>
        /// <param name="element">The targeted BOM element.</param>
        /// <param name="property">A localizable  property descriptor.</param>
        /// <param name="resource">The resource value.</param>
        ///
        public static void ApplyResource(this BomElement element, PropertyDescriptor property, string resource)
        {
            // A resource that cannot be converted becomes null and clears the property.
            element.SetPropertyData(property.Name, ResourceToProperty(property, resource));
        }

        /// <summary>
        /// Converts a property value to a resource string.
        /// </summary>
        /// <param name="property">A BOM element property.</param>
        /// <param name="value">The property value object</param>
        /// <returns>The localizable resource</returns>
        public static string PropertyToResource(PropertyDescriptor property, object value)
        {
            if (value == null)
            {
                return null;
            }
            if (value is string)
            {
                return (string)value;
            }
            if (property.Converter != null && property.Converter.CanConvertTo(typeof(string)))
            {
                try
                {
                    // A conversion failure is swallowed and the property is then not exported.
                    return property.Converter.ConvertToInvariantString(value);
                }
                catch
                {
                }
            }

            return null;
        }

        /// <summary>
        /// Converts a resource string to a property value.
        /// </summary>
        /// <param name="property">A BOM element property.</param>
        /// <param name="resource">A localizable resource</param>
        /// <returns>The property value.</returns>
        public static object ResourceToProperty(PropertyDescriptor property, string resource)
        {
            if (resource == null)
            {
                return null;
            }
            if (property.PropertyType == typeof(string))
            {
                return resource;
            }
            if (property.Converter != null && property.Converter.CanConvertFrom(typeof(string)))
            {
                try
                {
                    // A parse failure is swallowed and gives null, which clears the property when
                    // it is applied.
                    return property.Converter.ConvertFromInvariantString(resource);
                }
                catch
                {
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a resource key for the element according to the conventions for localized properties.
        /// </summary>
        /// <param name="element">A BOM element
        /// </param>
        /// <param name="resourceName">The name of the desired localized property.</param>
        /// <returns>A localizable resource key.</returns>
        public static string GetResourceKey(this BomElement element, string resourceName)
        {
            // An element with no UniqueName gives "#" + name, so all such elements share keys.
            if (String.IsNullOrEmpty(element.UniqueName))
            {
                return '#' + resourceName;
            }
            else if (!String.IsNullOrEmpty(resourceName) && !BomMemberProperties.DisplayTextProp.Equals(resourceName))
            {
                return element.UniqueName + '#' + resourceName;
            }
            else
            {
                return element.UniqueName;
            }

        }

        #endregion
    }
}
