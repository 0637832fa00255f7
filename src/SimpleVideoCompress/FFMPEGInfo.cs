using System.Globalization;
using System.IO;
using Activation;

namespace SimpleVideoCompress
{
    /// <summary>
    /// A video of the list: its path, its size in KB and its duration in milliseconds as ffmpeg
    /// reports it. DurationMsecs stays 0 when ffmpeg finds no duration in the file.
    /// </summary>
    public class FFMPEGInfo
    {
        public string Filepath = "";
        public long FileSizeKB = 0;
        public int DurationMsecs = 0;

        public FFMPEGInfo(string filepath)
        {
            Filepath = filepath;
            FileSizeKB = new FileInfo(filepath).Length / 1024;

            // RunProbe gives "hh:mm:ss.xx", or "" (or "N/A") when there is no duration.
            string[] parts = FfmpegProbe.RunProbe(filepath).Split(':');
            int hours, minutes;
            decimal seconds;
            if (parts.Length == 3 && int.TryParse(parts[0], out hours) && int.TryParse(parts[1], out minutes)
                && decimal.TryParse(parts[2], NumberStyles.Number, CultureInfo.InvariantCulture, out seconds))
            {
                DurationMsecs = (int)(((hours * 60 + minutes) * 60 + seconds) * 1000);
            }
        }

        public override string ToString()
        {
            return Path.GetFileName(Filepath);
        }
    }
}
