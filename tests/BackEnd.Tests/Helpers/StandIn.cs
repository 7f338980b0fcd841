using System;
using System.Net;
using System.Net.Sockets;
using ServiceStandIn;

namespace BackEnd.Tests.Helpers
{
    /// <summary>The service stand-in, started once in this process on a free port.</summary>
    public static class StandIn
    {
        private static readonly Lazy<string> url = new Lazy<string>(() =>
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            StandInHost.Start(port);
            return StandInHost.Url;
        });

        /// <summary>The base address, e.g. "http://127.0.0.1:40123/".</summary>
        public static string Url
        {
            get { return url.Value; }
        }
    }
}
