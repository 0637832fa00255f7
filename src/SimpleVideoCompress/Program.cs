using System;
using System.Windows.Forms;

namespace SimpleVideoCompress
{
    static class Program
    {
        /// <summary>
        /// Loads the saved language before any window is built, so every text is translated, then
        /// runs the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            frmLanguage.SetLanguage();
            Application.Run(new frmMain());
        }
    }
}
