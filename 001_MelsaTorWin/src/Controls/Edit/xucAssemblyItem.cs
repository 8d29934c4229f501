/*
 * Edit form for one agenda item of a general assembly: index, result, title, decision and the
 * three vote counts, plus a grey label below them. At construction a new item with index 0 gets
 * the next free index. The attendance of the assembly's current call is read once, and only when
 * the roll is closed. ShowMajority rebuilds the label from that attendance and the vote total. It
 * runs at construction and again whenever one of the vote counts changes.
 */
namespace MelsaTor.Win.Controls.Edit;

using Framework;
using Framework.XPO;
using Framework.Win.Controls.Base;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using System.Drawing;
using System.Windows.Forms;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Services;
using MelsaTor.Win.Helpers;
using Generic = MelsaTor.Win.Localization.Generic;

/// <summary>One item of the assembly's agenda, with its vote tally and the majority
/// needed for the attendance of the current call.</summary>
public class xucAssemblyItem : EditUserControl {
    private readonly LabelControl _majority;
    /// <summary>
    /// Assigned only in the constructor, so the label keeps using the attendance from when the form
    /// opened.
    /// </summary>
    private AssemblyAttendance _attendance;

    private AssemblyItem Item => LoadedObject as AssemblyItem;

    public xucAssemblyItem(AssemblyItem item) : base(item) {
        Name = nameof(xucAssemblyItem);
        var layout = new CodeLayout(this, new Size(780, 580), "layoutAssemblyItem");
        layout.Row(("Index", CodeLayout.Count(1, false)), ("Result", CodeLayout.Choice()));
        layout.Fill("Title", CodeLayout.Memo(), 50).MaxSize = new Size(0, 80);
        layout.Fill("Decision", CodeLayout.Memo(), 150);
        layout.Row(("VotesFor", CodeLayout.Count(0, true)), ("VotesAgainst", CodeLayout.Count(0, true)),
            ("VotesBlank", CodeLayout.Count(0, true)));
        _majority = new LabelControl { Name = "labelMajority", AutoSizeMode = LabelAutoSizeMode.None,
            Appearance = { ForeColor = SystemColors.GrayText } };
        // Added with an empty caption and hidden text, so the label spans the row on its own.
        var majority = layout.Layout.Root.AddItem(string.Empty, _majority);
        majority.Name = "lciMajority";
        majority.TextVisible = false;
        Initialize();
        if (item.Index == 0 && item.GeneralAssemblyId is not null) {
            // A new item takes the number after the last one, and a typed number is kept.
            item.Index = item.GeneralAssemblyId.NextItemIndex(item);
        }
        // Read after Initialize and after the index step, so the first ShowMajority call already
        // has the attendance.
        _attendance = ReadAttendance(item.GeneralAssemblyId);
        // The majority text follows the vote counts as they are edited.
        item.Changed += (_, e) => {
            if (e.PropertyName is nameof(AssemblyItem.VotesFor) or nameof(AssemblyItem.VotesAgainst) or nameof(AssemblyItem.VotesBlank)) {
                ShowMajority();
            }
        };
        ShowMajority();
    }

    /// <summary>The attendance of the assembly's current call, when the roll has been closed.</summary>
    private static AssemblyAttendance ReadAttendance(GeneralAssembly assembly) {
        // Gives null for no assembly, an unsaved one or one whose roll is still open. The label
        // then falls back to the tally or the no-attendance text.
        if (assembly is null || assembly.IsNew() || !assembly.IsRollClosed) {
            return null;
        }
        // The session is disposed when the method returns, after Attendance has produced its
        // result.
        using var session = XPOHelper.CreateSession();
        return AssemblyRoll.Attendance(session, assembly.GeneralAssemblyId, assembly.CurrentCall);
    }

    private void ShowMajority() {
        // The Changed handler stays attached to the item, so it can still fire after this control
        // is gone.
        if (IsDisposed || Item is null) {
            return;
        }
        var tally = Item.HasVotes ? string.Format(Generic.AssemblyItemCast, Item.VotesCast) : string.Empty;
        var attendance = _attendance;
        // A zero Present count is treated like no attendance at all.
        if (attendance is { Present: > 0 }) {
            var majority = string.Format(Generic.AssemblyItemMajority, attendance.Present,
                AssemblyReports.CallCaption(attendance.Call), AssemblyItem.AbsoluteMajority(attendance.Present));
            // With attendance and votes, the tally is appended, giving "majority · tally"; with no
            // votes only the majority text shows.
            _majority.Text = tally.Length > 0 ? majority + " · " + tally : majority;
            return;
        }
        _majority.Text = tally.Length > 0 ? tally : Generic.AssemblyItemNoAttendance;
    }
}
