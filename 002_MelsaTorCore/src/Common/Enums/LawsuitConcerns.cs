using Framework.Attributes;
using System;

namespace MelsaTor.Core.Common.Enums
{
    /// <summary>
    /// Whom a lawsuit concerns
    /// </summary>
    [LocalizedDescription(nameof(LawsuitConcerns), typeof(Localization.Common.Enums))]
    public enum LawsuitConcerns
    {
        /// <summary>
        /// LawsuitConcerns Self Object
        /// </summary>
        [LocalizedDescription(nameof(LawsuitConcerns) + "_" + nameof(Self), typeof(Localization.Common.Enums))]
        Self = 0,

        /// <summary>
        /// LawsuitConcerns Spouse Object
        /// </summary>
        [LocalizedDescription(nameof(LawsuitConcerns) + "_" + nameof(Spouse), typeof(Localization.Common.Enums))]
        Spouse = 1
    }
}
