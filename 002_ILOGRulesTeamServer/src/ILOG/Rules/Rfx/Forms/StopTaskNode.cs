namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// The node of the ruleflow's StopTask, with its actions.
	/// </summary>
	public class StopTaskNode : TaskNode
	{
		public StopTaskNode()
			: base("StopTask")
		{
		}

		public string Actions
		{
			get { return GetBody("Actions"); }
			set { SetBody("Actions", value); }
		}
	}
}
