/*
 * Picks which custom DBItem member is meant: RecordId (0) or Name (1).
 */
namespace Framework.Enums;

public enum CustomDBItemMemberType
{
    RecordId,
    Name
}
