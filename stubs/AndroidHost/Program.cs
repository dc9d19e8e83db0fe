// Stand-in host: plays Android for the app on the console. It starts the app, prints the screen after
// each input and reads the user's input from stdin (type "help" for the commands).
using System;

namespace AndroidHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var host = new Host();
            Console.WriteLine(host.Start());
            string line;
            while (!host.IsFinished && (line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit")
                {
                    break;
                }

                Console.WriteLine(host.Execute(line));
            }
        }
    }
}
