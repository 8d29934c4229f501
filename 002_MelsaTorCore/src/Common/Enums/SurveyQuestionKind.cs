/*
 * Survey question kinds OneChoice (0), ManyChoices (1) and Words (2), each with a localized
 * description key. The explicit numbers keep each value fixed if members are reordered.
 */
using Framework.Attributes;
using EnumsLocalization = MelsaTor.Core.Localization.Common.Enums;

namespace MelsaTor.Core.Common.Enums;

[LocalizedDescription("SurveyQuestionKind", typeof(EnumsLocalization))]
public enum SurveyQuestionKind
{
    [LocalizedDescription("SurveyQuestionKind_OneChoice", typeof(EnumsLocalization))]
    OneChoice = 0,
    [LocalizedDescription("SurveyQuestionKind_ManyChoices", typeof(EnumsLocalization))]
    ManyChoices = 1,
    [LocalizedDescription("SurveyQuestionKind_Words", typeof(EnumsLocalization))]
    Words = 2
}
