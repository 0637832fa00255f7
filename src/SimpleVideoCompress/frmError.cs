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
            txtError = new TextBox();
            txtError.Multiline = true;
            txtError.ReadOnly = true;
            txtError.ScrollBars = ScrollBars.Vertical;
            txtError.Text = text.Replace("\r\n", "\n").Replace("\n", "\r\n");
            txtError.Location = new Point(10, 10);
            txtError.Size = new Size(460, 180);
            txtError.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(txtError);
            AddDialogButtons(false);
        }
    }
}
