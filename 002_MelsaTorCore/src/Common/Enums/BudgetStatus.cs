using Framework.Attributes;
using System;

namespace MelsaTor.Core.Common.Enums
{
    /// <summary>
    /// Lifecycle state of an annual budget
    /// </summary>
    [LocalizedDescription(nameof(BudgetStatus), typeof(Localization.Common.Enums))]
    public enum BudgetStatus
    {
        /// <summary>
        /// BudgetStatus Draft Object
        /// </summary>
        [LocalizedDescription(nameof(BudgetStatus) + "_" + nameof(Draft), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Icon Builder/Actions_Edit.svg")]
        Draft = 0,

        /// <summary>
        /// BudgetStatus Approved Object
        /// </summary>
        [LocalizedDescription(nameof(BudgetStatus) + "_" + nameof(Approved), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Icon Builder/Actions_CheckCircled.svg")]
        Approved = 1
    }
}
