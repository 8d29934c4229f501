/*
 * Picks the SQL dialect for a provider: Erp and SqlServer each get a new SqlServerDialect, and any
 * other provider throws NotSupportedException.
 */
using System;

namespace Framework.SqlEngine
{
    public static class SqlDialectFactory
    {
        public static ISqlDialect GetDialect(DbProvider provider)
        {
            return provider switch
            {
                DbProvider.Erp => new SqlServerDialect(),
                DbProvider.SqlServer => new SqlServerDialect(),
                _ => throw new NotSupportedException($"The provider {provider} is not supported.")
            };
        }
    }
}
