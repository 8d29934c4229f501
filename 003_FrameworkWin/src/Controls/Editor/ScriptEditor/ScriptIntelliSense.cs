/*
 * Holds the data types behind the script editor's language services. These cover completion
 * entries and a cached completion snapshot, diagnostics and run results, classified spans,
 * signature help, symbol info, text edits and quick-fix offers. Completion is the only part with
 * logic. ScriptCompletionEntry decides which names are worth listing. ScriptCompletionResult keeps
 * the document text and span start from when the engine was queried, checks whether later typing
 * can reuse that snapshot, and filters its entries without calling the engine again.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraEditors;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Completion;
using Microsoft.CodeAnalysis.Text;
using Westwind.Scripting;

#endregion

namespace Framework.Win.Controls.Editor.ScriptEditor {
internal sealed class ScriptCompletionEntry {
    public ScriptCompletionEntry(string name, string filterText, string sortText, CompletionItem item) {
        Name = name;
        // Filter and sort keys fall back to the display name when the engine supplies none, so
        // Filter can always search FilterText.
        FilterText = string.IsNullOrEmpty(filterText) ? name : filterText;
        SortText = string.IsNullOrEmpty(sortText) ? name : sortText;
        Item = item;
    }
    public string Name { get; }
    public string FilterText { get; }
    public string SortText { get; }
    public CompletionItem Item { get; }
    public static bool IsListable(string prefix, string displayText, string suffix) {
        // Punctuation / already-shown tokens (".", "?.", "(", etc.) are not typing
        // targets themselves - the filter relies on seeing the identifier as it's typed.
        if(!string.IsNullOrEmpty(prefix) || string.IsNullOrEmpty(displayText))
            return false;
        // Only an empty suffix or the generic marker "<>" is accepted. For example "Where" with
        // suffix "<>" is listed, while anything carrying another suffix is not.
        if(!string.IsNullOrEmpty(suffix) && suffix != "<>")
            return false;
        for(int i = 0; i < displayText.Length; i++) {
            char ch = displayText[i];
            // Letters, digits and underscores are allowed anywhere, but '@' only as the first
            // character. So "@class" is listed and "a@b" is not.
            if(!char.IsLetterOrDigit(ch) && ch != '_' && (ch != '@' || i != 0))
                return false;
        }
        return true;
    }
}

internal sealed class ScriptCompletionResult {
    public ScriptCompletionResult(string text, int spanStart, IReadOnlyList<ScriptCompletionEntry> entries, Document document) {
        Text = text;
        SpanStart = spanStart;
        Entries = entries;
        Document = document;
    }
    public string Text { get; }
    public int SpanStart { get; }
    public IReadOnlyList<ScriptCompletionEntry> Entries { get; }
    public Document Document { get; }
    public static bool IsIdentifierChar(char ch) => char.IsLetterOrDigit(ch) || ch == '_';
    // False if the characters typed since SpanStart stop extending an identifier (or
    // the caret has moved backwards/outside the original word) - i.e. this cached snapshot
    // is no longer reusable and the engine should be re-queried.
    public bool IsValidFor(string text, int caret, out string typed) {
        typed = string.Empty;
        // Rejects a caret before the span or past the text, and a span start that no longer fits
        // the cached text, before the ordinal comparison uses it as a length.
        if(caret < SpanStart || caret > text.Length || SpanStart > Text.Length)
            return false;
        if(string.CompareOrdinal(text, 0, Text, 0, SpanStart) != 0)
            return false;
        // Example: cached "foo.Ba" with SpanStart 4, now "foo.Bar" with caret 7. The prefix "foo."
        // matches and "Bar" is all identifier characters, so typed is "Bar". Text after the caret
        // is not checked.
        for(int p = SpanStart; p < caret; p++) {
            if(!IsIdentifierChar(text[p]))
                return false;
        }
        typed = text.Substring(SpanStart, caret - SpanStart);
        return true;
    }
    // Entries whose name begins with the typed text come first, then names that merely
    // contain it elsewhere (e.g. typing "select" also shows ".Select(" and "SelectMany(").
    // Each group keeps the engine's own order.
    public List<ScriptCompletionEntry> Filter(string typed, int maxItems, out bool prefixMatched) {
        prefixMatched = false;
        // With nothing typed, the first maxItems entries come back in engine order, and
        // prefixMatched stays false.
        if(string.IsNullOrEmpty(typed))
            return Entries.Take(maxItems).ToList();
        var result = Entries.Where(e => e.Name.StartsWith(typed, StringComparison.OrdinalIgnoreCase))
            .Take(maxItems).ToList();
        prefixMatched = result.Count > 0;
        if(result.Count < maxItems) {
            // The second pass matches against FilterText, not Name. Example with maxItems 3 and
            // "sel" over Select, SelectMany, GetSelected: the first pass takes two, this pass adds
            // GetSelected, and prefixMatched is true.
            result.AddRange(Entries
                .Where(e => !e.Name.StartsWith(typed, StringComparison.OrdinalIgnoreCase) &&
                            e.FilterText.IndexOf(typed, StringComparison.OrdinalIgnoreCase) >= 0)
                .Take(maxItems - result.Count));
        }
        return result;
    }
    public ScriptCompletionEntry Find(string name) =>
        Entries.FirstOrDefault(e => string.Equals(e.Name, name, StringComparison.Ordinal));
}

public class ScriptError {
    public ScriptError(string text, string id = "", string message = "", int scriptLine = -1, int column = 0, int length = 0, ScriptErrorSeverity severity = ScriptErrorSeverity.Error) {
        Text = text;
        Id = id;
        // An empty message falls back to the text, so ToString always has something to print after
        // the id.
        Message = string.IsNullOrEmpty(message) ? text : message;
        ScriptLine = scriptLine;
        Column = column;
        Length = length;
        Severity = severity;
    }
    public string Text { get; }
    public string Message { get; }
    public string Id { get; }
    public ScriptErrorSeverity Severity { get; }
    public int ScriptLine { get; }
    public int Column { get; }
    public int Length { get; }
    public override string ToString() {
        // Only Error severity gets the cross mark; every other severity shows the warning sign.
        string prefix = Severity == ScriptErrorSeverity.Error ? "✖" : "⚠";
        if(ScriptLine < 0)
            return $"{prefix} {Text}";
        return $"{prefix} ({ScriptLine + 1},{Column + 1}): {Id}: {Message}";
    }
}

public class ScriptEvaluationResult {
    public List<ScriptError> Errors { get; } = [];
    public List<string> GeneratedClassCode { get; set; } = [];
}

internal readonly struct ScriptClassifiedSpan {
    public ScriptClassifiedSpan(int start, int length, ScriptClassification classification) {
        Start = start;
        Length = length;
        Classification = classification;
    }
    public int Start { get; }
    public int Length { get; }
    public ScriptClassification Classification { get; }
}

internal sealed class ScriptSignatureHelp {
    /// <summary>
    /// The highlight bounds mark the active parameter inside Text, and ArgumentsStart is a document
    /// position for the call's argument list.
    /// </summary>
    public ScriptSignatureHelp(string text, int highlightStart, int highlightEnd, int argumentsStart) {
        Text = text;
        HighlightStart = highlightStart;
        HighlightEnd = highlightEnd;
        ArgumentsStart = argumentsStart;
    }
    public string Text { get; }
    public int HighlightStart { get; }
    public int HighlightEnd { get; }
    public int ArgumentsStart { get; }
}

internal sealed class ScriptSymbolInfo {
    public ScriptSymbolInfo(string name, string displayText, int sourcePosition) {
        Name = name;
        DisplayText = displayText;
        SourcePosition = sourcePosition;
    }
    public string Name { get; }
    public string DisplayText { get; }
    public int SourcePosition { get; }
    /// <summary>
    /// A negative source position marks a symbol with no location in the script, which therefore
    /// cannot be renamed.
    /// </summary>
    public bool CanRename => SourcePosition >= 0;
}

internal readonly struct ScriptTextChange {
    public ScriptTextChange(int start, int length, string newText) {
        Start = start;
        Length = length;
        NewText = newText;
    }
    public int Start { get; }
    public int Length { get; }
    public string NewText { get; }
}

internal sealed class ScriptQuickFix {
    public ScriptQuickFix(ScriptQuickFixKind kind, string @namespace, string referenceFile = "") {
        Kind = kind;
        Namespace = @namespace;
        ReferenceFile = referenceFile;
    }
    public ScriptQuickFixKind Kind { get; }
    public string Namespace { get; }
    public string ReferenceFile { get; }
    /// <summary>
    /// AddUsing offers just the using line. Every other kind also offers the reference file to add
    /// with #r.
    /// </summary>
    public string Caption => Kind == ScriptQuickFixKind.AddUsing
        ? $"using {Namespace};"
        : $"#r {ReferenceFile}  +  using {Namespace};";
}
}
