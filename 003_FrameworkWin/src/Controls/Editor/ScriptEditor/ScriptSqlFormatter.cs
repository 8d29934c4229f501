/*
 * Reformats SQL text. Tokenize splits the text into words, whitespace, comments, literals and
 * symbols, and Format walks those tokens once to rebuild it. Clause keywords go at the start of
 * lines, select-list items go one per line, AND/OR conditions go on indented lines, and
 * indentation follows open-parenthesis depth. Keywords are uppercased, and so are known function
 * names when followed by '('; literals and comments pass through verbatim. Format's local helpers
 * share its buffer and state: the depth, a stack of saved select-list flags, the BETWEEN flag, the
 * previous word and a pending space that replaces collapsed whitespace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Framework.Win.Controls.Editor.ScriptEditor;

static class ScriptSqlFormatter {
    /// <summary>
    /// sql must not be null, since Tokenize reads its length. Example: "select a, b from t" becomes
    /// SELECT on one line, then a, and b each on its own line indented by one Indent, then FROM t,
    /// ending in a single newLine.
    /// </summary>
    public static string Format(string sql, string newLine) {
        var tokens = Tokenize(sql);
        var output = new StringBuilder();
        int depth = 0;
        // Saves the selectList flag from outside each open parenthesis. A subquery or function
        // call inside a select list therefore neither breaks nor ends the outer list's
        // one-item-per-line layout.
        var parenthesesGroups = new Stack<bool>();
        bool selectList = false;
        // Set by BETWEEN so the AND that closes its range stays on the same line; that AND clears
        // it again.
        bool between = false;
        string previousKeyword = string.Empty;
        // Whitespace is never copied. It only sets this flag, and Emit turns it into at most one
        // space before the next text.
        bool pendingSpace = false;

        // Starts a line at depth plus extraIndent. No line break is added when output is empty or
        // already ends a line, so consecutive calls never stack into blank lines.
        void NewLine(int extraIndent = 0) {
            TrimTrailingSpaces();
            if(output.Length > 0 && output[^1] != '\n')
                output.Append(newLine);
            for(int i = 0; i < depth + extraIndent; i++)
                output.Append(Indent);
            pendingSpace = false;
        }
        void TrimTrailingSpaces() {
            int end = output.Length;
            while(end > 0 && output[end - 1] is ' ' or '\t') end--;
            output.Length = end;
        }
        void Emit(string text) {
            // No space is added after whitespace or '(', so "( a" becomes "(a" and indentation
            // gets no extra space.
            if(pendingSpace && output.Length > 0 && !char.IsWhiteSpace(output[^1]) && output[^1] != '(')
                output.Append(' ');
            pendingSpace = false;
            output.Append(text);
        }

        for(int index = 0; index < tokens.Count; index++) {
            var token = tokens[index];
            switch(token.Kind) {
            case TokenKind.Whitespace:
                // Two or more line breaks define a visible block separation,
                // but redundant blank lines are collapsed.
                int lineBreaks = token.Text.Count(c => c == '\n');
                if(lineBreaks >= 2 && output.Length > 0) {
                    TrimTrailingSpaces();
                    output.Append(newLine).Append(newLine);
                    for(int i = 0; i < depth; i++)
                        output.Append(Indent);
                    pendingSpace = false;
                }
                else
                    pendingSpace = true;
                break;
            case TokenKind.LineComment:
                // The tokenizer stops a line comment before '\n' but may leave '\r'. The break is
                // written here so the next token cannot land inside the comment, and the
                // whitespace token that follows adds no space because the output then ends in
                // whitespace.
                Emit(token.Text.TrimEnd('\r', '\n'));
                output.Append(newLine);
                for(int i = 0; i < depth; i++)
                    output.Append(Indent);
                break;
            case TokenKind.BlockComment:
            case TokenKind.Literal:
                Emit(token.Text);
                break;
            case TokenKind.Symbol:
                if(token.Text == "(") {
                    Emit("(");
                    depth++;
                    // Inside the group, commas are not select-list separators unless a nested
                    // SELECT turns the mode on again.
                    parenthesesGroups.Push(selectList);
                    selectList = false;
                }
                else if(token.Text == ")") {
                    // Clamped at zero so an unmatched ')' cannot drive indentation negative. With
                    // an empty stack, select-list mode ends.
                    depth = Math.Max(0, depth - 1);
                    selectList = parenthesesGroups.Count > 0 && parenthesesGroups.Pop();
                    TrimTrailingSpaces();
                    // A ')' that starts a line is indented at the depth outside its group, lining
                    // it up with the line that opened the group.
                    if(output.Length > 0 && output[^1] == '\n')
                        for(int i = 0; i < depth; i++)
                            output.Append(Indent);
                    output.Append(')');
                    pendingSpace = false;
                }
                else if(token.Text == "," && selectList) {
                    // Example: in "SELECT a , b" the space before the comma is trimmed, giving
                    // "a," with b on its own line one Indent deeper.
                    TrimTrailingSpaces();
                    output.Append(',');
                    NewLine(1);
                }
                else if(token.Text is "." or "," or ";") {
                    // These attach to the text before them. For example, "1.5" is tokenized as 1,
                    // '.', 5 and rejoins as 1.5, because no whitespace token sets a pending space.
                    TrimTrailingSpaces();
                    output.Append(token.Text);
                    pendingSpace = false;
                }
                else
                    Emit(token.Text);
                break;
            case TokenKind.Word:
                string next = NextWord(tokens, index);
                // Names in _functions are uppercased only when the next token is '(', so a column
                // named like a function keeps its case. The equality tests below (SELECT, AND, OR,
                // BETWEEN, TOP) compare exactly, so they match only words uppercased here or typed
                // in capitals.
                string word = _keywords.Contains(token.Text) || (_functions.Contains(token.Text) && next == "(")
                    ? token.Text.ToUpperInvariant()
                    : token.Text;
                if(_clauses.Contains(word)) {
                    NewLine();
                    selectList = word == "SELECT";
                    Emit(word);
                    // After SELECT followed by TOP, DISTINCT or ALL, the line break is deferred.
                    // The word after DISTINCT or ALL starts the indented line, and after TOP the
                    // break follows its count unless PERCENT comes next. Example: "SELECT TOP 10
                    // a" gives SELECT TOP 10, then a on an indented line.
                    if(selectList && next.ToUpperInvariant() is not ("TOP" or "DISTINCT" or "ALL"))
                        NewLine(1);
                }
                else if(_byClauses.Contains(word) && next.Equals("BY", StringComparison.OrdinalIgnoreCase) && !IsInsideOver(tokens, index)) {
                    NewLine();
                    selectList = false;
                    Emit(word);
                }
                else if(_joinStarts.Contains(word) && !_joinStarts.Contains(previousKeyword)
                    && (word == "JOIN" || next.ToUpperInvariant() is "JOIN" or "APPLY" or "OUTER")) {
                    NewLine();
                    selectList = false;
                    Emit(word);
                }
                else if((word == "AND" || word == "OR") && !between && !selectList) {
                    // Conditions go on an indented line, except the AND of BETWEEN x AND y and any
                    // AND or OR inside a select list.
                    NewLine(1);
                    Emit(word);
                }
                else if(selectList && word is "TOP" or "DISTINCT" or "ALL")
                    Emit(word);
                else {
                    if(selectList && previousKeyword is "DISTINCT" or "ALL")
                        NewLine(1);
                    Emit(word);
                    if(selectList && previousKeyword == "TOP" && IsNumberOrVariable(token.Text)
                        && !next.Equals("PERCENT", StringComparison.OrdinalIgnoreCase))
                        NewLine(1);
                }

                // Example: in "WHERE a BETWEEN 1 AND 5 AND b = 2" the first AND stays inline and
                // clears the flag, so the second AND breaks.
                if(word == "BETWEEN")
                    between = true;
                else if(word == "AND")
                    between = false;
                // Records every word, keyword or not; the TOP/DISTINCT/ALL and join-chain checks
                // read it on the next word.
                previousKeyword = word;
                break;
            }
        }
        // Trailing whitespace, including blank lines, is replaced by exactly one newLine.
        return output.ToString().TrimEnd() + newLine;
    }

    static bool IsNumberOrVariable(string text) => text.Length > 0 && (char.IsDigit(text[0]) || text[0] == '@');

    /// <summary>
    /// Walks back from index, counting parentheses, to find the unmatched '(' around it, and
    /// reports whether the word just before that '(' is OVER. Only symbol and word tokens are
    /// checked, so parentheses inside literals or comments are ignored. Example: in "ROW_NUMBER()
    /// OVER (ORDER BY x)", scanning back from ORDER reaches '(' at depth 0, preceded by OVER.
    /// </summary>
    static bool IsInsideOver(List<(TokenKind Kind, string Text)> tokens, int index) {
        int depth = 0;
        for(int i = index - 1; i >= 0; i--) {
            var token = tokens[i];
            if(token.Kind != TokenKind.Symbol && token.Kind != TokenKind.Word) continue;
            if(token.Text == ")")
                depth++;
            else if(token.Text == "(") {
                if(depth == 0)
                    return PreviousWord(tokens, i).Equals("OVER", StringComparison.OrdinalIgnoreCase);
                depth--;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the text of the next token that is not whitespace or a block comment, whatever its
    /// kind, so it may be a symbol such as '('. The function-name check relies on this. Returns
    /// empty at the end.
    /// </summary>
    static string NextWord(List<(TokenKind Kind, string Text)> tokens, int index) {
        for(int i = index + 1; i < tokens.Count; i++) {
            if(tokens[i].Kind == TokenKind.Word) return tokens[i].Text;
            if(tokens[i].Kind is not TokenKind.Whitespace and not TokenKind.BlockComment) return tokens[i].Text;
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the word directly before index, skipping only whitespace; any other token in between
    /// yields an empty string.
    /// </summary>
    static string PreviousWord(List<(TokenKind Kind, string Text)> tokens, int index) {
        for(int i = index - 1; i >= 0; i--) {
            if(tokens[i].Kind == TokenKind.Word) return tokens[i].Text;
            if(tokens[i].Kind != TokenKind.Whitespace) return string.Empty;
        }
        return string.Empty;
    }

    /// <summary>
    /// Each branch advances pos by at least one, and each token covers sql[start..pos], so joining
    /// the token texts reproduces sql exactly.
    /// </summary>
    static List<(TokenKind Kind, string Text)> Tokenize(string sql) {
        var tokens = new List<(TokenKind, string)>();
        int pos = 0;
        while(pos < sql.Length) {
            char character = sql[pos];
            int start = pos;
            if(char.IsWhiteSpace(character)) {
                while(pos < sql.Length && char.IsWhiteSpace(sql[pos])) pos++;
                tokens.Add((TokenKind.Whitespace, sql[start..pos]));
            }
            else if(character == '-' && pos + 1 < sql.Length && sql[pos + 1] == '-') {
                while(pos < sql.Length && sql[pos] != '\n') pos++;
                // Runs up to '\n' without including it, so the line break becomes part of the next
                // whitespace token.
                tokens.Add((TokenKind.LineComment, sql[start..pos]));
            }
            else if(character == '/' && pos + 1 < sql.Length && sql[pos + 1] == '*') {
                int end = sql.IndexOf("*/", pos + 2, StringComparison.Ordinal);
                pos = end < 0 ? sql.Length : end + 2;
                tokens.Add((TokenKind.BlockComment, sql[start..pos]));
            }
            else if(character == '{' && pos + 1 < sql.Length && sql[pos + 1] == '{') {
                int end = sql.IndexOf("}}", pos + 2, StringComparison.Ordinal);
                pos = end < 0 ? sql.Length : end + 2;
                // {{...}} spans are kept as literals so nothing inside them is reformatted.
                tokens.Add((TokenKind.Literal, sql[start..pos]));
            }
            else if((character == '\'' || ((character == 'N' || character == 'n') && pos + 1 < sql.Length && sql[pos + 1] == '\''))) {
                // Skips the opening quote, or the N prefix plus the quote. This test comes before
                // the word rule, so N'abc' is one literal rather than the word N.
                pos += character == '\'' ? 1 : 2;
                while(pos < sql.Length) {
                    if(sql[pos] == '\'') {
                        // A doubled quote is an escaped quote, so 'it''s' stays one literal; an
                        // unterminated string runs to the end.
                        if(pos + 1 < sql.Length && sql[pos + 1] == '\'') { pos += 2; continue; }
                        pos++;
                        break;
                    }
                    pos++;
                }
                tokens.Add((TokenKind.Literal, sql[start..pos]));
            }
            else if(character == '[' || character == '"') {
                char closing = character == '[' ? ']' : '"';
                // Bracketed or double-quoted identifiers end at the first closing character.
                int end = sql.IndexOf(closing, pos + 1);
                pos = end < 0 ? sql.Length : end + 1;
                tokens.Add((TokenKind.Literal, sql[start..pos]));
            }
            else if(char.IsLetterOrDigit(character) || character == '_' || character == '@' || character == '#' || character == '$') {
                // @, # and $ count as word characters, so @variables and #temp names stay whole.
                while(pos < sql.Length && (char.IsLetterOrDigit(sql[pos]) || sql[pos] == '_' || sql[pos] == '@' || sql[pos] == '#' || sql[pos] == '$'))
                    pos++;
                tokens.Add((TokenKind.Word, sql[start..pos]));
            }
            else {
                // The two-character comparison operators stay one symbol; every other character
                // becomes a one-character symbol.
                if(pos + 1 < sql.Length && sql[pos..(pos + 2)] is "<>" or "!=" or "<=" or ">=")
                    pos += 2;
                else
                    pos++;
                tokens.Add((TokenKind.Symbol, sql[start..pos]));
            }
        }
        return tokens;
    }

    const string Indent = "    ";

    static readonly HashSet<string> _functions = new(new[] {
        "CAST", "CONVERT", "ISNULL", "COALESCE", "COUNT", "SUM", "AVG", "MIN", "MAX", "GETDATE",
        "DATEADD", "DATEDIFF", "ROW_NUMBER", "NVARCHAR", "VARCHAR", "DECIMAL", "DATE", "LEFT", "RIGHT", "LEN",
        "SUBSTRING", "REPLACE", "YEAR", "MONTH", "DAY"
    }, StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Function names are removed from the keyword set, so LEFT, for example, is uppercased only as
    /// LEFT(...).
    /// </summary>
    static readonly HashSet<string> _keywords = new(ScriptSqlTools.Keywords.Concat(new[] {
        "INTERSECT", "MERGE", "USING", "MATCHED", "OUTPUT", "IF", "BEGIN", "WHILE", "RETURN", "EXEC", "EXECUTE",
        "PRIMARY", "TABLE", "CREATE", "ALTER", "DROP", "INDEX", "VIEW", "PROCEDURE", "FUNCTION", "TRUNCATE"
    }).Where(k => !_functions.Contains(k)), StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// These words always start a new line at the current depth; SELECT also turns on select-list
    /// mode.
    /// </summary>
    static readonly HashSet<string> _clauses = new(new[] {
        "SELECT", "FROM", "WHERE", "HAVING", "UNION", "EXCEPT", "INTERSECT", "VALUES", "INSERT", "UPDATE",
        "DELETE", "SET", "OFFSET", "FETCH", "DECLARE"
    }, StringComparer.OrdinalIgnoreCase);
    static readonly HashSet<string> _joinStarts = new(new[] { "INNER", "LEFT", "RIGHT", "FULL", "CROSS", "OUTER", "JOIN" }, StringComparer.OrdinalIgnoreCase);
    static readonly HashSet<string> _byClauses = new(new[] { "GROUP", "ORDER" }, StringComparer.OrdinalIgnoreCase);

    enum TokenKind { Word, Whitespace, LineComment, BlockComment, Literal, Symbol }
}
