/*
 * Kinds of what's-new entries, implicitly numbered 0 to 3: Intro, Day, Change, Note.
 */
namespace MelsaTor.Core.Services;

public enum WhatsNewKind
{
    Intro,
    Day,
    Change,
    Note,
}
