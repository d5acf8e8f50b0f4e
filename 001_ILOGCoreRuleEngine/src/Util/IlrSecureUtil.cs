using System;
using System.ComponentModel;
using System.IO;
using System.Security;

namespace ILOG.CoreRuleEngine.Util
{
	/// <summary>
	/// Access to system properties (environment variables) and files from code that may run
	/// with restricted permissions.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrSecureUtil
	{
		/// <summary>
		/// Returns the value of a system property, or <code>null</code> if it is not set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetSystemProperty(string name)
		{
			return Environment.GetEnvironmentVariable(name);
		}

		/// <summary>
		/// Returns the value of a system property, or <code>null</code> if it is not set or
		/// reading it is not permitted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetSystemPropertyWhenGranted(string name)
		{
			try
			{
				return GetSystemProperty(name);
			}
			catch (SecurityException)
			{
				return null;
			}
		}

		/// <summary>
		/// Opens a file for reading.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static FileStream NewFileInputStream(string fileName)
		{
			return new FileStream(fileName, FileMode.Open, FileAccess.Read);
		}
	}
}
