/*
 * Starts the rate program by constructing the application object with the command-line arguments
 * and a fixed string; Main ends once that constructor returns.
 */
using System;
using System.Windows.Forms;

namespace FedexRateService
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string cVersion = "FedexRateService";
            Application.DoEvents();

            new FedexRateService(args, cVersion);
        }
    }
}
