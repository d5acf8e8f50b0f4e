/*
 * Creates one shared ResourceProvider on first use, keyed by this class's full type name and
 * assembly, behind a double-checked lock on the Type object. Every GetString overload forwards to
 * it, optionally with format arguments or a culture.
 */
using System;
using System.Globalization;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.TeamServer
{
	internal static class TeamServerResources
	{
		private static ResourceProvider _provider;
		public static ResourceProvider Provider
		{
			get
			{
				if (_provider == null)
				{
					Type type = typeof(TeamServerResources);
					lock (type)
					{
						if (_provider == null)
						{
							_provider = new ResourceProvider(type.FullName, type.Assembly);
						}
					}
				}
				return _provider;
			}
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
