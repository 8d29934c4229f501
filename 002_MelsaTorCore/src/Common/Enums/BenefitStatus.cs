using Framework.Attributes;
using System;

namespace MelsaTor.Core.Common.Enums
{
    /// <summary>
    /// Processing state of a benefit request
    /// </summary>
    [LocalizedDescription(nameof(BenefitStatus), typeof(Localization.Common.Enums))]
    public enum BenefitStatus
    {
        /// <summary>
        /// BenefitStatus Pending Object
        /// </summary>
        [LocalizedDescription(nameof(BenefitStatus) + "_" + nameof(Pending), typeof(Localization.Common.Enums))]
        Pending = 0,

        /// <summary>
        /// BenefitStatus Approved Object
        /// </summary>
        [LocalizedDescription(nameof(BenefitStatus) + "_" + nameof(Approved), typeof(Localization.Common.Enums))]
        Approved = 1,

        /// <summary>
        /// BenefitStatus Rejected Object
        /// </summary>
        [LocalizedDescription(nameof(BenefitStatus) + "_" + nameof(Rejected), typeof(Localization.Common.Enums))]
        Rejected = 2
    }
}
