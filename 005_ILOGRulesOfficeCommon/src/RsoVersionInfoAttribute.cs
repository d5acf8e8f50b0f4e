using System;

namespace ILOG.Rules.Office.Common
{
	/// <summary>
	/// Records the source revision of the class it marks (a version-control "$Id: ... $" string).
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, Inherited = false)]
	public sealed class RsoVersionInfoAttribute : Attribute
	{
		private readonly string _versionInfo;

		public RsoVersionInfoAttribute(string versionInfo)
		{
			_versionInfo = versionInfo;
		}

		/// <summary>
		/// Gets the revision string.
		/// </summary>
		public string VersionInfo
		{
			get { return _versionInfo; }
		}
	}
}
