using System.ComponentModel.Design;

namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// A command of the ruleflow editor as a menu item or a button runs it: its identifier, its
	/// argument when it has one, and whether running it changes the document.
	/// </summary>
	public class RuleflowCommandInfo
	{
		public RuleflowCommandInfo(CommandID commandId)
			: this(commandId, true)
		{
		}

		public RuleflowCommandInfo(CommandID commandId, bool modifyDocument)
		{
			CommandId = commandId;
			ModifyDocument = modifyDocument;
		}

		public RuleflowCommandInfo(CommandID commandId, object arg, bool modifyDocument)
			: this(commandId, modifyDocument)
		{
			Arg = arg;
			HasArg = true;
		}

		public CommandID CommandId { get; private set; }

		public object Arg { get; private set; }

		public bool HasArg { get; private set; }

		public bool ModifyDocument { get; private set; }
	}
}
