/*
 * Starts the client. The command-line arguments and a fixed version label go to Programmsteuerung,
 * whose constructor does all the work, and any exception escaping it is passed to ErrorHandler.
 */
using CyvavoLib;
using System;
using System.Windows.Forms;

namespace ZerberusService
    {
    static class Program
        {
        /// <summary>
        ///  Der Einstiegspunkt für die Anwendung. 
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            try
            {
                const string version = "Cyvavo Informatik Zerberus Service Client 2.01";
                new Programmsteuerung(args, version);
            }
            catch (Exception e)
            { new ErrorHandler(e, ""); }
        }
    }
}
