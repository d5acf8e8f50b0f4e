/*
 * Declares two interfaces hidden from editor completion by EditorBrowsable Never. One is a policy
 * of three boolean checks, each over a pair of types. The other is a listener that receives an int
 * progress level and a phase string.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Util
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IlrCastingPolicy
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool IsAssignableFrom(IlrType aClass, IlrType anotherClass);

		[EditorBrowsable(EditorBrowsableState.Never)]
		bool IsCastableTo(IlrType aClass, IlrType anotherClass);

		/// <summary>
		/// Unlike the two checks above, this one takes IlrClass values rather than IlrType values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool IsNarrow(IlrClass type, IlrClass widerType);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IlrMergeProgressListener
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		void CurrentProgress(int progressLevel, string phase);
	}
}
