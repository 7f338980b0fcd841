/*
 * Builds FedexDocumentUploadService from the command-line arguments and a fixed name string after
 * one Application.DoEvents call, then returns from Main.
 */
using System;
using System.Windows.Forms;

namespace FedexDocumentUploadService
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string cVersion = "FedexDocumentUploadService";
            Application.DoEvents();

            new FedexDocumentUploadService(args, cVersion);
        }
    }
}
