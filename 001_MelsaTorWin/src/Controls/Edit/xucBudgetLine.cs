/*
 * Edit form for a single budget line, with an account lookup, side and amount on one row, and a
 * notes memo. The layout is built first, and Initialize is called afterwards.
 */
using Framework.Win.Controls.Base;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Win.Helpers;

namespace MelsaTor.Win.Controls.Edit
{
    public class xucBudgetLine : EditUserControl
    {
        public xucBudgetLine(BudgetLine line) : base(line)
        {
            this.Name = "xucBudgetLine";
            var layout = new CodeLayout(this, new(640, 260), "layoutBudgetLine");
            layout.Row(("AccountingCategoryId", CodeLayout.Lookup()));
            layout.Row(("Side", CodeLayout.Choice()), ("Amount", CodeLayout.Amount(false)));
            layout.Fill("Notes", CodeLayout.Memo(), 50);
            Initialize();
        }
    }
}
