// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
namespace Microsoft.Office.Core
{
	/// <summary>A control of a command bar.</summary>
	public class CommandBarControl
	{
		internal CommandBarControl()
		{
			Enabled = true;
			Visible = true;
		}

		public MsoControlType Type { get; internal set; }

		public int Id { get; internal set; }

		public string Caption { get; set; }

		public string Tag { get; set; }

		public bool Enabled { get; set; }

		public bool Visible { get; set; }

		public bool BeginGroup { get; set; }

		/// <summary>Runs the control as a click by the user would.</summary>
		public virtual void Execute()
		{
		}
	}
}
