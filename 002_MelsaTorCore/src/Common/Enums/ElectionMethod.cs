using Framework.Attributes;
using System;

namespace MelsaTor.Core.Common.Enums
{
    /// <summary>
    /// Voting method used for an election of the Board of Directors
    /// </summary>
    [LocalizedDescription(nameof(ElectionMethod), typeof(Localization.Common.Enums))]
    public enum ElectionMethod
    {
        /// <summary>
        /// ElectionMethod Majority Object
        /// </summary>
        [LocalizedDescription(nameof(ElectionMethod) + "_" + nameof(Majority), typeof(Localization.Common.Enums))]
        Majority = 0,

        /// <summary>
        /// ElectionMethod Proportional Object
        /// </summary>
        [LocalizedDescription(nameof(ElectionMethod) + "_" + nameof(Proportional), typeof(Localization.Common.Enums))]
        Proportional = 1
    }
}
