using System;
using System.Windows.Forms;

namespace SimpleVideoCompress
{
    static class Program
    {
        /// <summary>
        /// Loads the saved language before any window is built, so every text is translated, then
        /// runs the main window. An error that a window's handler does not catch is shown in the
        /// error window, and the program goes on.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.ThreadException += (sender, e) => Activation.AppUtilities.ShowError(e.Exception);
            frmLanguage.SetLanguage();
            Application.Run(new frmMain());
        }
    }
}
