/*
 * Bit flags: ShowErrorMessage | WriteToLog (value 3) asks for both.
 */
namespace Framework.Enums;

[Flags]
public enum HandlingOptions
{
    None = 0,
    ShowErrorMessage = 1,
    WriteToLog = 2
}
