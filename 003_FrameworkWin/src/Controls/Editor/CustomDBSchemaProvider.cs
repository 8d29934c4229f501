/*
 * Builds a database schema for editors from a live SQL connection, optionally narrowed to named
 * tables, views and stored procedures. GetSchema reads the full schema, and each of the three
 * lists passes through a name filter before a new DBSchema is put together. LoadColumns hands
 * column loading straight to the connection for tables the caller has already picked.
 */
using DevExpress.DataAccess.Sql;
using DevExpress.Xpo.DB;
using System.Collections.Generic;
using System.Linq;

namespace Framework.Win.Controls.Editor {
public class CustomDBSchemaProvider : IDBSchemaProvider {

    public CustomDBSchemaProvider() {

    }

    /// <summary>
    /// A null list means no filtering for that kind. An empty list keeps nothing. Names must match
    /// exactly, since List.Contains uses default string equality.
    /// </summary>
    public DBSchema GetSchema(SqlDataConnection connection, List<string> allowedTables = null, List<string> allowedViews = null, List<string> allowedStoredProcedures = null) {
        DBSchema schema = connection.GetDBSchema(true);
        DBTable[] tables = FilterTables(schema.Tables, allowedTables);
        DBTable[] views = FilterTables(schema.Views, allowedViews);
        DBStoredProcedure[] storedProcedures = FilterStoredProcedures(schema.StoredProcedures, allowedStoredProcedures);
        return new DBSchema(tables, views, storedProcedures);
    }

    public void LoadColumns(SqlDataConnection connection, params DBTable[] tables) {
        connection.LoadDBColumns(tables);
    }

    /// <summary>
    /// Returns the input array unchanged when no allow-list is given. Otherwise it returns a new
    /// array holding only the listed names, in schema order.
    /// </summary>
    DBTable[] FilterTables(DBTable[] initTables, List<string> allowedTables) {
        if (allowedTables != null) {
            initTables = initTables.Where(t => allowedTables.Contains(t.Name)).ToArray();
        }
        return initTables;
    }

    DBStoredProcedure[] FilterStoredProcedures(DBStoredProcedure[] initStoredProcedures, List<string> allowedStoredProcedures) {
        if (allowedStoredProcedures != null) {
            initStoredProcedures = initStoredProcedures.Where(t => allowedStoredProcedures.Contains(t.Name)).ToArray();
        }
        return initStoredProcedures;
    }
}
}
