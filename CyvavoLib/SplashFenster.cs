using System.Drawing;
using System.Windows.Forms;

namespace CyvavoLib
{
    /// <summary>
    /// Startfenster, das während der Arbeit die Version in label1 zeigt.
    /// </summary>
    public class SplashFenster : Form
    {
        public Label label1;

        public SplashFenster()
        {
            label1 = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            Controls.Add(label1);
            ClientSize = new Size(360, 80);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
