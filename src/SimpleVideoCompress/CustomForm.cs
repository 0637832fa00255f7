using System.Drawing;
using System.Windows.Forms;

namespace SimpleVideoCompress
{
    /// <summary>
    /// Base of every window of the program: one font, icon and brand look for all of them.
    /// </summary>
    public class CustomForm : Form
    {
        public CustomForm()
        {
            Font = new Font("Microsoft Sans Serif", 8.25F);
            Icon = SystemIcons.Application;
        }

        /// <summary>
        /// Puts OK (and Cancel) at the bottom right of a dialog, as its accept and cancel buttons.
        /// </summary>
        protected void AddDialogButtons(bool withCancel)
        {
            Button ok = new Button();
            ok.Text = Activation.ComboItems.Translate("OK");
            ok.DialogResult = DialogResult.OK;
            ok.Size = new Size(80, 26);
            ok.Location = new Point(ClientSize.Width - (withCancel ? 180 : 90), ClientSize.Height - 36);
            ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = ok;
            if (withCancel)
            {
                Button cancel = new Button();
                cancel.Text = Activation.ComboItems.Translate("Cancel");
                cancel.DialogResult = DialogResult.Cancel;
                cancel.Size = new Size(80, 26);
                cancel.Location = new Point(ClientSize.Width - 90, ClientSize.Height - 36);
                cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                Controls.Add(cancel);
                CancelButton = cancel;
            }
        }

        /// <summary>
        /// A line of text centred across the top of a small dialog.
        /// </summary>
        protected Label AddMessageLabel(string text)
        {
            Label label = new Label();
            label.Text = text;
            label.Location = new Point(10, 20);
            label.Size = new Size(ClientSize.Width - 20, 40);
            label.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(label);
            return label;
        }

        /// <summary>
        /// A text box over the dialog's area above its buttons, growing with the window.
        /// </summary>
        protected TextBox AddTextArea(string text, bool readOnly)
        {
            TextBox area = new TextBox();
            area.Multiline = true;
            area.ReadOnly = readOnly;
            area.ScrollBars = ScrollBars.Both;
            area.WordWrap = false;
            area.Text = text;
            area.Location = new Point(10, 10);
            area.Size = new Size(ClientSize.Width - 20, ClientSize.Height - 60);
            area.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(area);
            return area;
        }

        /// <summary>
        /// A "File:" row at the top of a dialog: a path box and a Browse button that fills it from
        /// an open-file dialog with the given filter.
        /// </summary>
        protected TextBox AddFileChooser(string filter)
        {
            Label label = new Label();
            label.Text = Activation.ComboItems.Translate("File:");
            label.Location = new Point(10, 14);
            label.AutoSize = true;
            TextBox path = new TextBox();
            path.Location = new Point(60, 10);
            path.Size = new Size(ClientSize.Width - 160, 20);
            path.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Button browse = new Button();
            browse.Text = Activation.ComboItems.Translate("Browse...");
            browse.Location = new Point(ClientSize.Width - 90, 8);
            browse.Size = new Size(80, 24);
            browse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            browse.Click += delegate
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = filter;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    path.Text = dialog.FileName;
            };
            Controls.AddRange(new Control[] { label, path, browse });
            return path;
        }
    }
}
