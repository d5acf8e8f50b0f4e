/*
 * Loads .resx resource files lying next to a base path and caches one resource set per culture for
 * the standard ResourceManager lookups. InternalGetResourceSet turns a culture into a file name,
 * opens that file if it exists and caches it by LCID. If the file is missing, it falls back
 * through parent cultures to the base file. ReleaseAllResources closes and empties that cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Globalization;
using System.Resources;

namespace ILOG.Rules.ComponentModel
{
    /// <summary>
    /// A resource manager that stores resource sets in .resx files.
    /// </summary>
    public class ResXResourceManager : ResourceManager
    {
        private readonly string _basePath;
        private readonly IDictionary<int, ResourceSet> _resourceSets;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="basePath">The base path of *.resx file to load.</param>
        public ResXResourceManager(string basePath)
        {
            if (basePath == null)
            {
                throw new ArgumentNullException("basePath");
            }

            _basePath = basePath;
            _resourceSets = new Dictionary<int, ResourceSet>();
            // The inherited table is only initialized as empty; every resource set this class
            // loads is kept in _resourceSets instead.
            ResourceSets = new Hashtable();
        }

        /// <summary>
        /// Returns the base path that used when constructing the manager.
        /// </summary>
        protected string BasePath
        {
            get { return _basePath; }
        }

        public override void ReleaseAllResources()
        {
            foreach (ResourceSet resSet in _resourceSets.Values)
            {
                resSet.Close();
            }
            _resourceSets.Clear();
        }

        protected override ResourceSet InternalGetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
        {
            ResourceSet resourceSet;
            // Cached sets are returned without checking the file again. Lookups that found no file
            // are not cached, so they hit the disk each time.
            if (_resourceSets.TryGetValue(culture.LCID, out resourceSet))
            {
                return resourceSet;
            }

            string fileName;
            if (!culture.Equals(CultureInfo.InvariantCulture))
            {
                // For base path C:\res\Model.resx and culture fr-FR, baseDir is C:\res\Model and
                // the file becomes C:\res\Model.fr-FR.resx.
                string baseDir = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(BasePath), System.IO.Path.GetFileNameWithoutExtension(BasePath));
                fileName = String.Format(CultureInfo.InvariantCulture, "{0}.{1}.resx", baseDir, culture.Name);
            }
            else
            {
                fileName = BasePath;
            }

            if (System.IO.File.Exists(fileName))
            {
                resourceSet = new ResXResourceSet(fileName);
                _resourceSets[culture.LCID] = resourceSet;
                return resourceSet;
            }

            // The invariant culture stops the recursion, because its parent is itself. When it has
            // no base file, or tryParents is false, null is returned.
            if (!tryParents || culture.Equals(CultureInfo.InvariantCulture))
            {
                return null;
            }

            // The search walks up the parent cultures, so fr-FR falls back to fr and then to the
            // invariant base file.
            return InternalGetResourceSet(culture.Parent, createIfNotExists, true);
        }
    }
}
