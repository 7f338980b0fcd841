/*
 * Entry point: passes the command-line arguments and a version text to the FedexPickupService
 * constructor, which does all the work.
 */
using System;
using System.Windows.Forms;

namespace FedexPickupService
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string cVersion = "EasyExport FedEx Pickup Client v5.11";
            Application.DoEvents();

            new FedexPickupService(args, cVersion);
        }
    }
}
