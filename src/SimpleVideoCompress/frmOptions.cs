/*
 * Loads the four output-naming settings into controls, lays out each as a captioned row, and
 * writes them back and saves them only when the dialog closes with OK. Cancelling or closing it
 * any other way leaves the stored settings untouched, since the controls are the only copy of the
 * edits.
 */
using System.Drawing;
using System.Windows.Forms;
using Activation;

namespace SimpleVideoCompress
{
    /// <summary>
    /// The naming of output files: the file name pattern (%file% is the source's name), what to
    /// do when the output exists, and the numbered suffix and prefix (%n% is the number).
    /// </summary>
    public class frmOptions : CustomForm
    {
        public TextBox txtPattern;
        public ComboBox cmbWhenExists;
        public TextBox txtSuffix;
        public TextBox txtPrefix;

        public frmOptions()
        {
            Text = ComboItems.Translate("Options");
            ClientSize = new Size(540, 200);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            txtPattern = NewTextBox("Output file name (%file% is the name of the video):", 10, Properties.Settings.Default.OutputFilenamePattern);
            cmbWhenExists = new ComboBox();
            cmbWhenExists.DropDownStyle = ComboBoxStyle.DropDownList;
            // In the order of the OutputWhenExists codes.
            cmbWhenExists.Items.AddRange(new object[] {
                ComboItems.Translate("Overwrite"), ComboItems.Translate("Skip"), ComboItems.Translate("Ask"),
                ComboItems.Translate("Add a numbered suffix"), ComboItems.Translate("Add a numbered prefix") });
            // The stored code is used directly as the list index, so a stored value outside 0 to 4
            // makes this setter throw ArgumentOutOfRangeException.
            cmbWhenExists.SelectedIndex = Properties.Settings.Default.OutputWhenExists;
            // Rows are placed 36 pixels apart, at tops 10, 46, 82 and 118, which fits them into
            // the 200-pixel client height above the dialog buttons.
            AddRow("When the output file exists:", 46, cmbWhenExists);
            txtSuffix = NewTextBox("Numbered suffix (%n% is the number):", 82, Properties.Settings.Default.OutputSuffix);
            txtPrefix = NewTextBox("Numbered prefix (%n% is the number):", 118, Properties.Settings.Default.OutputPrefix);
            AddDialogButtons(true);
        }

        /// <summary>
        /// Puts the caption in a fixed left column (x 10, width 320) and the field in a right
        /// column (x 334, width 196). The label sits 3 pixels lower than the field so its text
        /// lines up with the field's text.
        /// </summary>
        private void AddRow(string caption, int y, Control field)
        {
            Label label = new Label();
            label.Text = ComboItems.Translate(caption);
            label.Location = new Point(10, y + 3);
            label.Size = new Size(320, 18);
            field.Location = new Point(334, y);
            field.Size = new Size(196, 20);
            Controls.AddRange(new Control[] { label, field });
        }

        /// <summary>
        /// The box starts filled with the stored value, so saving without editing keeps that value
        /// as it was.
        /// </summary>
        private TextBox NewTextBox(string caption, int y, string value)
        {
            TextBox box = new TextBox();
            box.Text = value;
            AddRow(caption, y, box);
            return box;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                Properties.Settings.Default.OutputFilenamePattern = txtPattern.Text;
                // The selected index itself is saved as the OutputWhenExists code, so the item
                // order above must match those codes.
                Properties.Settings.Default.OutputWhenExists = cmbWhenExists.SelectedIndex;
                Properties.Settings.Default.OutputSuffix = txtSuffix.Text;
                Properties.Settings.Default.OutputPrefix = txtPrefix.Text;
                Properties.Settings.Default.Save();
            }
            base.OnFormClosed(e);
        }
    }
}
