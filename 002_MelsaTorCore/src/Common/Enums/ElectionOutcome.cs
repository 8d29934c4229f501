using Framework.Attributes;
using System;

namespace MelsaTor.Core.Common.Enums
{
    /// <summary>
    /// Result of a candidate in a Board of Directors election
    /// </summary>
    [LocalizedDescription(nameof(ElectionOutcome), typeof(Localization.Common.Enums))]
    public enum ElectionOutcome
    {
        /// <summary>
        /// ElectionOutcome NotElected Object
        /// </summary>
        [LocalizedDescription(nameof(ElectionOutcome) + "_" + nameof(NotElected), typeof(Localization.Common.Enums))]
        NotElected = 0,

        /// <summary>
        /// ElectionOutcome Elected Object
        /// </summary>
        [LocalizedDescription(nameof(ElectionOutcome) + "_" + nameof(Elected), typeof(Localization.Common.Enums))]
        [EnumProperties("SvgImages/Icon Builder/Actions_CheckCircled.svg")]
        Elected = 1,

        /// <summary>
        /// ElectionOutcome Alternate Object
        /// </summary>
        [LocalizedDescription(nameof(ElectionOutcome) + "_" + nameof(Alternate), typeof(Localization.Common.Enums))]
        Alternate = 2
    }
}
