/*
 * Creates rule extensions by name for a vocabulary and keeps one factory per vocabulary that is
 * still alive. GetOrCreateExtension scans the factory list, removes entries whose vocabulary has
 * been garbage-collected, and reuses the first factory for the same vocabulary instance or adds a
 * new one. It then hands the call to that factory. Each factory holds its vocabulary only through
 * a weak reference, owns its own RuleExtensionLoader, and caches by name the extensions built
 * without arguments.
 */
using System;
using System.Collections.Generic;
using ILOG.Rules;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.BusinessModel.Value
{
    internal class BomValueExtensionFactory
    {
        private readonly List<ExtensionFactory> _extensionFactories;

        public BomValueExtensionFactory()
        {
            _extensionFactories = new List<ExtensionFactory>();
        }

        public object GetOrCreateExtension(IlrVocabulary vocabulary, string extensionName, params object[] args)
        {
            ExtensionFactory ef = null;
            // The index only advances when an entry is kept, because RemoveAt shifts the next
            // entry into slot i. The loop also stops as soon as a match is found, so dead entries
            // after the match stay until a later call.
            for (int i = 0; i < _extensionFactories.Count && ef == null; )
            {
                var extensionFactory = _extensionFactories[i];
                if (!extensionFactory.VocabularyReference.IsAlive)
                {
                    _extensionFactories.RemoveAt(i);
                }
                else
                {
                    i++;
                    // Vocabularies are matched by reference identity, not by equality.
                    if (extensionFactory.VocabularyReference.Target == vocabulary)
                    {
                        ef = extensionFactory;
                    }
                }
            }

            if (ef == null)
            {
                ef = new ExtensionFactory(vocabulary);
                _extensionFactories.Add(ef);
            }

            return ef.CreateExtension(extensionName, args);
        }

        private class ExtensionFactory
        {
            // The vocabulary associated to the function.
            private readonly WeakReference _vocabularyReference;

            // The RuleExtensionLoaderClass instance associated to the vocabulary.
            private readonly RuleExtensionLoader _extensionLoader;

            // Extensions created with no argument.
            private readonly Dictionary<string, object> _extensionCache;

            public ExtensionFactory(IlrVocabulary vocabulary)
            {
                // The weak reference lets this list hold the vocabulary without keeping it alive.
                // With trackResurrection false, the entry reads as dead once the vocabulary is
                // finalized.
                _vocabularyReference = new WeakReference(vocabulary, false /*trackResurrection*/);
                _extensionLoader = new RuleExtensionLoader();
                _extensionCache = new Dictionary<string, object>();
            }

            public WeakReference VocabularyReference
            {
                get
                {
                    return _vocabularyReference;
                }
            }

            public object CreateExtension(string extensionName, params object[] args)
            {
                // Calls with arguments skip the cache and build a new extension every time, since
                // the cache key is the name alone.
                if (args != null && args.Length > 0)
                {
                    return _extensionLoader.CreateExtension(RuleExtensionCategory.General,
                                                            extensionName,
                                                            RuleExtensionContext.Instance,
                                                            args,
                                                            true /*searchVocabulary*/);
                }

                object extension;
                if (!_extensionCache.TryGetValue(extensionName, out extension))
                {
                    try
                    {
                        extension = _extensionLoader.CreateExtension(RuleExtensionCategory.General,
                                                            extensionName,
                                                            RuleExtensionContext.Instance,
                                                            true /*searchVocabulary*/);
                    }
                    finally
                    {
                        // The finally block stores the result even when creation throws. In that
                        // case extension still holds the null set by TryGetValue, so the name is
                        // cached as null and later calls return null without retrying.
                        _extensionCache[extensionName] = extension;
                    }
                }
                return extension;
            }
        }
    }
}
