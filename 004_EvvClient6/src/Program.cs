/*
 * Shows a splash window and pumps pending messages once so it paints. The whole job then runs
 * synchronously in the EvvService constructor, and the window closes afterwards.
 */
using System.Windows.Forms;
using CyvavoLib;

namespace EvvClient6
{
    class Program
    {
        static void Main(string[] args)
        {
            string version = "EasyExport e-dec-eVV Client v6.0";

            SplashFenster s = new SplashFenster();
            s.Text = "EasyExport-Edec-Service";
            s.label1.Text = version;
            s.Show();
            Application.DoEvents();

            EvvService evvService = new EvvService(args, version);

            s.Close();
        }
    }
}
