using System.Reflection;
using System.Globalization;

using ILOG.Rules.Utilities;

namespace ILOG.Rules
{
	/// <summary>
	/// Helper class to retrieve localized resources.
	/// </summary>
	internal static class ShellResources
	{
		/// <summary>
		/// Created on first use and shared by every caller.
		/// </summary>
		private static ResourceProvider _provider;

		public static ResourceProvider Provider
		{
			get
			{
				// The outer test skips the lock once the provider exists; the inner test stops two
				// threads that both passed it from each creating one.
				if (_provider == null)
				{
					// Double-checked locking.
					lock (typeof(ShellResources))
					{
						if (_provider == null)
                            _provider = new ResourceProvider(typeof(ShellResources).FullName, typeof(ShellResources).Assembly);
					}
				}
				return _provider;
			}
		}

		/// <summary>
		/// Gets the localized string for the specified name.
		/// </summary>
		/// <param name="name">The name of the resource to get.</param>
		/// <returns>Localized string</returns>
		public static string GetString(string name)
		{
			// An empty argument array keeps the same provider overload as the formatted call.
			return Provider.GetString(name, new object[0]);
		}

		/// <summary>
		/// Gets the localized string for the specified name and arguments.
		/// </summary>
		/// <param name="name">The name of the resource to get.</param>
		/// <param name="args">Format arguments.</param>
		/// <returns>Localized string</returns>
		public static string GetString(string name, params object[] args)
		{
			return Provider.GetString(name, args);
		}

        /// <summary>
        /// Gets the localized string for the specified name and arguments.
        /// </summary>
        /// <param name="culture">The culture to use.</param>
        /// <param name="name">The name of the resource to get.</param>
        /// <param name="args">Format arguments.</param>
        /// <returns>Localized string</returns>
        public static string GetString(CultureInfo culture, string name, params object[] args)
        {
            return Provider.GetString(culture, name, args);
        }
	}
}
