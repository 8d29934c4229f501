/*
 * Builds the edit form for one yearly benefit budget, with year, nullable amount and a notes memo,
 * and fills in a suggested year when none is set.
 */
#nullable enable

using Framework.Win.Controls.Base;
using Framework.XPO;
using MelsaTor.Core.Entities.Benefits;
using MelsaTor.Win.Helpers;

namespace MelsaTor.Win.Controls.Edit;

/// <summary>
/// A yearly budget of one benefit kind.
/// </summary>
public class xucBenefitBudget : EditUserControl
{
    public xucBenefitBudget(BenefitBudget budget) : base(budget)
    {
        Name = nameof(xucBenefitBudget);

        var layout = new CodeLayout(this, new System.Drawing.Size(560, 220), "layoutBenefitBudget");

        layout.Row(("Year", CodeLayout.Year()),
            ("Amount", CodeLayout.Amount(nullable: true)));

        layout.Fill("Notes", CodeLayout.Memo(), 50);

        Initialize();

        // Zero stands for no year yet; the suggestion comes from BenefitBudget.NextYear for this
        // budget's kind.
        if (budget.Year == 0)
            budget.Year = BenefitBudget.NextYear(budget.BenefitKindId, budget);
    }
}
