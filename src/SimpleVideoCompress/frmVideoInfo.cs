using System.Drawing;
using System.Windows.Forms;
using Activation;

namespace SimpleVideoCompress
{
    /// <summary>
    /// Information about a video: the text FfmpegProbe.ParseMediaInfo makes of ffmpeg's own
    /// output, shown as plain lines.
    /// </summary>
    public class frmVideoInfo : CustomForm
    {
        public TextBox txtInfo;

        public frmVideoInfo(string filepath)
        {
            Text = ComboItems.Translate("Video information") + " - " + System.IO.Path.GetFileName(filepath);
            ClientSize = new Size(560, 420);
            StartPosition = FormStartPosition.CenterParent;
            txtInfo = AddTextArea("", true);
            AddDialogButtons(false);

            // RunProbe keeps ffmpeg's output with "<br>" after each line.
            FfmpegProbe.RunProbe(filepath);
            MediaInfo info = FfmpegProbe.ParseMediaInfo(filepath, FfmpegProbe.errorOutput.Replace("<br>", "\n"));
            txtInfo.Text = info.Text.Replace("<br>", "\r\n").Replace("<b>", "").Replace("</b>", "");
        }
    }
}
