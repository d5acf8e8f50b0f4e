/*
 * Resolves string properties from .properties resources found under configurable package prefixes,
 * bundle names, the subclass's base name and suffixes, and caches each resulting IlrPropertyBundle
 * by bundle name plus locale. GetValue and FindPropertyBundle walk a key's dotted hierarchy
 * through one shared PropertyBundleIterator: first the root bundle, then bundles named after each
 * longer dotted prefix of the key, up to a depth limit. GetPropertyBundle builds a bundle from
 * every prefix/suffix resource that exists and records misses in a negative cache. Changing the
 * prefixes, suffixes, depth, locale or assembly calls ResetBundles, which discards the bundle,
 * miss and data caches. Most public members are synchronized on the instance because the iterator
 * and the caches are shared state.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Util.Logging;
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text;
namespace ILOG.CoreRuleEngine.Util.Prefs
{
    /// <summary>
    /// Subclasses supply GetBaseClassName, the base name that every resource name built here ends
    /// with, before any suffix.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrPropertyManager
	{
        [EditorBrowsable(EditorBrowsableState.Never)]
        private System.Reflection.Assembly classLoader;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList prefixes;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList suffixes;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Logger logger;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private CultureInfo managerLocale;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrPropertyBundle defaultBundle;
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal Hashtable bundles;
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal Hashtable noBundles;
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal Hashtable dataCache;
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal Hashtable defaultBundles;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private PropertyBundleIterator iterator;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int maxDepth;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool nostop;
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal abstract string GetBaseClassName();
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrPropertyManager()
			: base()
		{
            // Order matters here: the lists and caches must exist, and defaultBundle must be set,
            // before the iterator is built, because its constructor calls Reset and Reset calls
            // GetPropertyBundle("", null). With no suffixes yet the search loop is skipped. That
            // call therefore only creates the root bundle from the default bundle and caches it
            // under "", and the abstract GetBaseClassName is not reached before the subclass
            // constructor has run.
            prefixes = new ArrayList(2);
            suffixes = new ArrayList(2);
            ResetBundles();
            maxDepth = 2;
            defaultBundles = new Hashtable();
            defaultBundle = NewBundle("");
            iterator = new PropertyBundleIterator(this, null, managerLocale);
		}
        /// <summary>
        /// Replaces the three tables instead of clearing them. Every setter that changes how
        /// resource names or localized names are formed calls this.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal void ResetBundles()
		{
            bundles = new Hashtable();
            noBundles = new Hashtable();
            dataCache = new Hashtable();
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] GetPrefixes()
		{
            // Returns a copy, so the search order can only change through the setters, which reset
            // the caches.
            string[] res = new string[prefixes.Count];
            prefixes.CopyTo(res);
            return res;
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetPrefixes(string[] prefixes)
		{
            // A null array leaves no prefixes. GetPropertyBundle then finds no resources: named
            // bundles come back null, and the root bundle holds only the default bundle's
            // properties.
            ILOG.J2CsMapping.Collections.Collections.Clear(this.prefixes);
            if (prefixes != null)
			{
				for (int i = 0; i < prefixes.Length; i++)
				{
                    this.prefixes.Add(prefixes[i]);
				}
			}
            ResetBundles();
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void InsertPrefixAt(string prefix, int index)
		{
            // The index follows ArrayList.Insert rules: 0 through Count, otherwise it throws.
            prefixes.Insert(index, prefix);
            ResetBundles();
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddPrefix(string prefix)
		{
            prefixes.Add(prefix);
            ResetBundles();
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RemovePrefixAt(int index)
		{
            ILOG.J2CsMapping.Collections.Collections.RemoveAt(prefixes, index);
            ResetBundles();
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] GetSuffixes()
		{
            string[] res = new string[suffixes.Count];
            suffixes.CopyTo(res);
            return res;
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetSuffixes(string[] suffixes)
		{
            ILOG.J2CsMapping.Collections.Collections.Clear(this.suffixes);
            // As with SetPrefixes, a null array leaves the list empty.
            if (suffixes != null)
                this.suffixes.AddRange(suffixes);
            ResetBundles();
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void InsertSuffixAt(string suffix, int index)
		{
            suffixes.Insert(index, suffix);
            ResetBundles();
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddSuffix(string suffix)
		{
            suffixes.Add(suffix);
            ResetBundles();
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveSuffixAt(int index)
		{
            ILOG.J2CsMapping.Collections.Collections.RemoveAt(suffixes, index);
            ResetBundles();
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetMaximumDepth()
		{
            return maxDepth;
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetMaximumDepth(int maxDepth)
		{
            // Zero still allows one dotted level. A negative value limits lookups to the root
            // bundle unless nostop is set.
            this.maxDepth = maxDepth;
            ResetBundles();
		}
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetNoStopSearch(bool nostop)
		{
            // The flag is read on every Advance step, so it takes effect on the next walk without
            // a cache reset.
            this.nostop = nostop;
		}
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrPropertyBundle GetDefaultBundle()
		{
            return defaultBundle;
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object GetData(string key)
		{
            // Entries live only until the next ResetBundles, so changing the prefixes, suffixes,
            // depth, locale or assembly discards them.
            return ILOG.J2CsMapping.Collections.Collections.Get(dataCache, key);
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetData(string key, object value)
		{
            ILOG.J2CsMapping.Collections.Collections.Put(dataCache, key, value);
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public CultureInfo GetLocale()
		{
            return managerLocale;
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetLocale(CultureInfo locale)
		{
            // The locale decides both the default for overloads and which locale maps to bare
            // cache names in LocalizedName, so the caches are reset.
            managerLocale = locale;
            ResetBundles();
		}
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Logger GetLogger()
		{
			if (logger == null)
			{
				// Created on first request with all levels enabled; a logger passed to SetLogger
				// replaces it.
				logger = Logger.GetLogger("ilog.rules.ui.prefs", "ilog.rules.util.prefs.IlrLoggerMessages");
				logger.SetLevel(ILOG.J2CsMapping.Util.Logging.Level.ALL);
			}
            return logger;
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetLogger(Logger logger)
		{
            this.logger = logger;
		}
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrPropertyBundle NewBundle(string name)
		{
            return new IlrPropertyBundle(name);
		}
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Reflection.Assembly GetClassLoader()
		{
            return classLoader;
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetClassLoader(System.Reflection.Assembly cl)
		{
			// Resetting only on a real change keeps the caches when the same assembly is set
			// again.
			if (cl != classLoader)
			{
                classLoader = cl;
				ResetBundles();
			}
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrPropertyBundle GetPropertyBundle(string bundleName)
		{
            return GetPropertyBundle(bundleName, GetLocale());
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrPropertyBundle GetPropertyBundle(string bundleName, CultureInfo locale)
		{
			// The cache key combines name and locale, for example "ui" for the manager locale or
			// "ui_fr-FR" for another one.
			string localizedName = LocalizedName(bundleName, locale);
			IlrPropertyBundle bundle = (IlrPropertyBundle)Collections.Get(bundles, localizedName);
			if (bundle == null)
			{
				// A known miss with no cached bundle skips all resource probes.
				if (Collections.Get(noBundles, localizedName) != null)
				{
					return null;
				}
				StringBuilder buffer = new StringBuilder();
				// Suffixes form the outer loop and prefixes the inner one, so properties from
				// every prefix for one suffix are added before those of the next suffix.
				for (int j = 0; j < suffixes.Count; ++j)
				{
					int count = 0;
					for (int i = 0; i < prefixes.Count; ++i)
					{
                        // Example: prefix "a.b.", bundle name "ui" and suffix "fr_" give
                        // "a.b.ui.<base>_fr", where <base> is GetBaseClassName(). An empty prefix,
                        // name or suffix drops its part and its separator.
                        string suffix = (string)suffixes[j];
                        string prefix = (string)prefixes[i];
						if (prefix.EndsWith("."))
						{
							prefix = prefix.Substring(0, prefix.Length - 1);
						}
						if (suffix.EndsWith("_"))
						{
							suffix = suffix.Substring(0, suffix.Length - 1);
						}
						if (prefix.Length > 0)
						{
							buffer.Append(prefix).Append('.');
						}
						if (bundleName.Length > 0)
						{
							buffer.Append(bundleName).Append('.');
						}
						buffer.Append(GetBaseClassName());
						if (suffix.Length > 0)
						{
							buffer.Append('_').Append(suffix);
						}
						string resourceName = buffer.ToString();
						// Existence is probed as a file path first; only then is a ResourceManager
						// created with the dotted name.
						if (ResourceExists(resourceName, locale))
						{
							++count;
							ResourceManager resources = LoadResources(resourceName, locale);
							if (resources != null)
							{
								if (bundle == null)
								{
									bundle = NewBundle(bundleName);
                                    Collections.Put(bundles, localizedName, bundle);
								}
								bundle.AddProperties(resources);
							}
						}
						else
						{
                            // Any missing combination marks the name. See noBundles for why this
                            // does not hide bundles built from other combinations.
                            Collections.Put(noBundles, localizedName, localizedName);
						}
						buffer.Length = 0;
					}
					// If no prefix had a resource for the first suffix, the other suffixes are not
					// tried. With suffixes ["", "fr"], a missing base resource means a "fr"
					// resource is never read.
					if (j == 0 && count == 0)
					{
						break;
					}
				}
                // This is true only for an empty bundleName, since both sides get the same locale
                // ending. The root bundle is therefore always built and cached, even when no
                // resource exists, and it receives the default bundle's properties after any
                // resources found.
                if (localizedName.Equals(LocalizedName("", locale)))
                {
                    if (bundle == null)
                    {
                        bundle = NewBundle(bundleName);
                        Collections.Put(bundles, localizedName, bundle);
                    }
					bundle.AddProperties(GetDefaultBundle().GetResourceBundle());
				}
			}
            return bundle;
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrPropertyBundle FindPropertyBundle(string key)
		{
            return FindPropertyBundle(key, GetLocale());
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrPropertyBundle FindPropertyBundle(string key, CultureInfo locale)
		{
			// The walk starts at the root bundle for locale. The first bundle in that order that
			// holds the key wins, so root entries shadow deeper ones.
			iterator.Reset(key, locale);
            while (iterator.HasNext())
			{
                IlrPropertyBundle bundle = (IlrPropertyBundle)iterator.Next();
                if (bundle.ContainsKey(key))
				{
                    return bundle;
				}
			}
			return null;
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetValue(string key, string defaultValue)
		{
            return GetValue(key, defaultValue, GetLocale());
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetValue(string key, string defaultValue, CultureInfo locale)
		{
			string res = null;
			iterator.Reset(key, locale);
			while (iterator.HasNext())
			{
				IlrPropertyBundle bundle = (IlrPropertyBundle)iterator.Next();
				// The first non-null raw value is passed through CleanName, while defaultValue is
				// returned unchanged.
				res = bundle.GetRawString(key);
				if (res != null)
				{
					return IlrPropertyBundle.CleanName(res);
				}
			}
			return defaultValue;
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetValue(string key)
		{
			return GetValue(key, null, GetLocale());
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetValue(string key, CultureInfo locale)
		{
			return GetValue(key, null, locale);
		}
        [EditorBrowsable(EditorBrowsableState.Never)]
        private System.Reflection.Assembly FindClassLoader()
		{
			// Fallback order: the assembly set by SetClassLoader, then this class's assembly, then
			// the entry assembly.
			System.Reflection.Assembly cl = GetClassLoader();
			if (cl == null)
			{
				cl = typeof(IlrPropertyManager).Assembly;
				if (cl == null)
				{
					cl = System.Reflection.Assembly.GetEntryAssembly();
				}
			}
			return cl;
		}
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Uri FindURL(string name)
		{
            StringBuilder buffer = new StringBuilder();
            System.Reflection.Assembly cl = FindClassLoader();
            // Tries each prefix in order and returns the first resource found. Dots in a prefix
            // become '/', so prefix "a.b" and name "x.png" look up "a/b/x.png".
            for (int i = 0; i < prefixes.Count; ++i)
			{
                string prefix = (string)prefixes[i];
                if (prefix.Length > 0)
				{
					prefix = prefix.Replace('.', '/');
                    buffer.Append(prefix).Append('/').Append(name);
                    Uri url = ILOG.J2CsMapping.IO.IOUtility.GetResource(cl, buffer.ToString());
					if (url != null)
					{
						return url;
					}
				}
				else
				{
                    // An empty prefix looks up the name exactly as given.
                    Uri url = ILOG.J2CsMapping.IO.IOUtility.GetResource(cl, name);
					if (url != null)
					{
						return url;
					}
				}
                // The buffer is cleared for each prefix because the non-empty branch appends to
                // it.
                buffer.Length = 0;
			}

			return null;

		}
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ResourceExists(string resourceName, CultureInfo locale)
		{
            // Only existence is checked, as a path: "a.b.ui.<base>" becomes
            // "a/b/ui/<base>.properties".
            string name = resourceName.Replace('.', '/') + ".properties";
            Uri v = (Uri)new ResourceLookup(name, this).Run();
			return (v != null);
		}
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ResourceManager LoadResources(string resourceName, CultureInfo locale)
		{
			try
			{
				if (locale == null)
				{
					locale = CultureInfo.InvariantCulture;
				}
				System.Reflection.Assembly cl = FindClassLoader();
                // ResourceManager gets the dotted base name and the chosen assembly. A
                // MissingManifestResourceException turns into null, which GetPropertyBundle treats
                // as nothing to add.
                return new ResourceManager(resourceName, cl);
			}
			catch (MissingManifestResourceException)
			{
				return null;
			}
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddProperties(FileInfo file, string bundleName)
		{
            AddProperties(file, bundleName, GetLocale());
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddProperties(FileInfo file)
		{
            AddProperties(file, GetLocale());
		}
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetProperty(string key, string value)
		{
            SetProperty(key, value, GetLocale());
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddProperties(FileInfo file, string bundleName, CultureInfo locale)
		{
			// Reuses a cached or resource-built bundle when one exists. Otherwise it creates an
			// empty bundle under the same localized key, so the file's properties are found by
			// later lookups.
			IlrPropertyBundle bundle = GetPropertyBundle(bundleName, locale);
			if (bundle == null)
			{
                string localizedName = LocalizedName(bundleName, locale);
                bundle = NewBundle(bundleName);
                Collections.Put(bundles, localizedName, bundle);
			}
            bundle.AddProperties(file);
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddProperties(FileInfo file, CultureInfo locale)
		{
            // GetPropertyBundle never returns null for the empty name, so bundle1 is the root
            // bundle for locale. The file also goes into the default bundle, which
            // GetPropertyBundle merges into each root bundle it builds later.
            IlrPropertyBundle bundle1 = GetPropertyBundle("", locale);
            IlrPropertyBundle bundle2 = GetDefaultBundle();
            bundle1.AddProperties(file);
            bundle2.AddProperties(file);

		}
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetProperty(string key, string value, CultureInfo locale)
		{
			// A null key is ignored. Otherwise the value goes to the root bundle for locale and to
			// the default bundle, as in AddProperties(FileInfo, CultureInfo).
			if (key != null)
			{
                IlrPropertyBundle bundle1 = GetPropertyBundle("", locale);
                IlrPropertyBundle bundle2 = GetDefaultBundle();
                bundle1.SetProperty(key, value);
                bundle2.SetProperty(key, value); 
			}
		}
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string LocalizedName(string name, CultureInfo locale)
		{
			// && binds tighter than ||, so the bare name is used when locale is null, when it
			// equals the manager locale, or when it is invariant while the manager locale is null.
			if (locale == null || locale.Equals(GetLocale()) || GetLocale() == null
				&& CultureInfo.InvariantCulture.Equals(locale))
			{
				return name;
			}
            string res = name;
            // CultureInfo.ToString gives the culture name, so "ui" with fr-FR becomes "ui_fr-FR".
            // The invariant culture's name is empty, so that case falls through to the
            // three-letter Windows name with a "___" separator.
            string language = locale.ToString();
            if (language.Length > 0)
            {
                res += "_" + language;

            }
			else if (locale.ThreeLetterWindowsLanguageName.Length > 0)
			{
				res += "___" + locale.ThreeLetterWindowsLanguageName;
			}

			return res;
		}
        /// <summary>
        /// Runs one resource-path lookup against the manager's current assembly; Run returns the
        /// located Uri, or null, as an object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class ResourceLookup
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly IlrPropertyManager outer_IlrPropertyManager;
            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly string name;
            [EditorBrowsable(EditorBrowsableState.Never)]
            public object Run()
            {
                System.Reflection.Assembly cl = outer_IlrPropertyManager.FindClassLoader();
                return ILOG.J2CsMapping.IO.IOUtility.GetResource(cl, name);
            }
            [EditorBrowsable(EditorBrowsableState.Never)]
            public ResourceLookup(string name, IlrPropertyManager ilrPropertyManager)
            {
                this.outer_IlrPropertyManager = ilrPropertyManager;
                this.name = name;
            }
        }
        /// <summary>
        /// Yields the bundles to search for a dotted key: first the root bundle, then bundles named
        /// by each longer dotted prefix, skipping names that have no bundle. For key "a.b.c.d" with
        /// no depth limit the order is root, "a", "a.b", "a.b.c"; the last segment is never used as
        /// a bundle name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class PropertyBundleIterator : IIterator
        {
			[EditorBrowsable(EditorBrowsableState.Never)]
            private IlrPropertyManager outer_IlrPropertyManager;
            [EditorBrowsable(EditorBrowsableState.Never)]
            private int currentIndex;
            [EditorBrowsable(EditorBrowsableState.Never)]
            private int maxIndex;
            [EditorBrowsable(EditorBrowsableState.Never)]
            private IlrPropertyBundle bundle;
            [EditorBrowsable(EditorBrowsableState.Never)]
            private string key;
            [EditorBrowsable(EditorBrowsableState.Never)]
            private int counter;
            [EditorBrowsable(EditorBrowsableState.Never)]
            private CultureInfo usedLocale;
            [EditorBrowsable(EditorBrowsableState.Never)]
            public PropertyBundleIterator(IlrPropertyManager ilrPropertyManager, string key, CultureInfo locale)
			{
                this.outer_IlrPropertyManager = ilrPropertyManager;
                // Reset needs the outer manager already set, because it fetches the root bundle.
                Reset(key, locale);
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
            public void Reset(string key, CultureInfo locale)
			{
				this.key = key;
				counter = 0;
				currentIndex = 0;
				if (key != null)
				{
					maxIndex = key.LastIndexOf('.');
				}
				else
				{
					maxIndex = -1;
				}
				usedLocale = locale;
				// The root bundle is fetched eagerly, so it is the first result of every walk.
				bundle = outer_IlrPropertyManager.GetPropertyBundle("", locale);
			}
            [EditorBrowsable(EditorBrowsableState.Never)]
            public virtual bool HasNext()
			{
				// Advance may try several names before one yields a bundle, or it may run out of
				// names.
				if (bundle == null)
				{
					Advance();
				}
				return (bundle != null);
			}
            [EditorBrowsable(EditorBrowsableState.Never)]
            public virtual System.Object Next()
			{
				if (HasNext())
				{
					IlrPropertyBundle next = bundle;
					// Clearing the slot makes the next HasNext call advance.
					bundle = null;
					return next;
				}
				return null;
			}
            [EditorBrowsable(EditorBrowsableState.Never)]
            public virtual void Remove()
			{
				throw new NotSupportedException();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
            public void Advance()
			{
				// Stops when a bundle is found, when currentIndex reaches maxIndex, or after
				// maxDepth + 1 tries unless nostop is set. A name for which GetPropertyBundle
				// returns null leaves bundle null, so the loop goes on to the next longer prefix.
				// Because maxIndex is itself a '.' beyond currentIndex, IndexOf always finds one
				// here.
				while (bundle == null && currentIndex < maxIndex && (counter <= outer_IlrPropertyManager.GetMaximumDepth() || outer_IlrPropertyManager.nostop))
				{
					int index = key.IndexOf('.', currentIndex);
					// The name is everything before this dot. With key "a.b.c" the tries are "a",
					// then "a.b".
					System.String name = key.Substring(0, index);
					bundle = outer_IlrPropertyManager.GetPropertyBundle(name, usedLocale);


					counter++;
					// Moving past the dot makes the next search find the following one.
					currentIndex = index + 1;
				}
			}
        }
	}
}
