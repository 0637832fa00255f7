/*
 * Shows the stored output-folder choice as two radio buttons and a folder box, lets Browse fill
 * the box, and on OK stores the choice as OutputFolderIndex and the box text as OutputFolder, then
 * saves. Any other way of closing changes nothing.
 */
using System.Drawing;
using System.Windows.Forms;
using Activation;

namespace SimpleVideoCompress
{
    /// <summary>
    /// Where compressed videos go: beside their source (OutputFolderIndex 0) or into a chosen
    /// folder (OutputFolderIndex 1, OutputFolder).
    /// </summary>
    public class frmOutputFilepath : CustomForm
    {
        public RadioButton rbSourceFolder;
        public RadioButton rbChosenFolder;
        public TextBox txtFolder;

        public frmOutputFilepath()
        {
            Text = ComboItems.Translate("Output folder");
            ClientSize = new Size(460, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            rbSourceFolder = new RadioButton();
            rbSourceFolder.Text = ComboItems.Translate("Beside the source video");
            rbSourceFolder.Location = new Point(10, 10);
            rbSourceFolder.Size = new Size(300, 22);
            rbChosenFolder = new RadioButton();
            rbChosenFolder.Text = ComboItems.Translate("In this folder:");
            rbChosenFolder.Location = new Point(10, 38);
            rbChosenFolder.Size = new Size(300, 22);
            txtFolder = new TextBox();
            txtFolder.Text = Properties.Settings.Default.OutputFolder;
            txtFolder.Location = new Point(28, 62);
            txtFolder.Size = new Size(330, 20);
            Button browse = new Button();
            browse.Text = ComboItems.Translate("Browse...");
            browse.Location = new Point(366, 60);
            browse.Size = new Size(84, 24);
            // Browsing starts from the box's current path. Picking a folder also selects the
            // chosen-folder button, so a browsed folder is used without a second click; cancelling
            // the browser leaves the box and the buttons as they were.
            browse.Click += delegate
            {
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                dialog.SelectedPath = txtFolder.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    txtFolder.Text = dialog.SelectedPath;
                    rbChosenFolder.Checked = true;
                }
            };
            Controls.AddRange(new Control[] { rbSourceFolder, rbChosenFolder, txtFolder, browse });
            // Only an index of 0 selects the source folder; any other stored index shows the
            // chosen folder. For example, a stored 2 appears as the chosen folder and is saved
            // back as 1 on OK.
            rbSourceFolder.Checked = Properties.Settings.Default.OutputFolderIndex == 0;
            rbChosenFolder.Checked = !rbSourceFolder.Checked;
            AddDialogButtons(true);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                Properties.Settings.Default.OutputFolderIndex = rbChosenFolder.Checked ? 1 : 0;
                // The folder text is saved even when the source folder is selected, so the box
                // shows it again the next time this dialog opens.
                Properties.Settings.Default.OutputFolder = txtFolder.Text;
                Properties.Settings.Default.Save();
            }
            base.OnFormClosed(e);
        }
    }
}
