/*
 * Chooses the database provider: Erp, the default 0, or SqlServer.
 */
namespace Framework.SqlEngine;

public enum DbProvider
{
    Erp,
    SqlServer
}
