// Stand-in for the club web service: starts the local server until Enter or Ctrl+C.
using System.IO;

namespace ClubService;

public static class Program
{
    /// <summary>ClubService.exe [--port 5080] [--state clubservice.json]</summary>
    public static int Main(string[] args)
    {
        int port = 5080;
        string state = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "clubservice.json");
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--state") state = Path.GetFullPath(args[i + 1]);
            else { Console.Error.WriteLine("ClubService.exe [--port 5080] [--state clubservice.json]"); return 2; }
        }
        using var server = new Server(state, port);
        server.Start();
        using var stop = new ManualResetEvent(false);
        Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
        stop.WaitOne();
        return 0;
    }
}
