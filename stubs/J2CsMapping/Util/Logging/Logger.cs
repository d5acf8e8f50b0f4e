// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System.Collections.Generic;

namespace ILOG.J2CsMapping.Util.Logging
{
	/// <summary>
	/// A named logger (java.util.logging.Logger); one instance per name.
	/// </summary>
	public class Logger
	{
		private static readonly Dictionary<string, Logger> loggers = new Dictionary<string, Logger>();

		private readonly string name;
		private readonly string resourceBundleName;
		private Level level;

		protected Logger(string name, string resourceBundleName)
		{
			this.name = name;
			this.resourceBundleName = resourceBundleName;
		}

		/// <summary>
		/// The logger of that name, created on first request with the given message bundle name.
		/// </summary>
		public static Logger GetLogger(string name, string resourceBundleName)
		{
			lock (loggers)
			{
				Logger logger;
				if (!loggers.TryGetValue(name, out logger))
				{
					logger = new Logger(name, resourceBundleName);
					loggers.Add(name, logger);
				}
				return logger;
			}
		}

		public void SetLevel(Level newLevel)
		{
			level = newLevel;
		}
	}
}
