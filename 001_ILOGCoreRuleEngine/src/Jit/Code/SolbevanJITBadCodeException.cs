using System.ComponentModel;
using RuntimeException = ILOG.J2CsMapping.RuntimeException;

namespace ILOG.CoreRuleEngine.Jit.Code
{
	
	/// <summary> <code>SolbevanJITBadCodeException</code> designates a problem related to
	/// the writing of an instruction flow.
	/// </summary>
	/// <seealso cref="SolbevanJITCode">
	/// 
	/// </seealso>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITBadCodeException:RuntimeException
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITCode code;
		/// <summary>
		/// Private, so every exception raised from outside this class comes from the public
		/// constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITBadCodeException():base()
		{
			this.code = null;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITBadCodeException(SolbevanJITCode code_0):base()
		{
			this.code = code_0;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITCode GetCode()
		{
			return code;
		}
	}
}
