namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
	
	/// <summary> Min/Max interval.
	/// 
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrSEQRTMinMaxInterval
	{
		/// <summary> Whether min bound is open or not.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool minOpen;
		/// <summary> Whether max bound is open or not.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool maxOpen;
		
		/// <summary>
		/// By default both bounds are closed.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal IlrSEQRTMinMaxInterval() : this(false, false)
		{
		}
		
		/// <summary> Constructs a min/max interval.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal IlrSEQRTMinMaxInterval(bool minOpen_0, bool maxOpen_1)
		{
			minOpen = minOpen_0;
			maxOpen = maxOpen_1;
		}
		
		/// <summary> Sets min/max bounds.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal void  SetLimits(bool minOpen_0, bool maxOpen_1)
		{
			minOpen = minOpen_0;
			maxOpen = maxOpen_1;
		}
	}
}
