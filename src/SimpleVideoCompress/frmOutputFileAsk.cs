using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Activation;

namespace SimpleVideoCompress
{
    /// <summary>
    /// Asks what to do when a video's output file exists already: overwrite it, skip the video,
    /// or write under a numbered name; "repeat" gives later files the same answer.
    /// </summary>
    public class frmOutputFileAsk : CustomForm
    {
        public const int ActionOverwrite = 0;
        public const int ActionSkip = 1;
        public const int ActionNumbered = 2;

        /// <summary>
        /// The last answer, applied by CalculateOutputFileRepeatAction.
        /// </summary>
        public static int OutputFileAction = ActionNumbered;

        public RadioButton rbOverwrite;
        public RadioButton rbSkip;
        public RadioButton rbNumbered;
        public CheckBox chkRepeat;

        public frmOutputFileAsk(string filepath, string dir, string target)
        {
            Text = ComboItems.Translate("Output file exists");
            ClientSize = new Size(460, 190);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Label lblQuestion = new Label();
            lblQuestion.Text = ComboItems.Translate("The output file exists already:") + "\r\n" + target;
            lblQuestion.Location = new Point(10, 10);
            lblQuestion.Size = new Size(440, 44);
            rbOverwrite = NewChoice("Overwrite it", 58);
            rbSkip = NewChoice("Skip this video", 80);
            rbNumbered = NewChoice("Write it under a numbered name", 102);
            rbNumbered.Checked = true;
            chkRepeat = new CheckBox();
            chkRepeat.Text = ComboItems.Translate("Do the same for the next files");
            chkRepeat.Location = new Point(10, 128);
            chkRepeat.Size = new Size(300, 22);
            Controls.AddRange(new Control[] { lblQuestion, chkRepeat });
            AddDialogButtons(true);
        }

        private RadioButton NewChoice(string text, int y)
        {
            RadioButton choice = new RadioButton();
            choice.Text = ComboItems.Translate(text);
            choice.Location = new Point(10, y);
            choice.Size = new Size(300, 22);
            Controls.Add(choice);
            return choice;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                OutputFileAction = rbOverwrite.Checked ? ActionOverwrite : rbSkip.Checked ? ActionSkip : ActionNumbered;
                if (chkRepeat.Checked)
                    frmMain.Instance.OutputFileActionRepeat = true;
            }
            base.OnFormClosed(e);
        }

        /// <summary>
        /// The output path the last answer gives for an existing target: the target itself, "None"
        /// (do not write) or a free numbered name.
        /// </summary>
        public static string CalculateOutputFileRepeatAction(string filepath, string target, string dir)
        {
            if (OutputFileAction == ActionOverwrite)
                return target;
            if (OutputFileAction == ActionSkip)
                return "None";
            return new CompressArgsHelper().GetFileSuffix(filepath, Path.GetExtension(target), Properties.Settings.Default.OutputSuffix);
        }
    }
}
