// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;

namespace ILOG.J2CsMapping.Util
{
	/// <summary>
	/// java.util.GregorianCalendar: a calendar set to the current time, or to a given time.
	/// </summary>
	public class GregorianCalendar : Calendar
	{
		public GregorianCalendar() : base(DateTime.Now)
		{
		}

		public GregorianCalendar(DateTime time) : base(time)
		{
		}
	}
}
