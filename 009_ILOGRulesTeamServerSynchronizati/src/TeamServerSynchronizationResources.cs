/*
 * Serves localized strings from one shared ResourceProvider, created on first use from this
 * class's full name and assembly; the three GetString overloads forward to it with no arguments,
 * format arguments, or an explicit culture.
 */
using System;
using System.Globalization;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.TeamServer.Synchronization {
    internal static class TeamServerSynchronizationResources {
        private static ResourceProvider _provider;

        public static ResourceProvider Provider {
            get {
                if (_provider == null) {
                    Type type = typeof(TeamServerSynchronizationResources);
                    lock (type) {
                        // The second null test inside the lock means that when two threads both
                        // saw null above, only the first to enter creates the provider.
                        if (_provider == null) {
                            _provider = new ResourceProvider(type.FullName, type.Assembly);
                        }
                    }
                }
                return _provider;
            }
        }

        public static String GetString(String name) {
            return Provider.GetString(name, new Object[0]);
        }

        public static String GetString(String name, params Object[] args) {
            return Provider.GetString(name, args);
        }

        public static String GetString(CultureInfo culture, String name, params Object[] args) {
            return Provider.GetString(culture, name, args);
        }

    }
}
