// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;

namespace ILOG.J2CsMapping.Util
{
	/// <summary>
	/// A point in time (java.util.Calendar); calendars compare by that time.
	/// </summary>
	public abstract class Calendar : IComparable
	{
		private readonly DateTime time;

		protected Calendar(DateTime time)
		{
			this.time = time;
		}

		public int CompareTo(object other)
		{
			return time.CompareTo(((Calendar)other).time);
		}
	}
}
