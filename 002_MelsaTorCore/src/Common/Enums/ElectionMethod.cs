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
        /// ElectionMethod List Object
        /// </summary>
        [LocalizedDescription(nameof(ElectionMethod) + "_" + nameof(List), typeof(Localization.Common.Enums))]
        List = 1
    }
}
