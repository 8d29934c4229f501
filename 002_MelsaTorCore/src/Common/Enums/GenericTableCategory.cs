using Framework.Attributes;
using Framework.Enums;
using MelsaTor.Core.Common;
using System;

namespace MelsaTor.Core.Common.Enums
{
    /// <summary>
    /// Category of a generic table
    /// </summary>
    [LocalizedDescription(nameof(GenericTableCategory), typeof(Localization.Common.Enums))]
    public enum GenericTableCategory
    {
        /// <summary>
        /// GenericTableCategory Object
        /// </summary>
        [LocalizedDescription(nameof(GenericTableCategory) + "_" + nameof(Members), typeof(Localization.Common.Enums))]
        Members = 0,
        /// <summary>
        /// GenericTableCategory Object
        /// </summary>
        [LocalizedDescription(nameof(GenericTableCategory) + "_" + nameof(Requests), typeof(Localization.Common.Enums))]
        Requests = 1,
        /// <summary>
        /// GenericTableCategory Object
        /// </summary>
        [LocalizedDescription(nameof(GenericTableCategory) + "_" + nameof(Accounting), typeof(Localization.Common.Enums))]
        Accounting = 2,
        /// <summary>
        /// GenericTableCategory Object
        /// </summary>
        [LocalizedDescription(nameof(GenericTableCategory) + "_" + nameof(Registry), typeof(Localization.Common.Enums))]
        Registry = 3,
        /// <summary>
        /// GenericTableCategory Object
        /// </summary>
        [LocalizedDescription(nameof(GenericTableCategory) + "_" + nameof(Lawsuits), typeof(Localization.Common.Enums))]
        Lawsuits = 4,
        /// <summary>
        /// GenericTableCategory Object
        /// </summary>
        [LocalizedDescription(nameof(GenericTableCategory) + "_" + nameof(Equipment), typeof(Localization.Common.Enums))]
        Equipment = 5
    }
}
