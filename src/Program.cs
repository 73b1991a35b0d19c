using System;
using System.Windows.Forms;

namespace PifDesigner
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Form form = new Form();
            form.Text = "PifDesigner";
            DrawPanel panel = new DrawPanel();
            // The form takes the panel's own size first; only then does docking make the panel
            // follow the form.
            form.ClientSize = panel.Size;
            panel.Dock = DockStyle.Fill;
            form.Controls.Add(panel);
            panel.NewDocument();
            panel.ShowQuickTip = true;
            Application.Run(form);
        }
    }
}
