/*
 * Four message kinds, Warning 0 through Information 3, for build messages.
 */
namespace Framework.External;

public enum BuildMessageType
{
    Warning,
    Error,
    Success,
    Information
}
