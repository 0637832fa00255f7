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
        form.dgVideo.CurrentCell = form.dgVideo.Rows[0].Cells[0];
        Process player = form.videoPlayer.FfmpegProcess;
        player.StartInfo.RedirectStandardOutput = true;

        TestSupport.Field<GlowButton.GlowButton>(form, "buttonPlayPause").PerformClick();
        TestSupport.Field<MediaSlider.MediaSlider>(form, "volumeSlider").Value = 50;
        TestSupport.Field<GlowButton.GlowButton>(form, "buttonPlayPause").PerformClick();
        TestSupport.Field<GlowButton.GlowButton>(form, "btnFastForward").PerformClick();
        TestSupport.Field<GlowButton.GlowButton>(form, "btnMute").PerformClick();
        TestSupport.Field<GlowButton.GlowButton>(form, "btnStop").PerformClick();
        Assert.True(player.WaitForExit(10000));

        string[] said = player.StandardOutput.ReadToEnd().Replace("\r", "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        Assert.StartsWith("ffplay: -x 250 -y 150 -ss 0", said[0]);
        Assert.EndsWith(clip, said[0]);
        Assert.Equal(new[] { "ffplay: volume 100", "ffplay: volume 50", "ffplay: pause", "ffplay: playseek", "ffplay: mute", "ffplay: quit" }, said.Skip(1));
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
        Assert.Equal(3, output.Split(new[] { "Does not exist: " }, StringSplitOptions.None).Length - 1);

        form.FirstOutputFile = TestSupport.Clip("a.mp4");
        TestSupport.Click(form, "CopyOutputPathToClipboard");
        Assert.Equal(form.FirstOutputFile, Clipboard.GetText());
        form.Close();
    }
}
