using System;
using System.Windows.Forms;

namespace DHLWebService
{
    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded COM apartment.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            var version = "DHLWebService";
            Application.DoEvents();

            // The constructor does all the work; the instance is discarded.
            new CyvavoDHLWebService(args, version);
        }
    }
}
