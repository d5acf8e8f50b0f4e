namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// The node of a SubflowTask: it runs the ruleflow of its Uuid attribute.
	/// </summary>
	public class SubflowTaskNode : TaskNode
	{
		public SubflowTaskNode()
			: base("SubflowTask")
		{
		}

		public string Subflow
		{
			get { return Element.GetAttribute("Uuid"); }
			set
			{
				string previous = Subflow;
				Element.SetAttribute("Uuid", value);
				RecordChange(() => Element.SetAttribute("Uuid", previous), () => Element.SetAttribute("Uuid", value));
			}
		}
	}
}
