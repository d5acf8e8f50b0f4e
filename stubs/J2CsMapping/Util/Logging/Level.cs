// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
namespace ILOG.J2CsMapping.Util.Logging
{
	/// <summary>
	/// A logging level (java.util.logging.Level): records below a logger's level are dropped.
	/// </summary>
	public class Level
	{
		/// <summary>Lets every record through.</summary>
		public static readonly Level ALL = new Level("ALL");

		private readonly string name;

		protected Level(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}
}
