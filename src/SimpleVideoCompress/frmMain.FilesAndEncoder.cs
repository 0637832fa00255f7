using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Activation;
using static Global;

namespace SimpleVideoCompress
{
    public partial class frmMain : CustomForm
    {
        public static frmMain Instance = null;

        /// <summary>
        /// When set, every output goes to this path instead of the name the output settings make.
        /// </summary>
        public string ExplicitOutputFilepath = "";
        /// <summary>
        /// Set by frmOutputFileAsk when the user chose to give later existing outputs the same
        /// answer.
        /// </summary>
        public bool OutputFileActionRepeat = false;

        /// <summary>
        /// The list of videos; the grid shows it. Column "FFMPEGInfo" holds each row's FFMPEGInfo.
        /// </summary>
        public DataTable FileTable = new DataTable();

        public bool ConversionStarted = false;
        public bool ConversionPaused = false;
        public bool ConversionStopped = false;
        public int ConversionProgressTime = 0;
        public int CompletedSecs = 0;
        public string errstr = "";
        public string FirstOutputFile = "";
        public List<CompressArgs> lstBatchArgs = new List<CompressArgs>();
        public List<BatchResult> lstBatchResult = new List<BatchResult>();
        public Process psFFMpeg = null;
        public VideoPlayer videoPlayer = null;
        private string infoText = "";

        public frmMain()
        {
            InitializeComponent();
            Instance = this;

            FileTable.Columns.Add("File");
            FileTable.Columns.Add("Size");
            FileTable.Columns.Add("Duration");
            FileTable.Columns.Add("FFMPEGInfo", typeof(FFMPEGInfo));
            dgVideo.DataSource = FileTable;

            computerIdLabel.Text = ComboItems.Translate("Computer ID:") + " " + AppUtilities.CurrentVersionKey;
        }

        /// <summary>
        /// Adds one video to the list. A blank path is passed over; a file in which ffmpeg finds no
        /// duration is refused with an exception that the caller reports.
        /// </summary>
        public void AddFile(string filepath)
        {
            if (filepath.Trim() == string.Empty)
                return;

            FFMPEGInfo info = new FFMPEGInfo(filepath);
            if (info.DurationMsecs <= 0)
                throw new InvalidDataException(ComboItems.Translate("Not a video file") + ": " + filepath);

            FileTable.Rows.Add(Path.GetFileName(filepath), Formatter.FormatByteSize(info.FileSizeKB * 1024), Formatter.MakeTimeString(info.DurationMsecs), info);
            SetActionsEnabled(true);
        }

        /// <summary>
        /// Adds a path read from an imported list, relative paths against the list's folder; a
        /// blank entry is passed over and a refused file is reported.
        /// </summary>
        public void AddListedFile(string listFolder, string filepath)
        {
            if (filepath.Trim() == string.Empty)
                return;
            try
            {
                AddFile(Path.Combine(listFolder, filepath.Trim()));
            }
            catch (Exception ex)
            {
                AppUtilities.ShowError(GetMultiLanguage("Not_able_to_add"), ex);
            }
        }

        /// <summary>
        /// Adds the files of a folder that AddFile accepts; the others are passed over.
        /// </summary>
        public void AddFolder(string folder)
        {
            foreach (string file in Directory.GetFiles(folder))
            {
                try
                {
                    AddFile(file);
                }
                catch { }
            }
        }

        /// <summary>
        /// A new encoder process, 64-bit or 32-bit as Settings.FFMPEG64Bit says (1 = 64-bit), with
        /// its error output read by conversionWorker.
        /// </summary>
        private void CreateFFMpegProcess()
        {
            psFFMpeg = new Process();
            psFFMpeg.StartInfo.FileName = Path.Combine(Application.StartupPath, "ffmpeg", "bin", Properties.Settings.Default.FFMPEG64Bit == 1 ? "ffmpeg_64bit.exe" : "ffmpeg.exe");
            psFFMpeg.StartInfo.WorkingDirectory = Application.StartupPath;
            psFFMpeg.StartInfo.CreateNoWindow = true;
            psFFMpeg.StartInfo.UseShellExecute = false;
            psFFMpeg.StartInfo.RedirectStandardError = true;
        }

        /// <summary>
        /// Runs psFFMpeg to its end. Progress ("time=" in ffmpeg's status lines) is reported in
        /// milliseconds, the unit of CompressArgs.DurationMsecs. When ffmpeg fails, its
        /// last messages go into errstr, which marks the file as failed.
        /// </summary>
        private void OnConversionWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            Regex time = new Regex(@"time=(\d+):(\d+):(\d+(\.\d+)?)");
            List<string> messages = new List<string>();
            psFFMpeg.Start();
            string line;
            while ((line = psFFMpeg.StandardError.ReadLine()) != null)
            {
                Match m = time.Match(line);
                if (m.Success)
                {
                    decimal seconds = (int.Parse(m.Groups[1].Value) * 60 + int.Parse(m.Groups[2].Value)) * 60 + decimal.Parse(m.Groups[3].Value, System.Globalization.CultureInfo.InvariantCulture);
                    CompletedSecs = (int)seconds;
                    conversionWorker.ReportProgress(0, (int)(seconds * 1000));
                }
                else if (line.Trim() != string.Empty)
                {
                    messages.Add(line.Trim());
                }
            }
            psFFMpeg.WaitForExit();
            if (psFFMpeg.ExitCode != 0)
            {
                errstr += string.Join("\r\n", messages.GetRange(Math.Max(0, messages.Count - 3), Math.Min(3, messages.Count)).ToArray());
            }
        }

        private void OnConversionWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (frmProgress.Instance != null)
            {
                int done = (int)e.UserState;
                frmProgress.Instance.progressBar1.Value = done;
                frmProgress.Instance.pbarTotal.Value = frmProgress.Instance.PreviousTotalProgress + done;
            }
        }

        /// <summary>
        /// Stops the batch: the encoder is killed, no summary is shown, and the main window is
        /// usable again for a new batch.
        /// </summary>
        public void StopConversion()
        {
            ConversionStopped = true;
            ConversionStarted = false;
            ConversionPaused = false;
            conversionTimer.Enabled = false;
            try
            {
                psFFMpeg.Kill();
            }
            catch { }
            if (frmProgress.Instance != null)
            {
                frmProgress.Instance.Close();
            }
            this.Enabled = true;
        }

        private void OnStopClick(object sender, EventArgs e)
        {
            StopConversion();
        }
    }
}
