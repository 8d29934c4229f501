using Framework.Attributes;
using System;

namespace MelsaTor.Core.Common.Enums
{
    /// <summary>
    /// Input for Import operation
    /// </summary>
    [LocalizedDescription(nameof(ImportInput), typeof(Localization.Common.Enums))]
    public enum ImportInput
    {
        /// <summary>
        /// ImportInput File Object
        /// </summary>
        [LocalizedDescription(nameof(ImportInput) + "_" + nameof(File), typeof(Localization.Common.Enums))]
        File = 0,

        /// <summary>
        /// ImportInput Database Object
        /// </summary>
        [LocalizedDescription(nameof(ImportInput) + "_" + nameof(Database), typeof(Localization.Common.Enums))]
        Database = 1
    }

    /// <summary>
    /// Stage of the import workflow
    /// </summary>
    public enum ImportStage
    {
        /// <summary>
        /// Start note - choose the object type the data refers to
        /// </summary>
        TypeSelect = 0,

        /// <summary>
        /// Input note - choose the data source
        /// </summary>
        InputSelect = 1,

        /// <summary>
        /// Field Matching note - map data columns onto class members
        /// </summary>
        FieldMatch = 2,

        /// <summary>
        /// Import note - import the data
        /// </summary>
        Import = 3
    }
}
