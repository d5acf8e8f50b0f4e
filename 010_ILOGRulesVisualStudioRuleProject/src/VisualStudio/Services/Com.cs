using System;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// COM helpers: HRESULT tests and well-known interface IDs.
	/// </summary>
	public static class Com
	{
		/// <summary>The IID of IUnknown.</summary>
		public static readonly Guid IID_IUnknown = new Guid("00000000-0000-0000-C000-000000000046");

		public static bool Failed(int hr)
		{
			return hr < 0;
		}

		public static bool Succeeded(int hr)
		{
			return hr >= 0;
		}
	}
}
