/*
 * Restores and saves the main window's geometry and user options through application settings,
 * fills and exports the file list in FileTable, and answers menu, toolbar and tray events.
 * LoadWindowState applies the saved geometry, clamps it and then shows the form. On closing,
 * SaveSettingsOnClose writes the current control states and then the geometry through
 * SaveWindowState, and after the form has closed KillBackgroundProcesses ends the running
 * processes. Imports pass each path to AddFile, while export and the analysis properties read the
 * FFMPEGInfo object stored in each FileTable row. Many option handlers write straight into
 * Properties.Settings.Default, which SaveSettingsOnClose saves.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using LumenWorks.Framework.IO.Csv;
using System.Reflection.Emit;
using System.Drawing.Text;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography;
using Activation;
using static Global;

namespace SimpleVideoCompress
{
    public partial class frmMain : CustomForm
    {
        /// <summary>
        /// A stored value of -1 means there is no saved value, so the form keeps its designer size
        /// or position for that property.
        /// </summary>
        private void LoadWindowState()
        {
            // For a maximized window the stored bounds are skipped and only the maximized state is
            // applied, though the clamps below still run.
            if (Properties.Settings.Default.Maximized)
                WindowState = FormWindowState.Maximized;
            else
            {
                if (Properties.Settings.Default.Width != -1)
                    this.Width = Properties.Settings.Default.Width;
                if (Properties.Settings.Default.Height != -1)
                    this.Height = Properties.Settings.Default.Height;
                if (Properties.Settings.Default.Left != -1)
                    this.Left = Properties.Settings.Default.Left;
                if (Properties.Settings.Default.Top != -1)
                    this.Top = Properties.Settings.Default.Top;
            }
            // The clamps keep a restored window usable. For example, a saved Left of -1200 from a
            // removed monitor is applied and then raised to 0, and a saved Width of 120 becomes
            // 300.
            if (this.Width < 300)
                this.Width = 300;
            if (this.Height < 300)
                this.Height = 300;
            if (this.Top < 0)
                this.Top = 0;
            if (this.Left < 0)
                this.Left = 0;

            // The form is shown and brought to the front only after its geometry is set, so it
            // first appears at the restored place.
            this.Show();
            this.BringToFront();
            Visible = true;
        }

        private void SaveWindowState()
        {
            // A minimized form's bounds do not describe its normal window, so nothing is written
            // and the previously saved values remain.
            if (WindowState != FormWindowState.Minimized)
            {
                Properties.Settings.Default.Maximized = WindowState == FormWindowState.Maximized;
                Properties.Settings.Default.Left = this.Left;
                Properties.Settings.Default.Top = this.Top;
                Properties.Settings.Default.Width = this.Width;
                Properties.Settings.Default.Height = this.Height;
                Properties.Settings.Default.Save();
            }
        }

        private void SetActionsEnabled(bool state)
        {
            stopToolButton.Enabled = state;
            startToolButton.Enabled = state;
            actionButton.Enabled = state;
        }

        private void SaveSettingsOnClose(object sender, FormClosingEventArgs e)
        {
            // The index stays -1 when no entry is checked, which is what gets stored in that case.
            int index = -1;
            for (int i = 0; i < whenFinishedToolStripMenuItem.DropDownItems.Count; i++)
            {
                // Separators are counted but never checked, so the index restores the same entry.
                ToolStripMenuItem item = whenFinishedToolStripMenuItem.DropDownItems[i] as ToolStripMenuItem;
                if (item != null && item.Checked)
                {
                    index = i;
                    break;
                }
            }
            Properties.Settings.Default.WhenFinishedIndex = index;
            // The combo index is stored as-is, so restoring it needs the same item order in the
            // combo box.
            Properties.Settings.Default.CompressionMode = compressionModeComboBox.SelectedIndex;

            Properties.Settings.Default.VideoSize = outputSizeComboBox.Text;
            Properties.Settings.Default.PreserveFileCreationDate = preserveCreationDateMenuItem.Checked;
            Properties.Settings.Default.PreserveLastModificationDate = preserveModificationDateMenuItem.Checked;
            // The codec is stored as 0 for the primary radio button and 1 otherwise, the same
            // values the two codec handlers write.
            Properties.Settings.Default.VideoCodec = primaryCodecRadioButton.Checked ? 0 : 1;
            Properties.Settings.Default.Save();

            // In console mode only the options are saved, not the window geometry.
            if (!AppUtilities.ConsoleMode)
                SaveWindowState();
        }

        private void KillBackgroundProcesses(object sender, FormClosedEventArgs e)
        {
            // Each Kill has its own try, so an exception from the first process, for example one
            // that was never started or has already exited, does not stop the second from being
            // killed.
            try
            {
                psFFMpeg.Kill();
            }
            catch { }
            try
            {
                videoPlayer.FfmpegProcess.Kill();
            }
            catch { }
        }

        #region Add Files
        private void OnOpenFileListClick(object sender, EventArgs e)
        {
            openFileDialog.Multiselect = false;
            openFileDialog.Filter = "Text File (List of Movies) (*.txt)|*.txt";
            openFileDialog.FileName = "";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The current directory is switched to the list's folder so GetFullPath resolves
                // relative lines against the list's location. For example, a list in D:\Videos
                // with the line "clips\a.mp4" yields D:\Videos\clips\a.mp4.
                string dir = Environment.CurrentDirectory;
                try
                {
                    Environment.CurrentDirectory = Path.GetDirectoryName(openFileDialog.FileName);

                    // The reader uses the system default encoding, but a byte-order mark at the
                    // start of the file takes precedence over it.
                    using (StreamReader sr = new StreamReader(openFileDialog.FileName, Encoding.Default, true))
                    {
                        string strLine = null;
                        while (null != (strLine = sr.ReadLine()))
                        {
                            try
                            {
                                // Path.GetFullPath throws on a blank or malformed line; the
                                // per-line catch reports it and the import goes on.
                                string file = Path.GetFullPath(strLine);
                                AddFile(file);
                            }
                            catch (Exception ex)
                            {
                                AppUtilities.ShowError(GetMultiLanguage("Not_able_to_add"), ex);
                            }
                        }
                    }
                }
                finally
                {
                    // The caller's working directory is restored even when reading the list
                    // throws.
                    Environment.CurrentDirectory = dir;
                }
            }
        }

        private void OnImportCsvClick(object sender, EventArgs e)
        {
            frmImportCSV frmImportCSV = new frmImportCSV();
            // The dialog forms do the import themselves, using the path the user entered, only
            // after the user confirms with OK.
            if (frmImportCSV.ShowDialog() == DialogResult.OK)
            {
                frmImportCSV.ImportCSV(frmImportCSV.txtFilepath.Text);
            }
        }   

        private void OnImportExcelClick(object sender, EventArgs e)
        {
            frmImportExcel frmImportExcel = new frmImportExcel();
            if (frmImportExcel.ShowDialog() == DialogResult.OK)
            {
                frmImportExcel.ImportListExcel(frmImportExcel.txtFilepath.Text);
            }
        }

        private void OnEditFileListClick(object sender, EventArgs e)
        {
            // The current paths are joined with one path per line, so the editor shows the list in
            // the same format the text list files use.
            string OriFiles = "";
            for (int i = 0; i < FileTable.Rows.Count; i++)
            {
                FFMPEGInfo info = (FFMPEGInfo)FileTable.Rows[i]["FFMPEGInfo"];
                OriFiles = OriFiles + info.Filepath + System.Environment.NewLine;
            }
            frmMultipleFiles frmMultiFiles = new frmMultipleFiles(false, OriFiles);
            if (frmMultiFiles.ShowDialog() == DialogResult.OK)
            {
                // On OK the table is rebuilt entirely from the edited text through AddFile, so
                // paths removed from the text lose their rows. Cancelling leaves the table
                // unchanged.
                FileTable.Rows.Clear();
                for (int i = 0; i < frmMultiFiles.txtFiles.Lines.Length; i++)
                    AddFile(frmMultiFiles.txtFiles.Lines[i]);
            }
        }

        #endregion
        #region Export_LIST
        private void OnExportListClick(object sender, EventArgs e)
        {
            // With an empty table the user gets a message and no dialog is shown.
            if (FileTable.Rows.Count == 0)
            {
                AppUtilities.ShowMessage(GetMultiLanguage("There_are_no_files"));
                return;
            }
            saveFileDialog.FileName = "";
            saveFileDialog.Filter = "Text File (List of Movies) (*.txt)|*.txt";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The append flag is false, so an existing file is overwritten. One path per line
                // in the default encoding matches what OnOpenFileListClick reads back.
                using (StreamWriter sw = new StreamWriter(saveFileDialog.FileName, false, Encoding.Default))
                {
                    for (int i = 0; i < FileTable.Rows.Count; i++)
                    {
                        FFMPEGInfo info = (FFMPEGInfo)FileTable.Rows[i]["FFMPEGInfo"];
                        sw.WriteLine(info.Filepath);
                    }
                }
            }
        }
        #endregion
        #region Analysis
        public int CurrentTotalJoinDuration
        {
            get {
                // The sum adds the "Join duration" cell of every row, for example rows of 10, 20
                // and 30 give 60. The cast requires each cell to hold a boxed int, and an empty
                // table gives 0.
                int JoinDurationSum = 0;
                for (int i = 0; i < FileTable.Rows.Count; i++)
                {
                    int JoinDuration= (int)FileTable.Rows[i]["Join duration"];
                    JoinDurationSum += JoinDuration;
                }
                return JoinDurationSum;
            }
        }
        
        public string CurrentFirstFilepath
        {
            get
            {
                // This returns the first row's path, or an empty string when the table has no
                // rows.
                if (FileTable.Rows.Count > 0)
                {
                    FFMPEGInfo info = (FFMPEGInfo)FileTable.Rows[0]["FFMPEGInfo"];
                    return info.Filepath;
                }
                else
                    return "";
            }
        }
        #endregion
        private void OnOptionsClick(object sender, EventArgs e)
        {
            frmOptions frmOptions = new frmOptions();
            frmOptions.ShowDialog();
        }

        private void OnSelectAllClick(object sender, EventArgs e)
        {
            dgVideo.SelectAll();
        }

        private void OnClearSelectionClick(object sender, EventArgs e)
        {
            dgVideo.ClearSelection();
        }

        private void OnInvertSelectionClick(object sender, EventArgs e)
        {
            // Each grid row's selection flag is flipped, so selected rows become unselected and
            // the rest become selected.
            for (int i = 0; i < this.dgVideo.Rows.Count; i++)
            {
                this.dgVideo.Rows[i].Selected = !this.dgVideo.Rows[i].Selected;
            }
        }

        private void OnPlaceholderClick(object sender, EventArgs e)
        {

        }

        private void OnCompressionModeChanged(object sender, EventArgs e)
        {
            // The combo index and the track bar value mirror each other in reverse as value = 12 -
            // index. For example, index 0 maps to 12 and index 12 maps to 0, so the combo needs 13
            // entries and the bar a range of 0 to 12.
            compressionTrackBar.Value = 12 - compressionModeComboBox.SelectedIndex;
        }

        private void OnCompressionTrackChanged(object sender, EventArgs e)
        {
            // When the mirrored control already holds the computed value, setting it again raises
            // no change event, so the two handlers stop calling each other.
            compressionModeComboBox.SelectedIndex = 12 - compressionTrackBar.Value;
        }

        private void OnOutputPathClick(object sender, EventArgs e)
        {
            frmOutputFilepath frmOutputFilepath = new frmOutputFilepath();
            frmOutputFilepath.ShowDialog();
        }

        private void OnHomepageClick(object sender, EventArgs e)
        {
            Process.Start("http://www.vendor.example/simplevideocompress/");
        }

        private void OnRegisterClick(object sender, EventArgs e)
        {
            frmWellaro frmWellaro = new frmWellaro();
            frmWellaro.ShowDialog();
        }

        private void OnUse64BitFfmpegClick(object sender, EventArgs e)
        {
            // The two bitness items are kept mutually exclusive, and the setting records 1 for the
            // 64-bit item and 2 for the 32-bit item.
            ffmpeg64BitMenuItem.Checked = true;
            ffmpeg32BitMenuItem.Checked = false;
            Properties.Settings.Default.FFMPEG64Bit = 1;
        }

        private void OnUse32BitFfmpegClick(object sender, EventArgs e)
        {
            ffmpeg64BitMenuItem.Checked = false;
            ffmpeg32BitMenuItem.Checked = true;
            Properties.Settings.Default.FFMPEG64Bit = 2;
        }

        private void OnPreserveCreationDateClick(object sender, EventArgs e)
        {
            // The check mark is flipped here and its new state is copied into the setting.
            preserveCreationDateMenuItem.Checked = !preserveCreationDateMenuItem.Checked;
            Properties.Settings.Default.PreserveFileCreationDate = preserveCreationDateMenuItem.Checked;
        }

        private void OnPreserveModificationDateClick(object sender, EventArgs e)
        {
            preserveModificationDateMenuItem.Checked = !preserveModificationDateMenuItem.Checked;
            Properties.Settings.Default.PreserveLastModificationDate = preserveModificationDateMenuItem.Checked;
        }

        private void OnCopyExifClick(object sender, EventArgs e)
        {
            Properties.Settings.Default.CopyEXIF = copyExifMenuItem.Checked;
        }

        private void OnSpacerClick(object sender, EventArgs e)
        {

        }

        private void OnMuteCheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.MuteAudio = muteCheckBox.Checked;
            // The speaker image follows the checkbox and switches to the muted icon while it is
            // checked.
            volumePictureBox.Image = muteCheckBox.Checked ? Icons.volume_black_24_mute : Icons.volume_black_24;
        }

        private void OnVolumePictureClick(object sender, EventArgs e)
        {
            // Clicking the speaker image flips the mute checkbox and updates the setting and the
            // icon to match.
            muteCheckBox.Checked = !muteCheckBox.Checked;
            Properties.Settings.Default.MuteAudio = muteCheckBox.Checked;
            volumePictureBox.Image = muteCheckBox.Checked ? Icons.volume_black_24_mute : Icons.volume_black_24;
        }

        private void OnMinimizeToTrayClick(object sender, EventArgs e)
        {
            // This flips the setting that OnResizeMinimizeToTray reads, and the menu check is
            // flipped alongside it.
            Properties.Settings.Default.MinimizeToSystemTray = !Properties.Settings.Default.MinimizeToSystemTray;
            minimizeToTrayMenuItem.Checked = !minimizeToTrayMenuItem.Checked;
        }

        private void OnTrayIconMouseClick(object sender, MouseEventArgs e)
        {
            // Restoring from the tray hides the icon and puts the form back into the taskbar in
            // its normal, sizable state.
            trayIcon.Visible = false;
            ShowInTaskbar = true;
            Show();
            Invalidate();
            WindowState = FormWindowState.Normal;
            FormBorderStyle = FormBorderStyle.Sizable;
            Visible = true;
        }
      
        private void OnResizeMinimizeToTray(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.MinimizeToSystemTray)
            {
                // The tray icon is made visible and the form hidden only on the first resize that
                // finds the form minimized. Once the icon is visible, later resize events change
                // nothing.
                if (WindowState == FormWindowState.Minimized && !trayIcon.Visible)
                {
                    trayIcon.Visible = true;
                    Visible = false;
                    Hide();
                }
            }
        }

        private void OnPrimaryCodecChecked(object sender, EventArgs e)
        {
            // CheckedChanged fires both for the button losing the check and for the one gaining
            // it, so this test lets only the newly checked button write the codec value.
            if (primaryCodecRadioButton.Checked)
            {           
                Properties.Settings.Default.VideoCodec = 0;          
            }
        }

        private void OnSecondaryCodecChecked(object sender, EventArgs e)
        {
            if (secondaryCodecRadioButton.Checked)
            {
                Properties.Settings.Default.VideoCodec = 1;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The designer components container is disposed only on an explicit dispose, before
            // the base form releases its own resources.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
