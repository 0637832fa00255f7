/*
 * Tests the embedded player, the video-information form and the output-file actions. The player
 * test reads what the player process writes to its standard output and compares it with the
 * commands the buttons and sliders should send. The information test also feeds ParseMediaInfo a
 * made-up ffmpeg output to check each parsed field.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SimpleVideoCompress;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void PlayerButtonsAndSlidersSendTheirCommandsToThePlayer()
    {
        frmMain form = TestSupport.MainWindow();
        string clip = TestSupport.Clip("a.mp4");
        form.AddFile(clip);
        // Makes the clip's row current before Play is clicked.
        form.dgVideo.CurrentCell = form.dgVideo.Rows[0].Cells[0];
        Process player = form.videoPlayer.FfmpegProcess;
        // This is set before the first click because a process's StartInfo only counts when the
        // process starts.
        player.StartInfo.RedirectStandardOutput = true;

        TestSupport.Field<GlowButton.GlowButton>(form, "buttonPlayPause").PerformClick();
        TestSupport.Field<MediaSlider.MediaSlider>(form, "volumeSlider").Value = 50;
        TestSupport.Field<GlowButton.GlowButton>(form, "buttonPlayPause").PerformClick();
        TestSupport.Field<GlowButton.GlowButton>(form, "btnFastForward").PerformClick();
        TestSupport.Field<GlowButton.GlowButton>(form, "btnFastBackward").PerformClick();
        // A click in the middle of the position bar seeks to the middle of the two seconds.
        int width = TestSupport.Field<MediaSlider.MediaSlider>(form, "barVid").ClientSize.Width - 15;
        // With a width of 100, x = (100 + 1) / 2 = 50 in integer division.
        TestSupport.Click(form.videoPlayer, "mpscb_MouseDown", new MouseEventArgs(MouseButtons.Left, 1, (width + 1) / 2, 5, 0));
        TestSupport.Field<GlowButton.GlowButton>(form, "btnMute").PerformClick();
        TestSupport.Field<GlowButton.GlowButton>(form, "btnStop").PerformClick();
        // Stop is expected to end the player; the wait allows ten seconds.
        Assert.True(player.WaitForExit(10000));

        // Line ends are normalized and empty lines dropped, so each command is one entry.
        string[] said = player.StandardOutput.ReadToEnd().Replace("\r", "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        Assert.StartsWith("ffplay: -x 250 -y 150 -ss 0", said[0]);
        Assert.EndsWith(clip, said[0]);
        Assert.Equal(new[] { "ffplay: volume 100", "ffplay: volume 50", "ffplay: pause", "ffplay: play", "ffplay: seek 2.00", "ffplay: play", "ffplay: seek 0.00", "ffplay: seek 1.00", "ffplay: mute", "ffplay: quit" }, said.Skip(1));
        Assert.Equal("00:00:00 / 00:00:02", TestSupport.Field<Label>(form, "lblDuration").Text);
        form.Close();
    }

    [Fact]
    public void VideoInformationShowsFfmpegsDescriptionOfTheFile()
    {
        string text = new frmVideoInfo(TestSupport.Clip("a.mp4")).txtInfo.Text;
        Assert.Contains("Filename:", text);
        Assert.Contains("Duration: 00:00:02.00", text);
        Assert.Contains("Audio: aac", text);
        Assert.DoesNotContain("<br>", text);

        // Lines of other ffmpeg outputs: a video line, a run without an output, and an output
        // section.
        MediaInfo info = Activation.FfmpegProbe.ParseMediaInfo(TestSupport.Clip("a.mp4"),
            "  Video: h264, yuv420p, 1920x1080, 25 fps, 5000 kb/s\nAt least one output file must be specified\nOutput #0, mp4, to 'b.mp4':\n  Stream #0:0: Video: h264\n    Stream: 44100\n    Stream: stereo\n");
        // The values 25 fps, 5000 kb/s, the Output section, 44100 and stereo each map to one
        // asserted field, with stereo becoming two channels.
        Assert.Equal(25m, info.FramesPerSecond);
        Assert.Equal(5000m, info.Bitrate);
        Assert.Contains("Conversion Result:", info.Text);
        Assert.Equal(44100m, info.AudioSamplingRate);
        Assert.Equal("2", info.Channels);
    }

    [Fact]
    public void OutputActionsNeedAnOutputAndCopyItsPath()
    {
        frmMain form = TestSupport.MainWindow();
        string output = TestSupport.Console(() =>
        {
            TestSupport.Click(form, "CopyOutputPathToClipboard");
            TestSupport.Click(form, "ShowVideoInfo");
            TestSupport.Click(form, "PlayOutputVideo");
        });
        // Splitting on the message gives one more part than there are messages, so each of the
        // three actions must report the missing output.
        Assert.Equal(3, output.Split(new[] { "Does not exist: " }, StringSplitOptions.None).Length - 1);

        form.FirstOutputFile = TestSupport.Clip("a.mp4");
        TestSupport.Click(form, "CopyOutputPathToClipboard");
        Assert.Equal(form.FirstOutputFile, Clipboard.GetText());
        form.Close();
    }
}
