// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
namespace ILOG.J2CsMapping.Util.Logging
{
	/// <summary>
	/// One message to log, with its level (java.util.logging.LogRecord).
	/// </summary>
	public class LogRecord
	{
		private readonly Level level;
		private readonly string message;

		public LogRecord(Level level, string message)
		{
			this.level = level;
			this.message = message;
		}

		public Level GetLevel()
		{
			return level;
		}

		public string GetMessage()
		{
			return message;
		}
	}
}
