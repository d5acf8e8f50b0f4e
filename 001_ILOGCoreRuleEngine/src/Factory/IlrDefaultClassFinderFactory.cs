/*
 * Creates a new IlrDefaultClassFinder for each call; the pkgName argument is not used.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrDefaultClassFinderFactory : IlrClassFinderFactory
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrClassFinder Create(IlrReflect reflect, string pkgName)
		{
			return new IlrDefaultClassFinder(reflect);
		}
	}
}
