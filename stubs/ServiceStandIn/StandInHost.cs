// Stand-in for the remote web services the client programs call (carriers, customs, person and sanction checks),
// which cannot be reached from here. One HttpListener on http://127.0.0.1:PORT/ hands each request to the
// StandInService whose path is the longest prefix of the request's path; each service lives in a file of its own.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;

namespace ServiceStandIn
{
    public static class StandInHost
    {
        private static HttpListener listener;
        private static List<StandInService> services;

        /// <summary>The base address while started, e.g. "http://127.0.0.1:8091/".</summary>
        public static string Url { get; private set; }

        public static void Start(int port)
        {
            services = typeof(StandInService).Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(StandInService)) && !t.IsAbstract)
                .Select(t => (StandInService)Activator.CreateInstance(t))
                .OrderByDescending(s => s.Path.Length)
                .ToList();
            Url = "http://127.0.0.1:" + port + "/";
            listener = new HttpListener();
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start(listener);
        }

        private static void Listen(object state)
        {
            var own = (HttpListener)state;
            while (own.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = own.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            var path = context.Request.Url.AbsolutePath;
            var service = services.FirstOrDefault(s => path.StartsWith(s.Path, StringComparison.OrdinalIgnoreCase));
            try
            {
                if (service == null)
                {
                    StandInService.Send(context, "Not found: " + path, "text/plain", 404);
                }
                else
                {
                    service.Handle(context);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(path + ": " + ex);
                try
                {
                    StandInService.Send(context, ex.ToString(), "text/plain", 500);
                }
                catch (Exception)
                {
                    // the answer has already been sent
                }
            }
        }
    }
}
