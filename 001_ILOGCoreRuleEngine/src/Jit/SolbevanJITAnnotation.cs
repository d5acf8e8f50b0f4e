
namespace ILOG.CoreRuleEngine.Jit
{
	/// <summary> <code>Annotation</code> is the common Jit interface for
	/// annotations.
	/// </summary>
	public interface SolbevanJITAnnotation
	{

		/// <summary> Returns the annotation type of this annotation.
		/// </summary>
		SolbevanJITType GetType();
	}
}
