/*
 * Entry point: runs ProgrammSteuerung with the command-line arguments and a version string, and
 * passes any escaping exception to ErrorHandler.
 */
using System;
using System.Windows.Forms;
using CyvavoLib;

namespace UpsService
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                // versiondata:
                string strVersion = "EasyExport UPS Client v1.02";

                new ProgrammSteuerung(args, strVersion);
                
            }
            catch (Exception ex)
            {
                new ErrorHandler(ex, "");
            }
        }
    }
}
