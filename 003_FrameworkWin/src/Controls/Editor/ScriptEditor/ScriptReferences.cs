/*
 * Builds Roslyn metadata references for script code. GetCompletionReferences gathers candidate
 * assembly paths: a fixed set of runtime assemblies from the running runtime's folder, the
 * ScriptGlobals assembly, caller-supplied paths and the script's #r lines. Resolve then turns each
 * path into a reference through Get, dropping missing files and duplicates. Get keeps a
 * process-wide cache keyed by full path that is refreshed when a file's write time changes. It
 * attaches XML documentation found beside the assembly or in the matching reference pack. The
 * runtime path list and the reference pack folder are each computed once, on first use.
 */
using Microsoft.CodeAnalysis;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Framework.Win.Controls.Editor.ScriptEditor;

internal static class ScriptReferences {
    /// <summary>
    /// This is the folder that relative #r paths are resolved against. It is the folder of this
    /// assembly's file, or AppContext.BaseDirectory when Assembly.Location is empty, as it is for
    /// assemblies not loaded from a file on disk.
    /// </summary>
    public static string BaseDirectory {
        get {
            string location = typeof(ScriptReferences).Assembly.Location;
            string directory = string.IsNullOrEmpty(location) ? null : Path.GetDirectoryName(location);
            return !string.IsNullOrEmpty(directory) ? directory : AppContext.BaseDirectory;
        }
    }

    /// <summary>
    /// Returns null for a blank path, a missing file or any failure while loading, so callers need
    /// only a null check. A cached entry is reused only while the file's last write time is
    /// unchanged, so a rebuilt assembly at the same path gets a fresh reference. Two threads that
    /// miss the cache at once may both build a reference; the later store wins.
    /// </summary>
    public static PortableExecutableReference Get(string path) {
        if(string.IsNullOrWhiteSpace(path)) return null;
        try {
            // Normalizing first gives different spellings of one file the same cache key and the
            // same FilePath for Resolve's duplicate check.
            string fullPath = Path.GetFullPath(path);
            if(!File.Exists(fullPath)) return null;

            DateTime lastWrite = File.GetLastWriteTimeUtc(fullPath);
            if(_cache.TryGetValue(fullPath, out var cached) && cached.LastWrite == lastWrite)
                return cached.Reference;

            string documentationPath = GetDocumentationPath(fullPath);
            XmlDocumentationProvider documentation = documentationPath != null ? XmlDocumentationProvider.CreateFromFile(documentationPath) : null;
            var reference = MetadataReference.CreateFromFile(fullPath, documentation: documentation);
            _cache[fullPath] = (lastWrite, reference);
            return reference;
        }
        catch(Exception) {
            return null;
        }
    }

    public static List<string> GetScriptReferencePaths(string scriptBody) {
        var paths = new List<string>();
        if(string.IsNullOrEmpty(scriptBody)) return paths;
        string baseDirectory = BaseDirectory;
        using var reader = new StringReader(scriptBody);
        string line;
        while((line = reader.ReadLine()) != null) {
            string trimmed = line.Trim();
            // Only lines of the form #r followed by whitespace count. The length check keeps
            // trimmed[2] in range for a bare "#r", and #region is skipped because its third
            // character is not whitespace.
            if(!trimmed.StartsWith("#r", StringComparison.Ordinal) || trimmed.Length < 3 || !char.IsWhiteSpace(trimmed[2]))
                continue;
            // Example: #r "lib\Foo.dll" yields lib\Foo.dll, which is not rooted and so becomes
            // BaseDirectory\lib\Foo.dll.
            string path = trimmed[2..].Trim().Trim('"').Trim();
            if(path.Length == 0) continue;
            try {
                // Paths that the Path methods reject with ArgumentException are dropped, and the
                // rest of the scan continues.
                paths.Add(Path.IsPathRooted(path) ? path : Path.Combine(baseDirectory, path));
            }
            catch(ArgumentException) { }
        }
        return paths;
    }

    public static List<PortableExecutableReference> GetCompletionReferences(string scriptBody, IEnumerable<string> additionalReferences) {
        // Order matters for Resolve: runtime assemblies come first, then the ScriptGlobals
        // assembly, the caller's paths and finally the script's #r paths. A later duplicate of an
        // earlier file is dropped.
        var paths = new List<string>(_runtimePaths.Value) {
            typeof(ScriptGlobals).Assembly.Location
        };
        if(additionalReferences != null)
            paths.AddRange(additionalReferences);
        paths.AddRange(GetScriptReferencePaths(scriptBody));
        return Resolve(paths);
    }

    public static List<PortableExecutableReference> Resolve(IEnumerable<string> paths) {
        var references = new List<PortableExecutableReference>();
        // Keys are the full paths Get loaded, compared case-insensitively, so the first occurrence
        // of each file wins and keeps its position.
        var resolved = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach(string path in paths) {
            PortableExecutableReference reference = Get(path);
            if(reference?.FilePath != null && resolved.Add(reference.FilePath))
                references.Add(reference);
        }
        return references;
    }

    private static string GetDocumentationPath(string assemblyPath) {
        // The sibling .xml is tried first. If it is missing, the same file name is looked up in
        // the reference pack's ref folder.
        string documentationPath = Path.ChangeExtension(assemblyPath, ".xml");
        if(File.Exists(documentationPath)) return documentationPath;
        string referencePack = _referencePackDirectory.Value;
        if(referencePack == null) return null;
        documentationPath = Path.Combine(referencePack, Path.GetFileNameWithoutExtension(assemblyPath) + ".xml");
        return File.Exists(documentationPath) ? documentationPath : null;
    }

    private static string GetReferencePackDirectory() {
        try {
            string root = typeof(object).Assembly.Location;
            DirectoryInfo runtimeDirectory = string.IsNullOrEmpty(root) ? null : new DirectoryInfo(Path.GetDirectoryName(root));
            // CoreLib sits in <dotnet>/shared/Microsoft.NETCore.App/<version>, so three parents up
            // is the dotnet root. Any other layout yields a null or a missing packs folder, and so
            // no reference pack.
            DirectoryInfo dotnetDirectory = runtimeDirectory?.Parent?.Parent?.Parent;
            if(dotnetDirectory == null) return null;
            var packsDirectory = new DirectoryInfo(Path.Combine(dotnetDirectory.FullName, "packs", "Microsoft.NETCore.App.Ref"));
            if(!packsDirectory.Exists)
                return null;
            // Example: running on 8.0.x gives the pattern "8.0.*" and the subfolder ref/net8.0.
            // Version folders are ordered by name, descending, and the first one that has that
            // subfolder is used.
            var version = Environment.Version;
            string framework = $"net{version.Major}.{version.Minor}";
            return packsDirectory.GetDirectories($"{version.Major}.{version.Minor}.*")
                .OrderByDescending(d => d.Name, StringComparer.OrdinalIgnoreCase)
                .Select(d => Path.Combine(d.FullName, "ref", framework))
                .FirstOrDefault(Directory.Exists);
        }
        catch(Exception) {
            // Any failure means no reference pack, so documentation then comes only from sibling
            // .xml files.
            return null;
        }
    }

    private static IReadOnlyList<string> GetRuntimePaths() {
        string root = typeof(object).Assembly.Location;
        string directory = string.IsNullOrEmpty(root) ? null : Path.GetDirectoryName(root);
        if(string.IsNullOrEmpty(directory)) return Array.Empty<string>();
        // Names that have no .dll in the runtime folder are skipped, so the list can be shorter
        // than _runtimeAssemblies.
        return _runtimeAssemblies
            .Select(name => Path.Combine(directory, name + ".dll"))
            .Where(File.Exists)
            .ToList();
    }

    /// <summary>
    /// Paths that differ only in letter case share an entry. Entries are never removed, only
    /// replaced when a file's write time changes.
    /// </summary>
    private static readonly ConcurrentDictionary<string, (DateTime LastWrite, PortableExecutableReference Reference)> _cache =
        new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Simple assembly names looked up in the running runtime's folder; together they form the
    /// default reference set for every completion request.
    /// </summary>
    static readonly string[] _runtimeAssemblies ={
        "System.Private.CoreLib",
        "System.Runtime",
        "netstandard",
        "mscorlib",

        "System",
        "System.Core",

        "System.Collections",
        "System.Collections.Concurrent",
        "System.Collections.NonGeneric",
        "System.Collections.Specialized",

        "System.ComponentModel",
        "System.ComponentModel.Primitives",
        "System.ComponentModel.TypeConverter",

        "System.Console",

        "System.Data",
        "System.Data.Common",

        "System.Diagnostics.Process",

        "System.Drawing.Primitives",

        "System.Globalization",
        "System.IO",

        "System.Linq",
        "System.Linq.Expressions",
        "System.Linq.Queryable",

        "System.Memory",

        "System.Net",
        "System.Net.Http",
        "System.Net.Primitives",
        "System.Net.Requests",
        "System.Net.WebClient",

        "System.ObjectModel",

        "System.Private.Uri",
        "System.Private.Xml",
        "System.Private.Xml.Linq",

        "System.Reflection",

        "System.Runtime.Extensions",
        "System.Runtime.InteropServices",

        "System.Text.Encoding.Extensions",
        "System.Text.Json",
        "System.Text.RegularExpressions",

        "System.Threading",
        "System.Threading.Tasks",
        "System.Threading.Thread",

        "System.Web.HttpUtility",

        "System.Xml",
        "System.Xml.Linq",
        "System.Xml.ReaderWriter",
        "System.Xml.XDocument",

        "Microsoft.CSharp",
    };
    /// <summary>
    /// Both values are computed on first use and reused for the life of the process, so later
    /// changes to the runtime or packs folders are not seen.
    /// </summary>
    static readonly Lazy<IReadOnlyList<string>> _runtimePaths = new(GetRuntimePaths);
    static readonly Lazy<string> _referencePackDirectory = new(GetReferencePackDirectory);
}
