using ILOG.Rules;
namespace ILOG.CoreRuleEngine.Inset 
{
	/// <summary> 
    /// Execution object that throws an exception 
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class IlrExecThrow:IlrExecStatement 
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrExecThrow(IlrExecValue value_ren)
		{
			this.value_ren = value_ren;
		}
		
		/// <summary> 
        /// Returns the number of statements counted from the static code 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int GetStatementCount()
		{
			return 1;
		}
		
		/// <summary> 
		/// /// Computes the result value and throws it...
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  Execute(IlrMatchContext env)
		{
            // The action is recorded before the value is evaluated, so the throw is logged even if
            // evaluation itself fails.
            env.NextAction("Throw");
            // The cast requires the computed value to be a System.Exception. A null value passes
            // the cast and is wrapped as it is.
            System.Exception er = (System.Exception) value_ren.GetValue(env);
            UserRuntimeException exc = new UserRuntimeException(er);
            // The user exception is always wrapped in UserRuntimeException and marked internal
            // before it is thrown.
            exc.SetIsInternal(true);
            throw exc;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrExecValue value_ren;
	}
}
