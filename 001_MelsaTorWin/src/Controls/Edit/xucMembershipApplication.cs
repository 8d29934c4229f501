/*
 * Shows a membership application as read-only fields, with a label listing the results of its
 * checks. The toolbar offers approve, reject, document and file buttons. ShowChecks fills the
 * label only while the application is Waiting. Approve and reject report success to Decided, which
 * reloads the application and refreshes the label, so the label empties once a decision moves the
 * application out of Waiting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraTab;
using Framework;
using Framework.Entities.Customers;
using Framework.Functions;
using Framework.Win;
using Framework.Win.Controls.Base;
using Framework.Win.Objects;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Services;
using MelsaTor.Win.Helpers;
using MelsaTor.Win.Localization;

namespace MelsaTor.Win.Controls.Edit;

public class xucMembershipApplication : EditUserControl
{
    /// <summary>
    /// Check results, one bullet per line, below the fields; the label grows vertically with its
    /// text.
    /// </summary>
    private readonly LabelControl _checks;

    /// <summary>
    /// Null when the loaded object is not a MembershipApplication, so every button action tests it
    /// again.
    /// </summary>
    private MembershipApplication Application => LoadedObject as MembershipApplication;

    public xucMembershipApplication(MembershipApplication application)
        : base(application)
    {
        Name = nameof(xucMembershipApplication);
        CodeLayout l = new(this,
            new System.Drawing.Size(860, 720),
            "layoutMembershipApplication"
        );
        _ = l.Row(("Date", CodeLayout.Date()), ("Status", CodeLayout.Choice()));
        _ = l.Row(("LastName", CodeLayout.Text()), ("FirstName", CodeLayout.Text()));
        _ = l.Row(("FatherName", CodeLayout.Text()), ("DateOfBirth", CodeLayout.Date()));
        _ = l.Row(("TaxNumber", CodeLayout.Text()), ("AMKA", CodeLayout.Text()));
        _ = l.Row(("IDNumber", CodeLayout.Text()), ("Phone", CodeLayout.Text()));
        _ = l.Row(("Mobile", CodeLayout.Text()), ("Email", CodeLayout.Text()));
        _ = l.Row(("Address", CodeLayout.Text()), ("Area", CodeLayout.Text()));
        _ = l.Row(("PostCode", CodeLayout.Text()), ("City", CodeLayout.Text()));
        _ = l.Row(("SectorId", CodeLayout.Lookup()), ("WorkRelationshipId", CodeLayout.Lookup()));
        _ = l.Row(("LocationId", CodeLayout.Lookup()), ("PayrollCode", CodeLayout.Text()));
        LayoutControlItem[] consent = l.Row(("Consent", CodeLayout.Check()));
        // Memo heights follow the text scale: at TextScale 1.5 the fill size is 90 and the maximum
        // height 135, and a width of 0 leaves the width unconstrained.
        _ = l.Fill("ConsentText", CodeLayout.Memo(), (int)(60 * UserConfiguration.TextScale))
            .MaxSize = new System.Drawing.Size(0, (int)(90 * UserConfiguration.TextScale));
        _ = l.Fill("Notes", CodeLayout.Memo(), (int)(60 * UserConfiguration.TextScale))
            .MaxSize = new System.Drawing.Size(0, (int)(90 * UserConfiguration.TextScale));
        _ = l.Row(("TransactorId", CodeLayout.Lookup()), ("DateDecided", CodeLayout.Date()));
        _ = l.Row(("Reason", CodeLayout.Text()));
        _checks = new LabelControl
        {
            Name = "labelChecks",
            AutoSizeMode = LabelAutoSizeMode.Vertical,
        };
        LayoutControlItem checksItem =
            l.Layout.Root.AddItem(string.Empty, _checks);
        checksItem.Name = "lciChecks";
        checksItem.TextVisible = false;
        l.Layout.Root.AddItem(new EmptySpaceItem { Name = "emptyBottom" });
        Initialize();
        // Applied after Initialize so the consent row keeps a visible caption.
        consent[0].TextVisible = true;
        foreach (BaseEdit edit in Framework.Win.Functions.GetAllControls(l.Layout).OfType<BaseEdit>())
        {
            edit.Properties.ReadOnly = true;
        }
        ShowChecks();
    }

    private void ShowChecks()
    {
        MembershipApplication application = Application;
        // Checks matter only while a decision is pending; with no application or any other status
        // the label is cleared.
        if (application == null || application.Status != MemberChangeStatus.Waiting)
        {
            _checks.Text = string.Empty;
            return;
        }
        List<string> found;
        try
        {
            found = application.Checks();
        }
        catch (Exception)
        {
            // If Checks throws, the label keeps its previous text and colour.
            return;
        }
        // Example: two findings give two bullet lines in the critical colour; none gives
        // JoinNoChecks in grey text.
        _checks.Text = found.Count == 0
            ? Generic.JoinNoChecks
            : string.Join(Environment.NewLine, found.Select(c => "• " + c));
        _checks.Appearance.ForeColor = found.Count == 0
            ? System.Drawing.SystemColors.GrayText
            : DevExpress.LookAndFeel.DXSkinColors.ForeColors.Critical;
    }

    public override bool ShowSaveMenuItem => false;

    public override bool ShowSaveAndNewMenuItem => false;

    public override List<BarItem> GetExtraToolbarButtons()
    {
        BarButtonItem Button(string caption, string hint, string svgImage, Action act)
        {
            BarButtonItem item = new()
            {
                Caption = caption,
                Hint = hint,
                RibbonStyle = RibbonItemStyles.SmallWithText,
            };
            item.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(svgImage);
            item.ItemClick += (_, _) => act();
            return item;
        }
        List<BarItem> items = base.GetExtraToolbarButtons();
        // Approve and reject are hidden only when the user's role has a Member permission with
        // CanEdit false. No user, role, permission list or Member entry leaves them visible,
        // because the pattern fails on null.
        if (GlobalVariables.CustomerUser?.UserRoleId?.Permissions?.FirstOrDefault(p =>
                p.Type == typeof(Member)) is not { CanEdit: false })
        {
            items.Add(Button(Generic.JoinApprove, null,
                "SvgImages/Icon Builder/Actions_Check.svg",
                () => Decided(Application != null
                    && MembershipCommands.Approve(FindForm(),
                        Application.MembershipApplicationId))));
            items.Add(Button(Generic.JoinReject, null,
                "SvgImages/Icon Builder/Actions_Delete.svg",
                () => Decided(Application != null
                    && MembershipCommands.Reject(FindForm(),
                        Application.MembershipApplicationId))));
        }
        items.Add(Button(Generic.JoinDocument, Generic.JoinDocumentHint,
            "SvgImages/Business Objects/BO_Contract.svg",
            () => { if (Application != null) MembershipCommands.Document(FindForm(), Application.MembershipApplicationId); }));
        // The filing button appears only when Registry is licensed.
        if (GlobalVariables.IsLicensed(typeof(Core.Entities.Registries.Registry)))
        {
            items.Add(Button(Generic.JoinFile, Generic.JoinFileHint,
                "SvgImages/Icon Builder/Actions_Book.svg",
                () => { if (Application != null) MembershipCommands.File(Application.MembershipApplicationId); }));
        }
        return items;
    }

    /// <summary>
    /// The reload picks up the status the command saved; without it the label would keep showing
    /// checks for a Waiting application.
    /// </summary>
    private void Decided(bool done)
    {
        if (!done || Application == null)
            return;
        Application.Session.Reload(Application);
        ShowChecks();
    }
}
