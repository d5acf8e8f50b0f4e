using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using ILOG.Diagrammer;

namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// A node running a task of the ruleflow: its initial and final actions are bodies of its task
	/// element; a rule task also selects its rules dynamically (its Select body).
	/// </summary>
	public class TaskNode : RuleflowSymbol
	{
		public TaskNode()
			: this("RuleTask")
		{
		}

		protected TaskNode(string kind)
			: base(null, kind)
		{
		}

		/// <summary>
		/// The identifier of the task in the ruleflow's TaskList.
		/// </summary>
		[Browsable(false)]
		public string TaskIdentifier
		{
			get { return Element.GetAttribute("Identifier"); }
		}

		public virtual bool SupportSelect
		{
			get { return Kind == "RuleTask"; }
		}

		public string InitialActions
		{
			get { return GetBody("InitialActions"); }
			set { SetBody("InitialActions", value); }
		}

		public string FinalActions
		{
			get { return GetBody("FinalActions"); }
			set { SetBody("FinalActions", value); }
		}

		public string SelectConditions
		{
			get { return GetBody("Select"); }
			set { SetBody("Select", value); }
		}

		/// <summary>
		/// Draws the icons of the initial and final actions at the left of the node: plain when the
		/// task has them, faded when it has none and the editor shows inactive icons.
		/// </summary>
		public override void Paint(DrawingContext context)
		{
			base.Paint(context);
			if (Kind == "StartTask" || Kind == "StopTask")
				return;
			bool showInactive = Editor == null || Editor.TaskInactiveIconsVisible;
			DrawIcon(context, RuleflowEditorUtil.InitialActionsIcon, Bounds.Y + 2, InitialActions != null, showInactive);
			DrawIcon(context, RuleflowEditorUtil.FinalActionsIcon, Bounds.Bottom - 14, FinalActions != null, showInactive);
		}

		private void DrawIcon(DrawingContext context, Image icon, float y, bool active, bool showInactive)
		{
			RectangleF place = new RectangleF(Bounds.X + 3, y, 12, 12);
			if (active)
			{
				context.Graphics.DrawImage(icon, place);
				return;
			}
			if (!showInactive)
				return;
			using (ImageAttributes faded = new ImageAttributes())
			{
				faded.SetColorMatrix(new ColorMatrix { Matrix33 = 0.3f });
				context.Graphics.DrawImage(icon, Rectangle.Round(place), 0, 0, icon.Width, icon.Height, GraphicsUnit.Pixel, faded);
			}
		}

		[Browsable(false)]
		public RuleflowImage TaskImage
		{
			get { return new RuleflowImage(RuleflowEditorUtil.GetIcon(GetType())); }
		}
	}
}
