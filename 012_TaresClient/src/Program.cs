/*
 * Runs one Tares lookup with the command-line arguments. Any exception that escapes is logged and
 * shown in a message box instead of ending the process, and the total run time is logged on every
 * path.
 */
using log4net;
using System;
using System.Diagnostics;
using System.Windows.Forms;


namespace TaresClient
{
    class Program
    {
        static readonly ILog _logger = LogManager.GetLogger(typeof(Program));
 
        [STAThread]
        static void Main(string[] args)
        {
            String sVersion = "Tares Client v1.5";
            // Started before the try, so the time logged in finally also covers runs that fail.
            var sw = Stopwatch.StartNew();

            try
            {
                Tares tares = new Tares();
                tares.TaresStart(args, sVersion, _logger);

            }
            catch(Exception ex)
            {
                _logger.Error("We caught an error: ", ex);
                MessageBox.Show(ex.ToString(), "Fehler im Tares Modul " + sVersion);
            }
            finally
            {
                _logger.InfoFormat("application completed in {0}ms", sw.ElapsedMilliseconds);
            }
        }
    }
}
