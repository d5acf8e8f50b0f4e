// Part of the Visual Studio host stand-in: what its objects answer for a member the package never calls.
using System;

namespace VisualStudioHost
{
	internal static class StandIn
	{
		/// <summary>The failure of a member the stand-in does not hold.</summary>
		internal static NotSupportedException NotHeld()
		{
			return new NotSupportedException("The Visual Studio host stand-in does not hold this member.");
		}
	}
}
