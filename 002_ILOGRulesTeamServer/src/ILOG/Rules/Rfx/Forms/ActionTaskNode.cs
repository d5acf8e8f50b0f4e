namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// The node of the ruleflow's ActionTask, with its actions.
	/// </summary>
	public class ActionTaskNode : TaskNode
	{
		public ActionTaskNode()
			: base("ActionTask")
		{
		}

		public string Actions
		{
			get { return GetBody("Actions"); }
			set { SetBody("Actions", value); }
		}
	}
}
