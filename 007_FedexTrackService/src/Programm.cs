/*
 * Entry point on a single-threaded apartment thread that hands the command-line arguments and a
 * version string to a new FedexTrackService.
 */
using System;
using System.Windows.Forms;
using CyvavoLib;

namespace FedexTrackService
{
    static class Programm
    {
        [STAThread]
        static void Main(string[] args)
        {
            var version = "EasyExport FedEx Track Client v5.11";
            Application.DoEvents();

            // The instance is not stored, so Main ends once this constructor returns.
            new FedexTrackService(args, version);
        }
    }
}
