namespace ILOG.CoreRuleEngine.Inset 
{
	/// <summary> 
    /// Execution object that wraps a test expression as a value 
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class IlrExecTestValue:IlrExecValue 
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrExecTestValue(IlrExecTest test_0)
		{
			this.test = test_0;
		}
		
		/// <summary> 
        /// Evaluates the test and returns its result 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.Object GetValue(IlrMatchContext env)
		{
			bool res = test.Evaluate(env);
			// The result is returned as a boxed bool, true or false, so callers can treat it like
			// any other value.
			return res? true : (object) false;
		}
		
		/// <summary> 
        /// Accepts a value explorer 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.Object Explore(IlrExecValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrExecTest test;
	}
}
