// Stand-in start: runs the ServiceStandIn on the port given as the first argument until the process is ended.
using System;
using System.Threading;

namespace ServiceStandIn
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            StandInHost.Start(int.Parse(args[0]));
            Console.WriteLine("Stand-in listening on " + StandInHost.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
