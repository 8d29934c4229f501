/*
 * Carries the outcome kind of a database backup plus an optional message, which is an empty string
 * when only the type is given.
 */
using System;
using Framework.Enums;

namespace Framework.Objects
{
    public class DatabaseBackupResult
    {
        public DatabaseBackupResultType Type { get; set; }

        public string Message { get; set; }

        public DatabaseBackupResult()
        {
        }

        public DatabaseBackupResult(DatabaseBackupResultType type, string message = "")
        {
            Type = type;
            Message = message;
        }
    }
}
