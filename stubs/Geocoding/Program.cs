// Stand-in: console program that runs the local replacement for the geocoding web API until Ctrl+C.
// Address: first argument, else PRITERIO_GEOCODING_URL, else http://127.0.0.1:8089.
using System;
using System.Threading;

namespace Geocoding
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (var server = new GeocodingServer(args.Length > 0 ? args[0] : null))
            using (var stop = new ManualResetEventSlim())
            {
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };
                server.Start();
                Console.WriteLine($"Geocoding stand-in listening on {server.Url}");
                stop.Wait();
            }
        }
    }
}
