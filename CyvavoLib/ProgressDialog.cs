/*
 * Builds a fixed-size, centred window with a bold heading label above a read-only, vertically
 * scrolling text box. Both controls are public, so other code sets their text directly.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CyvavoLib
{
    /// <summary>
    /// Fortschrittsfenster: Überschrift in labelUeber, die Schritte im mehrzeiligen textBox1.
    /// </summary>
    public class ProgressDialog : Form
    {
        public Label labelUeber;
        public TextBox textBox1;

        public ProgressDialog()
        {
            labelUeber = new Label { Dock = DockStyle.Top, Height = 24, Font = new Font(Font, FontStyle.Bold) };
            textBox1 = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
            // The label is added last, so it is docked first and takes the top strip, and the box
            // fills the rest.
            Controls.Add(textBox1);
            Controls.Add(labelUeber);
            ClientSize = new Size(400, 200);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
