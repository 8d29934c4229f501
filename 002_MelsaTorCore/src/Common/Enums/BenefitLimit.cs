using Framework.Attributes;
using System;

namespace MelsaTor.Core.Common.Enums
{
    /// <summary>
    /// How often a benefit may be granted
    /// </summary>
    [LocalizedDescription(nameof(BenefitLimit), typeof(Localization.Common.Enums))]
    public enum BenefitLimit
    {
        /// <summary>
        /// BenefitLimit None Object
        /// </summary>
        [LocalizedDescription(nameof(BenefitLimit) + "_" + nameof(None), typeof(Localization.Common.Enums))]
        None = 0,

        /// <summary>
        /// BenefitLimit OncePerYear Object
        /// </summary>
        [LocalizedDescription(nameof(BenefitLimit) + "_" + nameof(OncePerYear), typeof(Localization.Common.Enums))]
        OncePerYear = 1,

        /// <summary>
        /// BenefitLimit Once Object
        /// </summary>
        [LocalizedDescription(nameof(BenefitLimit) + "_" + nameof(Once), typeof(Localization.Common.Enums))]
        Once = 2
    }
}
