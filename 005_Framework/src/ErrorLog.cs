namespace Framework;

/// <summary>
/// Logging hook of the core assemblies: the Win layer sets Handler, and Report hands errors to it.
/// </summary>
public static class ErrorLog
{
    public static Action<Exception, string> Handler { get; set; }

    public static void Report(Exception ex, string source, string method)
    {
        Handler?.Invoke(ex, $"{source}.{method}");
    }
}
