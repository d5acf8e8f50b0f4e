/*
 * Exception with no message or data. It signals its condition only through its type.
 */
using System;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Lut.Runtime
{
	
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrNoValueException:System.Exception
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrNoValueException()
		{
		} 
	}
}
