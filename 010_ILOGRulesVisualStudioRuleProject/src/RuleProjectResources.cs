/*
 * Creates one ResourceProvider on first use, named after this type's full name and bound to its
 * assembly, and sends each string lookup through it.
 */
using System;
using System.Text;
using System.Globalization;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.VisualStudio.RuleProject
{
    internal class RuleProjectResources
    {
        #region Provider Property

        private static ResourceProvider _provider;

        private RuleProjectResources() { }

        public static ResourceProvider Provider
        {
            get
            {
                // The outer check skips the lock once the provider exists.
                if (_provider == null)
                {
                    Type s = typeof(RuleProjectResources);
                    lock (s)
                    {
                        // Rechecked under the lock so that two threads that both saw null do not
                        // each create a provider.
                        if (_provider == null)
                            _provider = new ResourceProvider(s.FullName, s.Assembly);
                    }
                }
                return _provider;
            }
        }

        #endregion

        #region GetString methods

        public static string GetString(string name)
        {
            // Passes an empty argument array, so the name-only overload formats the string with no
            // arguments.
            return Provider.GetString(name, new object[0]);
        }

        public static string GetString(string name, params object[] args)
        {
            return Provider.GetString(name, args);
        }

        public static string GetString(CultureInfo culture, string name, params object[] args)
        {
            return Provider.GetString(culture, name, args);
        }

        #endregion
    }
}
