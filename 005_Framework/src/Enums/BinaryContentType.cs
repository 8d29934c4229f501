namespace Framework.Enums;

/// <summary>
/// Kind of content in a Binary row. Callers name a Word document and a report layout in several
/// ways; each set of names is one value.
/// </summary>
public enum BinaryContentType
{
    Unknown,
    Image,
    Document,
    PDF,
    WordDocX,
    Word = WordDocX,
    Docx = WordDocX,
    Report,
    ReportDesign = Report,
    DevExpressReport = Report,
    CustomFieldDll,
    ExternalLibrary,
    GenericFile
}
