/*
 * Shows a member change record in a form that can only be viewed. The constructor lays out lookup,
 * date, choice and memo fields by property name and initializes the base control. It then locks
 * every editor in the layout, and the save commands are hidden.
 */
using System.Linq;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Framework;
using Framework.Win;
using Framework.Win.Controls.Base;
using Framework.Win.Objects;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Win.Helpers;
using MelsaTor.Win.Localization;
using DevExpress.XtraBars.Ribbon;
using DevExpress.LookAndFeel;
using System.Drawing;

namespace MelsaTor.Win.Controls.Edit;

public class xucMemberChange : EditUserControl
{
    public xucMemberChange(MemberChange change)
        : base(change)
    {
        Name = nameof(xucMemberChange);
        CodeLayout l = new(this, new Size(720, 420), "layoutControl1");
        _ = l.Row(("TransactorId", CodeLayout.Lookup()));
        _ = l.Row(("Date", CodeLayout.Date()), ("Status", CodeLayout.Choice()));
        _ = l.Fill("Changes", CodeLayout.Memo(), 90);
        _ = l.Fill("Notes", CodeLayout.Memo(), 50);
        _ = l.Row(("DateDecided", CodeLayout.Date()));
        _ = l.Fill("Reason", CodeLayout.Memo(), 50);
        Initialize();
        // Every BaseEdit in the finished layout is made read-only, so none of the record's fields
        // can be edited here.
        foreach (BaseEdit edit in Framework.Win.Functions.GetAllControls(l.Layout).OfType<BaseEdit>())
        {
            edit.Properties.ReadOnly = true;
        }
    }

    public override bool ShowSaveMenuItem => false;

    public override bool ShowSaveAndNewMenuItem => false;
}
