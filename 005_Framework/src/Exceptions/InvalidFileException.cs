namespace Framework.Exceptions;

/// <summary>
/// A file of an unsupported type, or one whose content cannot be read.
/// </summary>
public class InvalidFileException(string message) : Exception(message)
{
}
