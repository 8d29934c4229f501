// Stand-in for Westwind.Scripting's CSharpScriptExecution: compiles a C# method body with Microsoft.CodeAnalysis and runs it.
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;

namespace Westwind.Scripting;

public class CSharpScriptExecution
{
    private readonly HashSet<string> _namespaces = new();

    /// <summary>References the code compiles against (a HashSet, one entry per file).</summary>
    public ICollection<PortableExecutableReference> References { get; } = new HashSet<PortableExecutableReference>();

    public bool SaveGeneratedCode { get; set; }

    /// <summary>Lets the code start with #r "file" and using lines.</summary>
    public bool AllowReferencesInCode { get; set; }

    public string GeneratedClassCode { get; private set; }

    public bool Error { get; private set; }

    public string ErrorMessage { get; private set; }

    /// <summary>
    /// This references every loaded assembly that has a file, as Westwind.Scripting's
    /// AddLoadedReferences does; the library's AddDefaultReferencesAndNamespaces adds only a base
    /// set of runtime assemblies.
    /// </summary>
    public void AddDefaultReferencesAndNamespaces()
    {
        foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            if (!assembly.IsDynamic && !string.IsNullOrEmpty(assembly.Location))
                AddAssembly(assembly.Location);
        }
        foreach (var ns in new[] { "System", "System.Collections.Generic", "System.IO", "System.Linq", "System.Text", "System.Threading.Tasks" })
            _namespaces.Add(ns);
    }

    public void AddAssemblies(params string[] files)
    {
        foreach (var file in files) AddAssembly(file);
    }

    private void AddAssembly(string file)
    {
        if (References.Any(r => string.Equals(r.FilePath, file, StringComparison.OrdinalIgnoreCase))) return;
        References.Add(MetadataReference.CreateFromFile(file));
    }

    public object ExecuteCode(string code, params object[] parameters)
    {
        var method = Compile(code, false);
        if (method == null) return null;
        try
        {
            return method.Invoke(Activator.CreateInstance(method.DeclaringType), [parameters]);
        }
        catch (Exception ex)
        {
            return Fail(ex.InnerException ?? ex);
        }
    }

    public async Task<object> ExecuteCodeAsync(string code, params object[] parameters)
    {
        var method = Compile(code, true);
        if (method == null) return null;
        try
        {
            return await (Task<object>)method.Invoke(Activator.CreateInstance(method.DeclaringType), [parameters]);
        }
        catch (Exception ex)
        {
            return Fail(ex is TargetInvocationException { InnerException: not null } ? ex.InnerException : ex);
        }
    }

    private object Fail(Exception ex)
    {
        Error = true;
        ErrorMessage = ex.Message;
        return null;
    }

    private MethodInfo Compile(string code, bool async)
    {
        Error = false;
        ErrorMessage = null;
        var namespaces = new HashSet<string>(_namespaces);
        var body = new StringBuilder();
        foreach (var line in (code ?? "").Replace("\r\n", "\n").Split('\n'))
        {
            var trimmed = line.Trim();
            Match match;
            if (AllowReferencesInCode && (match = Regex.Match(trimmed, "^#r\\s+\"(.+)\"")).Success)
            {
                var path = match.Groups[1].Value;
                AddAssembly(File.Exists(path) ? path : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path));
            }
            else if (AllowReferencesInCode && (match = Regex.Match(trimmed, "^using\\s+([\\w.]+)\\s*;$")).Success)
                namespaces.Add(match.Groups[1].Value);
            else
                body.AppendLine(line);
        }

        var source = new StringBuilder();
        foreach (var ns in namespaces) source.AppendLine($"using {ns};");
        source.AppendLine("namespace __ScriptExecution { public class __Executor {");
        source.AppendLine(async ? "public async Task<object> ExecuteCode(params object[] parameters) {" : "public object ExecuteCode(params object[] parameters) {");
        source.Append(body);
        source.AppendLine("\nreturn null;\n} } }");
        GeneratedClassCode = SaveGeneratedCode ? source.ToString() : null;

        var compilation = CSharpCompilation.Create("__Script" + Guid.NewGuid().ToString("N"),
            [CSharpSyntaxTree.ParseText(source.ToString())], References,
            new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
        using var stream = new MemoryStream();
        var result = compilation.Emit(stream);
        if (!result.Success)
        {
            Error = true;
            ErrorMessage = string.Join(Environment.NewLine, result.Diagnostics.Where(d => d.Severity == DiagnosticSeverity.Error).Select(d => d.ToString()));
            return null;
        }
        var assembly = Assembly.Load(stream.ToArray());
        return assembly.GetType("__ScriptExecution.__Executor").GetMethod("ExecuteCode");
    }
}
