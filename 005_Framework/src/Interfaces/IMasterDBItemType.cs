/*
 * Requires implementers to expose a read-only DBItemType string.
 */
namespace Framework.Interfaces;

public interface IMasterDBItemType
{
    string DBItemType { get; }
}
