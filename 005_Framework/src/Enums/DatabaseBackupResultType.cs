/*
 * Backup outcomes; None is -1, so a default zero means AlreadyExists.
 */
namespace Framework.Enums;

public enum DatabaseBackupResultType
{
    AlreadyExists,
    Success,
    Failed,
    None = -1
}
