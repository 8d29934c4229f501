/*
 * Defines small data types for the script editor. ScriptParameterDefinition turns a parameter's
 * name, reflected Type and index into one typed local declaration that reads from a `parameters`
 * array, and builds the C# type name recursively from reflection. ScriptTextMap records one
 * insertion of prelude text just after the leading block of directives, comments and blank lines,
 * and converts positions both ways between the user's text and the combined document. The
 * remaining classes are immutable holders, except for the mutable column list of ScriptSqlTable;
 * ScriptCodeAction keeps a map together with its Roslyn document so positions in it can be
 * converted.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Framework.Win.Controls.Editor.ScriptEditor;

public sealed class ScriptParameterDefinition
{
    public int Index { get; set; }
    public string Name { get; set; } = string.Empty;
    public string TypeName { get; set; } = "object";
    public string Description { get; set; } = string.Empty;

    public ScriptParameterDefinition() { }

    public ScriptParameterDefinition(string name, Type type, int index, string description = "")
    {
        Name = name;
        TypeName = GetCSharpName(type);
        Index = index;
        Description = description;
    }

    /// <summary>
    /// Example: name "count", typeof(int), index 0 gives "var count =
    /// (System.Int32)parameters[0];", because GetCSharpName returns namespace-qualified reflection
    /// names rather than C# keywords.
    /// </summary>
    public string Declaration => $"var {Name} = ({TypeName})parameters[{Index}];";

    /// <summary>
    /// Strips the backtick arity suffix and recurses into array element types, declaring types and
    /// generic arguments; List&lt;int&gt; becomes
    /// "System.Collections.Generic.List&lt;System.Int32&gt;".
    /// </summary>
    public static string GetCSharpName(Type type)
    {
        // The rank sets the comma count: int[,] has rank 2 and gives "System.Int32[,]", while
        // jagged int[][] recurses twice to give "System.Int32[][]".
        if (type.IsArray)
            return GetCSharpName(type.GetElementType()!) + "[" + new string(',', type.GetArrayRank() - 1) + "]";

        // Open parameters such as T come back as the bare name, with no namespace prefix.
        if (type.IsGenericParameter)
            return type.Name;

        string name = type.Name;
        int tick = name.IndexOf('`');
        if (tick >= 0) name = name[..tick];

        // For a closed nested type, reflection reports the declaring type as an open definition,
        // so it is closed with the leading arguments; Outer<int>.Inner then prints
        // Outer<System.Int32> as its prefix instead of Outer<T>.
        Type? declaring = type.DeclaringType;
        if (declaring != null && declaring.IsGenericTypeDefinition && type.IsGenericType && !type.IsGenericTypeDefinition)
            declaring = declaring.MakeGenericType(type.GetGenericArguments().Take(declaring.GetGenericArguments().Length).ToArray());
        string prefix = type.IsNested && declaring != null
            ? GetCSharpName(declaring) + "."
            : string.IsNullOrEmpty(type.Namespace) ? string.Empty : type.Namespace + ".";

        Type[] all = type.IsGenericType ? type.GetGenericArguments() : Type.EmptyTypes;
        // Reflection lists the outer type's arguments first, so they are skipped. For
        // Outer<int>.Inner<string>, all is [int, string] and outerArgs is 1, leaving only string
        // in the angle brackets.
        int outerArgs = type.IsNested && type.DeclaringType != null && type.DeclaringType.IsGenericType
            ? type.DeclaringType.GetGenericArguments().Length : 0;
        Type[] own = all.Skip(outerArgs).ToArray();

        return own.Length > 0
            ? prefix + name + "<" + string.Join(", ", own.Select(GetCSharpName)) + ">"
            : prefix + name;
    }
}

internal readonly struct ScriptTextMap
{
    public int InsertAt { get; }
    public string Inserted { get; }
    public int Length => Inserted.Length;

    private ScriptTextMap(int insertAt, string inserted)
    {
        InsertAt = insertAt;
        Inserted = inserted;
    }

    /// <summary>
    /// A whitespace-only prelude yields an empty map that Apply and the position methods treat as
    /// identity; a newline is added to the end so the user's first code line keeps its own line.
    /// </summary>
    public static ScriptTextMap Create(string text, string prelude)
    {
        if (string.IsNullOrWhiteSpace(prelude)) return new ScriptTextMap(0, string.Empty);
        if (!prelude.EndsWith("\n", StringComparison.Ordinal)) prelude += "\n";
        int insertAt = GetCodeStart(text);
        // Content that already ends at EOF has no trailing newline to attach
        // the prelude to; add a leading one.
        if (insertAt >= text.Length && text.Length > 0 && !text.EndsWith("\n", StringComparison.Ordinal))
            prelude = "\n" + prelude;
        return new ScriptTextMap(insertAt, prelude);
    }

    // Skip the leading block of blank lines, comments, `#r "..."` references
    // and `using Namespace;` directives; returns the offset of the first
    // line that is none of these.
    public static int GetCodeStart(string text)
    {
        int offset = 0;
        while (offset < text.Length)
        {
            int end = text.IndexOf('\n', offset);
            int lineEnd = end < 0 ? text.Length : end;
            string line = text.Substring(offset, lineEnd - offset).Trim();
            // Lines with a parenthesis, such as "using var r = Open();", count as code and are not
            // skipped as directives.
            bool usingLine = line.StartsWith("using ", StringComparison.Ordinal)
                && line.EndsWith(";", StringComparison.Ordinal)
                && !line.Contains('(');
            bool prelude = line.Length == 0
                || line.StartsWith("//", StringComparison.Ordinal)
                || line.StartsWith("#r", StringComparison.Ordinal)
                || usingLine;
            if (!prelude) return offset;

            // When the last line has no newline and is still prelude-like, the insertion point is
            // the end of the text.
            if (end < 0) return text.Length;
            offset = end + 1;
        }
        return text.Length;
    }

    public string Apply(string text)
    {
        if (Length == 0) return text;
        // The clamp keeps the insert valid if the text is now shorter than it was when the map was
        // created.
        return text.Insert(Math.Min(InsertAt, text.Length), Inserted);
    }

    /// <summary>
    /// Example with InsertAt 10 and Length 5: position 9 stays 9, and positions 10 and above move
    /// to 15 and above, after the prelude.
    /// </summary>
    public int ToDocument(int position)
    {
        if (Length <= 0 || position < InsertAt) return position;
        return position + Length;
    }

    /// <summary>
    /// Half-open range: with InsertAt 10 and Length 5, positions 10 to 14 are inside the prelude.
    /// </summary>
    public bool IsInPrelude(int position)
        => Length > 0 && position >= InsertAt && position < InsertAt + Length;

    public int FromDocument(int position)
    {
        if (Length == 0) return position;
        if (position < InsertAt) return position;
        if (position < InsertAt + Length) return InsertAt;
        return position - Length;
    }
}

internal sealed class ScriptSymbolReference
{
    public int Position { get; }
    public int Length { get; }
    public int Line { get; }
    public string LineText { get; }
    public bool IsDefinition { get; }

    public ScriptSymbolReference(int position, int length, int line, string lineText, bool isDefinition)
    {
        Position = position;
        Length = length;
        Line = line;
        LineText = lineText;
        IsDefinition = isDefinition;
    }

    /// <summary>
    /// The stored line has one added for display, so a stored 0 is shown as "1: ".
    /// </summary>
    public override string ToString() => $"{Line + 1}: {LineText.Trim()}";
}

internal sealed class ScriptCodeAction
{
    public string Title { get; }
    public Microsoft.CodeAnalysis.CodeActions.CodeAction Action { get; }
    public Microsoft.CodeAnalysis.Document Document { get; }
    public ScriptTextMap Map { get; }

    public ScriptCodeAction(string title, Microsoft.CodeAnalysis.CodeActions.CodeAction action,
        Microsoft.CodeAnalysis.Document document, ScriptTextMap map)
    {
        Title = title;
        Action = action;
        Document = document;
        Map = map;
    }
}

internal sealed class ScriptHistoryEntry
{
    public string FilePath { get; }
    public DateTime Time { get; }

    public ScriptHistoryEntry(string filePath, DateTime time)
    {
        FilePath = filePath;
        Time = time;
    }

    /// <summary>
    /// "g" is the culture's short date plus short time.
    /// </summary>
    public override string ToString() => Time.ToString("g");
}

internal sealed class ScriptSqlTable
{
    public string Schema { get; }
    public string Name { get; }
    public List<string> Columns { get; } = [];

    public ScriptSqlTable(string schema, string name)
    {
        Schema = schema;
        Name = name;
    }
}

public sealed class ScriptShortcutInfo
{
    public string Group { get; }
    public string Keys { get; }
    public string Action { get; }

    public ScriptShortcutInfo(string group, string keys, string action)
    {
        Group = group;
        Keys = keys;
        Action = action;
    }
}
