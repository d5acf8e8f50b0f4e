using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text.RegularExpressions;
using ILOG.Diagrammer;

namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// Helpers of the ruleflow editor: the icons of the element kinds, their names, and the
	/// connection of transitions to nodes.
	/// </summary>
	public static class RuleflowEditorUtil
	{
		/// <summary>
		/// One bitmap per name is drawn on first use and then shared by every caller, so a caller
		/// must not dispose it or draw on it.
		/// </summary>
		private static readonly Dictionary<string, Bitmap> Icons = new Dictionary<string, Bitmap>();

		public static Bitmap RuleTaskIcon { get { return Icon("RuleTask", g => Task(g, Color.FromArgb(170, 200, 240))); } }
		public static Bitmap ActionTaskIcon { get { return Icon("ActionTask", g => Task(g, Color.FromArgb(200, 230, 170))); } }
		public static Bitmap SubflowTaskIcon { get { return Icon("SubflowTask", g => { Task(g, Color.FromArgb(230, 200, 240)); g.DrawRectangle(Pens.DimGray, 5, 6, 5, 3); }); } }
		public static Bitmap StartNodeIcon { get { return Icon("Start", g => Ellipse(g, Color.FromArgb(120, 200, 120))); } }
		public static Bitmap StopNodeIcon { get { return Icon("Stop", g => Ellipse(g, Color.FromArgb(200, 90, 90))); } }
		public static Bitmap BranchIcon { get { return Icon("Branch", g => Polygon(g, Color.FromArgb(250, 220, 120), new[] { new Point(8, 1), new Point(15, 8), new Point(8, 15), new Point(1, 8) })); } }
		public static Bitmap ForkIcon { get { return Icon("Fork", g => { g.FillRectangle(Brushes.DimGray, 1, 3, 14, 3); g.DrawLine(Pens.DimGray, 4, 6, 4, 14); g.DrawLine(Pens.DimGray, 12, 6, 12, 14); }); } }
		public static Bitmap JoinIcon { get { return Icon("Join", g => { g.FillRectangle(Brushes.DimGray, 1, 10, 14, 3); g.DrawLine(Pens.DimGray, 4, 1, 4, 10); g.DrawLine(Pens.DimGray, 12, 1, 12, 10); }); } }
		public static Bitmap TransitionIcon { get { return Icon("Transition", g => { g.DrawLine(Pens.Black, 2, 14, 13, 3); g.FillPolygon(Brushes.Black, new[] { new Point(14, 2), new Point(9, 4), new Point(12, 7) }); }); } }
		public static Bitmap InitialActionsIcon { get { return Icon("InitialActions", g => Bar(g, 1)); } }
		public static Bitmap FinalActionsIcon { get { return Icon("FinalActions", g => Bar(g, 11)); } }
		public static Bitmap DynamicSelectIcon { get { return Icon("DynamicSelect", g => { g.DrawRectangle(Pens.DimGray, 1, 1, 13, 13); g.DrawLine(Pens.Black, 4, 8, 7, 11); g.DrawLine(Pens.Black, 7, 11, 12, 4); }); } }
		public static Bitmap ErrorIcon { get { return Icon("Error", g => { Ellipse(g, Color.Red); g.DrawString("!", SystemFonts.DefaultFont, Brushes.White, 4, 1); }); } }
		/// <summary>
		/// The same bitmap instance as ErrorIcon.
		/// </summary>
		public static Bitmap ErrorAnnotationImage { get { return ErrorIcon; } }

		/// <summary>
		/// The icon of an element type; null for a type that is no ruleflow element.
		/// </summary>
		public static Bitmap GetIcon(Type type)
		{
			// The first match wins. TaskNode comes after the other task kinds, and any other type
			// assignable to it gets the rule task icon. A null type matches nothing and gives
			// null.
			if (typeof(StartTaskNode).IsAssignableFrom(type)) return StartNodeIcon;
			if (typeof(StopTaskNode).IsAssignableFrom(type)) return StopNodeIcon;
			if (typeof(ActionTaskNode).IsAssignableFrom(type)) return ActionTaskIcon;
			if (typeof(SubflowTaskNode).IsAssignableFrom(type)) return SubflowTaskIcon;
			if (typeof(TaskNode).IsAssignableFrom(type)) return RuleTaskIcon;
			if (typeof(BranchNode).IsAssignableFrom(type)) return BranchIcon;
			if (typeof(ForkNode).IsAssignableFrom(type)) return ForkIcon;
			if (typeof(JoinNode).IsAssignableFrom(type)) return JoinIcon;
			if (typeof(Transition).IsAssignableFrom(type)) return TransitionIcon;
			return null;
		}

		/// <summary>
		/// The name of an element type in words: "Rule Task" for RuleTaskNode, "Start" for StartTaskNode.
		/// </summary>
		public static string GetElementTypeDisplayName(Type type)
		{
			// "BranchNode" gives "Branch". "StartTaskNode" gives "StartTask", then "Start" once
			// the 4 letters of "Task" are cut.
			string name = Regex.Replace(type.Name, "Node$", string.Empty);
			if (name == "StartTask" || name == "StopTask")
				name = name.Substring(0, name.Length - 4);
			// A space goes only between a lowercase and an uppercase letter: "DynamicSelect" gives
			// "Dynamic Select".
			return Regex.Replace(name, "(?<=[a-z])(?=[A-Z])", " ");
		}

		public static void AddAnchors(GraphicObject node, IEnumerable<Anchor> anchors)
		{
			foreach (Anchor anchor in anchors)
				node.Anchors.Add(anchor);
		}

		/// <summary>
		/// Attaches the source of the link to the anchor, dropping its previous anchor from its node.
		/// </summary>
		public static void SetStartAnchor(Link link, Anchor anchor)
		{
			Anchor previous = link.StartAnchor;
			// The new anchor is set before the old one is dropped, so this link no longer counts
			// as a user of the old one. If both are the same anchor, DropAnchor keeps it.
			link.StartAnchor = anchor;
			DropAnchor(link, previous);
		}

		public static void SetEndAnchor(Link link, Anchor anchor)
		{
			// Same order as in SetStartAnchor.
			Anchor previous = link.EndAnchor;
			link.EndAnchor = anchor;
			DropAnchor(link, previous);
		}

		/// <summary>
		/// Selects the selection again, so that the view draws it anew.
		/// </summary>
		public static void RefreshSelection(RuleflowEditor editor)
		{
			// ToList takes a snapshot before the selection is cleared, so the same objects can be
			// selected again.
			List<GraphicObject> selection = editor.Selection.GetSelectedObjects().ToList();
			editor.Selection.ClearSelection();
			editor.Selection.SetSelectedObjects(selection);
			editor.DesignerView.Invalidate();
		}

		private static void DropAnchor(Link link, Anchor anchor)
		{
			// An anchor still used by either end of this link is kept, and so is one without an
			// owner.
			if (anchor == null || anchor.Owner == null || anchor == link.StartAnchor || anchor == link.EndAnchor)
				return;
			// The anchor is removed only when no link of its node (LinkType.Both) uses it.
			if (!anchor.Owner.GetLinks(LinkType.Both).Any(l => l.StartAnchor == anchor || l.EndAnchor == anchor))
				anchor.Owner.Anchors.Remove(anchor);
		}

		private static Bitmap Icon(string name, Action<Graphics> draw)
		{
			// The lock makes lookup, drawing and storing one step, so each name is drawn once.
			lock (Icons)
			{
				Bitmap icon;
				if (!Icons.TryGetValue(name, out icon))
				{
					icon = new Bitmap(16, 16);
					using (Graphics g = Graphics.FromImage(icon))
					{
						// Only the Graphics is disposed; the bitmap stays in the cache.
						g.SmoothingMode = SmoothingMode.AntiAlias;
						draw(g);
					}
					Icons[name] = icon;
				}
				return icon;
			}
		}

		private static void Task(Graphics g, Color color)
		{
			using (Brush brush = new SolidBrush(color))
				g.FillRectangle(brush, 1, 3, 14, 10);
			// DrawRectangle covers width + 1 pixels, so the outline spans x 1 to 15 and y 3 to 13
			// of the 16 x 16 icon.
			g.DrawRectangle(Pens.DimGray, 1, 3, 14, 10);
		}

		private static void Ellipse(Graphics g, Color color)
		{
			using (Brush brush = new SolidBrush(color))
				g.FillEllipse(brush, 1, 1, 14, 14);
			g.DrawEllipse(Pens.DimGray, 1, 1, 14, 14);
		}

		private static void Polygon(Graphics g, Color color, Point[] points)
		{
			using (Brush brush = new SolidBrush(color))
				g.FillPolygon(brush, points);
			g.DrawPolygon(Pens.DimGray, points);
		}

		private static void Bar(Graphics g, int y)
		{
			// A y of 1 puts the bar at the top of the box (initial actions); a y of 11 puts it at
			// the bottom (final actions).
			g.DrawRectangle(Pens.DimGray, 1, 1, 13, 13);
			g.FillRectangle(Brushes.SteelBlue, 2, y, 12, 3);
		}
	}
}
