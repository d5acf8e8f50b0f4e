namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// A fix that runs a command of the editor.
	/// </summary>
	public class RuleflowCommandErrorFix : RuleflowErrorFix
	{
		private readonly RuleflowCommandInfo _command;

		public RuleflowCommandErrorFix(RuleflowCommandInfo command, string message)
			: this(command, message, 0)
		{
		}

		public RuleflowCommandErrorFix(RuleflowCommandInfo command, string message, int relevance)
			: base(message, relevance)
		{
			_command = command;
		}

		public override bool ApplyFix(RuleflowEditor editor)
		{
			// A command without an argument gets NoArg. The result of Execute is the result of the
			// fix.
			return editor.Execute(_command.CommandId, _command.HasArg ? _command.Arg : ArgMenuCommand.NoArg, _command.ModifyDocument);
		}
	}
}
