using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Activation;
using SimpleVideoCompress;
using SimpleVideoCompress.Properties;
using Xunit;

public class LanguageTests
{
    [Fact]
    public void ChosenLanguageIsSavedAndTranslatesMenusAndMessagesAfterARestart()
    {
        frmMain form = TestSupport.MainWindow();
        ToolStripMenuItem german = TestSupport.Field<ToolStripMenuItem>(form, "languages1ToolStripMenuItem").DropDownItems
            .Cast<ToolStripMenuItem>().Single(item => (string)item.Tag == "de");
        Assert.Equal("Deutsch", german.Text);
        try
        {
            TestSupport.Console(german.PerformClick);
            // Reloading proves the choice reached the settings store, not just memory.
            Settings.Default.Reload();
            Assert.Equal("de", Settings.Default.Language);

            // The language is applied and a new window is built, as on a restart.
            frmLanguage.SetLanguage();
            frmMain again = new frmMain();
            again.Show();
            Assert.Equal("&Datei", TestSupport.Field<ToolStripMenuItem>(again, "fileMenu").Text);
            Assert.Equal("Nichts tun", TestSupport.Field<ToolStripMenuItem>(again, "whenFinishedToolStripMenuItem").DropDownItems[0].Text);
            Assert.Contains("Die Liste enthaelt keine Dateien", TestSupport.Console(() => TestSupport.Click(again, "OnExportListClick")));
            again.Close();
        }
        finally
        {
            // Puts back the default settings and language so later tests see English text.
            Settings.Default.Reset();
            frmLanguage.SetLanguage();
        }
    }

    [Fact]
    public void RegistrationKeyIsRefusedAndTheCopyStaysUnregistered()
    {
        frmWellaro register = new frmWellaro();
        register.Show();
        register.txtRegistrationKey.Text = "ABCD-EFGH-1234";
        string said = TestSupport.Console(() => TestSupport.Click(register, "btnOk_Click"));

        Assert.Contains("The registration key was not accepted.", said);
        Assert.False(LicenseManager.IsRegistered);
        Assert.False(LicenseManager.ValidateLicense().Registered);
        // After a refusal the window stays open for another try.
        Assert.True(register.Visible);
        register.Close();
    }

    [Fact]
    public void UpdateCheckTellsOfANewVersionOnlyWhenTheListNamesThisProduct()
    {
        // The version list is read from the address the program names, here a file of that name.
        string list = Path.Combine(Environment.CurrentDirectory, StringTable.GetString(38617));
        // The separator comes between a product code and its version in each line of the list.
        string separator = StringTable.GetString(38702);
        try
        {
            // A high version under another product's code must not count as an update.
            File.WriteAllText(list, "OtherProduct" + separator + "9\n");
            Assert.False(AppUtilities.CheckForUpdate().NewVersionReleased);

            File.WriteAllText(list, "OtherProduct" + separator + "9\n" + AppUtilities.ProductCode + separator + "99\n");
            CheckVersionResult result = AppUtilities.CheckForUpdate();
            Assert.True(result.NewVersionReleased);
            Assert.Equal(StringTable.GetString(38710), result.OutputMessage);
        }
        finally
        {
            File.Delete(list);
        }
    }
}
