namespace Framework.Enums;

/// <summary>
/// Members have implicit values 0 to 3, so reordering changes any stored or compared numbers.
/// </summary>
public enum CaptionType
{
    Singular,
    Plural,
    GenitiveSingular,
    GenitivePlural,
    // Other names the callers use; Extensions.GetCaption reads each as one of the four above.
    Single,
    Short,
    Object,
    NewRecord,
    LanguageDependant,
    Title,
    Collection,
    GridView,
    Extra,
    Caption2
}
