// Stand-in for SQL Server's T-SQL batches and stored procedures on the XPO stand-in's SQLite store: a batch runs
// statement by statement, its variables bound as parameters; the T-SQL that SQLite reads otherwise is rewritten here.
using System.Globalization;
using System.Text;
using DevExpress.Data.Filtering;
using Mono.Data.Sqlite;

namespace DevExpress.Xpo.DB
{
    public partial class MSSqlConnectionProvider
    {
        const string ProcedureTable = "[dbo].[$Procedures]";

        /// <summary>One result set of a batch, with its values as SQL Server gives them.</summary>
        sealed class ResultSet
        {
            public string[] Names, DeclaredTypes, Types;
            public readonly List<object[]> Rows = new();
            public SelectStatementResult Data() => new(Rows.Select(r => new SelectStatementResultRow(r)).ToArray());
            public SelectStatementResult Metadata() => new(Names.Select((n, i) => new SelectStatementResultRow(new object[] { n, DeclaredTypes[i], Types[i] })).ToArray());
        }

        enum Kind { Word, Name, Text, Number, Variable, Temp, Symbol }

        sealed class Token
        {
            public Kind Kind; public string Text; public bool Space; public int Start;
            public string Upper => Kind == Kind.Word ? Text.ToUpperInvariant() : Text;
            public bool Is(string word) => Kind == Kind.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
            public string Bare => Kind == Kind.Name ? Text.Substring(1, Text.Length - 2) : Text;
        }

        static readonly string[] Hints = { "NOLOCK", "UPDLOCK", "HOLDLOCK", "ROWLOCK", "READPAST", "TABLOCK", "TABLOCKX", "XLOCK", "PAGLOCK", "SERIALIZABLE", "READCOMMITTED", "REPEATABLEREAD", "READUNCOMMITTED" };
        // the types and functions of a text: a side of + that holds one is a text
        static readonly HashSet<string> TextWords = new(StringComparer.OrdinalIgnoreCase)
        { "NVARCHAR", "VARCHAR", "NCHAR", "CHAR", "NTEXT", "TEXT", "CONCAT", "LEFT", "RIGHT", "SUBSTRING", "LTRIM", "RTRIM", "TRIM", "UPPER", "LOWER", "REPLACE", "FORMAT", "STR" };
        static readonly HashSet<string> Starts = new(StringComparer.OrdinalIgnoreCase)
        { "IF", "ELSE", "BEGIN", "END", "DECLARE", "SET", "COMMIT", "ROLLBACK", "EXEC", "EXECUTE", "RETURN", "PRINT", "INSERT", "UPDATE", "DELETE", "SELECT", "CREATE", "DROP", "ALTER", "TRUNCATE", "THROW", "RAISERROR" };

        static List<Token> Tokenize(string s)
        {
            var list = new List<Token>();
            int i = 0; bool space = false;
            int Until(int from, string close) { int j = s.IndexOf(close, from, StringComparison.Ordinal); return j < 0 ? s.Length : j + close.Length; }
            while (i < s.Length)
            {
                char c = s[i], n = i + 1 < s.Length ? s[i + 1] : '\0';
                if (char.IsWhiteSpace(c)) { space = true; i++; continue; }
                if (c == '-' && n == '-') { i = Until(i, "\n"); space = true; continue; }
                if (c == '/' && n == '*') { i = Until(i + 2, "*/"); space = true; continue; }
                int start = i; Kind kind;
                if (c == '\'' || (c is 'N' or 'n') && n == '\'')
                {
                    kind = Kind.Text; i = s.IndexOf('\'', i) + 1;
                    while (true) { i = Until(i, "'"); if (i < s.Length && s[i] == '\'') i++; else break; }
                }
                else if (c is '[' or '"')
                {
                    kind = Kind.Name; var close = c == '[' ? "]" : "\"";
                    i = Until(i + 1, close);
                    while (i < s.Length && s[i] == close[0]) i = Until(i + 1, close);
                }
                else if (char.IsDigit(c) || c == '.' && char.IsDigit(n))
                {
                    kind = Kind.Number;
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '.')) i++;
                }
                else if (c is '@' or '#' && (char.IsLetterOrDigit(n) || n is '_' or '@' or '#'))
                {
                    kind = c == '@' ? Kind.Variable : Kind.Temp; i++;
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] is '_' or '@' or '#' or '$')) i++;
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    kind = Kind.Word;
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] is '_' or '$')) i++;
                }
                else
                {
                    kind = Kind.Symbol;
                    i += n == '=' && c is '<' or '>' or '!' or '+' or '-' or '*' or '/' || c == '<' && n == '>' || c == '|' && n == '|' ? 2 : 1;
                }
                list.Add(new Token { Kind = kind, Text = s.Substring(start, i - start), Space = space, Start = start });
                space = false;
            }
            return list;
        }

        static string Emit(IEnumerable<Token> tokens)
        {
            var sb = new StringBuilder();
            foreach (var t in tokens) sb.Append(sb.Length > 0 && t.Space ? " " : "").Append(t.Text);
            return sb.ToString();
        }

        static Token Word(string text, bool space = true) => new() { Kind = Kind.Word, Text = text, Space = space };
        static Token Symbol(string text, bool space = true) => new() { Kind = Kind.Symbol, Text = text, Space = space };
        static Token Quoted(string text, bool space = false) => new() { Kind = Kind.Name, Text = "[" + text + "]", Space = space };

        /// <summary>The index of the parenthesis closing the one at <paramref name="open"/>.</summary>
        static int Closing(List<Token> t, int open)
        {
            for (int i = open, depth = 0; i < t.Count; i++)
                if (t[i].Text == "(" && t[i].Kind == Kind.Symbol) depth++;
                else if (t[i].Text == ")" && t[i].Kind == Kind.Symbol && --depth == 0) return i;
            return t.Count - 1;
        }

        /// <summary>Indexes of the words (or symbols) at the top parenthesis level of t[from..to).</summary>
        static IEnumerable<int> TopLevel(List<Token> t, int from, int to)
        {
            for (int i = from; i < to; i++)
            {
                if (t[i].Kind == Kind.Symbol && t[i].Text == "(") { i = Closing(t, i); continue; }
                yield return i;
            }
        }

        /// <summary>The end of the statement starting at <paramref name="start"/>: a semicolon or the next statement's first word.</summary>
        static int StatementEnd(List<Token> t, int start, int limit)
        {
            var first = t[start].Upper;
            bool selectOk = first is "INSERT" or "WITH", setOk = first == "UPDATE", dmlOk = first == "WITH";
            int cases = 0;
            foreach (int i in TopLevel(t, start + 1, limit))
            {
                var k = t[i];
                if (k.Kind == Kind.Symbol && k.Text == ";") return i;
                if (k.Kind != Kind.Word) continue;
                var w = k.Upper;
                if (w == "CASE") { cases++; continue; }
                if (w == "END" && cases > 0) { cases--; continue; }
                if (w == "VALUES") selectOk = false;
                if (cases > 0 || !Starts.Contains(w)) continue;
                var prev = t[i - 1].Upper;
                if (w == "SELECT" && (selectOk || prev is "UNION" or "ALL" or "EXCEPT" or "INTERSECT")) { selectOk = dmlOk = false; continue; }
                if (dmlOk && w is "INSERT" or "UPDATE" or "DELETE") { dmlOk = false; selectOk = w == "INSERT"; setOk = w == "UPDATE"; continue; }
                if (w == "SET" && setOk) { setOk = false; continue; }
                if (prev is "ON" or "TABLE" or "PROCEDURE" or "PROC" or "VIEW" or "FOR") continue;
                return i;
            }
            return limit;
        }

        /// <summary>Runs one T-SQL text: batches split at GO lines, each statement by statement.</summary>
        sealed class Batch
        {
            readonly MSSqlConnectionProvider _store;
            readonly Dictionary<string, object> _vars = new(StringComparer.OrdinalIgnoreCase);
            readonly Dictionary<string, string> _tables = new(StringComparer.OrdinalIgnoreCase);
            static int _serial;
            readonly int _id = Interlocked.Increment(ref _serial);
            public readonly List<ResultSet> Results;
            public int Affected = -1;
            bool _noCount, _returned;
            int _opened;
            string _source;

            public Batch(MSSqlConnectionProvider store, IEnumerable<(string, object)> parameters, List<ResultSet> results = null)
            {
                _store = store; Results = results ?? new List<ResultSet>();
                foreach (var (n, v) in parameters) _vars[n] = v;
            }

            public void RunText(string sql)
            {
                foreach (var batch in System.Text.RegularExpressions.Regex.Split(sql, @"^[ \t]*GO[ \t]*\r?$", System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                {
                    _source = batch; _returned = false;
                    var t = Tokenize(batch);
                    Run(t, 0, t.Count);
                }
            }

            public void Run(List<Token> t, int from, int to)
            {
                try
                {
                    for (int i = from; i < to;) i = Statement(t, i, to, true);
                }
                catch
                {
                    // In this stub, any error ends the whole batch and rolls back a transaction
                    // the batch began. On SQL Server, with XACT_ABORT off, many runtime errors end
                    // only the failing statement and leave the batch running and the transaction
                    // open.
                    if (_opened > 0 && _store._txDepth > 0) { _store._txDepth = 0; try { _store.Exec("ROLLBACK"); } catch (SqliteException) { } }
                    throw;
                }
                finally
                {
                    foreach (var table in _tables.Values) _store.Exec($"DROP TABLE IF EXISTS temp.[{table}]");
                    _tables.Clear();
                }
            }

            int Statement(List<Token> t, int i, int limit, bool run)
            {
                run &= !_returned;
                var k = t[i];
                if (k.Kind == Kind.Symbol && k.Text == ";") return i + 1;
                string next = i + 1 < limit ? t[i + 1].Upper : "";
                int end;
                switch (k.Kind == Kind.Word ? k.Upper : "")
                {
                    case "BEGIN" when next is "TRAN" or "TRANSACTION":
                        end = StatementEnd(t, i, limit);
                        if (run) { if (_store._txDepth++ == 0) _store.Exec("BEGIN"); _opened++; }
                        return end;
                    case "BEGIN":
                        {
                            int j = i + 1;
                            while (j < limit && !t[j].Is("END")) j = Statement(t, j, limit, run);
                            return j + 1;
                        }
                    case "IF":
                        {
                            end = StatementEnd(t, i, limit);
                            bool yes = run && Convert.ToInt64(Scalar(Concat(Words("SELECT CASE WHEN"), t.GetRange(i + 1, end - i - 1), Words("THEN 1 ELSE 0 END"))) ?? 0L) == 1;
                            int j = Statement(t, end, limit, run && yes);
                            while (j < limit && t[j].Text == ";") j++;
                            return j < limit && t[j].Is("ELSE") ? Statement(t, j + 1, limit, run && !yes) : j;
                        }
                    case "SET" when t[i + 1].Kind == Kind.Variable:
                        end = StatementEnd(t, i, limit);
                        if (run) _vars[t[i + 1].Text] = Scalar(Concat(Words("SELECT"), t.GetRange(i + 3, end - i - 3)));
                        return end;
                    case "SET":
                        end = StatementEnd(t, i, limit);
                        // Only SET NOCOUNT takes effect in this stub; every other SET option, such
                        // as XACT_ABORT or an ANSI setting, is read past and has no effect,
                        // whereas SQL Server applies it to the session.
                        if (run && next == "NOCOUNT") _noCount = t[i + 2].Is("ON");
                        return end;
                    case "DECLARE":
                        end = StatementEnd(t, i, limit);
                        if (run) Declare(t, i + 1, end);
                        return end;
                    case "COMMIT":
                        end = StatementEnd(t, i, limit);
                        if (run)
                        {
                            if (_store._txDepth == 0) throw new SqliteException("The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                            _opened--;
                            if (--_store._txDepth == 0) _store.Exec("COMMIT");
                        }
                        return end;
                    case "ROLLBACK":
                        end = StatementEnd(t, i, limit);
                        if (run)
                        {
                            if (_store._txDepth == 0) throw new SqliteException("The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                            _store._txDepth = 0; _opened = 0; _store.Exec("ROLLBACK");
                        }
                        return end;
                    case "RETURN":
                        end = StatementEnd(t, i, limit);
                        // The value after RETURN is read past and only the rest of the batch is
                        // skipped in this stub, whereas SQL Server hands that integer back to the
                        // caller as the procedure's return status.
                        if (run) _returned = true;
                        return end;
                    case "PRINT":
                        // PRINT is skipped in this stub without evaluating its expression, whereas
                        // SQL Server evaluates it and sends the text to the client as an
                        // informational message.
                        return StatementEnd(t, i, limit);
                    case "THROW" or "RAISERROR":
                        end = StatementEnd(t, i, limit);
                        // Every THROW or RAISERROR that runs stops the batch in this stub, with
                        // the first text literal as its message and the error number and severity
                        // read past. On SQL Server, a RAISERROR of severity 10 or lower only sends
                        // a message, and the batch goes on.
                        if (run) throw new SqliteException(t.Skip(i).Take(end - i).FirstOrDefault(x => x.Kind == Kind.Text)?.Text.TrimStart('N', 'n').Trim('\'') ?? "THROW");
                        return end;
                    case "EXEC" or "EXECUTE":
                        end = StatementEnd(t, i, limit);
                        if (run) Execute(t, i + 1, end);
                        return end;
                    case "CREATE" or "ALTER" when IsProcedure(t, i, limit, out int nameAt):
                        if (run) SaveProcedure(t, i, nameAt, limit);
                        return limit;
                    case "DROP" when next is "PROC" or "PROCEDURE":
                        end = StatementEnd(t, i, limit);
                        if (run)
                        {
                            _store.EnsureProcedureTable();
                            _store.Exec($"DELETE FROM {ProcedureTable} WHERE [Name] = @n", ("@n", t[end - 1].Bare));
                        }
                        return end;
                    case "SELECT" when t[i + 1].Kind == Kind.Variable && i + 2 < limit && t[i + 2].Text == "=":
                        end = StatementEnd(t, i, limit);
                        if (run) AssignSelect(t, i, end);
                        return end;
                }
                end = StatementEnd(t, i, limit);
                if (run) Plain(t.GetRange(i, end - i));
                return end;
            }

            static List<Token> Words(string text) => Tokenize(text).Select(x => { x.Space = true; return x; }).ToList();
            static List<Token> Concat(params IEnumerable<Token>[] parts) => parts.SelectMany(p => p).ToList();

            static IEnumerable<(int from, int to)> Items(List<Token> t, int from, int to)
            {
                int start = from;
                foreach (int i in TopLevel(t, from, to))
                    if (t[i].Kind == Kind.Symbol && t[i].Text == ",") { yield return (start, i); start = i + 1; }
                if (start < to) yield return (start, to);
            }

            void Declare(List<Token> t, int from, int to)
            {
                foreach (var (a, b) in Items(t, from, to))
                {
                    var name = t[a].Text;
                    if (t[a + 1].Is("TABLE"))
                    {
                        var table = "tv" + _id + "_" + name.Substring(1);
                        _store.Exec($"CREATE TEMP TABLE [{table}] {Emit(t.GetRange(a + 2, b - a - 2))}");
                        _tables[name] = table;
                        continue;
                    }
                    int eq = Enumerable.Range(a, b - a).FirstOrDefault(i => t[i].Kind == Kind.Symbol && t[i].Text == "=");
                    _vars[name] = eq > a ? Scalar(Concat(Words("SELECT"), t.GetRange(eq + 1, b - eq - 1))) : null;
                }
            }

            void AssignSelect(List<Token> t, int from, int to)
            {
                var body = TopLevel(t, from + 1, to).FirstOrDefault(i => t[i].Is("FROM"));
                if (body == 0) body = to;
                var targets = new List<string>(); var select = Words("SELECT");
                foreach (var (a, b) in Items(t, from + 1, body))
                {
                    if (targets.Count > 0) select.Add(Symbol(","));
                    targets.Add(t[a].Text);
                    select.AddRange(t.GetRange(a + 2, b - a - 2));
                }
                select.AddRange(t.GetRange(body, to - body));
                var rows = Query(select, raw: true).Rows;
                if (rows.Count == 0) return;
                for (int i = 0; i < targets.Count; i++) _vars[targets[i]] = rows[rows.Count - 1][i];
            }

            static bool IsProcedure(List<Token> t, int i, int limit, out int nameAt)
            {
                int j = i + 1;
                if (j + 1 < limit && t[j].Is("OR") && t[j + 1].Is("ALTER")) j += 2;
                nameAt = j + 1;
                return j < limit && (t[j].Is("PROC") || t[j].Is("PROCEDURE"));
            }

            void SaveProcedure(List<Token> t, int i, int nameAt, int limit)
            {
                int after = nameAt + 1;
                while (after < limit && t[after].Text == ".") after += 2;
                var name = t[after - 1].Bare;
                _store.EnsureProcedureTable();
                bool exists = _store.Scalar($"SELECT 1 FROM {ProcedureTable} WHERE [Name] = @n", ("@n", name)) != null;
                if (exists && t[i].Is("CREATE") && !t[i + 1].Is("OR")) throw new SqliteException($"There is already an object named '{name}' in the database.");
                if (!exists && t[i].Is("ALTER")) throw new SqliteException($"Could not find stored procedure '{name}'.");
                var definition = after < limit ? _source.Substring(t[after].Start) : "";
                _store.Exec($"INSERT OR REPLACE INTO {ProcedureTable} ([Name], [Definition]) VALUES (@n, @d)", ("@n", name), ("@d", definition));
            }

            /// <summary>EXEC name [@param =] value, ...</summary>
            void Execute(List<Token> t, int from, int to)
            {
                int at = from + 1;
                while (at < to && t[at].Text == ".") at += 2;
                var named = new List<(string, object)>(); var positional = new List<object>();
                foreach (var (a, b) in Items(t, at, to))
                {
                    bool isNamed = t[a].Kind == Kind.Variable && a + 1 < b && t[a + 1].Text == "=";
                    int v = isNamed ? a + 2 : a;
                    // OUTPUT and OUT are dropped and only the value goes in, so in this stub the
                    // procedure's final value for that parameter is never copied back into the
                    // caller's variable, as SQL Server does.
                    int end = b > v && t[b - 1].Is("OUTPUT") || t[b - 1].Is("OUT") ? b - 1 : b;
                    var value = Scalar(Concat(Words("SELECT"), t.GetRange(v, end - v)));
                    if (isNamed) named.Add((t[a].Text, value)); else positional.Add(value);
                }
                Call(t[at - 1].Bare, positional, named);
            }

            /// <summary>Runs a stored procedure: its parameters in order or by name, the rest from their defaults.</summary>
            public void Call(string name, IList<object> positional, IList<(string, object)> named)
            {
                // Only the last part of the name is kept in this stub, so the same procedure name
                // under two schemas is one procedure here, whereas SQL Server keeps a procedure
                // for each schema.
                name = name.Split('.').Last().Trim('[', ']');
                _store.EnsureProcedureTable();
                var definition = _store.Scalar($"SELECT [Definition] FROM {ProcedureTable} WHERE [Name] = @n", ("@n", name)) as string
                    ?? throw new SqliteException($"Could not find stored procedure '{name}'.");
                var t = Tokenize(definition);
                int body = TopLevel(t, 0, t.Count).First(i => t[i].Is("AS"));
                var inner = new Batch(_store, Array.Empty<(string, object)>(), Results) { _source = definition };
                int position = 0;
                foreach (var (a, b) in Items(t, t[0].Text == "(" ? 1 : 0, t[0].Text == "(" ? Closing(t, 0) : body))
                {
                    var p = t[a].Text;
                    int eq = Enumerable.Range(a, b - a).FirstOrDefault(i => t[i].Text == "=");
                    object value = eq > a ? Scalar(Concat(Words("SELECT"), t.GetRange(eq + 1, b - eq - 1).Where(x => !x.Is("OUTPUT") && !x.Is("OUT")))) : null;
                    if (position < positional.Count) value = positional[position];
                    foreach (var (n, v) in named) if (string.Equals(n, p, StringComparison.OrdinalIgnoreCase)) value = v;
                    inner._vars[p] = DbValue(value);
                    position++;
                }
                inner.Run(t, body + 1, t.Count);
            }

            object Scalar(List<Token> select)
            {
                var rows = Query(select, raw: true).Rows;
                return rows.Count == 0 ? null : rows[0][0];
            }

            void Plain(List<Token> statement)
            {
                var first = statement[0].Upper;
                bool select = first == "SELECT" && !TopLevel(statement, 1, statement.Count).Any(i => statement[i].Is("INTO"))
                    || first == "WITH" && TopLevel(statement, 1, statement.Count).Select(i => statement[i].Upper).FirstOrDefault(w => w is "SELECT" or "INSERT" or "UPDATE" or "DELETE") == "SELECT";
                if (select) { Results.Add(Query(statement, raw: false)); _vars["@@ROWCOUNT"] = (long)Results[Results.Count - 1].Rows.Count; return; }
                using var cmd = Command(statement);
                int n = cmd.ExecuteNonQuery();
                _vars["@@ROWCOUNT"] = (long)Math.Max(n, 0);
                if (first == "INSERT") _vars["@@IDENTITY"] = _store.Scalar("SELECT last_insert_rowid()");
                if (!_noCount && first is "INSERT" or "UPDATE" or "DELETE" or "WITH") Affected = Math.Max(Affected, 0) + n;
            }

            ResultSet Query(List<Token> statement, bool raw)
            {
                using var cmd = Command(statement);
                using var r = cmd.ExecuteReader();
                var set = new ResultSet();
                var types = new Type[r.FieldCount];
                while (r.Read())
                {
                    var values = new object[r.FieldCount];
                    for (int i = 0; i < values.Length; i++)
                    {
                        var v = raw ? r.GetValue(i) : ResultValue(r, i);
                        values[i] = v is DBNull ? null : v;
                        if (values[i] != null && types[i] == null) types[i] = values[i].GetType();
                    }
                    set.Rows.Add(values);
                }
                set.Names = Enumerable.Range(0, r.FieldCount).Select(r.GetName).ToArray();
                set.DeclaredTypes = Enumerable.Range(0, r.FieldCount).Select(i => r.GetDataTypeName(i) ?? "").ToArray();
                set.Types = set.DeclaredTypes.Select((d, i) => (types[i] != null ? ColumnTypeOf(types[i]) : TypeOf(d)).ToString()).ToArray();
                return set;
            }

            SqliteCommand Command(List<Token> statement)
            {
                // @@ROWCOUNT and @@IDENTITY go in as parameters under names SQLite reads
                var t = Rewrite(statement).Select(x => x.Kind == Kind.Variable && x.Text.StartsWith("@@")
                    ? new Token { Kind = Kind.Variable, Text = "@__" + x.Text.Substring(2), Space = x.Space } : x).ToList();
                foreach (var name in _vars.Keys.Where(k => k.StartsWith("@@")).ToList()) _vars["@__" + name.Substring(2)] = _vars[name];
                var sql = Emit(t);
                _store.RefreshSnapshotIfNeeded(sql);
                var parameters = new List<(string, object)>();
                foreach (var name in t.Where(x => x.Kind == Kind.Variable).Select(x => x.Text).Distinct())
                {
                    if (!_vars.TryGetValue(name, out var value)) throw new SqliteException($"Must declare the scalar variable \"{name}\".");
                    // a decimal goes in as a number (the provider would send its text, which compares above every number)
                    parameters.Add((name, DbValue(value) is decimal d ? (double)d : DbValue(value)));
                }
                return _store.Command(Normalize(sql), parameters.ToArray());
            }

            // ---------- T-SQL that SQLite reads otherwise ----------
            List<Token> Rewrite(List<Token> s)
            {
                var t = new List<Token>();
                for (int i = 0; i < s.Count; i++)
                {
                    var k = s[i];
                    // table hints: WITH (UPDLOCK, HOLDLOCK)
                    if (k.Is("WITH") && i + 2 < s.Count && s[i + 1].Text == "(" && Hints.Any(h => s[i + 2].Is(h))) { i = Closing(s, i + 1); continue; }
                    if (k.Kind == Kind.Variable && _tables.TryGetValue(k.Text, out var table)) { t.Add(Word("temp", k.Space)); t.Add(Symbol(".", false)); t.Add(Quoted(table)); continue; }
                    if (k.Kind == Kind.Temp) { t.Add(Word("temp", k.Space)); t.Add(Symbol(".", false)); t.Add(Quoted(k.Text)); continue; }
                    t.Add(k);
                }
                t = CreateTable(t);
                t = AlterAdd(t);
                t = SelectInto(t);
                t = CrossApply(t);
                t = UpdateFrom(t);
                Concatenation(t);
                return t;
            }

            /// <summary>CREATE TABLE with an IDENTITY key: SQLite's INTEGER PRIMARY KEY AUTOINCREMENT in place of the key's
            /// column and constraint; CLUSTERED and NONCLUSTERED go.</summary>
            static List<Token> CreateTable(List<Token> t)
            {
                if (!(t.Count > 3 && t[0].Is("CREATE") && t[1].Is("TABLE"))) return t;
                t.RemoveAll(x => x.Is("CLUSTERED") || x.Is("NONCLUSTERED"));
                int open = t.FindIndex(x => x.Text == "(");
                if (open < 0) return t;
                int close = Closing(t, open);
                var items = Items(t, open + 1, close).ToList();
                if (!items.Any(i => t.Skip(i.from).Take(i.to - i.from).Any(x => x.Is("IDENTITY")))) return t;
                var result = t.GetRange(0, open + 1);
                foreach (var (a, b) in items)
                {
                    var item = t.GetRange(a, b - a);
                    if (item.Any(x => x.Is("IDENTITY"))) item = Concat(new[] { item[0] }, Words("INTEGER PRIMARY KEY AUTOINCREMENT"));
                    else if (item[0].Is("CONSTRAINT") && item.Any(x => x.Is("PRIMARY"))) continue;
                    if (result.Count > open + 1) result.Add(Symbol(",", false));
                    result.AddRange(item);
                }
                result.AddRange(t.GetRange(close, t.Count - close));
                return result;
            }

            /// <summary>ALTER TABLE name ADD a ..., b ...: one ALTER TABLE for each column, as SQLite adds them.</summary>
            static List<Token> AlterAdd(List<Token> t)
            {
                int add = t.Count > 3 && t[0].Is("ALTER") && t[1].Is("TABLE") ? t.FindIndex(x => x.Is("ADD")) : -1;
                if (add < 0) return t;
                var result = new List<Token>();
                foreach (var (a, b) in Items(t, add + 1, t.Count))
                {
                    if (result.Count > 0) result.Add(Symbol(";", false));
                    result.AddRange(Concat(t.GetRange(0, add + 1), t.GetRange(a, b - a)));
                }
                return result;
            }

            /// <summary>SELECT [TOP n] ... INTO name FROM ...: CREATE TABLE name AS SELECT ... LIMIT n.</summary>
            static List<Token> SelectInto(List<Token> t)
            {
                if (!t[0].Is("SELECT")) return t;
                string limit = null;
                if (t.Count > 2 && t[1].Is("TOP"))
                {
                    bool paren = t[2].Text == "(";
                    limit = t[paren ? 3 : 2].Text;
                    t.RemoveRange(1, paren ? 4 : 2);
                }
                int into = TopLevel(t, 1, t.Count).FirstOrDefault(i => t[i].Is("INTO"));
                if (into > 0)
                {
                    int name = into + 1, end = name + 1;
                    while (end < t.Count && t[end].Text == ".") end += 2;
                    var target = t.GetRange(name, end - name);
                    t.RemoveRange(into, end - into);
                    t[0] = Word(t[0].Text);
                    t.InsertRange(0, Concat(Words("CREATE TABLE"), target, Words("AS")));
                }
                if (limit != null) t.AddRange(Words("LIMIT " + limit));
                return t;
            }

            /// <summary>CROSS APPLY (SELECT expr AS [col], ...) alias: each alias.col of its query takes the expression itself.</summary>
            static List<Token> CrossApply(List<Token> t)
            {
                for (int i = 0; i + 3 < t.Count; i++)
                {
                    if (!(t[i].Is("CROSS") && t[i + 1].Is("APPLY") && t[i + 2].Text == "(" && t[i + 3].Is("SELECT"))) continue;
                    int close = Closing(t, i + 2);
                    if (TopLevel(t, i + 4, close).Any(j => t[j].Is("FROM")) || close + 1 >= t.Count) continue;
                    int aliasAt = t[close + 1].Is("AS") ? close + 2 : close + 1;
                    var alias = t[aliasAt].Bare;
                    var columns = new Dictionary<string, List<Token>>(StringComparer.OrdinalIgnoreCase);
                    foreach (var (a, b) in Items(t, i + 4, close))
                    {
                        int end = b - 1 > a && t[b - 2].Is("AS") ? b - 2 : b - 1;
                        columns[t[b - 1].Bare] = Concat(new[] { Symbol("(") }, t.GetRange(a, end - a), new[] { Symbol(")", false) });
                    }
                    // the query block holding the apply: up to the enclosing parentheses or a UNION at its level
                    int depth = 0, from = i, to = aliasAt + 1;
                    for (; from > 0; from--)
                    {
                        var x = t[from - 1];
                        if (x.Text == ")") depth++;
                        else if (x.Text == "(" && depth-- == 0) break;
                        if (depth == 0 && x.Upper is "UNION" or "EXCEPT" or "INTERSECT") break;
                    }
                    for (depth = 0; to < t.Count; to++)
                    {
                        var x = t[to];
                        if (x.Text == "(") depth++;
                        else if (x.Text == ")" && depth-- == 0) break;
                        if (depth == 0 && x.Upper is "UNION" or "EXCEPT" or "INTERSECT") break;
                    }
                    var result = t.GetRange(0, from);
                    for (int j = from; j < to; j++)
                    {
                        if (j == i) { j = aliasAt; continue; }
                        if (j + 2 < to && t[j].Bare.Equals(alias, StringComparison.OrdinalIgnoreCase) && t[j + 1].Text == "." && columns.TryGetValue(t[j + 2].Bare, out var expr))
                        {
                            result.AddRange(expr.Select((x, n) => n == 0 ? new Token { Kind = x.Kind, Text = x.Text, Space = t[j].Space } : x));
                            j += 2; continue;
                        }
                        result.Add(t[j]);
                    }
                    result.AddRange(t.GetRange(to, t.Count - to));
                    t = result; i = -1;
                }
                return t;
            }

            /// <summary>UPDATE alias SET alias.col = ... FROM table alias JOIN ... WHERE ...; DELETE alias FROM ... likewise.</summary>
            static List<Token> UpdateFrom(List<Token> t)
            {
                bool update = t[0].Is("UPDATE"), delete = t[0].Is("DELETE") && t.Count > 2 && !t[1].Is("FROM");
                if (!update && !delete) return t;
                int set = update ? TopLevel(t, 1, t.Count).FirstOrDefault(i => t[i].Is("SET")) : 0;
                int from = TopLevel(t, update ? set + 1 : 2, t.Count).FirstOrDefault(i => t[i].Is("FROM"));
                if (from == 0 || update && set == 0) return t;
                int where = TopLevel(t, from + 1, t.Count).FirstOrDefault(i => t[i].Is("WHERE"));
                if (where == 0) where = t.Count;
                var alias = t[(update ? set : from) - 1].Bare;
                // the table the alias names in the FROM clause
                List<Token> table = null;
                for (int i = from + 1; i < where && table == null; i++)
                {
                    if (!(t[i].Kind is Kind.Word or Kind.Name) || !t[i].Bare.Equals(alias, StringComparison.OrdinalIgnoreCase)) continue;
                    int end = t[i - 1].Is("AS") ? i - 1 : i, start = end - 1;
                    if (start <= from || !(t[start].Kind is Kind.Name or Kind.Word) || t[start].Is("JOIN") || t[start].Is("FROM") || t[start].Text == ",") { start = i; end = i + 1; }
                    while (start - 2 > from && t[start - 1].Text == ".") start -= 2;
                    table = t.GetRange(start, end - start);
                }
                if (table == null) return t;
                var condition = t.GetRange(where, t.Count - where);
                if (condition.Count > 0) { condition.RemoveAt(0); condition = Concat(Words("AND ("), condition, Words(")")); }
                var source = t.GetRange(from, where - from);
                var rowid = new[] { Quoted(alias, true), Symbol(".", false), Word("rowid", false) };
                var matching = Concat(Words("rowid IN (SELECT"), rowid, source, Words("WHERE 1 = 1"), condition, Words(")"));
                if (delete) return Concat(Words("DELETE FROM"), table, Words("WHERE"), matching);
                // each column takes its value from the joined row of the target row (SQLite's UPDATE ... FROM hides the rowid)
                var assignments = new List<Token>();
                foreach (var (a, b) in Items(t, set + 1, from))
                {
                    int eq = Enumerable.Range(a, b - a).First(i => t[i].Text == "=");
                    if (assignments.Count > 0) assignments.Add(Symbol(",", false));
                    assignments.Add(Quoted(t[eq - 1].Bare, true));
                    assignments.AddRange(Words("= (SELECT"));
                    assignments.AddRange(t.GetRange(eq + 1, b - eq - 1));
                    assignments.AddRange(Concat(source, Words("WHERE"), rowid, Words("= [$target].rowid"), condition, Words(")")));
                }
                return Concat(Words("UPDATE"), table, Words("AS [$target] SET"), assignments, Words("WHERE"), matching);
            }

            /// <summary>T-SQL's + joins texts: where one side is a text, it becomes SQLite's ||.</summary>
            void Concatenation(List<Token> t)
            {
                for (int i = 1; i + 1 < t.Count; i++)
                {
                    if (t[i].Kind != Kind.Symbol || t[i].Text != "+") continue;
                    int leftEnd = i - 1, leftStart = leftEnd;
                    if (t[leftEnd].Text == ")")
                    {
                        for (int depth = 0; leftStart >= 0; leftStart--)
                            if (t[leftStart].Text == ")") depth++;
                            else if (t[leftStart].Text == "(" && --depth == 0) break;
                        if (leftStart > 0 && t[leftStart - 1].Kind == Kind.Word) leftStart--;
                    }
                    else if (t[leftEnd].Is("END"))
                        for (int depth = 0; leftStart >= 0; leftStart--)
                            if (t[leftStart].Is("END")) depth++;
                            else if (t[leftStart].Is("CASE") && --depth == 0) break;
                    int rightStart = i + 1, rightEnd = rightStart;
                    if (t[rightStart].Is("CASE"))
                    {
                        for (int depth = 0; rightEnd < t.Count; rightEnd++)
                            if (t[rightEnd].Is("CASE")) depth++;
                            else if (t[rightEnd].Is("END") && --depth == 0) break;
                    }
                    else if (rightStart + 1 < t.Count && t[rightStart + 1].Text == "(") rightEnd = Closing(t, rightStart + 1);
                    else if (t[rightStart].Text == "(") rightEnd = Closing(t, rightStart);
                    bool Texty(int a, int b) => Enumerable.Range(Math.Max(a, 0), Math.Min(b, t.Count - 1) - Math.Max(a, 0) + 1)
                        .Any(j => t[j].Kind == Kind.Text || t[j].Kind == Kind.Variable && _vars.TryGetValue(t[j].Text, out var v) && v is string
                            || t[j].Kind == Kind.Word && TextWords.Contains(t[j].Text));
                    if (Texty(leftStart, leftEnd) || Texty(rightStart, rightEnd)) t[i] = Symbol("||", t[i].Space);
                }
            }
        }

        void EnsureProcedureTable() => Exec($"CREATE TABLE IF NOT EXISTS {ProcedureTable} ([Name] TEXT NOT NULL PRIMARY KEY COLLATE NOCASE, [Definition] TEXT)");

        static SelectedData Selected(List<ResultSet> results, bool withMetadata)
        {
            if (results.Count == 0) results.Add(new ResultSet { Names = new string[0], DeclaredTypes = new string[0], Types = new string[0] });
            return new SelectedData(results.SelectMany(r => withMetadata ? new[] { r.Metadata(), r.Data() } : new[] { r.Data() }).ToArray()) { Names = results[0].Names, DataAt = withMetadata ? 1 : 0 };
        }

        [SqliteFunction(Name = "SIGN", Arguments = 1, FuncType = FunctionType.Scalar)]
        sealed class SignFunction : SqliteFunction
        {
            /// <summary>
            /// This stub's SIGN always gives an integer, for example 1 for 2.5, whereas SQL
            /// Server's SIGN gives a value of its argument's type, such as 1.0 for a float or a
            /// decimal.
            /// </summary>
            public override object Invoke(object[] args) => args[0] is null or DBNull ? null : (object)(long)Math.Sign(Convert.ToDouble(args[0], CultureInfo.InvariantCulture));
        }
    }
}
