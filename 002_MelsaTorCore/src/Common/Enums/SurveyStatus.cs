/*
 * Survey states Draft, Open and Closed, numbered 0 to 2. Each has a localized label key and an SVG
 * image path given through EnumProperties.
 */
using Framework.Attributes;
using EnumsLocalization = MelsaTor.Core.Localization.Common.Enums;

namespace MelsaTor.Core.Common.Enums;

[LocalizedDescription("SurveyStatus", typeof(EnumsLocalization))]
public enum SurveyStatus
{
    /// <summary>
    /// Draft is 0, so default(SurveyStatus) is Draft.
    /// </summary>
    [LocalizedDescription("SurveyStatus_Draft", typeof(EnumsLocalization))]
    [EnumProperties("SvgImages/Outlook Inspired/Edit.svg")]
    Draft = 0,
    [LocalizedDescription("SurveyStatus_Open", typeof(EnumsLocalization))]
    [EnumProperties("SvgImages/Business Objects/BO_List.svg")]
    Open = 1,
    [LocalizedDescription("SurveyStatus_Closed", typeof(EnumsLocalization))]
    [EnumProperties("SvgImages/Business Objects/BO_Validation.svg")]
    Closed = 2
}
