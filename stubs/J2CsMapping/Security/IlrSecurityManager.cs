// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System.Security.Permissions;

namespace ILOG.J2CsMapping.Security
{
	/// <summary>
	/// Checks the permissions that code generation needs.
	/// </summary>
	public class IlrSecurityManager
	{
		/// <summary>
		/// Throws SecurityException when the caller may not emit dynamic assemblies.
		/// </summary>
		public void CheckCreateAssembly()
		{
			new ReflectionPermission(ReflectionPermissionFlag.ReflectionEmit).Demand();
		}
	}
}
