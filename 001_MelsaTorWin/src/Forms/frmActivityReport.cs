/*
 * Shows a dialog that asks for a date range and saves the club's activity report for it as a Word
 * document. The constructor fills two date editors from the given period, then lays out a hint and
 * a row with write and cancel buttons. Write reads the editors and checks the range. It then
 * builds the document in a fresh database session behind a wait form and hands the bytes to the
 * save-and-open helper under a file name derived from the same dates.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using Framework;
using Framework.Attributes;
using Framework.Functions;
using Framework.Win;
using Framework.Win.Objects;
using Framework.XPO;
using MelsaTor.Core.Services;
using MelsaTor.Win.Helpers;
using MelsaTor.Win.Localization;
using FrameworkGeneric = Framework.Localization.Generic;

namespace MelsaTor.Win.Forms;

/// <summary>Asks for a period and saves the club's activity report for it as a Word document.</summary>
[HelpPage("activity-report")]
public sealed class frmActivityReport : XtraForm
{

    /// <summary>
    /// The editors are fields because Write reads their values long after the constructor has
    /// finished.
    /// </summary>
    private readonly DateEdit _from = new() { Name = "editFrom" };
    private readonly DateEdit _to = new() { Name = "editTo" };

    public const string SvgImage = "SvgImages/Business Objects/BO_Report.svg";

    /// <summary>Defaults to the year in front of today.</summary>
    public frmActivityReport() : this(ActivityReport.LastYear(DateTime.Today))
    {
    }

    /// <summary>Opens on the given period.</summary>
    public frmActivityReport((DateTime From, DateTime To) period)
    {
        Text = Generic.ActivityReport;
        StartPosition = FormStartPosition.CenterParent;
        // Both sides scale with the user's text size; at a scale of 1.25 the form is 775 by 312,
        // since the int cast drops the .5.
        Size = new Size((int)(620f * UserConfiguration.TextScale), (int)(250f * UserConfiguration.TextScale));
        MinimizeBox = false;
        ShowInTaskbar = false;
        IconOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(SvgImage);

        LabelControl hint = BenefitCommands.Hint(Generic.ActivityReportHint);

        hint.Appearance.ForeColor = SystemColors.GrayText;

        // The range is on a control of its own, laid out ahead of the OK and Cancel row.
        LayoutControl periodLayout = new() { Dock = DockStyle.Fill };

        periodLayout.Root.GroupBordersVisible = false;

        _from.StyleController = periodLayout;
        _to.StyleController = periodLayout;
        _from.DateTime = period.From;
        _to.DateTime = period.To;

        LayoutControlItem from = periodLayout.Root.AddItem(Generic.ActivityReportFrom, _from);

        // Inserting to the right of the From item puts both editors on one row.
        periodLayout.Root.AddItem(Generic.ActivityReportTo, _to, from, InsertType.Right);
        periodLayout.Root.AddItem(new EmptySpaceItem());

        LayoutControl bottom = new() { Dock = DockStyle.Bottom };
        SimpleButton write = new() { Text = Generic.BenefitDecisionWord, AutoWidthInLayoutControl = true };
        SimpleButton cancel = new() { Text = FrameworkGeneric.Cancel, DialogResult = DialogResult.Cancel, AutoWidthInLayoutControl = true };

        // The innermost call runs first, so the empty space item is added before the write button,
        // and the cancel button is placed using what the write call returns.
        BenefitCommands.Button(bottom, cancel, BenefitCommands.Button(bottom, write, bottom.Root.AddItem(new EmptySpaceItem())));
        write.Click += (s, e) => Write();
        cancel.Click += (s, e) => Close();

        Controls.Add(periodLayout);
        Controls.Add(hint);
        Controls.Add(bottom);

        // Enter runs Write and Escape cancels, as long as the form has focus.
        AcceptButton = write;
        CancelButton = cancel;

        // Fit runs on Load, once the constructor has added every control.
        Load += (s, e) => BenefitCommands.Fit(bottom);
    }

    /// <summary>Finds the club's activity for the period and saves it as a Word document.</summary>
    private void Write()
    {
        // The pattern fails when an editor is cleared and EditValue is not a DateTime. Only the
        // date parts are compared, so a single-day range passes, while From 2 March and To 1 March
        // shows the warning.
        if (_from.EditValue is not DateTime from || _to.EditValue is not DateTime to || to.Date < from.Date)
        {
            Functions.ShowMessage(Generic.ActivityReportWrongDates, Text, MessageBoxIcon.Warning);

            return;
        }

        // The finally block closes the wait form even when building the document throws; the
        // exception still propagates and nothing is saved.
        Functions.ShowWaitForm(this, Text);

        byte[] document;

        try
        {
            using DBItemSession session = XPOHelper.CreateSession();

            // With no current customer, a null name is passed on.
            document = ActivityReport.ToDocx(session, from, to, GlobalVariables.Customer?.Name);
        }
        finally
        {
            Functions.CloseWaitForm();
        }

        AssemblyCommands.SaveAndOpen(this, document, ActivityReport.FileName(from, to), Text);
    }
}
