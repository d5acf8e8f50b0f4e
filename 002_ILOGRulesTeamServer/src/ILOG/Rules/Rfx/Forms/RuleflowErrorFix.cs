namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// A way to fix an error of a ruleflow, offered to the user with its message; the fixes of
	/// higher relevance are offered first.
	/// </summary>
	public abstract class RuleflowErrorFix
	{
		protected RuleflowErrorFix(string message, int relevance)
		{
			Message = message;
			Relevance = relevance;
		}

		public string Message { get; private set; }

		public int Relevance { get; private set; }

		/// <summary>
		/// Applies the fix in the editor; true when it changed the ruleflow.
		/// </summary>
		public abstract bool ApplyFix(RuleflowEditor editor);

		public override string ToString()
		{
			return Message;
		}
	}
}
