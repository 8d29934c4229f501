using Framework.Attributes;
using System;

namespace MelsaTor.Core.Common.Enums
{
    /// <summary>
    /// Whether an annual budget plans income or an expense
    /// </summary>
    [LocalizedDescription(nameof(BudgetSide), typeof(Localization.Common.Enums))]
    public enum BudgetSide
    {
        /// <summary>
        /// BudgetSide Income Object
        /// </summary>
        [LocalizedDescription(nameof(BudgetSide) + "_" + nameof(Income), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Icon Builder/Business_Cash.svg")]
        Income = 0,

        /// <summary>
        /// BudgetSide Expense Object
        /// </summary>
        [LocalizedDescription(nameof(BudgetSide) + "_" + nameof(Expense), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Icon Builder/Business_Money.svg")]
        Expense = 1
    }
}
