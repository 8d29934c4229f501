using Framework.Attributes;
using System;

namespace MelsaTor.Core.Common.Enums
{
    /// <summary>
    /// Kind of an account
    /// </summary>
    [LocalizedDescription(nameof(AccountKind), typeof(Localization.Common.Enums))]
    public enum AccountKind
    {
        /// <summary>
        /// AccountKind General Object
        /// </summary>
        [LocalizedDescription(nameof(AccountKind) + "_" + nameof(General), typeof(Localization.Common.Enums))]
        General = 0,

        /// <summary>
        /// AccountKind Cash Object
        /// </summary>
        [LocalizedDescription(nameof(AccountKind) + "_" + nameof(Cash), typeof(Localization.Common.Enums))]
        Cash = 1,

        /// <summary>
        /// AccountKind Bank Object
        /// </summary>
        [LocalizedDescription(nameof(AccountKind) + "_" + nameof(Bank), typeof(Localization.Common.Enums))]
        Bank = 2,

        /// <summary>
        /// AccountKind Income Object
        /// </summary>
        [LocalizedDescription(nameof(AccountKind) + "_" + nameof(Income), typeof(Localization.Common.Enums))]
        Income = 3,

        /// <summary>
        /// AccountKind Expense Object
        /// </summary>
        [LocalizedDescription(nameof(AccountKind) + "_" + nameof(Expense), typeof(Localization.Common.Enums))]
        Expense = 4
    }
}
