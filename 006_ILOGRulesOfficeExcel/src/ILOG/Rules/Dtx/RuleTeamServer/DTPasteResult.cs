namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// What a paste changed: the first and last conditions and actions pasted.
	/// </summary>
	public class DTPasteResult
	{
		public DTPasteResult(int startSubColumn, bool fullColumnSelected)
		{
			StartSubColumn = startSubColumn;
			IsFullColumnSelected = fullColumnSelected;
		}

		public int StartSubColumn { get; private set; }

		public bool IsFullColumnSelected { get; private set; }

		public DTCondition StartCondition { get; private set; }

		public DTCondition EndCondition { get; private set; }

		public DTAction StartAction { get; private set; }

		public DTAction EndAction { get; private set; }

		/// <summary>
		/// The first condition or action added stays as the start and the last becomes the end, so
		/// holders must come in paste order. Any holder that isn't a condition must be a DTAction,
		/// or the cast throws.
		/// </summary>
		internal void Add(DTExpressionInstanceHolder holder)
		{
			DTCondition condition = holder as DTCondition;
			if (condition != null)
			{
				StartCondition = StartCondition ?? condition;
				EndCondition = condition;
			}
			else
			{
				StartAction = StartAction ?? (DTAction)holder;
				EndAction = (DTAction)holder;
			}
		}
	}
}
