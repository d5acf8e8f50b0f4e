////////////////////////////////////////////////////////////////////////////////
// File: ilrpropertycell.cs
////////////////////////////////////////////////////////////////////////////////
namespace ILOG.CoreRuleEngine.Engine.Util
{
	using System;
	using System.ComponentModel;
	/// <summary>
	/// Key/value cell with a link to a following cell. IlrInfo reads its Count holders from the
	/// value of these cells.
	/// </summary>
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrPropertyCell
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object key;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object value_ren;
		/// <summary>
		/// Successor cell. The constructor leaves it null, so the caller does any linking.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrPropertyCell next;
		
		/*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*_CONSTRUCTORS_*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*/
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrPropertyCell( object key_0, object value_ren ):base()
		{
			this.key = key_0;
			this.value_ren = value_ren;
		}
	}
}
