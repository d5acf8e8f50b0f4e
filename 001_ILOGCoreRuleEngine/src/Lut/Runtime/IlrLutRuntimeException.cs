/*
 * Exception that carries an error identifier along with its message, so callers can tell the
 * failure apart without parsing the text.
 */
using System;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Lut.Runtime
{
	
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrLutRuntimeException:System.Exception
	{
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private System.String errorId;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrLutRuntimeException(System.String errorId, System.String message):base(message)
		{
			this.errorId = errorId;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.String GetErrorId()
		{
			return errorId;
		}
	}
}
