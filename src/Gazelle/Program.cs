/*
 * Starts the Windows Forms application with visual styles and GDI text rendering as the default,
 * then runs the message loop until the Main form closes.
 */
using System;
using System.Windows.Forms;

namespace Gazelle
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Main());
        }
    }
}
