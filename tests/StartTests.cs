/*
 * Checks the main window's menus and lists after loading, and that the When Finished choice is
 * saved on close and restored in a new window.
 */
using System.Windows.Forms;
using SimpleVideoCompress;
using SimpleVideoCompress.Properties;
using Xunit;

public class StartTests
{
    [Fact]
    public void MainWindowLoadsWithItsMenusAndClosesSavingTheWhenFinishedEntry()
    {
        frmMain form = TestSupport.MainWindow();
        ToolStripMenuItem whenFinished = TestSupport.Field<ToolStripMenuItem>(form, "whenFinishedToolStripMenuItem");
        Assert.Equal(9, whenFinished.DropDownItems.Count);
        Assert.True(((ToolStripMenuItem)whenFinished.DropDownItems[0]).Checked);
        Assert.Equal(12, TestSupport.Field<ComboBox>(form, "compressionModeComboBox").Items.Count);
        Assert.Equal(12, TestSupport.Field<ComboBox>(form, "outputSizeComboBox").Items.Count);
        Assert.Equal(2, TestSupport.Field<ToolStripMenuItem>(form, "languages1ToolStripMenuItem").DropDownItems.Count);
        Assert.Equal(12, TestSupport.Field<TrackBar>(form, "compressionTrackBar").Value);

        // Sleep sits after two separators; closing must not trip over them and must save its place.
        whenFinished.DropDownItems[4].PerformClick();
        // Index 4 counts the separators too, and Close is expected to store it.
        form.Close();
        Assert.Equal(4, Settings.Default.WhenFinishedIndex);

        // Reload brings back the saved settings, and the window is made directly because
        // MainWindow would reset them.
        Settings.Default.Reload();
        frmMain again = new frmMain();
        again.Show();
        whenFinished = TestSupport.Field<ToolStripMenuItem>(again, "whenFinishedToolStripMenuItem");
        // The restored entry is checked and the default first entry no longer is.
        Assert.True(((ToolStripMenuItem)whenFinished.DropDownItems[4]).Checked);
        Assert.False(((ToolStripMenuItem)whenFinished.DropDownItems[0]).Checked);
        again.Close();
    }
}
