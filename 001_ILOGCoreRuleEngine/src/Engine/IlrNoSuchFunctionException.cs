/*
 * Exception carrying the name and signature of a function; only this assembly can construct it.
 */
using System;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine
{

	[Serializable]
	[EditorBrowsable (EditorBrowsableState.Never)]
	public class IlrNoSuchFunctionException : Exception
	{
		[EditorBrowsable (EditorBrowsableState.Never)]
		internal string name;

		[EditorBrowsable (EditorBrowsableState.Never)]
		internal string signature;

		/// <summary>
		/// Neither value is passed to the base Exception constructor; both stay in fields read by
		/// the getters.
		/// </summary>
		[EditorBrowsable (EditorBrowsableState.Never)]
		internal IlrNoSuchFunctionException (string name_0, string signature_1)
		{
			name = name_0;
			signature = signature_1;
		}

		[EditorBrowsable (EditorBrowsableState.Never)]
		public string GetName ()
		{
			return name;
		}

		[EditorBrowsable (EditorBrowsableState.Never)]
		public string GetSignature ()
		{
			return (signature);
		}

		/// <summary>
		/// Message is the signature alone; a null signature gives a null message.
		/// </summary>
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override string Message => signature;
	}
}
