/*
 * Runs batches of video compression jobs from the main window, one external FFmpeg process at a
 * time, and reports each file's result with the total sizes before and after.
 * tsbCompressVideos_Click checks the output size text and builds one CompressArgs for each
 * existing file in FileTable, summing durations and sizes. It then hands the list to ExecuteBatch.
 * ExecuteBatch and ExecuteBatchWindowsExplorer act as three-way toggles on the shared
 * ConversionStarted and ConversionPaused flags: a call while running suspends FFmpeg, a call while
 * paused resumes it, and any other call starts a new batch. Each job deletes any old output, runs
 * FFmpeg through conversionWorker while pumping the message loop, optionally copies EXIF tags and
 * file timestamps, and appends a BatchResult to lstBatchResult, which then fills frmBatchResult
 * before ApplyWhenFinished runs the checked When-Finished action.
 */
using System;
using System.IO;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Diagnostics;

using LumenWorks.Framework.IO.Csv;
using SimpleVideoCompress.Properties;
using System.Collections.Generic;
using System.Xml.XPath;
using Activation;

namespace SimpleVideoCompress
{
	public partial class frmMain : CustomForm
    {
        /// <summary>
        /// Same toggle and job loop as ExecuteBatch, except that the progress form is shown without
        /// an owner, the main form stays enabled, an output of "-" marks a job invalid, and the
        /// result dialog is always used. totalDuration is the sum of the job durations in
        /// milliseconds and beforeBytes the sum of the input sizes in KB.
        /// </summary>
        public void ExecuteBatchWindowsExplorer(List<CompressArgs> lstj, int totalDuration, long beforeBytes)
        {            
            if (ConversionStarted)
            {
                // Suspending only happens while FFmpeg is still running; if it has already exited,
                // this call changes no flag and does nothing.
                if (psFFMpeg.HasExited == false)
                {
                    // After the suspend, Started is cleared and Paused set, so the next call takes
                    // the resume branch below.
                    ProcessSuspender.SuspendProcess(psFFMpeg.Id);

                    ConversionPaused = true;
                    ConversionStarted = false;
                    conversionTimer.Enabled = false;

                    if (frmProgress.Instance != null)
                    {
                        // The progress form's pause button becomes a Resume button, and timTime is
                        // stopped while the process is suspended.
                        frmProgress.Instance.btnPause.Image = Icons.compress2;
                        frmProgress.Instance.btnPause.Text = "Resume".ToLang();
                        frmProgress.Instance.timTime.Enabled = false;
                    }
                }
            }
            else if (ConversionPaused)
            {
                // Only ConversionStarted stays set, so the next call pauses again through the first
                // branch and a finished batch leaves both flags false.
                ConversionStarted = true;
                ConversionPaused = false;    // resumed mode it is
                // conversionTimer runs again, so OnConversionTimerTick carries on counting from
                // where it stopped.
                conversionTimer.Enabled = true;

                // Resumes the same process id that was suspended, which psFFMpeg still holds.
                ProcessSuspender.ResumeProcess(psFFMpeg.Id);

                if (frmProgress.Instance != null)
                {
                    frmProgress.Instance.btnPause.Image = Icons.media_pause;
                    frmProgress.Instance.btnPause.Text = "Pause".ToLang();
                    frmProgress.Instance.timTime.Enabled = true;
                }
            }
            else
            {
                // Reset Vars
                CompressArgs cai = null;
                String defaultExplicitOutputFilepath = "";

                // A new batch discards the previous results and clears the stop flag, so a stop
                // requested in an earlier batch does not end this one.
                lstBatchResult.Clear();
                ConversionStopped = false;
                ConversionStarted = true;                
                conversionTimer.Enabled = true;                
                conversionStatusLabel.Visible = true;                

                // Progress bar form
                frmProgress frmprog = new frmProgress(true);
                frmprog.Show();
                frmprog.BringToFront();
                frmprog.timTime.Enabled = true;
                // pbarTotal counts milliseconds over the whole batch, while progressBar1 below
                // counts those of the current job only.
                frmprog.pbarTotal.Maximum = totalDuration;
                frmprog.pbarTotal.Value = 0;
                int previousmsec = 0;

                // Saved so that the finally block can put ExplicitOutputFilepath back after every
                // job, whatever the job changed it to.
                defaultExplicitOutputFilepath = ExplicitOutputFilepath;

                for (int i = 0; i < lstj.Count; i++)
                {
                    try
                    {
                        frmprog.lblJoinNumber.Text = (i + 1).ToString() + " of " + lstj.Count.ToString();
                        int ms = 0;
                        // The total bar moves forward by the previous job's duration as each job
                        // starts: for durations of 3000, 5000 and 2000 ms it reads 0, 3000 and
                        // 8000 as jobs 1, 2 and 3 begin.
                        if (i > 0)
                        {
                            ms = lstj[i - 1].DurationMsecs;
                        }
                        frmprog.pbarTotal.Value = previousmsec + ms;
                        previousmsec = frmprog.pbarTotal.Value;
                        frmprog.PreviousTotalProgress = frmprog.pbarTotal.Value;

                        //Starts the conversion
                        CompletedSecs = 0;
                        // errstr collects this job's error text, and the finally block marks the
                        // job failed whenever it is not empty.
                        errstr = "";
                        cai = lstj[i];
                        frmprog.progressBar1.Maximum = cai.DurationMsecs;
                        frmprog.progressBar1.Value = 0;

                        // A "-" output is recorded as failed: continue still runs the finally
                        // block, which adds the BatchResult. The total bar jumps past this job,
                        // while previousmsec stays the same because the next iteration adds this
                        // duration itself.
                        if (cai.OutputFile == "-")
                        {
                            errstr += "Invalid output file";
                            frmprog.pbarTotal.Value = previousmsec + lstj[i].DurationMsecs;
                            continue;
                        }

                        if (!Directory.Exists(Path.GetDirectoryName(cai.OutputFile)))
                        {
                            try
                            {
                                Directory.Exists(Path.GetDirectoryName(cai.OutputFile));
                            }
                            catch
                            {
                                errstr += "Invalid output directory\r\n";
                                frmprog.pbarTotal.Value = previousmsec + lstj[i].DurationMsecs;
                                continue;
                            }
                        }

                        // Any earlier file at the output path is deleted first, so the File.Exists
                        // checks that follow (EXIF copy, timestamps, success) only see what this
                        // run wrote.
                        FirstOutputFile = cai.OutputFile;
                        if (File.Exists(FirstOutputFile))
                        {
                            File.Delete(FirstOutputFile);
                        }

                        frmprog.lblOutputFile.Text = Path.GetFileName(cai.OutputFile);

                        // Fire up FFMPeg
                        if (ConversionStopped)
                        {
                            //stop conversion
                            return;
                        }
                        else
                        {
                            // A new FFmpeg process is set up for each job, and its arguments are
                            // the profile's args followed by the quoted output path.
                            CreateFFMpegProcess();

                            psFFMpeg.StartInfo.Arguments = cai.Args + " \"" + cai.OutputFile + "\"";
                            // The conversion runs on the background worker while this thread spins
                            // on IsBusy, and DoEvents keeps the forms repainting and handling
                            // input until the job ends.
                            conversionWorker.RunWorkerAsync();

                            //wait until conversion is complete
                            while (conversionWorker.IsBusy)
                            {
                                Application.DoEvents();
                            }
                        }

                        //if the output file exists, copy any exif tags over
                        if (File.Exists(cai.OutputFile) && Settings.Default.CopyEXIF == true)
                        {
                            // exiftool.exe is looked for beside the program and copies the tags of
                            // the input onto the output in place.
                            Process proc = new Process();
                            proc.StartInfo.FileName = Path.Combine(Application.StartupPath, "exiftool.exe");
                            proc.StartInfo.Arguments = "-overwrite_original -tagsfromfile \"" + cai.InputFile + "\" \"" + cai.OutputFile + "\"";
                            proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                            proc.StartInfo.UseShellExecute = true;

                            // Waits for exiftool by polling with DoEvents, with no timeout.
                            proc.Start();
                            while (!proc.HasExited)
                            {
                                Application.DoEvents();
                            }

                            //remove the _original
                            if (File.Exists(cai.OutputFile+"_original"))
                            {
                                // If a leftover "_original" copy cannot be deleted, it stays in
                                // place and the job's result does not change.
                                try
                                {
                                    File.Delete(cai.OutputFile + "_original");
                                }
                                catch
                                {
                                }
                            }

                            proc.Dispose();
                            proc = null;
                        }
                    }
                    catch (Exception ex2)
                    {
                        // Any exception in a job, from deleting the old output, setting up FFmpeg
                        // or running exiftool, adds this line to the job's error text, and the
                        // loop goes on to the next job.
                        errstr = errstr + "Cannot convert " + cai.InputFile + "\r\n";
                    }
                    finally
                    {
                        // Runs for every job, including jobs left by continue or by the return on
                        // a stop, so every job started gets an entry in lstBatchResult.
                        ExplicitOutputFilepath = defaultExplicitOutputFilepath;
                        
                        BatchResult br = new BatchResult();
                        br.HasError = (errstr != string.Empty);
                        br.Msg = errstr;
                        br.Outfilepath = cai.OutputFile;
                        br.InputFilepath = lstj[i].InputFile;

                        // Copies the input's creation time, local and UTC, onto the output, but
                        // only when an output exists, so jobs that wrote nothing are skipped.
                        if (Settings.Default.PreserveFileCreationDate && File.Exists(br.Outfilepath))
                        {
                            var input = new FileInfo(br.InputFilepath);
                            var output = new FileInfo(br.Outfilepath);
                            output.CreationTime = input.CreationTime;
                            output.CreationTimeUtc = input.CreationTimeUtc;
                        }

                        // Copies the last-write time in the same way when that setting is on.
                        if (Settings.Default.PreserveLastModificationDate && File.Exists(br.Outfilepath))
                        {
                            var input = new FileInfo(br.InputFilepath);
                            var output = new FileInfo(br.Outfilepath);
                            output.LastWriteTime = input.LastWriteTime;
                            output.LastWriteTimeUtc = input.LastWriteTimeUtc;
                        }

                        lstBatchResult.Add(br);
                    }
                }

                // The batch is over: the timer stops, its counter returns to 0 and Started is
                // cleared, so the next call starts a new batch.
                conversionTimer.Enabled = false;
                ConversionProgressTime = 0;
                ConversionStarted = false;
                if (frmProgress.Instance != null)
                {
                    frmProgress.Instance.Close();
                }
                // A stopped batch ends here, with no result dialog and no When-Finished action.
                if (ConversionStopped) return;

                //show batch result
                var fr = new frmBatchResult();
                long afterBytes = 0;

                for (int j = 0; j < lstBatchResult.Count; j++)
                {
                    // A job counts as successful only when it logged no error and its output
                    // exists; an FFmpeg run that wrote nothing goes into the failed tree with an
                    // empty message.
                    if (lstBatchResult[j].HasError == false && File.Exists(lstBatchResult[j].Outfilepath))
                    {
                        var tn = new TreeNode(lstBatchResult[j].Outfilepath);
                        // The node text is the output path and its Tag holds the matching input
                        // path.
                        tn.Tag = lstBatchResult[j].InputFilepath;
                        fr.tvSuccess.Nodes.Add(tn);
                        
                        try
                        {
                            FileInfo oinfo = new FileInfo(lstBatchResult[j].Outfilepath);
                            // Length / 1024 is integer division on a long, so each file is cut
                            // down to whole KB before summing (1535 bytes counts as 1 KB);
                            // afterBytes therefore totals KB, like beforeBytes.
                            decimal fileSizeInKB = oinfo.Length / 1024;
                            afterBytes += (long)fileSizeInKB;
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        TreeNode tn = new TreeNode(lstBatchResult[j].Outfilepath);

                        // One child node per line of the error text; "Invalid output
                        // directory\r\n" splits into that line and an empty string, so a trailing
                        // line break adds an empty child.
                        string[] errors = lstBatchResult[j].Msg.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                        for(int k=0;k<errors.Length;k++)
                        {
                            tn.Nodes.Add(errors[k]);
                        }

                        fr.tvFailed.Nodes.Add(tn);
                    }
                }

                // The When-Finished action (shutdown, sleep, exit and so on) is triggered before
                // the result dialog is built and shown.
                ApplyWhenFinished();

                // Sizes are formatted with en-US digit grouping whatever the system culture is, so
                // 12345 shows as "12,345 KB".
                fr.lblBeforeSize.Text = beforeBytes.ToString("N0", new System.Globalization.CultureInfo("en-US")) + " KB";
                fr.lblAfterSize.Text = afterBytes.ToString("N0", new System.Globalization.CultureInfo("en-US")) + " KB";
                fr.pbarBefore.Value = 100;
                fr.pbarBefore.Maximum = 100;
                fr.pbarBefore.lblText = "Before";

                decimal beforeDecimals = beforeBytes;
                decimal afterDecimals = afterBytes;
                decimal hundred = 100;
                // The output size as a percentage of the input size, for example 500 KB from 2000
                // KB gives 25. beforeBytes must be non-zero here, because decimal division by zero
                // throws.
                decimal res = afterDecimals * hundred / beforeDecimals;

                // The cast drops the fraction, so 33.33 becomes 33.
                var afterPercentage = (int)res;

                fr.pbarAfter.Maximum = 100;
                // The bar is capped at 100 but the label shows the real value, so an output of
                // 2600 KB from 2000 KB fills the bar and reads "130%".
                fr.pbarAfter.Value = Math.Min(100, afterPercentage);
                fr.pbarAfter.lblText = afterPercentage.ToString() + "%";

                fr.ShowDialog();
            }
        }






        /// <summary>
        /// Checks the size text, turns every existing file in FileTable into a CompressArgs job,
        /// and passes the list with its summed duration and size to ExecuteBatch.
        /// </summary>
        public void tsbCompressVideos_Click(object sender, EventArgs e)
        {
            //check if valid FPS
            if (outputSizeComboBox.Text.Trim() != string.Empty)
            {
                // Strips the "%", "FPS" and "(not recommended)" decorations and the "x" of a "WxH"
                // size so only a whole number is left to validate.
                string temp = outputSizeComboBox.Text.Replace("%", "").Replace("(not recommended)", "").Replace("FPS", "").Replace(" ","").Replace("x", "").Replace("X", "").Replace("*", "");
                // After stripping, "50%" becomes "50" and "1280x720" becomes "1280720", and both
                // parse; any other letters left in the text make int.Parse throw and the click
                // ends with a message.
                try
                {
                    int.Parse(temp);
                }
                catch
                {
                    AppUtilities.ShowMessage("INVALID OUTPUT FPS");
                    return;
                }
            }

            //Build batch arguments and analyze information
            lstBatchArgs.Clear();

            int totalDuration = 0;   //total msec of ALL videos to be converted
            long beforeBytes = 0;    //total KB of ALL videos to be converted

            // The profile chosen by the combo box index supplies the output extension and the base
            // FFmpeg args shared by every job.
            CompressArgsHelper cah = new CompressArgsHelper();
            CompressProfileArgs CurrentCPA = cah.GetCompressProfileArgs(compressionModeComboBox.SelectedIndex);
            FirstOutputFile = "";

            var extension = "." + CurrentCPA.Extension;

            var args = CurrentCPA.Args;

            //check if at least one valid video is present
            for (int i = 0; i < FileTable.Rows.Count; i++)
            {
                // Rows whose file no longer exists are skipped and count toward neither total.
                FFMPEGInfo ffi = (FFMPEGInfo)(FileTable.Rows[i]["FFMPEGInfo"]);

                if (File.Exists(ffi.Filepath))
                {
                    beforeBytes += ffi.FileSizeKB;                    

                    // One job per file, built from the extension, the profile args and the size
                    // text; its DurationMsecs adds to the batch total that sizes the progress bar.
                    CompressArgs ca = cah.GetCompressArgs(ffi.Filepath, extension, args, outputSizeComboBox.Text);
                    lstBatchArgs.Add(ca);
                    totalDuration += ca.DurationMsecs;
                }
            }

            // If no row had an existing file there is nothing to run, so only a message is shown.
            if (lstBatchArgs.Count == 0)
            {
                AppUtilities.ShowMessage("NO VIDEOS TO COMPRESS");
            }
            else
            {
                ExecuteBatch(lstBatchArgs, totalDuration, beforeBytes);
            }
        }




























/// <summary>
/// Main-window batch runner with the same pause/resume/start toggle as ExecuteBatchWindowsExplorer.
/// It differs in that the main form is disabled during the batch, the progress form is owned by
/// this form and is neither shown nor closed in console mode, and an output of "None" marks a job
/// invalid. In console mode the results go to a message instead of the dialog.
/// </summary>
public void ExecuteBatch(List<CompressArgs> lstj, int totalDuration, long beforeBytes)
        {            
            // A call made while a batch is running pauses it, provided FFmpeg has not already
            // exited.
            if (ConversionStarted)
            {
                if (psFFMpeg.HasExited == false)
                {
                    ProcessSuspender.SuspendProcess(psFFMpeg.Id);

                    ConversionPaused = true;
                    ConversionStarted = false;
                    conversionTimer.Enabled = false;

                    if (frmProgress.Instance != null)
                    {
                        frmProgress.Instance.btnPause.Image = Icons.compress2;
                        frmProgress.Instance.btnPause.Text = "Resume".ToLang();
                        frmProgress.Instance.timTime.Enabled = false;
                    }
                }
            }
            else if (ConversionPaused)
            {
                ConversionStarted = true;
                // Only ConversionStarted stays set, so the next call pauses again through the first
                // branch and a finished batch leaves both flags false.
                ConversionPaused = false;    // resumed mode it is
                conversionTimer.Enabled = true;

                // Resumes the suspended FFmpeg process and restores the Pause button on the
                // progress form.
                ProcessSuspender.ResumeProcess(psFFMpeg.Id);

                if (frmProgress.Instance != null)
                {
                    frmProgress.Instance.btnPause.Image = Icons.media_pause;
                    frmProgress.Instance.btnPause.Text = "Pause".ToLang();
                    frmProgress.Instance.timTime.Enabled = true;
                }
            }
            else
            {
                // Reset Vars
                CompressArgs cai = null;
                String defaultExplicitOutputFilepath = "";

                // Starting a fresh batch clears the old results and any earlier stop request.
                lstBatchResult.Clear();
                ConversionStopped = false;
                ConversionStarted = true;                
                conversionTimer.Enabled = true;                
                conversionStatusLabel.Visible = true;                

                // The main form stays disabled while the batch pumps messages with DoEvents, so
                // its own controls take no input until it is enabled again after the results.
                this.Enabled = false;

                // Progress bar form
                frmProgress frmprog = new frmProgress(true);
                // In console mode the progress form is still created and its bars and labels are
                // still updated, but it is never shown.
                if (!AppUtilities.ConsoleMode)
                {
                    frmprog.Show(this);
                    frmprog.timTime.Enabled = true;
                }
                frmprog.pbarTotal.Maximum = totalDuration;
                frmprog.pbarTotal.Value = 0;
                int previousmsec = 0;

                defaultExplicitOutputFilepath = ExplicitOutputFilepath;

                for (int i = 0; i < lstj.Count; i++)
                {
                    try
                    {
                        frmprog.lblJoinNumber.Text = (i + 1).ToString() + " of " + lstj.Count.ToString();
                        int ms = 0;
                        if (i > 0)
                        {
                            ms = lstj[i - 1].DurationMsecs;
                        }
                        // Same running total as in ExecuteBatchWindowsExplorer: the total bar
                        // moves forward by the previous job's duration.
                        frmprog.pbarTotal.Value = previousmsec + ms;
                        previousmsec = frmprog.pbarTotal.Value;
                        frmprog.PreviousTotalProgress = frmprog.pbarTotal.Value;

                        //Starts the conversion
                        CompletedSecs = 0;
                        errstr = "";
                        cai = lstj[i];
                        frmprog.progressBar1.Maximum = cai.DurationMsecs;
                        frmprog.progressBar1.Value = 0;

                        // An output of "None" (a file not to write) is recorded as failed through the
                        // finally block.
                        if (cai.OutputFile == "None")
                        {
                            errstr += "Invalid output file";
                            frmprog.pbarTotal.Value = previousmsec + lstj[i].DurationMsecs;
                            continue;
                        }

                        if (!Directory.Exists(Path.GetDirectoryName(cai.OutputFile)))
                        {
                            try
                            {
                                Directory.Exists(Path.GetDirectoryName(cai.OutputFile));
                            }
                            catch
                            {
                                errstr += "Invalid output directory\r\n";
                                frmprog.pbarTotal.Value = previousmsec + lstj[i].DurationMsecs;
                                continue;
                            }
                        }

                        // Deleting any old output means a later File.Exists only reflects this
                        // run's output.
                        FirstOutputFile = cai.OutputFile;
                        if (File.Exists(FirstOutputFile))
                        {
                            File.Delete(FirstOutputFile);
                        }

                        frmprog.lblOutputFile.Text = Path.GetFileName(cai.OutputFile);

                        // Fire up FFMPeg
                        if (ConversionStopped)
                        {
                            //stop conversion
                            return;
                        }
                        else
                        {
                            CreateFFMpegProcess();

                            psFFMpeg.StartInfo.Arguments = cai.Args + " \"" + cai.OutputFile + "\"";
                            // The worker runs FFmpeg while this loop keeps pumping messages until
                            // it finishes.
                            conversionWorker.RunWorkerAsync();

                            //wait until conversion is complete
                            while (conversionWorker.IsBusy)
                            {
                                Application.DoEvents();
                            }
                        }

                        //if the output file exists, copy any exif tags over
                        if (File.Exists(cai.OutputFile) && Settings.Default.CopyEXIF == true)
                        {
                            Process proc = new Process();
                            proc.StartInfo.FileName = Path.Combine(Application.StartupPath, "exiftool.exe");
                            proc.StartInfo.Arguments = "-overwrite_original -tagsfromfile \"" + cai.InputFile + "\" \"" + cai.OutputFile + "\"";
                            proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                            proc.StartInfo.UseShellExecute = true;

                            proc.Start();
                            while (!proc.HasExited)
                            {
                                Application.DoEvents();
                            }

                            //remove the _original
                            if (File.Exists(cai.OutputFile+"_original"))
                            {
                                try
                                {
                                    File.Delete(cai.OutputFile + "_original");
                                }
                                catch
                                {
                                }
                            }

                            proc.Dispose();
                            proc = null;
                        }
                    }
                    catch (Exception ex2)
                    {
                        // An exception fails only the current job, and the loop goes on.
                        errstr = errstr + "Cannot convert " + cai.InputFile + "\r\n";
                    }
                    finally
                    {
                        ExplicitOutputFilepath = defaultExplicitOutputFilepath;
                        
                        BatchResult br = new BatchResult();
                        // A job has failed whenever its error text is not empty.
                        br.HasError = (errstr != string.Empty);
                        br.Msg = errstr;
                        br.Outfilepath = cai.OutputFile;
                        br.InputFilepath = lstj[i].InputFile;

                        if (Settings.Default.PreserveFileCreationDate && File.Exists(br.Outfilepath))
                        {
                            var input = new FileInfo(br.InputFilepath);
                            var output = new FileInfo(br.Outfilepath);
                            output.CreationTime = input.CreationTime;
                            output.CreationTimeUtc = input.CreationTimeUtc;
                        }

                        if (Settings.Default.PreserveLastModificationDate && File.Exists(br.Outfilepath))
                        {
                            var input = new FileInfo(br.InputFilepath);
                            var output = new FileInfo(br.Outfilepath);
                            output.LastWriteTime = input.LastWriteTime;
                            output.LastWriteTimeUtc = input.LastWriteTimeUtc;
                        }

                        lstBatchResult.Add(br);
                    }
                }

                conversionTimer.Enabled = false;
                ConversionProgressTime = 0;
                // Clearing Started means the next call starts a new batch instead of pausing.
                ConversionStarted = false;
                if (!AppUtilities.ConsoleMode)
                {
                    if (frmProgress.Instance != null)
                    {
                        frmProgress.Instance.Close();
                    }
                }
                // A stopped batch returns here, before any results are shown.
                if (ConversionStopped) return;                

                //show batch result
                var fr = new frmBatchResult();
                // Plain-text summaries used only in console mode: one "SUCCESS!! >>" or "FAILED!!
                // >>" line per job, passed through ToLang.
                string Success = "";
                string Failed = "";
                long afterBytes = 0;

                for (int j = 0; j < lstBatchResult.Count; j++)
                {
                    if (lstBatchResult[j].HasError == false && File.Exists(lstBatchResult[j].Outfilepath))
                    {
                        var tn = new TreeNode(lstBatchResult[j].Outfilepath);
                        tn.Tag = lstBatchResult[j].InputFilepath;
                        fr.tvSuccess.Nodes.Add(tn);
                        
                        try
                        {
                            FileInfo oinfo = new FileInfo(lstBatchResult[j].Outfilepath);
                            // Whole KB per file, cut down by integer division, summed into
                            // afterBytes.
                            decimal fileSizeInKB = oinfo.Length / 1024;
                            afterBytes += (long)fileSizeInKB;
                        }
                        catch
                        {
                        }
                        Success = Success + "SUCCESS!! >>".ToLang() + "\t\t" + lstBatchResult[j].Outfilepath + "\r\n";
                    }
                    else
                    {
                        TreeNode tn = new TreeNode(lstBatchResult[j].Outfilepath);

                        string[] errors = lstBatchResult[j].Msg.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                        Failed = Failed + "FAILED!! >>".ToLang() + "\t\t" + lstBatchResult[j].Outfilepath + "\r\n";
                        for (int k = 0; k < errors.Length; k++)
                        {
                            tn.Nodes.Add(errors[k]);
                        }

                        fr.tvFailed.Nodes.Add(tn);
                    }
                }

                // The When-Finished action is skipped in console mode.
                if (!AppUtilities.ConsoleMode)
                {
                    ApplyWhenFinished();
                }

                fr.lblBeforeSize.Text = beforeBytes.ToString("N0", new System.Globalization.CultureInfo("en-US")) + " KB";
                fr.lblAfterSize.Text = afterBytes.ToString("N0", new System.Globalization.CultureInfo("en-US")) + " KB";
                fr.pbarBefore.Value = 100;
                fr.pbarBefore.Maximum = 100;
                fr.pbarBefore.lblText = "Before";

                decimal beforeDecimals = beforeBytes;
                decimal afterDecimals = afterBytes;
                decimal hundred = 100;
                // Output size as a percentage of input size; beforeBytes of 0 makes this decimal
                // division throw.
                decimal res = afterDecimals * hundred / beforeDecimals;

                var afterPercentage = (int)res;

                fr.pbarAfter.Maximum = 100;
                fr.pbarAfter.Value = Math.Min(100, afterPercentage);
                fr.pbarAfter.lblText = afterPercentage.ToString() + "%";
                if (!AppUtilities.ConsoleMode)
                {
                    fr.ShowDialog(this);
                }
                else
                {
                    // The message ends with errstr, which by now only holds the last job's error
                    // text.
                    AppUtilities.ShowMessage(Success + Failed + "\r\n" + errstr);
                }
                // Gives input back to the main form once the results have been shown.
                this.Enabled = true;

                

            }
        }

		/// <summary>
		/// The index is the position of the checked entry in the When-Finished list LoadMainForm
		/// builds, separators counted: 0 Do nothing, 2 Shutdown, 4 Sleep, 6 Hibernate, 7 Play audio
		/// file, 8 Exit Application. -1 (nothing checked) means no action.
		/// </summary>
		private void ApplyWhenFinished()
		{

			//find which radio button is selected
			int chosenindex=-1;
			// Stops at the first checked entry; entries that are not ToolStripMenuItem, such as
			// separators, give null from the as cast and are skipped but still count toward the
			// index.
			for (int i=0; i<whenFinishedToolStripMenuItem.DropDownItems.Count; i++)
			{
				ToolStripMenuItem tsmi = whenFinishedToolStripMenuItem.DropDownItems[i] as ToolStripMenuItem;
				if (tsmi != null && tsmi.Checked == true)
				{
					chosenindex = i;
					break;
				}
			}

			//Do an action
			if (chosenindex == 2)
			{
				//Shutdown
				ShutdownHelper.Shutdown();
			}
			else if (chosenindex == 4)
			{
				//Sleep
				ShutdownHelper.Sleep();				
			}
			else if (chosenindex == 6)
			{
				//Hibernate
				ShutdownHelper.Hibernate();				
			}
			// Logoff, Lock and Restart have no entry in the list, so these three are not reached.
			else if (chosenindex == 3)
			{
				//Logoff
				ShutdownHelper.Logoff();
			}
			else if (chosenindex == 4)
			{
				//Lock XP
				ShutdownHelper.Lock();
			}
			else if (chosenindex == 5)
			{
				//Restart
				ShutdownHelper.Restart();
			}
			else if (chosenindex == 8)
			{
				//Exit App
				System.Windows.Forms.Application.Exit();
			}
			else if (chosenindex == 7)
			{
				//Play the sound shipped beside the program
				new System.Media.SoundPlayer(Path.Combine(Application.StartupPath, "finished.wav")).Play();
			}
		}

		/// <summary>
		/// Counts ticks of conversionTimer, which runs from the start of a batch and while it is
		/// resumed, and stops on pause and at the end; ExecuteBatch sets the count back to 0 when a
		/// batch ends.
		/// </summary>
		private void OnConversionTimerTick(object sender, System.EventArgs e)
		{
			ConversionProgressTime += 1;

			TimeSpan ts = new TimeSpan(0,0,ConversionProgressTime);
		}       		
	}
}
