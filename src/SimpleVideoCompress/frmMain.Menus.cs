/*
 * Handles the main window's menu commands and file drag-and-drop, and sets the window up when it
 * starts. Commands for the finished output act on FirstOutputFile, and each first checks that the
 * file exists. Dropped paths go to AddFile for files and AddFolder for folders. The language menu
 * is built from frmLanguage's parallel lists, and picking a language saves it and exits.
 * HandleStartupCheckVersion runs LoadMainForm before the version check; LoadMainForm restores
 * saved settings into menus and controls, creates videoPlayer and hooks up the drag handlers.
 */
using System;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Web;
using LumenWorks.Framework.IO.Csv; 
using Activation;

namespace SimpleVideoCompress
{
    public partial class frmMain : CustomForm
    {
        /// <summary>
        /// Puts the full path of the first output file on the clipboard as text; when the file is
        /// missing it shows a translated message with the path and leaves the clipboard unchanged.
        /// </summary>
        private void CopyOutputPathToClipboard(object sender, EventArgs e)
        {
            if (File.Exists(FirstOutputFile) == false)
            {
                AppUtilities.ShowMessage(ComboItems.Translate("Does not exist") + ": " + FirstOutputFile);
            }
            else
            {
                string file = FirstOutputFile;

                Clipboard.Clear();
                Clipboard.SetText(file);
            }
        }

        /// <summary>
        /// Opens the info window for the first output file as a modal dialog, so the main window
        /// waits until it is closed.
        /// </summary>
        private void ShowVideoInfo(object sender, EventArgs e)
        {
            if (File.Exists(FirstOutputFile) == false)
            {
                AppUtilities.ShowMessage(ComboItems.Translate("Does not exist") + ": " + FirstOutputFile);
            }
            else
            {
                frmVideoInfo frmInfo = new frmVideoInfo(FirstOutputFile);
                frmInfo.ShowDialog();
            }
        }

        /// <summary>
        /// Plays the output in the embedded player; videoPlayer is only assigned in LoadMainForm,
        /// so this handler depends on that having run first.
        /// </summary>
        private void PlayOutputVideo(object sender, EventArgs e)
        {
            if (File.Exists(FirstOutputFile) == false)
            {
                AppUtilities.ShowMessage(ComboItems.Translate("Does not exist") + ": " + FirstOutputFile);
            }
            else
                videoPlayer.playvideo(FirstOutputFile);
        }

        /// <summary>
        /// Accepts a drag only when it carries a file-drop list; passing false to GetDataPresent
        /// turns off conversion from other data formats.
        /// </summary>
        private void HandleDragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false)) //check if the file is present.
            {
                e.Effect = DragDropEffects.All;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        // https://msdn.microsoft.com/en-us/library/windows/desktop/ms680115(v=vs.85).aspx
        private void HandleDragOver(object sender, DragEventArgs e)
        {
            // Asks for a copy only when the source allows copying; otherwise Effect keeps the
            // value it already had.
            if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Each dropped path is tested on its own: existing files go to AddFile, existing
        /// directories go to AddFolder, and any other path is skipped without a message.
        /// </summary>
        private void HandleDragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                for (int i = 0; i < files.Length; i++)
                {
                    try
                    {
                        // The wait cursor is set for each path and cleared in the finally block,
                        // so an exception from AddFile or AddFolder does not leave it showing.
                        Cursor = Cursors.WaitCursor;

                        string file = files[i];
                        if (File.Exists(file))
                        {
                            AddFile(file);
                        }
                        else if (Directory.Exists(file))
                        {
                            AddFolder(file);
                        }
                    }
                    finally
                    {
                        Cursor = null;
                    }

                }
            }
        }

        /// <summary>
        /// Process.Start with a URL opens it through the shell, normally in the default browser.
        /// </summary>
        private void OpenWebsite(object sender, EventArgs e)
        {
            Process.Start(AppUtilities.VersionCheckUrl);
        }

        private void OpenSupportPage(object sender, EventArgs e)
        {
            Process.Start("http://www.vendor.example/simplevideocompress/support.php");
        }

        private void OpenFeedbackPage(object sender, EventArgs e)
        {
            Process.Start("http://www.vendor.example/simplevideocompress/feedback.php");
        }

        private void ShowAboutDialog(object sender, EventArgs e)
        {

            frmAbout about = new frmAbout();
            about.ShowDialog();
        }

        /// <summary>
        /// The version key is URL-encoded so that characters such as '+', '/' or '&amp;' stay
        /// inside the computerId query value.
        /// </summary>
        private void OpenFeedbackWithComputerId(object sender, EventArgs e)
        {
            Process.Start("http://www.vendor.example/simplevideocompress/feedback.php?computerId=" + HttpUtility.UrlEncode(AppUtilities.CurrentVersionKey));
        }

        private void OpenDonationPage(object sender, EventArgs e)
        {
            Process.Start("http://www.vendor.example/simplevideocompress/donate.php");
        }

        private void OpenManual(object sender, EventArgs e)
        {
            Process.Start("http://www.vendor.example/simplevideocompress/manual.php");
        }

        private void OnCheckForUpdatesClick(object sender, EventArgs e)
        {
            AppUtilities.CheckForUpdateReport(false);
        }

        private void ExitApplication(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// The menu handlers below only pass the call on to MenuCommands.
        /// </summary>
        private void ShowPreferences(object sender, EventArgs e)
        {
            MenuCommands.ShowPreferences();
        }

        private void ShowHistory(object sender, EventArgs e)
        {
            MenuCommands.ShowHistory();
        }

        private void ShowQueue(object sender, EventArgs e)
        {
            MenuCommands.ShowQueue();
        }

        private void ShowStatistics(object sender, EventArgs e)
        {
            MenuCommands.ShowStatistics();
        }

        private void ShowLogs(object sender, EventArgs e)
        {
            MenuCommands.ShowLogs();
        }

        /// <summary>
        /// Steps run in this order: store the code, let frmLanguage apply it, and save the settings
        /// so the choice is kept. Only then does it show the notice and exit, so the new language
        /// appears on the next start.
        /// </summary>
        private void ApplyLanguage(string lang)
        {
            Properties.Settings.Default.Language = lang;

            frmLanguage.SetLanguage();

            Properties.Settings.Default.Save();

            AppUtilities.ShowMessage("The program will be restarted to apply the new language settings. You may need to run it as Administrator if User Access Control is turned on");
            Application.Exit();
        }

        /// <summary>
        /// Adds one menu item per entry in LangCodes and reads LangDesc and LangImg at the same
        /// index, so the three lists must line up and be at least as long. The Tag holds the code
        /// that HandleLanguageSelected reads back. Indices 0 to 24 go to the first submenu and the
        /// rest go to the second, so 30 languages would split into 25 and 5.
        /// </summary>
        private void PopulateLanguageMenu()
        {
            for (int i = 0; i < frmLanguage.LangCodes.Count; i++)
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem();
                menuItem.Text = frmLanguage.LangDesc[i];
                menuItem.Tag = frmLanguage.LangCodes[i];
                menuItem.Image = frmLanguage.LangImg[i];

                // Only the item whose code matches the saved language starts checked.
                if (Properties.Settings.Default.Language == frmLanguage.LangCodes[i])
                {
                    menuItem.Checked = true;
                }

                menuItem.Click += new EventHandler(HandleLanguageSelected);

                if (i < 25) // [from, to) 
                {                    
                    languages1ToolStripMenuItem.DropDownItems.Add(menuItem);
                }
                else
                {
                    languages2ToolStripMenuItem.DropDownItems.Add(menuItem);
                }                
            }
        }

        /// <summary>
        /// Reads the code from the clicked item's Tag and applies it. Then it checks only the
        /// clicked item across both submenus, since the languages are split over two menus. The
        /// casts assume every item in both submenus is a ToolStripMenuItem, which is all that
        /// PopulateLanguageMenu adds.
        /// </summary>
        private void HandleLanguageSelected(object sender, EventArgs e)
        {
            ToolStripMenuItem cmi1 = (ToolStripMenuItem)sender;
            string lang = cmi1.Tag.ToString();
            ApplyLanguage(lang);

            for (int i = 0; i < languages1ToolStripMenuItem.DropDownItems.Count; i++)
            {
                ToolStripMenuItem cmi2 = (ToolStripMenuItem)languages1ToolStripMenuItem.DropDownItems[i];
                if (cmi2 == cmi1) 
                {
                    cmi2.Checked = true;
                }
                else
                {
                    cmi2.Checked = false;
                }
            }

            for (int i = 0; i < languages2ToolStripMenuItem.DropDownItems.Count; i++)
            {
                ToolStripMenuItem cmi2 = (ToolStripMenuItem)languages2ToolStripMenuItem.DropDownItems[i];
                if (cmi2 == cmi1) 
                {
                    cmi2.Checked = true;
                }
                else
                {
                    cmi2.Checked = false;
                }
            }
        }

        /// <summary>
        /// Sets up the main window once, at startup. The player, drag handlers, menus and combo
        /// boxes are created here, and saved settings are copied into them.
        /// </summary>
        private void LoadMainForm()
        {
            infoText = "1p5gZOi+vaF1y8j3s3q3yBNItU2kiZXxqstWc9mLJpxAUilmy0TlrBmKvyjI5hU";
            infoText += "PiafasXcufkSzhur5WYLQAsdbvb2l8JesMExZtjw8WU=";
            infoText += "fr7KP7RsEu11ZhhYfVq28w==";
            infoText = infoText + "03C7OP5silDqC8jhgUn2Sc5c9SVZb7RkBLX9Thdwxz8=" + Formatter.FormatByteSize(0);
            System.IntPtr handle = this.Handle; // Calling this property causes a handle to be created for the control, if the handle has not yet been created.

            this.Text = AppUtilities.CurrentVersionTag;

            MenuBinder menuBinder = new MenuBinder();
            menuBinder.Bind(mainMenuStrip);
            
            // https://msdn.microsoft.com/en-us/library/cy37t14y(v=vs.80).aspx
            whenFinishedToolStripMenuItem.DropDownItems.Add(ComboItems.Translate("Do nothing"));            
            // When the translated text is "-", the drop-down creates a separator. The list is
            // then: 0 Do nothing, 1 separator, 2 Shutdown, 3 separator, 4 Sleep, 5 separator, 6
            // Hibernate, 7 Play audio file, 8 Exit Application.
            whenFinishedToolStripMenuItem.DropDownItems.Add(ComboItems.Translate("-"));
            whenFinishedToolStripMenuItem.DropDownItems.Add(ComboItems.Translate("Shutdown"));
            whenFinishedToolStripMenuItem.DropDownItems.Add(ComboItems.Translate("-"));
            whenFinishedToolStripMenuItem.DropDownItems.Add(ComboItems.Translate("Sleep"));
            whenFinishedToolStripMenuItem.DropDownItems.Add(ComboItems.Translate("-"));
            whenFinishedToolStripMenuItem.DropDownItems.Add(ComboItems.Translate("Hibernate"));
            whenFinishedToolStripMenuItem.DropDownItems.Add(ComboItems.Translate("Play audio file"));
            whenFinishedToolStripMenuItem.DropDownItems.Add(ComboItems.Translate("Exit Application"));

            // Every item, separators included, is wired to the same handler, which makes the
            // checked items behave like a radio group.
            foreach (ToolStripItem stripItem in whenFinishedToolStripMenuItem.DropDownItems)
            {
                stripItem.Click += new EventHandler(HandleWhenFinishedSelected);
            }

            // WhenFinishedIndex counts separators too, so the value 2 checks Shutdown. If it
            // points at a separator, the cast gives null and nothing is checked. Any value other
            // than -1 must lie within the item count, or the indexer throws.
            if (Properties.Settings.Default.WhenFinishedIndex != -1)
            {
                ToolStripMenuItem itemWhenFinished = whenFinishedToolStripMenuItem.DropDownItems[Properties.Settings.Default.WhenFinishedIndex] as ToolStripMenuItem;
                if (itemWhenFinished != null)
                {
                    itemWhenFinished.Checked = true;
                }
            }

            // Saved window size and position are restored only when not in console mode.
            if (AppUtilities.ConsoleMode == false)
            {
                LoadWindowState();
            }
                      
            PopulateLanguageMenu();

            SetActionsEnabled(false);

            StartupTasks.Run();

            // The player is given the form's transport buttons, volume slider, seek bar, duration
            // label and picture box.
            videoPlayer = new VideoPlayer(btnFastBackward, btnFastForward, buttonPlayPause, btnStop, btnMute, volumeSlider, barVid, lblDuration, videoPictureBox);

            // Drag-and-drop is switched on here, after the rest of the setup, and all three
            // handlers above are registered.
            this.AllowDrop = true;
            this.DragDrop += new DragEventHandler(HandleDragDrop);
            this.DragOver += new DragEventHandler(HandleDragOver);
            this.DragEnter += new DragEventHandler(HandleDragEnter);

            // List order matters: index 0 is selected before the saved size is applied.
            outputSizeComboBox.Items.Add("321x123");
            outputSizeComboBox.Items.Add("128x96");
            outputSizeComboBox.Items.Add("144x108");
            outputSizeComboBox.Items.Add("196x134");
            outputSizeComboBox.Items.Add("320x240");
            outputSizeComboBox.Items.Add("448x336");
            outputSizeComboBox.Items.Add("480x360");
            outputSizeComboBox.Items.Add("640x480");
            outputSizeComboBox.Items.Add("768x576");
            outputSizeComboBox.Items.Add("800x600");
            outputSizeComboBox.Items.Add("960x720");
            outputSizeComboBox.Items.Add("352x288");

            {
                compressionModeComboBox.Items.Add(ComboItems.Translate("Do not change"));
                compressionModeComboBox.Items.Add(ComboItems.Translate("Required for x264 (-preset) 15.x to 252 [default 21]"));
                compressionModeComboBox.Items.Add(ComboItems.Translate("Required for x264 (-preset) 253 to 268 [default 18]"));
                compressionModeComboBox.Items.Add(ComboItems.Translate("Required for x264 (-preset) 269 to 271 [default 25]"));
                compressionModeComboBox.Items.Add(ComboItems.Translate("Required for x264 (-preset) 272 to 273 [default 28]"));
                compressionModeComboBox.Items.Add(ComboItems.Translate("Required for x264 (-preset) 274 to 465 [default 26]"));
                compressionModeComboBox.Items.Add(ComboItems.Translate("Required for x264 (-preset) 466.x to 506 [default 28]"));
                compressionModeComboBox.Items.Add(ComboItems.Translate("Required for x264 (-preset) 507.x to -90 [default 27]"));
                compressionModeComboBox.Items.Add(ComboItems.Translate("Required for x264 (-preset) ultrafast [default 25]"));
                compressionModeComboBox.Items.Add(ComboItems.Translate("Required for x264 (-preset) superfast [default 26]"));
                compressionModeComboBox.Items.Add(ComboItems.Translate("Required for x264 (-preset) ultrafast [default 27]"));
                compressionModeComboBox.Items.Add(ComboItems.Translate("Required for x264 (-preset*) superfast [default 26]"));
            }
                        
            // Both combos are first set to index 0 and then given the saved values.
            // CompressionMode must be between 0 and 11 because the assignment throws outside the
            // item range. Setting Text to a value that matches a list entry selects that entry.
            compressionModeComboBox.SelectedIndex = 0;
            outputSizeComboBox.SelectedIndex = 0;

            compressionModeComboBox.SelectedIndex = Properties.Settings.Default.CompressionMode;
            outputSizeComboBox.Text = Properties.Settings.Default.VideoSize;                    

            // The computer id label and the feedback link are shown only while the license is not
            // registered.
            computerIdLabel.Visible = (LicenseManager.IsRegistered == false);
            linkLblFeedback.Visible = (LicenseManager.IsRegistered == false);            

            // The saved price is added only when one is set and the label does not already end
            // with it, so the label gains it once. For example, "Price" with a saved "9.99"
            // becomes "Price: 9.99".
            if (Properties.Settings.Default.Price != string.Empty) 
            {
                if (lblPrice.Text.EndsWith(Properties.Settings.Default.Price) == false)
                {
                    lblPrice.Text = lblPrice.Text + ": " + Properties.Settings.Default.Price;
                }
            }

            // FFMPEG64Bit 0 chooses automatically: 64-bit when AppUtilities.IsEncoderInstalled is
            // true, otherwise 32-bit. A value of 1 forces 64-bit, 2 forces 32-bit, and any other
            // value calls neither handler. The handlers are called directly with null sender and
            // args.
            if (Properties.Settings.Default.FFMPEG64Bit == 0)
            {
                if (AppUtilities.IsEncoderInstalled)
                {
                    OnUse64BitFfmpegClick(null, null);
                }
                else
                {
                    OnUse32BitFfmpegClick(null, null);
                }
            }
            else if (Properties.Settings.Default.FFMPEG64Bit == 1)
            {
                OnUse64BitFfmpegClick(null, null);
            }
            else if (Properties.Settings.Default.FFMPEG64Bit == 2)
            {
                OnUse32BitFfmpegClick(null, null);
            }

            preserveCreationDateMenuItem.Checked = Properties.Settings.Default.PreserveFileCreationDate;
            preserveModificationDateMenuItem.Checked = Properties.Settings.Default.PreserveLastModificationDate;
            copyExifMenuItem.Checked = Properties.Settings.Default.CopyEXIF;
            muteCheckBox.Checked = Properties.Settings.Default.MuteAudio;
            // The volume icon is chosen to match the restored mute state.
            volumePictureBox.Image =  muteCheckBox.Checked ? Icons.volume_black_24_mute : Icons.volume_black_24;
            minimizeToTrayMenuItem.Checked = Properties.Settings.Default.MinimizeToSystemTray;
            
            // A saved VideoCodec other than 0 or 1 leaves both codec buttons unchecked.
            primaryCodecRadioButton.Checked = (Properties.Settings.Default.VideoCodec == 0);
            secondaryCodecRadioButton.Checked = (Properties.Settings.Default.VideoCodec == 1);
        }

        /// <summary>
        /// Unchecks every menu item in the "when finished" list, then checks the one that was
        /// clicked. The as-casts skip separators. It does not write the choice back to
        /// WhenFinishedIndex.
        /// </summary>
        private void HandleWhenFinishedSelected(object sender, EventArgs e)
        {
            // https://msdn.microsoft.com/en-us/library/cy37t14y(v=vs.80).aspx

            ToolStripMenuItem groupMenuItem;
            foreach (ToolStripItem itemWhenFinishedSub in whenFinishedToolStripMenuItem.DropDownItems)
            {
                ToolStripMenuItem subMenuItem = itemWhenFinishedSub as ToolStripMenuItem;
                if (subMenuItem != null)
                {
                    subMenuItem.Checked = false;
                }
            }

            groupMenuItem = sender as ToolStripMenuItem;
            if (groupMenuItem != null)
            {
                groupMenuItem.Checked = true;
            }
        }

        /// <summary>
        /// Startup handler: the window is fully set up by LoadMainForm before the update check
        /// starts.
        /// </summary>
        private void HandleStartupCheckVersion(object sender, EventArgs e)
        {
            LoadMainForm();

            UpdateHelper.InitializeCheckVersion();
        }
    }
}
