/*
 * Marks where a validation started: Unknown, the default 0, or UI.
 */
namespace Framework.Enums;

public enum ValidationSource
{
    Unknown,
    UI
}
