/*
 * Lays out a flow of step shapes on a DiagramControl. Steps are stacked top to bottom on one
 * vertical trunk. Each edge becomes either a straight connector to the next step or a bent
 * connector through a side lane. Apply sets step Y positions first, then assigns exit points and
 * lane distances, then fixes the trunk centre. Connectors and shapes are added only after that, so
 * every point they use is final.
 */
using DevExpress.Diagram.Core;
using DevExpress.Utils;
using DevExpress.XtraDiagram;

namespace Framework.Win.Controls.Edit.Automations;

/// <summary>
/// Places main steps on a vertical trunk and exit/retry paths on side lanes.
/// </summary>
internal class AutomationFlowDiagramLayout(List<DiagramShape> steps, List<AutomationFlowDiagramLayout.Edge> edges) {
  const float Gap = 46;
  const float Margin = 40;
  const float LaneMargin = 16;
  const float LaneSpacing = 18;
  const float PortSpacing = 14;

  readonly List<DiagramShape> _steps = steps;
  readonly List<Edge> _edges = edges;

  public void Apply(DiagramControl diagram) {
    var index = new Dictionary<DiagramShape, int>();

    // The position lookup decides both trunk adjacency and which side a lane takes; edges whose
    // ends are not in the step list are skipped below.
    for (var i = 0; i < _steps.Count; i++) {
      index[_steps[i]] = i;
    }

    var y = Margin;

    // Steps stack from Margin with Gap between them, e.g. heights 40 and 60 give Y values 40 and
    // 126.
    foreach (var step in _steps) {
      step.Y = y;
      y += step.Height + Gap;
    }

    var down = new List<Edge>();
    var side = new List<SideEdge>();
    var continuation = new HashSet<DiagramShape>();

    foreach (var edge in _edges.Where(e => index.ContainsKey(e.From) && index.ContainsKey(e.To))) {
      var from = index[edge.From];
      var to = index[edge.To];
      // Only the first edge from a step to its immediate successor rides the trunk, since a second
      // Add for the same step returns false. Later jumps go right, and earlier targets or
      // self-loops go left.
      if (to == from + 1 && continuation.Add(edge.From)) down.Add(edge);else side.Add(new SideEdge {Edge = edge, Right = to > from});
    }

    var lanes = side.GroupBy(s => (s.Edge.To, s.Right)).Select(group => {
                                var lane = new Lane {To = group.Key.To, Right = group.Key.Right};
                                foreach (var item in group) {
                                  item.Lane = lane;lane.Edges.Add(item);
                                }

                                return lane;
                              }).ToList();

    foreach (var group in side.GroupBy(s => (s.Edge.From, s.Right))) {
      // When a lane also enters this step on the same side, the exits are split around the middle
      // so the incoming line keeps the centre row.
      PlaceExits(group.Key.From, group.ToList(), lanes.Any(l => l.To == group.Key.From && l.Right == group.Key.Right));
    }

    PlaceLanes(lanes, side);

    // The centre is pushed right far enough for the widest half-step or the farthest left lane,
    // whichever is larger.
    var center = Margin + Math.Max(_steps.Select(s => s.Width / 2).DefaultIfEmpty(0).Max(), lanes.Where(l => !l.Right).Select(l => l.Distance).DefaultIfEmpty(0).Max());

    down.ForEach(edge => diagram.Items.Add(CreateDownConnector(edge, center)));
    side.ForEach(sideEdge => diagram.Items.Add(CreateSideConnector(sideEdge, center)));

    foreach (var step in _steps) {
      step.X = center - step.Width / 2;
      diagram.Items.Add(step);
    }
  }

  /// <summary>
  /// Exits above the step's middle target higher steps and those below target lower ones. Spacing
  /// shrinks from PortSpacing so every port stays 6 units inside the half height, e.g. height 40
  /// with 2 ports gives min(14, 7) = 7.
  /// </summary>
  static void PlaceExits(DiagramShape step, List<SideEdge> exits, bool hasEntry) {
    var middle = MiddleY(step);
    var higher = exits.Where(e => MiddleY(e.Edge.To) < middle).OrderByDescending(e => MiddleY(e.Edge.To)).ToList();
    var lower = exits.Except(higher).OrderByDescending(e => MiddleY(e.Edge.To)).ToList();
    var ports = hasEntry ? Math.Max(higher.Count, lower.Count) : (exits.Count - 1) / 2f;
    var spacing = ports > 0 ? Math.Min(PortSpacing, (step.Height / 2 - 6) / ports) : PortSpacing;

    if (hasEntry) {
      for (var i = 0; i < higher.Count; i++) higher[i].ExitY = middle - (higher.Count - i) * spacing;
      for (var i = 0; i < lower.Count; i++) lower[i].ExitY = middle + (i + 1) * spacing;
    } else {
      var all = higher.Concat(lower).ToList();
      // Without an entry the exits are centred on the middle, e.g. 3 exits at spacing 14 sit at
      // -14, 0 and +14.
      for (var i = 0; i < all.Count; i++) all[i].ExitY = middle + (i - (all.Count - 1) / 2f) * spacing;
    }
  }

  void PlaceLanes(List<Lane> lanes, List<SideEdge> side) {
    foreach (var lane in lanes) {
      // A lane spans every exit height and the target's middle.
      var levels = lane.Edges.Select(s => s.ExitY).Append(MiddleY(lane.To)).ToList();
      lane.Top = levels.Min();
      lane.Bottom = levels.Max();
    }

    var placed = new List<Lane>();

    // Shorter lanes are placed first so they end up nearest the trunk, and longer overlapping
    // lanes are pushed outward.
    foreach (var lane in lanes.OrderBy(l => l.Bottom - l.Top)) {
      // A lane clears every step it passes beside, plus that step's widest label on the same side,
      // plus LaneMargin. It then moves LaneSpacing beyond any placed lane on that side whose span
      // overlaps.
      var distance = _steps.Where(s => s.Y <= lane.Bottom && s.Y + s.Height >= lane.Top).Select(s => s.Width / 2 + LabelWidth(s, lane.Right, side)).DefaultIfEmpty(0).Max() + LaneMargin;

      foreach (var other in placed.Where(o => o.Right == lane.Right && o.Top <= lane.Bottom && o.Bottom >= lane.Top)) {
        distance = Math.Max(distance, other.Distance + LaneSpacing);
      }

      lane.Distance = distance;
      placed.Add(lane);
    }
  }

  /// <summary>
  /// Returns the widest non-empty side label leaving this step on that side, with 8 units of
  /// padding, or 0 when there is none.
  /// </summary>
  static float LabelWidth(DiagramShape step, bool right, List<SideEdge> side) => side.Where(s => s.Edge.From == step && s.Right == right && !string.IsNullOrEmpty(s.Edge.Label)).Select(s => AutomationFlowDiagramBuilder.MeasureWidth(s.Edge.Label) + 8).DefaultIfEmpty(0).Max();

  static DiagramConnector CreateDownConnector(Edge edge, float center) {
    // Runs from the source's centre to the target's top edge, and the label offset moves the label
    // to the source outline.
    var connector = CreateConnector(new PointFloat(center, MiddleY(edge.From)), new PointFloat(center, edge.To.Y));
    SetLabel(connector, edge.Label, true, edge.From.Height / 2);
    return connector;
  }

  static DiagramConnector CreateSideConnector(SideEdge sideEdge, float center) {
    var sign = sideEdge.Right ? 1 : -1;
    var laneX = center + sign * sideEdge.Lane.Distance;
    var target = sideEdge.Edge.To;
    // The route goes out horizontally at ExitY to the lane, down or up the lane to the target's
    // middle, and ends on the target's facing side.
    var connector = CreateConnector(new PointFloat(center, sideEdge.ExitY), new PointFloat(center + sign * target.Width / 2, MiddleY(target)), new PointFloat(laneX, sideEdge.ExitY), new PointFloat(laneX, MiddleY(target)));
    var above = sideEdge.ExitY <= MiddleY(sideEdge.Edge.From);
    SetLabel(connector, sideEdge.Edge.Label, sideEdge.Right == above, sideEdge.Edge.From.Width / 2);
    return connector;
  }

  static DiagramConnector CreateConnector(PointFloat begin, PointFloat end, params PointFloat[] points) {
    var connector = new DiagramConnector {Type = ConnectorType.Straight, BeginPoint = begin, EndPoint = end, CanChangeRoute = false, CanDragBeginPoint = false, CanDragEndPoint = false};
    AutomationFlowDiagramBuilder.UseFont(connector.Appearance);
    if (points.Length != 0) {
      connector.Points = new PointCollection(points);
    }

    return connector;
  }

  /// <summary>
  /// Empty labels leave the connector untouched, and the offset measures from the begin point,
  /// which sits at the shape centre.
  /// </summary>
  static void SetLabel(DiagramConnector connector, string? label, bool left, float offsetToOutline) {
    if (string.IsNullOrEmpty(label)) {
      return;
    }

    if (left) connector.BeginLeftLabel = label;else connector.BeginRightLabel = label;

    connector.BeginLabelArrowOffset = offsetToOutline + 4;
    connector.BeginLabelConnectorOffset = 3;
  }

  static float MiddleY(DiagramShape step) => step.Y + step.Height / 2;

  internal sealed class Edge {
    public DiagramShape From = null!;
    public DiagramShape To = null!;
    public string? Label;
  }

  sealed class SideEdge {
    public Edge Edge = null!;
    public bool Right;
    public float ExitY;
    public Lane Lane = null!;
  }

  sealed class Lane {
    public DiagramShape To = null!;
    public bool Right;
    public float Top;
    public float Bottom;
    public float Distance;
    public List<SideEdge> Edges = [];//groups all side connections for the same endpoint on one shared path
  }
}
