using System.Drawing;
using System.Windows.Forms;

namespace SimpleVideoCompress
{
    /// <summary>
    /// Shows an error: the title as the window's caption and the text, which may run over several
    /// lines, in a read-only box.
    /// </summary>
    public class frmError : CustomForm
    {
        public TextBox txtError;

        public frmError(string title, string text)
        {
            Text = title;
            ClientSize = new Size(480, 240);
            StartPosition = FormStartPosition.CenterParent;
            txtError = AddTextArea(text.Replace("\r\n", "\n").Replace("\n", "\r\n"), true);
            txtError.ScrollBars = ScrollBars.Vertical;
            txtError.WordWrap = true;
            AddDialogButtons(false);
        }
    }
}
