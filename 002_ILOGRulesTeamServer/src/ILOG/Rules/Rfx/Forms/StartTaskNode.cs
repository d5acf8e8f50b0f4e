namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// The node of the ruleflow's StartTask, with its actions.
	/// </summary>
	public class StartTaskNode : TaskNode
	{
		public StartTaskNode()
			: base("StartTask")
		{
		}

		public string Actions
		{
			get { return GetBody("Actions"); }
			set { SetBody("Actions", value); }
		}
	}
}
