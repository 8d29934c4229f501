// Stand-in for the name-day feed, the translation endpoint, the help site and the release feed, answered from the data folder.
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Xml;

namespace LocalHosts;

public static class Program
{
    /// <summary>LocalHosts.exe [--port 5090] [--data folder]</summary>
    public static int Main(string[] args)
    {
        int port = 5090;
        string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--data") data = Path.GetFullPath(args[i + 1]);
            else { Console.Error.WriteLine("LocalHosts.exe [--port 5090] [--data folder]"); return 2; }
        }
        using var server = new Server(data, port);
        server.Start();
        using var stop = new ManualResetEvent(false);
        Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
        stop.WaitOne();
        return 0;
    }
}

public sealed class Server(string data, int port) : IDisposable
{
    private static readonly CultureInfo Greek = CultureInfo.GetCultureInfo("el-GR");
    private readonly HttpListener _listener = new();
    public Uri Address { get; } = new($"http://127.0.0.1:{port}/");

    public void Start()
    {
        _listener.Prefixes.Add(Address.ToString());
        _listener.Start();
        new Thread(() =>
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }) { IsBackground = true }.Start();
        Console.WriteLine($"Local hosts on {Address} (data {data}): /tools/eortologiorssfeed/index.php, /translate_a/single, /help/, /releases/");
    }

    public void Dispose() => _listener.Close();

    private void Handle(HttpListenerContext context)
    {
        var path = context.Request.Url.AbsolutePath;
        var query = context.Request.QueryString;
        (int status, string type, byte[] body) answer;
        try
        {
            answer = path switch
            {
                "/tools/eortologiorssfeed/index.php" => (200, "application/rss+xml; charset=utf-8", NameDays(int.TryParse(query["daydisplay"], out var days) ? days : 1)),
                "/translate_a/single" => Translate(query["tl"], query["q"]),
                _ when path.StartsWith("/help/") => (200, "text/html; charset=utf-8", Help(path.Substring(6).Trim('/'))),
                _ when path.StartsWith("/releases/") => Release(path.Substring(10)),
                _ => NotFound(),
            };
        }
        catch (IOException exception)
        {
            answer = (500, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(exception.Message));
        }
        try
        {
            context.Response.StatusCode = answer.status;
            context.Response.ContentType = answer.type;
            context.Response.ContentLength64 = answer.body.Length;
            context.Response.OutputStream.Write(answer.body, 0, answer.body.Length);
            context.Response.Close();
        }
        catch (Exception exception) when (exception is HttpListenerException or IOException) { }
    }

    private static (int, string, byte[]) NotFound() => (404, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("Not found"));

    private IEnumerable<string[]> Lines(string file)
        => File.ReadAllLines(Path.Combine(data, file), Encoding.UTF8).Where(l => l.Length > 0 && l[0] != '#').Select(l => l.Split('\t'));

    /// <summary>An RSS 2.0 feed of today and the next days: title with the date, description with the names or "Δεν βρέθηκαν γιορτές".</summary>
    private byte[] NameDays(int days)
    {
        var calendar = Lines("namedays.txt").ToDictionary(l => l[0], l => l[1]);
        using var stream = new MemoryStream();
        using (var xml = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
        {
            xml.WriteStartElement("rss");
            xml.WriteAttributeString("version", "2.0");
            xml.WriteStartElement("channel");
            xml.WriteElementString("title", "Εορτολόγιο");
            xml.WriteElementString("link", Address.ToString());
            xml.WriteElementString("description", "Γιορτές των επόμενων ημερών");
            for (var day = 0; day < Math.Max(days, 1); day++)
            {
                var date = DateTime.Today.AddDays(day);
                xml.WriteStartElement("item");
                xml.WriteElementString("title", "Γιορτές " + date.ToString("d/M/yyyy", Greek));
                // An item with a link keeps its description as the summary; without one the reader moves it to the content.
                xml.WriteElementString("link", Address + "tools/eortologiorssfeed/index.php?date=" + date.ToString("yyyy-MM-dd"));
                xml.WriteElementString("description", calendar.TryGetValue(date.ToString("MM-dd"), out var names) ? names : "Δεν βρέθηκαν γιορτές");
                xml.WriteElementString("pubDate", date.ToString("ddd, dd MMM yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " +0000");
                xml.WriteEndElement();
            }
            xml.WriteEndElement();
            xml.WriteEndElement();
        }
        return stream.ToArray();
    }

    /// <summary>The dictionary's translation in the translate endpoint's array shape; no entry answers 404, so the caller gets no translation.</summary>
    private (int, string, byte[]) Translate(string language, string text)
    {
        // Only text with an exact tab-separated line for this target language is translated, and
        // the slot after the null is always en, whereas the real endpoint translates any text and
        // detects its source language.
        var entry = Lines("dictionary.txt").FirstOrDefault(l => l.Length == 3 && l[0] == language && l[1] == text);
        if (entry == null) return NotFound();
        return (200, "application/json; charset=utf-8", JsonSerializer.SerializeToUtf8Bytes(new object[] { new[] { new[] { entry[2], text, null, null } }, null, "en" }));
    }

    /// <summary>A plain page naming the page asked for; the section (after #) is named by the page itself, since browsers do not send it.</summary>
    private static byte[] Help(string page)
    {
        var name = WebUtility.HtmlEncode(Uri.UnescapeDataString(page));
        var html = $"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>Οδηγός χρήσης{(name.Length > 0 ? " - " + name : "")}</title></head><body>" +
                   $"<h1>Οδηγός χρήσης</h1><p>Σελίδα: <b id=\"page\">{(name.Length > 0 ? name : "αρχική")}</b></p>" +
                   "<p>Ενότητα: <b id=\"section\"></b></p><script>document.getElementById('section').textContent = decodeURIComponent(location.hash.substring(1)) || '-';</script></body></html>";
        return Encoding.UTF8.GetBytes(html);
    }

    /// <summary>The release feed's files from data/releases: the index lists no release newer than the running one, and the
    /// feed's own page (no file named) is its release notes, index.html.</summary>
    private (int, string, byte[]) Release(string file)
    {
        var name = Path.GetFileName(Uri.UnescapeDataString(file));
        if (name.Length == 0) name = "index.html";
        var full = Path.Combine(data, "releases", name);
        if (!File.Exists(full)) return NotFound();
        var type = name.EndsWith(".json") ? "application/json; charset=utf-8" : name.EndsWith(".html") ? "text/html; charset=utf-8" : "application/octet-stream";
        return (200, type, File.ReadAllBytes(full));
    }
}
