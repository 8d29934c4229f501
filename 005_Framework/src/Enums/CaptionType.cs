/*
 * Names grammatical caption forms: singular, plural and their genitive variants.
 */
namespace Framework.Enums;

public enum CaptionType
{
    Singular,
    Plural,
    GenitiveSingular,
    GenitivePlural
}
