/*
 * Turns an automation definition into a flowchart on a DevExpress DiagramControl. Build resets the
 * shared state and walks the automation through AddAutomation, AddAction, AddVariables and
 * AddValidities. Each of those passes along a list of open outlets: nodes whose outgoing edge is
 * still waiting for its target. Then connects all of them to the next node, and Connect only
 * records the edge. Nodes go into _steps and edges into _edges, and the skipped and stopped
 * terminals are created once on demand. AutomationFlowDiagramLayout then receives the ordered
 * steps and edges and places everything on the diagram.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DevExpress.Diagram.Core;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraDiagram;
using Framework.Automations;

namespace Framework.Win.Controls.Edit.Automations;

// Builds a flowchart DiagramControl that describes what an automation does at runtime, step by step: source query,
// variables, validity rules, actions and buttons, and the branches (skipped / stopped / failed).
class AutomationFlowDiagramBuilder {
    /// <summary>
    /// Length cap used by Truncate: a 100-character condition becomes its first 89 characters plus
    /// "…".
    /// </summary>
    const int MaxTextLength = 90;
    /// <summary>
    /// How many variable or property names a node lists before ending the list with "…".
    /// </summary>
    const int MaxListedNames = 4;
    readonly DiagramControl _diagram;
    /// <summary>
    /// Nodes in the order given to the layout; nodes created with place = false are inserted later
    /// at a chosen position.
    /// </summary>
    readonly List<DiagramShape> _steps = [];
    /// <summary>
    /// Edges are only collected here; the layout turns them into connectors.
    /// </summary>
    readonly List<AutomationFlowDiagramLayout.Edge> _edges = [];
    /// <summary>
    /// Shared targets for failure branches; they are reset on every Build because GetSkipped and
    /// GetStopped cache them with ??=.
    /// </summary>
    DiagramShape _recordFailed, _skipped, _stopped;

    public AutomationFlowDiagramBuilder(DiagramControl diagram) {
        _diagram = diagram;
    }

    /// <summary>
    /// BeginUpdate/EndUpdate batch all changes, and the finally block ensures EndUpdate runs even
    /// if building throws; a null automation produces an empty layout.
    /// </summary>
    public void Build(Automation automation) {
        _diagram.BeginUpdate();
        try {
            _diagram.Items.Clear();
            _recordFailed = _skipped = _stopped = null;
            _steps.Clear();
            _edges.Clear();
            if (automation != null)
                AddAutomation(automation);
            // The skipped and stopped terminals go last so they sit after the main flow; the
            // Contains check avoids adding _stopped twice when AddAutomation already placed it.
            if (_skipped != null)
                _steps.Add(_skipped);
            if (_stopped != null && !_steps.Contains(_stopped))
                _steps.Add(_stopped);
            new AutomationFlowDiagramLayout(_steps, _edges).Apply(_diagram);
        }
        finally {
            _diagram.EndUpdate();
        }
    }

    void AddAutomation(Automation automation) {
        var title = string.Format(Text("Diagram_Start", "Start: {0}"), NameOf(automation));
        if (automation.SourceType != null)
            title += Environment.NewLine + string.Format(Text("Diagram_Source", "Source: {0}"), automation.SourceName);
        // current holds the open outlets of the last node; every step below consumes them and
        // returns new ones.
        var current = Out(AddNode(BasicFlowchartShapes.StartEnd, title, NodeKind.Start, automation));
        if (automation.Aggregation?.Items.Any() == true)
            current = Then(current, AddNode(BasicFlowchartShapes.Process,
                Text("Diagram_Aggregation", "Group the records (aggregation)"), NodeKind.Process, automation));

        // Only enabled variables count, and the prompt node appears only if at least one enabled
        // user parameter is visible.
        var variables = automation.Variables.Where(v => v.Enabled).ToList();
        var userParameters = variables.Where(v => v.Type == AutomationInputType.UserParameters && v.IsVisible).ToList();
        if (userParameters.Any())
            current = Then(current, AddNode(BasicFlowchartShapes.Data,
                Text("Diagram_UserParameters", "Ask the user for the parameters"), NodeKind.Process,
                userParameters.First()));
        current = AddVariables(current, variables, Text("Diagram_Variables", "Variables: {0}"));

        var skipped = new List<Outlet>();
        // At automation level a Stop failure goes to the shared stopped terminal, while Skip
        // branches are gathered and joined to the skipped terminal.
        current = AddValidities(current, ((AutomationUpperBase)automation).Validities, skipped, GetStopped);
        if (skipped.Any())
            Then(skipped, GetSkipped());

        var each = AddNode(BasicShapes.Hexagon, Text("Diagram_ForEachRecord", "For each record of the source"),
            NodeKind.Loop, automation);
        Then(current, each);
        // Created before AddActions because action validities and edit-form refusals branch to it,
        // but added to _steps only after the actions so it is laid out below them.
        _recordFailed = AddNode(BasicFlowchartShapes.Decision, Text("Diagram_RecordFailed", "Did the record fail?"),
            NodeKind.Decision, automation, false);
        var resultVariables = AddActions(Out(each, Text("Diagram_NextRecord", "Next record")), automation.Actions);
        _steps.Add(_recordFailed);
        Then(resultVariables, _recordFailed);
        // Only when both flags are set does a successful record pass through a save node before
        // looping back; otherwise the No branch returns straight to the loop.
        if (automation.ContinueToNextSourceOnFailure && automation.SaveResults) {
            var save = AddNode(BasicFlowchartShapes.Database, Text("Diagram_SaveRecord", "Save the record's results"),
                NodeKind.Save, automation);
            Connect(_recordFailed, save, No);
            Connect(save, each);
        }
        else
            Connect(_recordFailed, each, No);

        if (automation.ContinueToNextSourceOnFailure) {
            var discard = AddNode(BasicFlowchartShapes.Process,
                Text("Diagram_DiscardRecordChanges", "Discard the record's changes"), NodeKind.Warning, automation);
            Connect(_recordFailed, discard, Yes);
            Connect(discard, each);
        }
        else {
            // True when no stopped terminal exists yet, so it is placed right after the failure
            // decision; if a validity created it earlier, Build appends it at the end instead.
            var first = _stopped == null;
            Connect(_recordFailed, GetStopped(), Yes);
            if (first)
                _steps.Add(_stopped);
        }

        // The loop node's second exit, taken once the records run out.
        var afterLoop = Out(each, Text("Diagram_NoMoreRecords", "No more records"));
        if (automation.SaveResults)
            afterLoop = Then(afterLoop, AddNode(BasicFlowchartShapes.Database,
                Text("Diagram_SaveResults", "Save the results"), NodeKind.Save, automation));
        Then(afterLoop, AddNode(BasicFlowchartShapes.StartEnd, Text("Diagram_Completed", "End"), NodeKind.End, automation));
    }

    /// <summary>
    /// Chains the enabled actions in sequence, each taking the outlets the previous one left open;
    /// nested actions come back here through AddAction.
    /// </summary>
    List<Outlet> AddActions(List<Outlet> outlets, IEnumerable<AutomationAction> actions) {
        foreach (var action in actions.Where(a => a.Enabled))
            outlets = AddAction(outlets, action);
        return outlets;
    }

    /// <summary>
    /// Node order per action: optional per-item loop, input variables, validities, the action
    /// itself, result variables, nested actions, edit-form check and commit.
    /// </summary>
    List<Outlet> AddAction(List<Outlet> outlets, AutomationAction action) {
        DiagramShape loop = null;
        // With ApplyAt, the whole action body sits inside a loop; its final outlets reconnect to
        // the loop, and "Done" becomes the only exit.
        if (!string.IsNullOrEmpty(action.Source?.ApplyAt)) {
            loop = AddNode(BasicShapes.Hexagon, string.Format(Text("Diagram_ForEach", "For each: {0}"), action.Source.ApplyAt),
                NodeKind.Loop, action);
            Then(outlets, loop);
            outlets = Out(loop, Text("Diagram_NextItem", "Next"));
        }
        var variables = action.Variables.Where(v => v.Enabled).ToList();
        outlets = AddVariables(outlets, variables.Where(v => v.Type != AutomationInputType.Result),
            Text("Diagram_Variables", "Variables: {0}"));
        var skipped = new List<Outlet>();
        // Within actions, a Stop failure fails the current record rather than ending the run, and
        // skipped branches stay local so they can bypass this action.
        outlets = AddValidities(outlets, action.Validities, skipped, () => _recordFailed);
        outlets = Then(outlets, AddNode(ShapeOf(action), TextOf(action), KindOf(action), action));
        outlets = AddVariables(outlets, variables.Where(v => v.Type == AutomationInputType.Result),
            Text("Diagram_ResultVariables", "Result variables: {0}"));
        outlets = AddActions(outlets, action.Actions);
        if (action.OpenEditForm) {
            var saved = AddNode(BasicFlowchartShapes.Decision, Text("Diagram_EditFormSaved", "Edit form: saved by the user?"),
                NodeKind.Decision, action);
            Then(outlets, saved);
            // Declining the edit form counts as a record failure.
            Connect(saved, _recordFailed, No);
            outlets = Out(saved, Yes);
        }
        if (action.CommitChanges)
            outlets = Then(outlets, AddNode(BasicFlowchartShapes.Database,
                Text("Diagram_SaveActionResult", "Save the result"), NodeKind.Save, action));
        // Skipped validity branches rejoin here, so a skipped action goes on to the next step or
        // the next loop item.
        outlets.AddRange(skipped);
        if (loop != null) {
            outlets.ForEach(outlet => Connect(outlet.From, loop, outlet.Label));
            outlets = Out(loop, Text("Diagram_Done", "Done"));
        }
        return outlets;
    }

    /// <summary>
    /// Returns the outlets unchanged when there are no variables; otherwise adds one summary node,
    /// e.g. six variables give "a, b, c, d, …".
    /// </summary>
    List<Outlet> AddVariables(List<Outlet> outlets, IEnumerable<AutomationVariable> variables, string format) {
        var list = variables.ToList();
        if (!list.Any())
            return outlets;
        var names = list.Take(MaxListedNames).Select(NameOf).ToList();
        if (list.Count > MaxListedNames)
            names.Add("…");
        return Then(outlets, AddNode(BasicFlowchartShapes.Process,
            string.Format(format, string.Join(", ", names)), NodeKind.Process, list.First()));
    }

    /// <summary>
    /// Each enabled validity becomes a decision whose Yes edge continues the flow; the No edge
    /// depends on FailureAction, and Inform and Warn add outlets that merge back into the main
    /// path.
    /// </summary>
    List<Outlet> AddValidities(List<Outlet> outlets, IEnumerable<AutomationValidity> validities, List<Outlet> skipped,
        Func<DiagramShape> stopTarget) {
        foreach (var validity in validities.Where(v => v.Enabled)) {
            // A non-blank expression is shown trimmed; otherwise the validity's display text is
            // used.
            var condition = validity.IsExpression && !string.IsNullOrWhiteSpace(validity.Expression)
                ? validity.Expression.Trim()
                : validity.DisplayText;
            var decision = AddNode(BasicFlowchartShapes.Decision, Truncate(condition), NodeKind.Decision, validity);
            Then(outlets, decision);
            outlets = Out(decision, Yes);
            var label = $"{No}: {validity.FailureAction.GetDescription()}";
            switch (validity.FailureAction) {
                case AutomationValidityFailureAction.Skip:
                    // The branch is left open for the caller, which decides where skipping leads.
                    skipped.Add(new Outlet(decision, label));
                    break;
                case AutomationValidityFailureAction.Stop:
                    Connect(decision, stopTarget(), label);
                    break;
                case AutomationValidityFailureAction.Inform: {
                        var message = AddNode(BasicFlowchartShapes.Process,
                            Text("Diagram_InformMessage", "Show the message and continue"), NodeKind.Warning, validity);
                        Connect(decision, message, label);
                        outlets.Add(new Outlet(message));
                        break;
                    }
                // The prompt has three outcomes: Yes continues, No joins the skipped branches,
                // Cancel goes to the stop target.
                case AutomationValidityFailureAction.Warn: {
                        var ask = AddNode(BasicFlowchartShapes.Decision, Text("Diagram_AskContinue", "Ask the user: continue?"),
                            NodeKind.Warning, validity);
                        Connect(decision, ask, label);
                        outlets.Add(new Outlet(ask, Yes));
                        skipped.Add(new Outlet(ask, No));
                        Connect(ask, stopTarget(), Text("Diagram_Cancel", "Cancel"));
                        break;
                    }
            }
        }
        return outlets;
    }

    /// <summary>
    /// Created at most once per Build and never placed here; Build appends it to _steps.
    /// </summary>
    DiagramShape GetSkipped() {
        return _skipped ??= AddNode(BasicFlowchartShapes.StartEnd,
            Text("Diagram_Skipped", "Skipped (nothing runs)"), NodeKind.Skipped, null, false);
    }

    DiagramShape GetStopped() {
        return _stopped ??= AddNode(BasicFlowchartShapes.StartEnd,
            Text("Diagram_Stopped", "Stopped (failure)"), NodeKind.Stopped, null, false);
    }

    static ShapeDescription ShapeOf(AutomationAction action) {
        switch (action.AutomationActionType) {
            case AutomationActionType.Automation:
                return BasicFlowchartShapes.Subprocess;
            case AutomationActionType.CopyToClipboard:
                return BasicFlowchartShapes.Data;
            case AutomationActionType.Print:
                return BasicFlowchartShapes.Document;
            default:
                return BasicFlowchartShapes.Process;
        }
    }

    static NodeKind KindOf(AutomationAction action) {
        switch (action.AutomationActionType) {
            case AutomationActionType.Automation:
                return NodeKind.Call;
            case AutomationActionType.ShowMessage:
                return NodeKind.Warning;
            default:
                return NodeKind.Process;
        }
    }

    /// <summary>
    /// The first line is the action's display text; the second is the type description plus a
    /// detail, e.g. five assignments give "A, B, C, D, …". Only the second line is truncated.
    /// </summary>
    static string TextOf(AutomationAction action) {
        string detail;
        switch (action.AutomationActionType) {
            case AutomationActionType.Command:
                detail = action.CommandString;
                break;
            case AutomationActionType.Automation:
                // Only the file name is shown, not the folder.
                detail = string.IsNullOrEmpty(action.Automation) ? null : Path.GetFileName(action.Automation);
                break;
            case AutomationActionType.FindById:
                detail = action.FindById;
                break;
            case AutomationActionType.ExternalLink:
                detail = action.ExternalLink;
                break;
            case AutomationActionType.ValueAssignment:
                detail = action.ValueAssignments.Any()
                    ? string.Join(", ", action.ValueAssignments.Take(MaxListedNames).Select(va => va.Property)) +
                      (action.ValueAssignments.Count > MaxListedNames ? ", …" : string.Empty)
                    : null;
                break;
            default:
                detail = null;
                break;
        }
        var type = action.AutomationActionType.GetDescription();
        if (!string.IsNullOrEmpty(detail))
            type += $": {detail}";
        return action.DisplayText + Environment.NewLine + Truncate(type);
    }

    /// <summary>
    /// The size comes from the text, and Tag keeps the source item. Kinds with no color keep the
    /// default appearance, and place = false leaves positioning to the caller.
    /// </summary>
    DiagramShape AddNode(ShapeDescription shape, string text, NodeKind kind, AutomationBase item, bool place = true) {
        var size = SizeOf(text, shape);
        var node = new DiagramShape { Shape = shape, Content = text, Width = size.Width, Height = size.Height, Tag = item };
        UseFont(node.Appearance);
        var color = ColorOf(kind);
        if (color != Color.Empty) {
            node.Appearance.BackColor = color;
            node.Appearance.BorderColor = color;
            node.Appearance.ForeColor = Color.White;
        }
        if (place)
            _steps.Add(node);
        return node;
    }

    internal static Font Font => AppearanceObject.DefaultFont;

    internal static void UseFont(DiagramAppearanceObject appearance) {
        appearance.Font = Font;
        appearance.Options.UseFont = true;
    }

    static SizeF SizeOf(string text, ShapeDescription shape) {
        var decision = shape.Id == BasicFlowchartShapes.Decision.Id;
        // Splitting on '\n' and trimming also removes the '\r' of Environment.NewLine before
        // measuring.
        var lines = text.Split('\n').Select(line => line.Trim()).ToList();
        var widths = lines.Select(MeasureWidth).ToList();
        var width = text.Split(new[] { ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(MeasureWidth)
            .DefaultIfEmpty(0).Max();
        // The width is at least the widest word plus 32, so no word is split; otherwise it is the
        // longest line capped at 230 (160 for decisions). E.g. a 460 px line with a 60 px widest
        // word gives max(92, 230) = 230.
        float textWidth = Math.Max(width + 32, Math.Min(widths.Max(), decision ? MaxDecisionTextWidth : MaxTextWidth));
        // Each line needs ceil(width / textWidth) rows; with the example above that is 2 rows, and
        // the extra row added below for wrapped text makes 3.
        var lineCount = widths.Sum(w => Math.Max(1, (int)Math.Ceiling(w / textWidth)));
        if (lineCount > lines.Count)
            lineCount++;
        var textHeight = lineCount * (Font.GetHeight(96) + 2);
        // Text fits only inside the diamond's inner area, so both dimensions are doubled.
        if (decision)
            return new SizeF(textWidth * 2 + 24, textHeight * 2 + 24);
        // These shapes have slanted or curved sides, so they get more horizontal margin than the
        // 28 used for others.
        var markerWidth = shape.Id == BasicFlowchartShapes.Data.Id ||
                          shape.Id == BasicShapes.Hexagon.Id || shape.Id == BasicFlowchartShapes.Database.Id ||
                          shape.Id == BasicFlowchartShapes.Subprocess.Id
            ? 70
            : 28;
        return new SizeF(Math.Max(180, textWidth + markerWidth), textHeight + 20);
    }

    // Screen-independent text width (1/96 inch per pixel), consistent with SizeF.Height passed to DiagramShape.Height.
    internal static float MeasureWidth(string text) {
        // A throwaway 96-DPI bitmap makes the measurement independent of the screen's DPI; the
        // width is rounded up.
        using (var measure = new Bitmap(1, 1)) {
            measure.SetResolution(96, 96);
            using (var graphics = Graphics.FromImage(measure)) {
                var size = graphics.MeasureString(text, Font, PointF.Empty, StringFormat.GenericDefault);
                return (float)Math.Ceiling(size.Width);
            }
        }
    }

    /// <summary>
    /// Color.Empty means "no override"; Process and Save fall through to it.
    /// </summary>
    static Color ColorOf(NodeKind kind) {
        switch (kind) {
            case NodeKind.Start:
            case NodeKind.End:
                return DXSkinColors.FillColors.Success;
            case NodeKind.Skipped:
            case NodeKind.Warning:
                return DXSkinColors.FillColors.Warning;
            case NodeKind.Stopped:
                return DXSkinColors.FillColors.Danger;
            case NodeKind.Decision:
                return DXSkinColors.FillColors.Question;
            case NodeKind.Loop:
            case NodeKind.Call:
                return DXSkinColors.FillColors.Primary;
            default:
                return Color.Empty;
        }
    }

    /// <summary>
    /// An open edge: the node it leaves from and the label it will carry.
    /// </summary>
    sealed class Outlet {
        public DiagramShape From;
        public string Label;

        public Outlet(DiagramShape from, string label = null) {
            From = from;
            Label = label;
        }
    }

    static List<Outlet> Out(DiagramShape from, string label = null) {
        return [new Outlet(from, label)];
    }

    /// <summary>
    /// Connects every open outlet to the node and returns a single unlabelled outlet from it; an
    /// empty list leaves the node without incoming edges.
    /// </summary>
    List<Outlet> Then(List<Outlet> outlets, DiagramShape to) {
        outlets.ForEach(outlet => Connect(outlet.From, to, outlet.Label));
        return Out(to);
    }

    void Connect(DiagramShape from, DiagramShape to, string label = null) {
        _edges.Add(new AutomationFlowDiagramLayout.Edge { From = from, To = to, Label = label });
    }

    static string Yes => Text("Diagram_Yes", "Yes");
    static string No => Text("Diagram_No", "No");

    /// <summary>
    /// Only a null lookup falls back; a localized string always takes precedence.
    /// </summary>
    internal static string Text(string key, string fallback) {
        return AutomationUIStrings.Get(key) ?? fallback;
    }

    static string NameOf(AutomationBase item) {
        return string.IsNullOrEmpty(item.LocalizedName) ? item.Name : item.LocalizedName;
    }

    /// <summary>
    /// Null and empty text pass through unchanged.
    /// </summary>
    static string Truncate(string text) {
        return !string.IsNullOrEmpty(text) && text.Length > MaxTextLength
            ? text.Substring(0, MaxTextLength - 1) + "…"
            : text;
    }

    const float MaxTextWidth = 230;
    const float MaxDecisionTextWidth = 160;

    /// <summary>
    /// The kind only selects the node's fill color in ColorOf.
    /// </summary>
    enum NodeKind { Start, End, Skipped, Stopped, Process, Decision, Loop, Save, Call, Warning }
}
