/*
 * Confirms and applies corrections to members' dues, working on the change objects that MemberDues
 * computes. ConfirmDateChange handles one member whose dates changed: if the change is not empty,
 * it shows a dialog listing dues no longer due, payments that become credit and missing dues, and
 * applies the change only when the user saves. CorrectAfterLeaving loads the changes for members
 * who have left in a session of its own and shows one Row per change in a grid. It applies every
 * ticked change and then commits that session once. Dates formats the due dates for both dialogs.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using Framework;
using Framework.Enums;
using Framework.Functions;
using Framework.Objects;
using Framework.Win;
using Framework.XPO;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Services;
using MelsaTor.Win.Localization;
using System.Globalization;

namespace MelsaTor.Win.Helpers;

/// <summary>
/// Member dues corrections: confirming how a member's changed dates affect the dues
/// (<see cref="MemberDues"/>), and cancelling the dues still standing for members who
/// have left.
/// </summary>
public static partial class MemberDuesCommands
{
  /// <summary>The membership icon.</summary>
  public const string SvgImage = "SvgImages/Icon Builder/Business_EuroCircled.svg";

  /// <summary>
  /// Asks whether the dues change with <paramref name="member"/>'s new dates; on
  /// <c>true</c> the correction is applied or there is nothing to correct, on <c>false</c>
  /// the change is cancelled. Firms without the accounting module have nothing to ask.
  /// </summary>
  public static bool ConfirmDateChange(IWin32Window? owner, Member? member)
  {
    // With no member, or without a licence for SubscriptionBatch, it returns true, so the caller
    // goes ahead without any dues check.
    if (member is null || !GlobalVariables.IsLicensed(typeof(SubscriptionBatch)))
      return true;
    MemberDuesChange change = MemberDues.ForDateChange(member);
    // The dialog opens only for a non-empty change; an empty change counts as confirmed.
    return change.IsEmpty || ConfirmStandingObligation(owner, member, change);
  }

  /// <summary>
  /// Shows the dues the change affects, broken down by kind: no longer due, credit, or
  /// missing, and applies the correction when saved. Returns whether to continue.
  /// </summary>
  private static bool ConfirmStandingObligation(IWin32Window? owner, Member member, MemberDuesChange change)
  {
    List<string> kinds = [];
    if (change.NoLongerDue.Count > 0)
    {
      kinds.Add(string.Format(Generic.MemberDuesNoLongerDue, Dates([.. change.NoLongerDue.Select(due => due.DateDue)]), change.NoLongerDueAmount));
      // The credit line sits inside the no-longer-due branch, so payments are reported only when
      // some dues drop out.
      if (change.Paid != 0M)
        kinds.Add(string.Format(Generic.MemberDuesPaidBecomeCredit, change.Paid));
    }

    if (change.Missing.Count > 0)
      kinds.Add(string.Format(Generic.MemberDuesMissing, Dates([.. change.Missing.Select(batch => batch.DateDue)]), change.MissingAmount));

    XtraForm form = BenefitCommands.NewForm(Generic.MemberDuesTitle, 640, 260, new HelpTopic("member", "dues"));
    try
    {
      LayoutControl layout = new() { Dock = DockStyle.Fill };
      LabelControl hint = new() { Text = string.Format(Generic.MemberDuesHint, member.Header), AutoSizeMode = LabelAutoSizeMode.Vertical };
      LabelControl detail = new()
      {
        Text = string.Join(Environment.NewLine + Environment.NewLine, kinds),
        AutoSizeMode = LabelAutoSizeMode.Vertical
      };
      // The box starts ticked and is added to the layout only when dues are missing; otherwise its
      // unchanged Checked value of true is still passed to Apply.
      CheckEdit addMissing = new() { Text = Generic.MemberDuesAddMissing, Checked = true, StyleController = layout };
      // Hides each item's caption so the label or box takes the whole row.
      void Add(System.Windows.Forms.Control control) => layout.Root.AddItem(string.Empty, control).TextVisible = false;
      Add(hint);
      Add(detail);
      if (change.Missing.Count > 0)
        Add(addMissing);
      // The empty item takes up the leftover height, which keeps the content at the top.
      layout.Root.AddItem(new EmptySpaceItem());
      layout.Root.GroupBordersVisible = false;

      LayoutControl bottom = new() { Dock = DockStyle.Bottom };
      SimpleButton save = new() { Text = Framework.Localization.Generic.Save, DialogResult = DialogResult.OK, AutoWidthInLayoutControl = true };
      SimpleButton cancel = new() { Text = Framework.Localization.Generic.Cancel, DialogResult = DialogResult.Cancel, AutoWidthInLayoutControl = true };
      // The save item is placed from the empty item's result, and the cancel item from the save
      // item's result.
      BenefitCommands.Button(bottom, cancel, BenefitCommands.Button(bottom, save, bottom.Root.AddItem(new EmptySpaceItem())));

      form.Controls.Add(layout);
      form.Controls.Add(bottom);
      form.AcceptButton = save;
      form.CancelButton = cancel;
      form.Load += (_, _) =>
      {
        BenefitCommands.Fit(bottom);
        // The form grows to fit the content: the layout's minimum height, plus the bottom bar,
        // plus the non-client border, plus a 16-pixel margin. For example, 300 + 40 + 39 + 16 =
        // 395. Math.Max keeps the starting height of 260 when the content is smaller.
        form.Height = Math.Max(form.Height, layout.Root.MinSize.Height + bottom.Height + (form.Height - form.ClientSize.Height) + 16);
      };
      // Closes the wait form before the modal dialog opens.
      Functions.CloseWaitForm();
      if (form.ShowDialog(owner) != DialogResult.OK)
        return false;
      // Runs only after Save. On Cancel it returns false and the change is never applied.
      MemberDues.Apply(change, addMissing.Checked);
      return true;
    }
    finally
    {
      // Disposes the form on every path, including the early return on cancel.
      form?.Dispose();
    }
  }

  /// <summary>
  /// Lists the members whose dues are still standing after they left, lets the user tick
  /// the ones to correct and cancels those dues. Returns whether anything was corrected.
  /// </summary>
  public static bool CorrectAfterLeaving(IWin32Window? owner)
  {
    using DBItemSession session = XPOHelper.CreateSession();
    // Each change is attached to this session, so the single CommitChanges further down saves all
    // of them; the using statement disposes the session on every exit.
    List<Row> rows = [.. MemberDues.AfterLeaving(session).Select(change => new Row(change))];
    string title = Generic.DuesAfterLeavingTitle;
    // With nothing to correct, the user sees a message and no grid form is built.
    if (rows.Count == 0)
    {
      Functions.ShowMessage(Generic.DuesAfterLeavingNone, title, MessageBoxIcon.Information);
      return false;
    }

    XtraForm form = BenefitCommands.NewForm(title, 900, 520, new HelpTopic("member", "dues-after-leaving"));
    try
    {
      LabelControl hint = BenefitCommands.Hint(Generic.DuesAfterLeavingExplain);
      (GridControl grid, GridView view) = BenefitCommands.TickGrid();
      BenefitCommands.Column(view, nameof(Row.Name), Framework.Extensions.GetCaption(typeof(Member), CaptionType.Singular));
      BenefitCommands.Column(view, nameof(Row.RegCode), Framework.Extensions.GetDBItemPropertyCaption(typeof(Member), "RegCode"));
      BenefitCommands.DateColumn(view, nameof(Row.Left), Framework.Extensions.GetDBItemPropertyCaption(typeof(Member), "UnRegisterDate"));
      BenefitCommands.AmountColumn(view, nameof(Row.Amount), Framework.Extensions.GetDBItemPropertyCaption(typeof(Installment), "Amount"));
      BenefitCommands.AmountColumn(view, nameof(Row.Paid), Framework.Extensions.GetDBItemPropertyCaption(typeof(Installment), "Payments"));
      BenefitCommands.Column(view, nameof(Row.Dates), Framework.Extensions.GetCaption(typeof(Subscription), CaptionType.Plural));

      LayoutControl bottom = new() { Dock = DockStyle.Bottom };
      SimpleButton correct = new() { DialogResult = DialogResult.OK, AutoWidthInLayoutControl = true };
      SimpleButton cancel = new() { Text = Framework.Localization.Generic.Cancel, DialogResult = DialogResult.Cancel, AutoWidthInLayoutControl = true };
      BenefitCommands.Button(bottom, cancel, BenefitCommands.Button(bottom, correct, bottom.Root.AddItem(new EmptySpaceItem())));

      // Recomputes the button from the ticked rows. It is enabled only when at least one row is
      // ticked, and its caption shows the summed count and amount. For example, rows with 3 and 2
      // dues of 30 and 20 give 5 and 50.
      void UpdateCorrect()
      {
        List<Row> ticked = Ticked(view);
        correct.Enabled = ticked.Count > 0;
        correct.Text = string.Format(Generic.DuesAfterLeavingCorrect, ticked.Sum(row => row.Count), ticked.Sum(row => row.Amount));
        BenefitCommands.Fit(bottom);
      }

      view.SelectionChanged += (_, _) => UpdateCorrect();
      form.Controls.Add(grid);
      form.Controls.Add(hint);
      form.Controls.Add(bottom);
      form.AcceptButton = correct;
      form.CancelButton = cancel;
      // Binds the data once the form is shown and ticks every row. Auto column width is turned off
      // first so BestFitColumns can size the columns to their content. UpdateCorrect then sets the
      // button for this starting selection.
      form.Shown += (_, _) =>
      {
        grid.DataSource = rows;
        view.SelectAll();
        view.OptionsView.ColumnAutoWidth = false;
        view.BestFitColumns();
        UpdateCorrect();
      };
      if (form.ShowDialog(owner) != DialogResult.OK)
        return false;

      // The selection is read again after the dialog closes; an empty selection returns false
      // without saving.
      List<Row> selected = Ticked(view);
      if (selected.Count == 0)
        return false;

      Functions.ShowWaitForm(owner as Form, Framework.Localization.Generic.Saving);
      try
      {
        foreach (Row row in selected)
          MemberDues.Apply(row.Change, false);
        // If any Apply throws, nothing is committed, and the finally block still closes the wait
        // form.
        session.CommitChanges();
      }
      finally
      {
        Functions.CloseWaitForm();
      }

      return true;
    }
    finally
    {
      form?.Dispose();
    }
  }

  /// <summary>The dates, or the first and last with the count when there are more than six.</summary>
  internal static string Dates(IReadOnlyList<DateTime> dates) => dates.Count > 6
    ? string.Format(Generic.MemberDuesDateRange, dates[0], dates[^1], dates.Count)
    : string.Join(", ", dates.Select(date => date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture)));

  /// <summary>A member with dues standing after leaving.</summary>
  private sealed class Row
  {
    public Row(MemberDuesChange change)
    {
      Change = change;
      // Trimming drops the stray space when the first or last name is empty.
      Name = (change.Member.LastName + " " + change.Member.FirstName).Trim();
      RegCode = change.Member.RegCode;
      // The earliest date that is no longer due, cut to the day. Min throws on an empty sequence,
      // so each change must list at least one such due.
      DateTime first = change.NoLongerDue.Min(due => due.DateDue).Date;
      // Takes the latest period end on or before that first date. For example, with periods ending
      // in March and September and the first due in October, it takes the September end. When no
      // period qualifies, Max gives null and the member's UnRegisterDate is used.
      Left = change.Member.Periods().Where(period => period.Item2 <= first).Max(period => period.Item2) ?? change.Member.UnRegisterDate;
      Count = change.NoLongerDue.Count;
      Dates = MemberDuesCommands.Dates([.. change.NoLongerDue.Select(due => due.DateDue)]);
      Amount = change.NoLongerDueAmount;
      Paid = change.Paid;
    }

    /// <summary>
    /// The grid columns bind to these properties by name through nameof; Change is kept so the
    /// ticked rows can be applied.
    /// </summary>
    public MemberDuesChange Change { get; }
    public string Name { get; }
    public string RegCode { get; }
    public DateTime? Left { get; }
    public int Count { get; }
    public string Dates { get; }
    public decimal Amount { get; }
    public decimal Paid { get; }
  }
}
