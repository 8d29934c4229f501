/*
 * File kinds for print output: Text, PDF, Excel and Word.
 */
namespace Framework.Functions;

public enum PrintFileType
{
    Text,
    PDF,
    Excel,
    Word
}
