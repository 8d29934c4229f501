namespace Framework.Exceptions;

/// <summary>
/// An expected refusal: shown to the user as a plain message, not as an error.
/// </summary>
public class IgnoredException(string message) : Exception(message)
{
}
