/*
 * Entry point: turns on visual styles and GDI-based text rendering before any window exists, then
 * runs the packing form until it closes.
 */
using System;
using System.Windows.Forms;

namespace VELRENIASerFlashImg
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
            Application.Run(new VELRENIASerFlashImg());
        }
    }
}
