/*
 * Starts the program: pumps pending window messages once, then passes the arguments and a version
 * text to TNTServices, whose constructor does all the work.
 */
namespace TNTService
{
    using System;
    using System.Windows.Forms;

    static class Programm
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string version = "TNT WebService Version 4.00";
            Application.DoEvents();
            new TNTServices(args, version);
        }
    }
}
