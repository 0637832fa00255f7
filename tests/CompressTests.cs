using System;
using System.IO;
using System.Windows.Forms;
using Activation;
using SimpleVideoCompress;
using SimpleVideoCompress.Properties;
using Xunit;

public class CompressTests
{
    /// <summary>
    /// Builds the main window, then sends output to outDir: folder option 1 takes the folder from
    /// the OutputFolder setting.
    /// </summary>
    private static frmMain MainWindowWritingTo(string outDir)
    {
        frmMain form = TestSupport.MainWindow();
        Settings.Default.OutputFolderIndex = 1;
        Settings.Default.OutputFolder = outDir;
        return form;
    }

    /// <summary>
    /// Types the size into the output size box, runs the compress button's handler, and returns
    /// what the batch wrote to the console.
    /// </summary>
    private static string Compress(frmMain form, string size)
    {
        TestSupport.Field<ComboBox>(form, "outputSizeComboBox").Text = size;
        return TestSupport.Console(() => form.tsbCompressVideos_Click(null, EventArgs.Empty));
    }

    [Fact]
    public void CompressesToTheChosenSizeIntoTheChosenFolderThenNumbersTheNextOutput()
    {
        string outDir = TestSupport.NewFolder("out");
        frmMain form = MainWindowWritingTo(outDir);
        form.AddFile(TestSupport.Clip("a.mp4"));
        form.AddFile(TestSupport.Clip("b.mp4"));

        string report = Compress(form, "160x120");
        string first = Path.Combine(outDir, "a.mp4");
        Assert.Contains("SUCCESS!! >>", report);
        Assert.DoesNotContain("FAILED!! >>", report);
        // The clip lasts two seconds, so its batch entry holds 2000 ms.
        Assert.Equal(2000, form.lstBatchArgs[0].DurationMsecs);
        Assert.True(new FileInfo(first).Length < new FileInfo(TestSupport.Clip("a.mp4")).Length);
        Assert.Contains("160x120", TestSupport.Run("ffmpeg", "-nostdin -i \"" + first + "\""));
        // The window is disabled while a batch runs and must be usable again afterwards.
        Assert.True(form.Enabled);
        Assert.Contains("Compressed: 2 / 2", TestSupport.Console(MenuCommands.ShowStatistics));

        // 50% of the source gives the same 160x120, so the clip is 320x240. a.mp4 is now taken, so
        // this output is numbered a_1.mp4.
        Compress(form, "50%");
        Assert.Contains("160x120", TestSupport.Run("ffmpeg", "-nostdin -i \"" + Path.Combine(outDir, "a_1.mp4") + "\""));
        form.Close();
    }

    [Fact]
    public void CodecMuteDatesAndExifSettingsTakeEffectOnTheOutput()
    {
        string outDir = TestSupport.NewFolder("options");
        frmMain form = MainWindowWritingTo(outDir);
        string source = Path.Combine(TestSupport.NewFolder("tagged"), "a.mp4");
        File.Copy(TestSupport.Clip("a.mp4"), source);
        // Writes a tag into the source so that copying the metadata can be seen on the output.
        TestSupport.Run("exiftool", "-overwrite_original -XMP-dc:Creator=Tester \"" + source + "\"");
        File.SetLastWriteTime(source, new DateTime(2001, 2, 3, 4, 5, 6));
        form.AddFile(source);
        TestSupport.Field<RadioButton>(form, "secondaryCodecRadioButton").Checked = true;
        TestSupport.Field<CheckBox>(form, "muteCheckBox").Checked = true;
        TestSupport.Field<ToolStripMenuItem>(form, "copyExifMenuItem").PerformClick();
        // With the secondary codec the output is hevc, mute drops its audio, and the date and tag
        // are carried over from the source.
        TestSupport.Click(form, "OnPreserveModificationDateClick");

        // An empty size keeps the source's size.
        Assert.Contains("SUCCESS!! >>", Compress(form, ""));
        string output = Path.Combine(outDir, "a.mp4");
        string probe = TestSupport.Run("ffmpeg", "-nostdin -i \"" + output + "\"");
        Assert.Contains("Video: hevc", probe);
        Assert.DoesNotContain("Audio:", probe);
        Assert.Equal(new DateTime(2001, 2, 3, 4, 5, 6), File.GetLastWriteTime(output));
        Assert.Contains("Tester", TestSupport.Run("exiftool", "-XMP-dc:Creator \"" + output + "\""));
        // exiftool leaves a copy ending in _original when it writes without -overwrite_original.
        // No such copy may be left beside the output.
        Assert.False(File.Exists(output + "_original"));
        form.Close();
    }

    [Fact]
    public void JunkSizeIsRefusedWithItsMessage()
    {
        frmMain form = TestSupport.MainWindow();
        form.AddFile(TestSupport.Clip("a.mp4"));
        // An unreadable size stops the batch before any arguments are built, so the list stays
        // empty.
        Assert.Contains("INVALID OUTPUT FPS", Compress(form, "big"));
        Assert.Empty(form.lstBatchArgs);
        form.Close();
    }

    [Fact]
    public void VideoSizeBecomesScaleArguments()
    {
        CompressArgsHelper helper = new CompressArgsHelper();
        // A WxH size becomes the ffmpeg scale pair W:H.
        Assert.Equal("320:240", helper.GetVideoSize("320x240"));
        // A percentage becomes a factor on the input width and height.
        Assert.Equal("iw*0.5:ih*0.5", helper.GetVideoSize("50%"));
        // A comma is read as the decimal point. 12.5% is 0.125, which is written with two decimals
        // as 0.13.
        Assert.Equal("iw*0.13:ih*0.13", helper.GetVideoSize("12,5%"));
        // Names and unreadable percentages give no scaling at all.
        Assert.Equal("", helper.GetVideoSize("Default"));
        Assert.Equal("", helper.GetVideoSize("x%"));
    }

    [Fact]
    public void OutputNameFollowsWhatToDoWhenTheOutputExists()
    {
        string outDir = TestSupport.NewFolder("names");
        frmMain form = MainWindowWritingTo(outDir);
        string source = TestSupport.Clip("a.mp4");
        string target = Path.Combine(outDir, "a.mp4");
        CompressArgsHelper helper = new CompressArgsHelper();
        // The target is free, so the plain name is used whatever the rule.
        Assert.Equal(target, helper.GetFile(source, ".mp4"));
        File.WriteAllText(target, "taken");
        // Set here: Mono's settings store drops the default's trailing space.
        Settings.Default.OutputPrefix = "(%n%) ";

        // Indexed by OutputWhenExists: 0 keeps the name, 1 skips ("None"), 2 asks, 3 adds a
        // number, 4 adds the prefix with %n% as 1.
        string[] expected = { target, "None", null, Path.Combine(outDir, "a_1.mp4"), Path.Combine(outDir, "(1) a.mp4") };
        for (int rule = 0; rule < expected.Length; rule++)
        {
            Settings.Default.OutputWhenExists = rule;
            // Rule 2 opens a dialog, so it is tried on its own below.
            if (expected[rule] != null)
                Assert.Equal(expected[rule], helper.GetFile(source, ".mp4"));
        }

        // Asking: the answer "skip, and the same for the next files" is kept without asking again.
        Settings.Default.OutputWhenExists = 2;
        TestSupport.Answer(f => f is frmOutputFileAsk, f =>
        {
            frmOutputFileAsk ask = (frmOutputFileAsk)f;
            ask.rbSkip.Checked = true;
            ask.chkRepeat.Checked = true;
            ask.DialogResult = DialogResult.OK;
        });
        Assert.Equal("None", helper.GetFile(source, ".mp4"));
        Assert.True(form.OutputFileActionRepeat);
        Assert.Equal("None", helper.GetFile(source, ".mp4"));

        // The same folder structure: a named folder under the source's own, also when numbering.
        string copy = Path.Combine(TestSupport.NewFolder("samedir"), "a.mp4");
        File.Copy(source, copy);
        string small = Path.Combine(Path.GetDirectoryName(copy), "small");
        Settings.Default.OutputFolder = "%samedirstruct%small";
        Settings.Default.OutputWhenExists = 0;
        // With nothing there yet, the plain name goes into the "small" folder beside the source.
        Assert.Equal(Path.Combine(small, "a.mp4"), helper.GetFile(copy, ".mp4"));
        File.WriteAllText(Path.Combine(small, "a.mp4"), "taken");
        Settings.Default.OutputWhenExists = 3;
        // Numbering happens inside that folder, not in the source's own.
        Assert.Equal(Path.Combine(small, "a_1.mp4"), helper.GetFile(copy, ".mp4"));
        form.Close();
    }

    [Fact]
    public void SkippedOutputIsRecordedAsFailedAndNotWritten()
    {
        string outDir = TestSupport.NewFolder("skip");
        frmMain form = MainWindowWritingTo(outDir);
        Settings.Default.OutputWhenExists = 1;
        File.WriteAllText(Path.Combine(outDir, "a.mp4"), "taken");
        form.AddFile(TestSupport.Clip("a.mp4"));

        Assert.Contains("FAILED!! >>", Compress(form, ""));
        // A skipped file counts as failed. The "None" name must not become a file in the program's
        // folder, and the existing output is left as it was.
        Assert.Equal("Invalid output file", form.lstBatchResult[0].Msg);
        Assert.False(File.Exists(Path.Combine(Application.StartupPath, "None")));
        Assert.Equal("taken", File.ReadAllText(Path.Combine(outDir, "a.mp4")));
        form.Close();
    }

    [Fact]
    public void UnreadableInputLandsUnderFailedWithFfmpegsMessageInTheLogs()
    {
        frmMain form = MainWindowWritingTo(TestSupport.NewFolder("fail"));
        string broken = Path.Combine(TestSupport.NewFolder("broken"), "broken.mp4");
        File.Copy(TestSupport.Clip("a.mp4"), broken);
        form.AddFile(broken);
        // The file is spoiled only after it is in the list, because a file that is not a video is
        // refused when added.
        File.WriteAllText(broken, new string('x', 4096));

        Assert.Contains("FAILED!! >>", Compress(form, ""));
        Assert.True(form.lstBatchResult[0].HasError);
        Assert.Contains("Invalid data found when processing input", form.lstBatchResult[0].Msg);
        Assert.Contains("Invalid data found", TestSupport.Console(MenuCommands.ShowLogs));
        Assert.Contains("FAILED!! >>", TestSupport.Console(MenuCommands.ShowHistory));
        form.Close();
    }

    [Fact]
    public void PauseStopsTheEncoderUntilResumeAndStopLeavesTheWindowReadyForANewBatch()
    {
        string outDir = TestSupport.NewFolder("pause");
        frmMain form = MainWindowWritingTo(outDir);
        Settings.Default.OutputWhenExists = 0;
        // A 30-second 640x480 clip keeps the encoder busy long enough to pause it.
        form.AddFile(TestSupport.Clip("long.mp4", 30, "640x480"));
        string paused = null, resumed = null;
        bool stopping = false;
        int step = 0;
        Timer timer = new Timer();
        timer.Interval = 700;
        // The progress window is not shown in console mode, so its buttons' handlers are called.
        timer.Tick += delegate
        {
            // The buttons are pressed once the encoder reports progress.
            if (step == 0 && form.CompletedSecs == 0)
                return;
            // Ticks: 1 pauses, 2 reads the stopped state and resumes, 3 reads the state again.
            step++;
            if (stopping)
            {
                TestSupport.Click(frmProgress.Instance, "btnStop_Click");
                timer.Stop();
            }
            else if (step == 1)
                TestSupport.Click(frmProgress.Instance, "btnPause_Click");
            else if (step == 2)
            {
                // A paused encoder shows the /proc state T.
                paused = ProcessState(form.psFFMpeg.Id);
                TestSupport.Click(frmProgress.Instance, "btnPause_Click");
            }
            else if (step == 3)
            {
                resumed = ProcessState(form.psFFMpeg.Id);
                timer.Stop();
            }
        };
        timer.Start();
        Assert.Contains("SUCCESS!! >>", Compress(form, ""));
        Assert.Equal("T", paused);
        Assert.NotEqual("T", resumed);

        // After a pause and resume, the next batch starts; this one is stopped.
        stopping = true;
        // The count and progress are reset so the first tick again waits for the new run to report
        // progress.
        step = 0;
        form.CompletedSecs = 0;
        timer.Start();
        string report = Compress(form, "");
        Assert.DoesNotContain("SUCCESS!! >>", report);
        // Only the one tick that pressed Stop ran before the batch ended.
        Assert.Equal(1, step);
        Assert.True(form.Enabled);

        // A fresh list compresses normally after the stop.
        form.FileTable.Rows.Clear();
        form.AddFile(TestSupport.Clip("a.mp4"));
        Assert.Contains("SUCCESS!! >>", Compress(form, ""));
        Assert.True(File.Exists(Path.Combine(outDir, "a.mp4")));
        form.Close();
    }

    /// <summary>
    /// The state letter of a process in /proc (T when stopped).
    /// </summary>
    private static string ProcessState(int pid)
    {
        string stat = File.ReadAllText("/proc/" + pid + "/stat");
        // The state follows the command name in parentheses, which may itself contain ")". So the
        // search goes from the last ")" and skips ") ": in "1234 (ffmpeg) T 1 …" it gives "T".
        return stat.Substring(stat.LastIndexOf(')') + 2, 1);
    }

    [Fact]
    public void EachWhenFinishedEntryDoesWhatItSays()
    {
        string bin = TestSupport.NewFolder("bin");
        string log = Path.Combine(bin, "calls.log");
        foreach (string name in new[] { "shutdown.exe", "rundll32.exe" })
        {
            // Each script appends its own name and arguments to calls.log, one line per call.
            File.WriteAllText(Path.Combine(bin, name), "#!/bin/sh\necho \"$(basename \"$0\") $*\" >> \"" + log + "\"\n");
            TestSupport.Run("chmod", "+x \"" + Path.Combine(bin, name) + "\"");
        }
        // Programs named without a folder are looked for in the working folder first.
        string workingFolder = Environment.CurrentDirectory;
        Environment.CurrentDirectory = bin;
        frmMain form = TestSupport.MainWindow();
        ToolStripMenuItem whenFinished = TestSupport.Field<ToolStripMenuItem>(form, "whenFinishedToolStripMenuItem");
        try
        {
            // Five entries give three calls. The rest start nothing that writes to the log.
            foreach (int entry in new[] { 0, 2, 4, 6, 7 })
            {
                whenFinished.DropDownItems[entry].PerformClick();
                TestSupport.Click(form, "ApplyWhenFinished");
            }
            DateTime until = DateTime.Now.AddSeconds(10);
            // The commands run as separate processes, so the log is polled for up to ten seconds.
            while ((!File.Exists(log) || File.ReadAllLines(log).Length < 3) && DateTime.Now < until)
                System.Threading.Thread.Sleep(100);
        }
        finally
        {
            // Restored even if a click throws, so later tests keep their working folder.
            Environment.CurrentDirectory = workingFolder;
            form.Close();
        }
        string[] calls = File.ReadAllLines(log);
        // The processes may finish in any order, so the lines are sorted before comparing.
        Array.Sort(calls);
        Assert.Equal(new[] { "rundll32.exe powrprof.dll,SetSuspendState 0,1,0", "shutdown.exe /h", "shutdown.exe /s /t 0" }, calls);
    }

    [Fact]
    public void ResultDialogDeletesTheListedSourcesAfterAsking()
    {
        string source = Path.Combine(TestSupport.NewFolder("delete"), "a.mp4");
        File.Copy(TestSupport.Clip("a.mp4"), source);
        frmBatchResult result = new frmBatchResult();
        result.tvSuccess.Nodes.Add(new TreeNode("out.mp4") { Tag = source });
        result.Show();

        // Answering No keeps the source.
        TestSupport.Answer(f => f.GetType().Name == "MessageBoxForm", f => f.DialogResult = DialogResult.No);
        TestSupport.Field<Button>(result, "btnRemoveSelected").PerformClick();
        Assert.True(File.Exists(source));

        // Only the selected node's source is deleted, and its node goes.
        string other = Path.Combine(Path.GetDirectoryName(source), "b.mp4");
        File.Copy(source, other);
        result.tvSuccess.Nodes.Add(new TreeNode("out_b.mp4") { Tag = other });
        // Selects only the second node, so only its source may go.
        result.tvSuccess.SelectedNode = result.tvSuccess.Nodes[1];
        TestSupport.Answer(f => f.GetType().Name == "MessageBoxForm", f => f.DialogResult = DialogResult.Yes);
        TestSupport.Field<Button>(result, "btnRemoveSelected").PerformClick();
        Assert.True(File.Exists(source));
        Assert.False(File.Exists(other));
        Assert.Equal(1, result.tvSuccess.Nodes.Count);
        result.Close();
    }
}
