// Stands in for the maker's separate diagram component library (ILOG.Diagrammer.GraphLayout): graph layouts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ILOG.Diagrammer.GraphLayout
{
  /// <summary>Arranges the nodes and links of a container.</summary>
  public abstract class Layout
  {
    public abstract void PerformLayout(GraphicContainer container);
  }

  public enum HierarchicalLayoutLinkStyle { Straight, Orthogonal }

  /// <summary>Places nodes in levels from top to bottom (a node one level below the deepest node linking to it), centred per level.</summary>
  public class HierarchicalLayout : Layout
  {
    public HierarchicalLayout() { HorizontalSpacing = 30; VerticalSpacing = 40; }

    public HierarchicalLayoutLinkStyle LinkStyle { get; set; }
    public float HorizontalSpacing { get; set; }
    public float VerticalSpacing { get; set; }

    public override void PerformLayout(GraphicContainer container)
    {
      List<GraphicObject> nodes = container.Objects.Where(o => !(o is Link)).ToList();
      List<Link> links = container.Objects.OfType<Link>().Where(l => l.Start != null && l.End != null && l.Start != l.End).ToList();
      Dictionary<GraphicObject, int> level = nodes.ToDictionary(n => n, n => 0);
      // Longest-path levels; at most nodes.Count passes, so cycles end.
      for (int pass = 0; pass < nodes.Count; pass++)
      {
        bool changed = false;
        foreach (Link l in links)
          if (level.ContainsKey(l.Start) && level.ContainsKey(l.End) && level[l.End] < level[l.Start] + 1 && level[l.Start] + 1 < nodes.Count)
          { level[l.End] = level[l.Start] + 1; changed = true; }
        if (!changed) break;
      }
      var rows = nodes.GroupBy(n => level[n]).OrderBy(g => g.Key).Select(g => g.ToList()).ToList();
      float maxWidth = rows.Count == 0 ? 0 : rows.Max(r => r.Sum(n => n.Width) + HorizontalSpacing * (r.Count - 1));
      float y = 0;
      foreach (List<GraphicObject> row in rows)
      {
        float x = (maxWidth - (row.Sum(n => n.Width) + HorizontalSpacing * (row.Count - 1))) / 2;
        foreach (GraphicObject n in row)
        {
          n.Move(new Point2D(x, y));
          x += n.Width + HorizontalSpacing;
        }
        y += row.Max(n => n.Height) + VerticalSpacing;
      }
      foreach (Link l in container.Objects.OfType<Link>())
      {
        l.IntermediatePoints.Clear();
        if (LinkStyle != HierarchicalLayoutLinkStyle.Orthogonal || l.Start == null || l.End == null)
          continue;
        Point2D s = l.Start.Bounds.Center, e = l.End.Bounds.Center;
        if (Math.Abs(s.X - e.X) < 1 || e.Y <= s.Y)
          continue;
        float midY = (l.Start.Bounds.Bottom + l.End.Bounds.Y) / 2;
        l.IntermediatePoints.Add(new Point2D(s.X, midY));
        l.IntermediatePoints.Add(new Point2D(e.X, midY));
      }
      container.RecordChange(null, null);
    }
  }
}
