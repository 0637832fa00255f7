using System.Drawing;
using System.Windows.Forms;
using Activation;

namespace SimpleVideoCompress
{
    /// <summary>
    /// The list of videos as text, one path a line, to edit by hand.
    /// </summary>
    public class frmMultipleFiles : CustomForm
    {
        public TextBox txtFiles;

        /// <param name="readOnly">whether the paths can only be read</param>
        /// <param name="files">the paths, one a line</param>
        public frmMultipleFiles(bool readOnly, string files)
        {
            Text = ComboItems.Translate("List of videos");
            ClientSize = new Size(560, 380);
            StartPosition = FormStartPosition.CenterParent;
            txtFiles = AddTextArea(files, readOnly);
            AddDialogButtons(true);
            AcceptButton = null;
        }
    }
}
