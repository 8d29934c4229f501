// Stand-in for the tax registry's SOAP service: starts TaxRegistryServer. Usage: TaxRegistry.exe [port] [data file]
namespace TaxRegistry
{
    static class Program
    {
        static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 5070;
            var dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "registry.xml");
            using var server = new TaxRegistryServer(port, dataFile);
            server.Start();
            Console.WriteLine($"Tax registry stand-in on http://127.0.0.1:{port}/wsaade/RgWsPublic2/RgWsPublic2 (data: {dataFile})");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
