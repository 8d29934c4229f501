/*
 * Copies the rows of a legacy SQL Server database into a target SQL Server database step by step,
 * all inside one transaction on the target. That transaction is committed, or rolled back for a
 * dry run, a cancellation or a failure. Run opens both connections and passes each selected step
 * to ExecuteStep. ExecuteStep reads the whole source table, gives each row a migration guid and
 * buffers new or updatable rows in a DataTable, which WriteStage bulk copies into a temp table and
 * applies with set based UPDATE and INSERT statements. Each step leaves a map from normalized
 * legacy key to target identity, which later steps read through Resolve, ResolveAny and
 * IsImported; a map not built yet is computed on demand by a read-only run of its step. Schema,
 * source tables, lookups and issue counts are kept in fields that nothing clears between runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Framework;
using Framework.BatchOperations;
using Framework.Enums;
using Microsoft.Data.SqlClient;
using MelsaTor.Core.Entities.Accounting;

namespace MelsaTor.Core.LegacyImport;

/// <summary>
/// Migrates the data of the previous application (its own SQL schema) into an MelsaTor database.
/// Both databases are accessed directly over ADO.NET, everything happens in a single transaction
/// and the foreign keys are resolved through hash maps kept per legacy key.
/// </summary>
public sealed class LegacyImporter {
    private readonly string _sourceConnectionString;
    private readonly string _targetConnectionString;
    private readonly LegacyImportOptions _options;
    private readonly OperationContext _context;
    private SqlConnection? _source;
    private SqlConnection? _target;
    private SqlTransaction? _transaction;
    private readonly Dictionary<string, LegacyStep> _steps;
    /// <summary>
    /// Per step name, normalized legacy key to target identity. An empty map marks a step whose
    /// source table was missing, so lookups against it fail without re-running the step.
    /// </summary>
    private readonly Dictionary<string, Dictionary<object, int>> _keyMaps = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Each source table is loaded whole once and then shared by every step and callback.
    /// </summary>
    private readonly Dictionary<string, System.Data.DataTable> _sourceTables = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// A null entry is cached for a table that has no readable columns or no identity column, so
    /// the schema query runs once per name.
    /// </summary>
    private readonly Dictionary<string, TargetTable?> _targetTables = new(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, int> _objectTypes = new(StringComparer.Ordinal);
    /// <summary>
    /// Keyed by "table.column"; each inner map goes from trimmed text value to key id.
    /// </summary>
    private readonly Dictionary<string, Dictionary<string, int>> _lookups = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Names of steps currently being resolved on demand; a step asking for its own map again
    /// during that run gets an empty map instead of recursing.
    /// </summary>
    private readonly HashSet<string> _resolving = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Issue text to occurrence count, where 0 means log once without a number. Cleared at the
    /// start and end of every step, so counts are per step.
    /// </summary>
    private readonly Dictionary<string, int> _issues = new(StringComparer.Ordinal);
    private readonly Dictionary<string, object?> _cache = new(StringComparer.Ordinal);
    /// <summary>
    /// Set only when a matching user is found, so a failed search is repeated on every call.
    /// </summary>
    private int? _createdBy;

    public LegacyImporter(string sourceConnectionString, string targetConnectionString,
        LegacyImportOptions? options, OperationContext? context = null) {
        _sourceConnectionString = sourceConnectionString;
        _targetConnectionString = targetConnectionString;
        _options = options ?? new LegacyImportOptions();
        _context = context ?? OperationContext.None;
        // ToDictionary throws if two steps share a name, compared case-insensitively.
        _steps = LegacySteps.All.ToDictionary(s => s.Name, StringComparer.OrdinalIgnoreCase);
    }

    public LegacyImportOptions Options => _options;

    /// <summary>The steps offered by the import, together with whether their source table exists in the source database.</summary>
    public static List<(LegacyStep Step, bool IsAvailable)> GetAvailableSteps(string sourceConnectionString) {
        using var source = new SqlConnection(sourceConnectionString);
        source.Open();
        var tables = ReadTableNames(source);
        return LegacySteps.All
            .Select(s => (s, tables.Contains(s.SourceTable)))
            .ToList();
    }

    /// <summary>Runs the import within a single transaction against the target database. Returns false when it is cancelled or fails.</summary>
    public bool Run() {
        try {
            // Connection errors, including exhausted retries, end the run here before any
            // transaction exists.
            _source = OpenConnection(_sourceConnectionString, "προέλευσης (παλιό σύστημα)");
            _target = OpenConnection(_targetConnectionString, "προορισμού (MelsaTor)");
        } catch (Exception ex) {
            Log(NotificationType.Error, ex.Message);
            // Disposes whichever connection did open when the second one failed.
            _source?.Dispose();
            _target?.Dispose();
            return false;
        }
        using (_source)
        using (_target) {
            // Every target command, bulk copy and temp table goes through this transaction via
            // TargetCommand; source reads stay outside it.
            _transaction = _target.BeginTransaction();
            try {
                var sourceTables = SourceTableNames;
                // Steps run in the order of LegacySteps.All, whatever order the options list them
                // in.
                var selected = LegacySteps.All.Where(s => _options.Steps.Contains(s.Name)).ToList();
                for (var i = 0; i < selected.Count; i++) {
                    // Cancellation is checked before each step and every 100 rows inside a step.
                    if (_context.IsCancellationRequested)
                        throw new OperationCanceledException();
                    _context.ReportProgress(i + 1, selected.Count, selected[i].Caption, ProgressBarEnum.Master);
                    var step = selected[i];
                    if (!sourceTables.Contains(step.SourceTable)) {
                        Log(NotificationType.Warning, step.Caption + ": ο πίνακας " + step.SourceTable +
                            " δεν υπάρχει στη βάση προέλευσης, παραλείπεται.");
                        // Registering an empty map makes later Resolve calls for this step count
                        // the key as not found, instead of triggering an on-demand run.
                        _keyMaps[step.Name] = [];
                        continue;
                    }
                    ExecuteStep(step, write: true);
                }
                // Posting runs after all selected steps and only when a transaction or article
                // step was among them.
                if (selected.Any(s => s.TargetTable is "tblTransaction" or "tblAccountingArticle"))
                    PostTransactions();
                // The warning comes after the steps because CreatedBy returns null for every row
                // when no user matches.
                if (!string.IsNullOrWhiteSpace(_options.CreatedByEmail) && !CreatedBy().HasValue)
                    Log(NotificationType.Warning, "Η βάση δεν έχει σύνδεση με το email " +
                        _options.CreatedByEmail.Trim() + ": οι εγγραφές της εισαγωγής έμειναν χωρίς δημιουργό.");
                // A dry run still executes every statement, so the full write path runs before the
                // rollback discards it.
                if (_options.DryRun) {
                    _transaction.Rollback();
                    Log(NotificationType.Information, "Δοκιμαστική εκτέλεση: καμία αλλαγή δεν αποθηκεύτηκε.");
                } else {
                    _transaction.Commit();
                    Log(NotificationType.Success, "Η εισαγωγή ολοκληρώθηκε.");
                }
                return true;
            } catch (OperationCanceledException) {
                _transaction.Rollback();
                Log(NotificationType.Warning, "Η εισαγωγή ακυρώθηκε: καμία αλλαγή δεν αποθηκεύτηκε.");
                return false;
            } catch (Exception ex) {
                // The rollback itself may throw if the server already ended the transaction. That
                // is swallowed so the original error is the one logged and reported.
                try { _transaction.Rollback(); } catch { /* transaction might be gone */ }
                Log(NotificationType.Error, "Η εισαγωγή απέτυχε και καμία αλλαγή δεν αποθηκεύτηκε: " + ex.Message);
                ErrorLog.Report(ex, "LegacyImporter", "Run");
                return false;
            }
        }
    }

    /// <summary>The id of the MelsaTor user identified by the chosen e-mail, or null when there is none.</summary>
    private int? CreatedBy() {
        // Returns the cached id, or null without querying when no e-mail was given or the target
        // has no readable tblUser.
        if (_createdBy.HasValue || string.IsNullOrWhiteSpace(_options.CreatedByEmail) || GetTargetTable("tblUser") == null)
            return _createdBy;
        // Both sides are trimmed and lowercased, and users are scanned in UserId order, so among
        // duplicates the lowest id wins.
        var email = _options.CreatedByEmail.Trim().ToLowerInvariant();
        using (var command = TargetCommand("SELECT [UserId], [Email] FROM [tblUser] ORDER BY [UserId]"))
        using (var reader = command.ExecuteReader())
            while (reader.Read()) {
                if (!reader.IsDBNull(1) && reader.GetString(1).Trim().ToLowerInvariant() == email)
                    return _createdBy = reader.GetInt32(0);
            }
        return null;
    }

    /// <summary>
    /// Runs a step: reads its source rows, resolves every column, bulk loads the new ones in an empty
    /// staging table and finishes with two set based statements (update / insert) done entirely inside
    /// SQL Server.
    /// </summary>
    private void ExecuteStep(LegacyStep step, bool write) {
        _issues.Clear();
        var source = GetSourceTable(step.SourceTable);
        // Also throws for a target table without an identity column, since GetTargetTable returns
        // null for it.
        var target = GetTargetTable(step.TargetTable)
            ?? throw new InvalidOperationException("Ο πίνακας " + step.TargetTable + " δεν υπάρχει στη βάση προορισμού.");

        // What already exists in the target, grouped by the migration guid of each record and, for
        // the steps matched by a unique column, by the value of that column.
        var existing = new Dictionary<Guid, int>();
        var existingByName = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        // A step's match column is ignored when the target table lacks it.
        var matchColumn = step.MatchColumn != null && target.Columns.ContainsKey(step.MatchColumn) ? step.MatchColumn : null;
        // Every target table must have a RowGuid column; rows are recognised across runs by it.
        using (var command = TargetCommand($"SELECT [RowGuid], [{target.KeyColumn}]{(matchColumn != null ? ", [" + matchColumn + "]" : "")} FROM [{target.Name}]"))
        using (var reader = command.ExecuteReader())
            while (reader.Read()) {
                var id = reader.GetInt32(1);
                existing[reader.GetGuid(0)] = id;
                if (matchColumn != null && !reader.IsDBNull(2))
                    existingByName.TryAdd(reader.GetValue(2).ToString()!.Trim(), id);
            }

        var keyMap = new Dictionary<object, int>();
        // The map is registered before rows are processed, so a resolve for this step made during
        // its own rows sees the partial map rather than re-running the step.
        _keyMaps[step.Name] = keyMap;

        // IsWritable drops columns the target lacks and logs one warning each; in read-only mode
        // the list is empty.
        var columns = write
            ? step.Columns.Where(c => IsWritable(target, c.Column, step)).ToList()
            : [];
        var createdBy = write ? CreatedBy() : null;
        var stage = CreateStageTable(target, columns, createdBy);
        // guid -> legacy key of the rows going to the new buffer, to find back their identity after the insert.
        var legacyKeyOfGuid = new Dictionary<Guid, object>();
        var updated = 0;
        var inserted = 0;
        var existed = 0;
        // A step may supply its own row producer in place of one LegacyRow per source row.
        var rows = step.Rows != null
            ? step.Rows(this, source)
            : source.Rows.Cast<System.Data.DataRow>().Select(r => new LegacyRow(this, step, r)).ToList();
        var processed = 0;
        foreach (var row in rows) {
            processed++;
            // Example: with 250 source rows, progress is reported and cancellation checked at rows
            // 100 and 200 only.
            if (processed % 100 == 0) {
                _context.ReportProgress(processed, rows.Count, step.Caption, ProgressBarEnum.Detail1);
                if (_context.IsCancellationRequested) throw new OperationCanceledException();
            }
            if (step.Filter != null && !step.Filter(row)) continue;
            // Normalization makes int 5 and long 5 the same key, but the string "5" stays a
            // distinct text key.
            var legacyKey = NormalizeKey(step.LegacyKey(row));
            if (legacyKey == null) {
                Count(step, "χωρίς κωδικό, παραλείφθηκαν");
                continue;
            }
            // A guid key is used as the RowGuid itself; any other key gets a derived guid that is
            // identical on every run, so re-imports hit the same target rows.
            var rowGuid = legacyKey is Guid g ? g : DerivedGuid(step.Name, legacyKey);
            var wasExisting = existing.TryGetValue(rowGuid, out var id);
            // The name fallback applies only to rows unknown by guid; such a row is mapped but
            // never staged, so it is neither updated nor inserted.
            if (!wasExisting && matchColumn != null) {
                var name = step.MatchValue?.Invoke(row);
                if (name != null && existingByName.TryGetValue(name.Trim(), out id)) {
                    keyMap[legacyKey] = id;
                    existed++;
                    continue;
                }
            }
            if (wasExisting) {
                keyMap[legacyKey] = id;
                // Existing rows are staged for update only when writing with UpdateExisting on.
                if (!write || !_options.UpdateExisting) {
                    existed++;
                    continue;
                }
                updated++;
            } else {
                if (!write) continue;
                inserted++;
            }
            // A later source row with the same guid is skipped and its counter undone, so the
            // first row wins; an existing row's mapping is already set above.
            if (legacyKeyOfGuid.ContainsKey(rowGuid)) {
                Count(step, "διπλός κωδικός, παραλείφθηκαν");
                if (wasExisting) updated--; else inserted--;
                continue;
            }
            // A rejected row undoes its counter. For an existing row the earlier mapping stays in
            // place.
            if (!TryFillStageRow(step, target, columns, row, rowGuid, createdBy, stage, out var error)) {
                Count(step, error!);
                if (wasExisting) updated--; else inserted--;
                continue;
            }
            legacyKeyOfGuid[rowGuid] = legacyKey;
        }
        // WriteStage also completes keyMap with the identities of the staged rows.
        if (write && stage.Rows.Count > 0)
            WriteStage(step, target, columns, createdBy, stage, legacyKeyOfGuid, keyMap);

        if (write) {
            // The After hook runs only when writing, once the step's rows are in the target.
            step.After?.Invoke(this);
            Log(NotificationType.Information, $"{step.Caption}: {rows.Count} εγγραφές προέλευσης, {inserted} νέες, " +
                (_options.UpdateExisting ? $"{updated} ενημερώθηκαν, " : "") + $"{existed} υπήρχαν ήδη.");
            // Issues are sorted by message text; zero counts, from Note, are printed without a
            // number.
            foreach (var issue in _issues.OrderBy(i => i.Key))
                Log(NotificationType.Warning, issue.Value > 0
                    ? $"{step.Caption} - {issue.Key}: {issue.Value}"
                    : step.Caption + " - " + issue.Key);
        }
        // Cleared so this step's issues do not carry into the next step or into the issues
        // GetKeyMap restores.
        _issues.Clear();
    }

    private bool IsWritable(TargetTable target, string column, LegacyStep step) {
        if (target.Columns.ContainsKey(column)) return true;
        Log(NotificationType.Warning, $"{step.Caption}: η στήλη {column} δεν υπάρχει στον πίνακα {target.Name}, παραλείπεται.");
        return false;
    }

    /// <summary>The in memory buffer of a step, with the migration guid plus one column per destination column.</summary>
    private static System.Data.DataTable CreateStageTable(TargetTable target, List<LegacyColumn> columns, int? createdBy) {
        var table = new System.Data.DataTable();
        table.Columns.Add("RowGuid", typeof(Guid));
        foreach (var column in columns)
            table.Columns.Add(column.Column, target.Columns[column.Column].ClrType);
        if (target.Columns.ContainsKey("DateCreated") && columns.All(c => c.Column != "DateCreated"))
            table.Columns.Add("DateCreated", typeof(DateTime));
        if (createdBy.HasValue && target.Columns.ContainsKey("UserCreatedId") && columns.All(c => c.Column != "UserCreatedId"))
            table.Columns.Add("UserCreatedId", typeof(int));
        return table;
    }

    /// <summary>
    /// Converts the resolved values of a row into its buffer entry. Returns false with the reason when a
    /// required (NOT NULL without default) value is missing.
    /// </summary>
    private bool TryFillStageRow(LegacyStep step, TargetTable target, List<LegacyColumn> columns, LegacyRow row,
        Guid rowGuid, int? createdBy, System.Data.DataTable stage, out string? error) {
        // Conversion errors of the three caught kinds become null with a counted issue; any other
        // exception propagates and fails the whole import.
        error = null;
        var entry = stage.NewRow();
        entry["RowGuid"] = rowGuid;
        foreach (var column in columns) {
            var destination = target.Columns[column.Column];
            object? value;
            try {
                value = Convert(column.Value(row), destination, step);
            } catch (Exception ex) when (ex is FormatException or InvalidCastException or OverflowException) {
                Count(step, $"{column.Column}: μη έγκυρη τιμή, κενό");
                value = null;
            }
            // A null in a NOT NULL column without a default rejects the whole row; nullable or
            // defaulted columns accept it, and WriteStage later applies the default.
            if (value == null && !destination.IsNullable && !destination.HasDefault) {
                error = column.Column + ": λείπει υποχρεωτική τιμή, παραλείφθηκαν";
                return false;
            }
            entry[column.Column] = value ?? DBNull.Value;
        }
        if (stage.Columns.Contains("DateCreated") && columns.All(c => c.Column != "DateCreated"))
            entry["DateCreated"] = row.Has("TimeStamp") ? row.Date("TimeStamp") ?? (object)DBNull.Value : DBNull.Value;
        if (stage.Columns.Contains("UserCreatedId") && columns.All(c => c.Column != "UserCreatedId"))
            entry["UserCreatedId"] = (object?)createdBy ?? DBNull.Value;
        // The entry is added only after every column passed, so a rejected row leaves nothing in
        // the buffer.
        stage.Rows.Add(entry);
        return true;
    }

    /// <summary>
    /// Moves the buffer of a step into the target: bulk copy into a #temp table, updates of the existing
    /// rows and a set based insert of the new ones. It runs on the import connection, inside its
    /// transaction, with no command timeout.
    /// </summary>
    private void WriteStage(LegacyStep step, TargetTable target, List<LegacyColumn> columns, int? createdBy,
        System.Data.DataTable stage, Dictionary<Guid, object> legacyKeyOfGuid, Dictionary<object, int> keyMap) {
        // Covers every stage column, including RowGuid and the added DateCreated or UserCreatedId.
        var columnNames = stage.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName).ToList();
        var nameList = string.Join(", ", columnNames.Select(c => "[" + c + "]"));
        // SELECT TOP 0 INTO builds #LegacyStage with the target's column types but no rows. Taking
        // the columns from the outer side of a join on 1 = 0 makes every one of them nullable, so
        // staged NULLs load.
        Execute($"SELECT TOP 0 {string.Join(", ", columnNames.Select(c => "t.[" + c + "]"))} INTO #LegacyStage " +
            $"FROM (SELECT 1 AS [One]) d LEFT JOIN [{target.Name}] t ON 1 = 0");
        try {
            // KeepNulls keeps staged NULLs as they are; the ISNULL expressions below decide where
            // defaults apply.
            using (var bulk = new SqlBulkCopy(_target!, SqlBulkCopyOptions.KeepNulls, _transaction) {
                DestinationTableName = "#LegacyStage", BulkCopyTimeout = 0 }) {
                // Mapped by name, so the order of columns in the buffer and the temp table does
                // not matter.
                foreach (var column in columnNames)
                    bulk.ColumnMappings.Add(column, column);
                bulk.WriteToServer(stage);
            }
            // Updates join only by RowGuid; rows matched by name never reach the stage, so they
            // are never changed.
            if (_options.UpdateExisting) {
                var setColumns = columns.Where(c => c.Updatable).Select(c => c.Column).ToList();
                if (target.Columns.ContainsKey("DateLastModified"))
                    setColumns.Add("DateLastModified");
                if (setColumns.Count > 0) {
                    // For a NOT NULL column with a default, a staged NULL falls back to the
                    // default expression rather than failing; DateLastModified always gets the
                    // server time.
                    var set = string.Join(", ", setColumns.Select(c => c == "DateLastModified"
                        ? "t.[DateLastModified] = GETDATE()"
                        : target.Columns[c].HasDefault && !target.Columns[c].IsNullable
                            ? $"t.[{c}] = ISNULL(s.[{c}], {target.Columns[c].DefaultDefinition})"
                            : $"t.[{c}] = s.[{c}]"));
                    // The creator id is written into the statement as an integer literal.
                    if (createdBy.HasValue && target.Columns.ContainsKey("UserLastModifiedId"))
                        set += $", t.[UserLastModifiedId] = {createdBy.Value}";
                    Execute($"UPDATE t SET {set} FROM [{target.Name}] t JOIN #LegacyStage s ON s.[RowGuid] = t.[RowGuid]");
                }
            }
            // Every column with a default is wrapped in ISNULL, nullable ones included, so a
            // staged NULL gets the default on insert.
            var insertColumns = string.Join(", ", columnNames.Select(c =>
                target.Columns[c].HasDefault ? $"ISNULL(s.[{c}], {target.Columns[c].DefaultDefinition})" : "s.[" + c + "]"));
            // NOT EXISTS keeps the rows just updated from being inserted a second time; identities
            // are assigned by the server.
            Execute($"INSERT INTO [{target.Name}] ({nameList}) SELECT {insertColumns} FROM #LegacyStage s " +
                $"WHERE NOT EXISTS (SELECT 1 FROM [{target.Name}] t WHERE t.[RowGuid] = s.[RowGuid])");

            // Reads back the identity of every staged guid, updated and inserted alike, and
            // records it under the row's legacy key.
            using (var command = TargetCommand($"SELECT t.[RowGuid], t.[{target.KeyColumn}] FROM [{target.Name}] t " +
                $"JOIN #LegacyStage s ON s.[RowGuid] = t.[RowGuid]"))
            using (var reader = command.ExecuteReader())
                while (reader.Read()) {
                    if (legacyKeyOfGuid.TryGetValue(reader.GetGuid(0), out var legacyKey))
                        keyMap[legacyKey] = reader.GetInt32(1);
                }
        } finally {
            // The temp table is dropped even after a failure, so the next step can create one with
            // the same name.
            DropTemporaryTable("#LegacyStage");
        }
    }

    /// <summary>Creates the missing accounting articles of the imported transactions.</summary>
    private void PostTransactions() {
        // Both the line table and the IsAutomatic column must exist in the target, or posting is
        // skipped with a warning.
        if (GetTargetTable("tblAccountingArticleLine") == null || !GetTargetTable("tblAccountingArticle")!.Columns.ContainsKey("IsAutomatic")) {
            Log(NotificationType.Warning, "Λογιστικά άρθρα: η βάση προορισμού δεν έχει ενημερωθεί (tblAccountingArticleLine), δεν δημιουργήθηκαν.");
            return;
        }
        _context.ReportProgress(0, 0, "Λογιστικά άρθρα", ProgressBarEnum.Detail1);
        // Runs on the import transaction, so a dry run or a failure discards the articles too.
        var (created, updated) = AccountingPosting.CreateMissingArticles(_target!, _transaction!, CreatedBy());
        Log(NotificationType.Information, $"Λογιστικά άρθρα: {created} νέα άρθρα κινήσεων, {updated} άρθρα συμπληρώθηκαν με γραμμές.");
    }

    /// <summary>Target id of a previously imported record, null (counted as an issue) when it is missing.</summary>
    public int? Resolve(string stepName, object? legacyKey, string? fromColumn = null) {
        var key = NormalizeKey(legacyKey);
        if (key == null) return null;
        if (GetKeyMap(stepName).TryGetValue(key, out var id)) return id;
        Count(_steps.TryGetValue(stepName, out var step) ? step : null,
            (fromColumn ?? stepName) + ": δεν βρέθηκε η εγγραφή «" + stepName + "», κενό");
        return null;
    }

    /// <summary>True when the legacy key was imported by the step, whatever its destination identity.</summary>
    public bool IsImported(string stepName, object? legacyKey) {
        var key = NormalizeKey(legacyKey);
        return key != null && GetKeyMap(stepName).ContainsKey(key);
    }

    /// <summary>The id imported by the first of the given steps having the legacy key.</summary>
    public int? ResolveAny(object? legacyKey, string fromColumn, params string[] stepNames) {
        var key = NormalizeKey(legacyKey);
        if (key == null) return null;
        foreach (var stepName in stepNames)
            if (GetKeyMap(stepName).TryGetValue(key, out var id)) return id;
        Count(null, fromColumn + ": δεν βρέθηκε η εγγραφή, κενό");
        return null;
    }

    /// <summary>Looks up a value of a destination table, case insensitively.</summary>
    public int? Lookup(string targetTable, string keyColumn, string column, string? value) {
        if (string.IsNullOrWhiteSpace(value)) return null;
        var cacheKey = targetTable + "." + column;
        if (!_lookups.TryGetValue(cacheKey, out var map)) {
            map = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            using (var command = TargetCommand($"SELECT [{column}], [{keyColumn}] FROM [{targetTable}] WHERE [{column}] IS NOT NULL"))
            using (var reader = command.ExecuteReader())
                while (reader.Read())
                    map.TryAdd(reader.GetValue(0).ToString()!.Trim(), reader.GetInt32(1));
            _lookups[cacheKey] = map;
        }
        return map.TryGetValue(value.Trim(), out var id) ? id : null;
    }

    /// <summary>Id of the object type with the given .NET type name, inserting it when missing.</summary>
    public int ObjectTypeId(Type type) {
        // Looks up by type full name, and when absent inserts the name with its assembly name and
        // takes SCOPE_IDENTITY as the new id.
        if (_objectTypes.TryGetValue(type.FullName!, out var id)) return id;
        using (var command = TargetCommand("SELECT [OID] FROM [XPObjectType] WHERE [TypeName] = @name")) {
            command.Parameters.AddWithValue("@name", type.FullName);
            var result = command.ExecuteScalar();
            if (result == null || result is DBNull) {
                using (var insert = TargetCommand("INSERT INTO [XPObjectType] ([TypeName], [AssemblyName]) VALUES (@name, @assembly); SELECT CAST(SCOPE_IDENTITY() AS INT)")) {
                    insert.Parameters.AddWithValue("@name", type.FullName);
                    insert.Parameters.AddWithValue("@assembly", type.Assembly.GetName().Name!);
                    result = insert.ExecuteScalar();
                }
            }
            id = System.Convert.ToInt32(result);
        }
        _objectTypes[type.FullName!] = id;
        return id;
    }

    /// <summary>
    /// A missing source table yields an empty cached DataTable, so callers need no existence check;
    /// existing tables are loaded whole with no timeout.
    /// </summary>
    public System.Data.DataTable GetSourceTable(string tableName) {
        if (_sourceTables.TryGetValue(tableName, out var table)) return table;
        table = new System.Data.DataTable(tableName);
        if (SourceTableNames.Contains(tableName))
            using (var command = new SqlCommand("SELECT * FROM [" + tableName + "]", _source) { CommandTimeout = 0 })
            using (var adapter = new SqlDataAdapter(command))
                adapter.Fill(table);
        _sourceTables[tableName] = table;
        return table;
    }

    /// <summary>
    /// The factory runs once per key; reusing a key with a different T throws InvalidCastException
    /// on the cast.
    /// </summary>
    public T Cache<T>(string key, Func<T> create) where T : class {
        if (!_cache.TryGetValue(key, out var value))
            _cache[key] = value = create();
        return (T)value!;
    }

    /// <summary>Runs a non query statement on the import transaction.</summary>
    public void Execute(string sql, params SqlParameter[] parameters) {
        using var command = TargetCommand(sql);
        command.Parameters.AddRange(parameters);
        command.ExecuteNonQuery();
    }

    /// <summary>Sets a lookup column of the given rows from a collection of (row id, link id) pairs, through a temp table.</summary>
    public void UpdateLinks(string targetTable, string keyColumn, string linkColumn, IEnumerable<(int RowId, int LinkId)> pairs) {
        var pending = new System.Data.DataTable();
        pending.Columns.Add("Id", typeof(int));
        pending.Columns.Add("LinkId", typeof(int));
        foreach (var (rowId, linkId) in pairs.Distinct())
            pending.Rows.Add(rowId, linkId);
        if (pending.Rows.Count == 0) return;
        Execute("CREATE TABLE #LegacyLinks ([Id] INT NOT NULL, [LinkId] INT NOT NULL)");
        try {
            using (var bulk = new SqlBulkCopy(_target!, SqlBulkCopyOptions.Default, _transaction) { DestinationTableName = "#LegacyLinks" })
                bulk.WriteToServer(pending);
            Execute($"UPDATE t SET t.[{linkColumn}] = l.[LinkId] FROM [{targetTable}] t JOIN #LegacyLinks l ON l.[Id] = t.[{keyColumn}]");
        } finally {
            DropTemporaryTable("#LegacyLinks");
        }
    }

    /// <summary>
    /// The step argument is not used, so the same text from different sources adds to one count.
    /// </summary>
    public void Count(LegacyStep? step, string issue) {
        _issues[issue] = _issues.TryGetValue(issue, out var count) ? count + 1 : 1;
    }

    /// <summary>Reports an issue once for the whole step, without counting every occurrence.</summary>
    public void Note(LegacyStep? step, string issue) {
        _issues[issue] = 0;
    }

    public void Log(NotificationType type, string text) {
        _context.Log(new OperationLogMessage(type, text), "");
    }

    /// <summary>A stable guid derived from the step name and the legacy key, for rows without a usable guid.</summary>
    public static Guid DerivedGuid(string stepName, object legacyKey) {
        return new Guid(System.Security.Cryptography.MD5.HashData(
            System.Text.Encoding.UTF8.GetBytes("MelsaTor.Legacy:" + stepName + ":" +
                System.Convert.ToString(legacyKey, System.Globalization.CultureInfo.InvariantCulture))));
    }

    /// <summary>
    /// Opens a connection retrying transient failures, reporting every retry like the rest of the
    /// import diagnostics.
    /// </summary>
    private SqlConnection OpenConnection(string connectionString, string description) {
        var builder = new SqlConnectionStringBuilder(connectionString);
        if (builder.ConnectTimeout < 30) builder.ConnectTimeout = 30;
        const int maximumAttempts = 3;
        for (var attempt = 1; ; attempt++) {
            var connection = new SqlConnection(builder.ConnectionString);
            try {
                connection.Open();
                return connection;
            } catch (SqlException ex) when (attempt < maximumAttempts && !_context.IsCancellationRequested) {
                connection.Dispose();
                Log(NotificationType.Warning, $"Η βάση {description} ({builder.DataSource}) δεν απάντησε, " +
                    $"νέα προσπάθεια {attempt + 1}/{maximumAttempts}: {ex.Message}");
                // the starter thread blocks here, but waiting aborts on cancel through the context
                _context.CancellationToken.WaitHandle.WaitOne(TimeSpan.FromSeconds(5));
            } catch (SqlException ex) {
                connection.Dispose();
                throw new InvalidOperationException($"Δεν ήταν δυνατή η σύνδεση με τη βάση {description} " +
                    $"({builder.DataSource}, {builder.InitialCatalog}): {ex.Message}", ex);
            }
        }
    }

    /// <summary>
    /// The migration map (legacy key -> target id) of a step. A step that has not run yet is resolved on
    /// demand without writing anything, and the issues it counts meanwhile are discarded.
    /// </summary>
    private Dictionary<object, int> GetKeyMap(string stepName) {
        if (_keyMaps.TryGetValue(stepName, out var map)) return map;
        if (!_steps.TryGetValue(stepName, out var step) || !_resolving.Add(stepName))
            return [];
        try {
            var saved = new Dictionary<string, int>(_issues);
            if (SourceTableNames.Contains(step.SourceTable))
                ExecuteStep(step, write: false);
            else
                _keyMaps[stepName] = [];
            _issues.Clear();
            foreach (var issue in saved) _issues[issue.Key] = issue.Value;
        } finally {
            _resolving.Remove(stepName);
        }
        return _keyMaps.TryGetValue(stepName, out map) ? map : [];
    }

    /// <summary>
    /// Examples: int 7 and decimal 7m both become long 7. " ab " becomes "AB", a guid string
    /// becomes a Guid, and an empty Guid or blank string becomes null. Digit strings stay text, so
    /// "7" does not match 7.
    /// </summary>
    internal static object? NormalizeKey(object? key) {
        return key switch {
            null or DBNull => null,
            Guid g => g == Guid.Empty ? null : (object)g,
            int or long or short or byte or decimal => System.Convert.ToInt64(key, System.Globalization.CultureInfo.InvariantCulture),
            string s when s.Trim().Length == 0 => null,
            string s when Guid.TryParse(s.Trim(), out var g) => g,
            string s => s.Trim().ToUpperInvariant(),
            _ => System.Convert.ToString(key, System.Globalization.CultureInfo.InvariantCulture)?.Trim().ToUpperInvariant()
        };
    }

    /// <summary>
    /// Dates become dd/MM/yyyy text for string columns, and text longer than the column is cut to
    /// its length with a counted issue. For bool columns, strings count as true only for "1",
    /// "true" or "True". For decimals, a comma becomes a dot, so "1,5" is 1.5, and values are
    /// rounded away from zero to the column scale: 2.345 at scale 2 gives 2.35.
    /// </summary>
    private object? Convert(object? value, TargetColumn column, LegacyStep step) {
        if (value == null || value == DBNull.Value) return null;
        var type = column.ClrType;
        if (type == typeof(string)) {
            var text = value is DateTime d
                ? d.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture)
                : System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) ?? "";
            if (column.MaxLength > 0 && text.Length > column.MaxLength) {
                Count(step, $"{column.Name}: κείμενο μεγαλύτερο από {column.MaxLength} χαρακτήρες, περικόπηκε");
                text = text[..column.MaxLength];
            }
            return text;
        }
        if (type == typeof(bool))
            return value is string s ? s.Trim() is "1" or "true" or "True" : System.Convert.ToInt64(value, System.Globalization.CultureInfo.InvariantCulture) != 0;
        if (type == typeof(DateTime))
            return value is DateTime dt ? dt : DateTime.Parse(System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)!, System.Globalization.CultureInfo.InvariantCulture);
        if (type == typeof(Guid))
            return value is Guid g ? g : Guid.Parse(value.ToString()!);
        if (type == typeof(decimal)) {
            var number = value is string s
                ? decimal.Parse(s.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture)
                : System.Convert.ToDecimal(value, System.Globalization.CultureInfo.InvariantCulture);
            return column.Scale >= 0 ? Math.Round(number, column.Scale, MidpointRounding.AwayFromZero) : number;
        }
        // Enums are turned into int first, so they load into numeric columns.
        if (value.GetType().IsEnum)
            value = System.Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
        return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Columns come from sys.columns for the dbo schema only. The identity column becomes
    /// KeyColumn; it and computed or timestamp columns are left out of Columns. Returns null when
    /// the table has no such columns or no identity column.
    /// </summary>
    private TargetTable? GetTargetTable(string tableName) {
        if (_targetTables.TryGetValue(tableName, out var cached)) return cached;
        using (var command = TargetCommand("SELECT c.name, t.name, c.max_length, c.scale, c.is_nullable, c.is_identity, c.is_computed, " +
            "OBJECT_DEFINITION(c.default_object_id) " +
            "FROM sys.columns c JOIN sys.types t ON t.user_type_id = c.user_type_id " +
            "WHERE c.object_id = OBJECT_ID(@table)")) {
            command.Parameters.AddWithValue("@table", "dbo." + tableName);
            var columns = new Dictionary<string, TargetColumn>(StringComparer.OrdinalIgnoreCase);
            string? keyColumn = null;
            using (var reader = command.ExecuteReader())
                while (reader.Read()) {
                    var name = reader.GetString(0);
                    var type = reader.GetString(1);
                    if (reader.GetBoolean(5))
                        keyColumn = name;
                    else if (!reader.GetBoolean(6) && type is not ("timestamp" or "rowversion")) {
                        // computed and timestamp columns are skipped
                        var length = reader.GetInt16(2);
                        // text and ntext report the pointer size, not a length limit
                        if (type is "text" or "ntext") length = -1;
                        // Example: nvarchar(50) reports 100 bytes and becomes 50; nvarchar(max)
                        // reports -1 and stays -1, so no truncation applies.
                        if (type == "nvarchar" || type == "nchar")
                            // max_length comes in bytes, two per character
                            if (length > 0) length /= 2;
                        columns[name] = new TargetColumn(name, ClrTypeOf(type), length, reader.GetByte(3), reader.GetBoolean(4),
                            reader.IsDBNull(7) ? null : reader.GetString(7));
                    }
                }
            cached = columns.Count == 0 || keyColumn == null ? null : new TargetTable(tableName, keyColumn, columns);
            _targetTables[tableName] = cached;
            return cached;
        }
    }

    /// <summary>
    /// Unknown SQL types fall back to string, so their values are converted as text.
    /// </summary>
    private static Type ClrTypeOf(string sqlType) => sqlType switch {
        "int" => typeof(int),
        "bigint" => typeof(long),
        "smallint" => typeof(short),
        "tinyint" => typeof(byte),
        "bit" => typeof(bool),
        "decimal" or "numeric" or "money" or "smallmoney" => typeof(decimal),
        "float" => typeof(double),
        "real" => typeof(float),
        "datetime" or "date" or "datetime2" or "smalldatetime" => typeof(DateTime),
        "uniqueidentifier" => typeof(Guid),
        "binary" or "image" or "varbinary" => typeof(byte[]),
        _ => typeof(string) // char, nchar, varchar, nvarchar, text, ntext and anything else come as text
    };

    /// <summary>
    /// Errors are swallowed because this runs in finally blocks, where a failure would hide the
    /// original exception.
    /// </summary>
    private void DropTemporaryTable(string name) {
        try { Execute("IF OBJECT_ID('tempdb.." + name + "') IS NOT NULL DROP TABLE " + name); }
        catch { }
    }

    /// <summary>
    /// Every target command is bound to the import transaction with no timeout; SqlClient rejects
    /// commands on a connection with a pending transaction unless they carry it.
    /// </summary>
    private SqlCommand TargetCommand(string sql) => new(sql, _target, _transaction) { CommandTimeout = 0 };

    private HashSet<string>? _sourceTableNames;

    /// <summary>
    /// Read lazily on first use and kept afterwards; needs the source connection that Run opens.
    /// </summary>
    private HashSet<string> SourceTableNames => _sourceTableNames ??= ReadTableNames(_source!);

    private static HashSet<string> ReadTableNames(SqlConnection connection) {
        var result = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        using var command = new SqlCommand("SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_TYPE = 'BASE TABLE'", connection);
        using var reader = command.ExecuteReader();
        while (reader.Read())
            result.Add(reader.GetString(0));
        return result;
    }

    private sealed record TargetTable(string Name, string KeyColumn, Dictionary<string, TargetColumn> Columns);

    /// <summary>
    /// MaxLength is in characters, with -1 for no limit. DefaultDefinition is the SQL text of the
    /// default constraint and is pasted as is into the UPDATE and INSERT statements.
    /// </summary>
    private sealed record TargetColumn(string Name, Type ClrType, int MaxLength, int Scale, bool IsNullable, string? DefaultDefinition) {
        public bool HasDefault => !string.IsNullOrEmpty(DefaultDefinition);
    }
}
