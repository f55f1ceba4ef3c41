/*
 * Starts the ElraZo Windows Forms app: visual styles and GDI text rendering are set before Form1,
 * the main window, runs.
 */
using System;
using System.Windows.Forms;

namespace ElraZo
{
    static class Program
    {
        /// <summary>
        /// Main point for application
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
