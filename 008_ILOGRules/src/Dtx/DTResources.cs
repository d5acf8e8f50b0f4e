/*
 * Gives lazily created, shared access to this assembly's localized strings, keyed by this class's
 * full name, through overloads that all forward to one resource provider.
 */
using System;
using System.Text;
using ILOG.Rules.Utilities;
using System.Reflection;
using System.Globalization;

namespace ILOG.Rules.Dtx
{
    internal static class DTResources
    {
        static ResourceProvider _provider = null;
        public static ResourceProvider Provider
        {
            get
            {
                if (_provider == null)
                {
                    Type type = typeof(DTResources);
                    lock (type)
                    {
                        // Checked again under a lock on the type so that concurrent first callers
                        // build only one provider.
                        if (_provider == null)
                        {
                             _provider = new ResourceProvider(type.FullName, type.Assembly);
                        }
                    }
                }
                return _provider;
            }
        }

        public static string GetString(string name, CultureInfo culture)
        {
            // Note the argument order: name first in this overload, culture first in the provider
            // call and in the formatted overload below.
            return Provider.GetString(culture, name);
        }

        public static string GetString(string name)
        {
            return Provider.GetString(name);
        }

        public static string GetString(string name, params object[] args)
        {
            return Provider.GetString(name, args);
        }

        public static string GetString(CultureInfo culture, string name, params object[] args)
        {
            return Provider.GetString(culture, name, args);
        }
    }
}
