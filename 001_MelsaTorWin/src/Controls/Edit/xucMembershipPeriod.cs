/*
 * Edits a membership period's dates, leave reason and notes in a layout sized by the text scale.
 * With HasFieldChecks on, each field is checked through PersonChecks.Period, which receives null
 * if the loaded object is not a MembershipPeriod.
 */
using Framework.Win.Controls.Base;
using Framework.Win.Objects;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Services;
using MelsaTor.Win.Helpers;

namespace MelsaTor.Win.Controls.Edit;

public class xucMembershipPeriod : EditUserControl
{
    public xucMembershipPeriod(MembershipPeriod period)
        : base(period)
    {
        Name = nameof(xucMembershipPeriod);
        // Example: at TextScale 1.2 the layout is 720 by 300.
        CodeLayout l = new(this, new System.Drawing.Size(
            (int)(600 * UserConfiguration.TextScale),
            (int)(250 * UserConfiguration.TextScale)),
            "layoutMembershipPeriodReason");
        _ = l.Row(("DateFrom", CodeLayout.Date()), ("DateTo", CodeLayout.Date()));
        _ = l.Row(("LeaveReasonId", CodeLayout.Lookup()));
        _ = l.Fill("Notes", CodeLayout.Memo(), 60);
        Initialize();
    }

    protected override bool HasFieldChecks => true;

    protected override string CheckFieldValue(string propertyName)
        => PersonChecks.Period(LoadedObject as MembershipPeriod, propertyName);
}
