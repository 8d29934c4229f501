namespace Framework.Enums;

/// <summary>
/// Kind of content in a Binary row.
/// </summary>
public enum BinaryContentType
{
    Unknown,
    Image,
    Document,
    PDF,
    WordDocX,
    Report,
    CustomFieldDll,
    ExternalLibrary,
    GenericFile
}
