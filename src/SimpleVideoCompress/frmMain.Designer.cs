using System.Windows.Forms;

namespace SimpleVideoCompress
{
    partial class frmMain
    {
        private System.ComponentModel.IContainer components = null;

        private MenuStrip mainMenuStrip;
        private ToolStripMenuItem fileMenu;
        private ToolStripMenuItem editMenu;
        private ToolStripMenuItem outputMenu;
        private ToolStripMenuItem optionsMenu;
        private ToolStripMenuItem toolsMenu;
        private ToolStripMenuItem languageMenu;
        private ToolStripMenuItem helpMenu;
        private ToolStripMenuItem ffmpeg64BitMenuItem;
        private ToolStripMenuItem ffmpeg32BitMenuItem;
        private ToolStripMenuItem preserveCreationDateMenuItem;
        private ToolStripMenuItem preserveModificationDateMenuItem;
        private ToolStripMenuItem copyExifMenuItem;
        private ToolStripMenuItem minimizeToTrayMenuItem;
        private ToolStripMenuItem whenFinishedToolStripMenuItem;
        private ToolStripMenuItem languages1ToolStripMenuItem;
        private ToolStripMenuItem languages2ToolStripMenuItem;
        private ToolStrip toolStrip;
        private ToolStripButton startToolButton;
        private ToolStripButton stopToolButton;
        private ToolStripLabel toolSpacer;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel conversionStatusLabel;
        private ToolStripStatusLabel statusSpacer;
        private SplitContainer splitContainer;
        public DataGridView dgVideo;
        private GroupBox compressionGroupBox;
        private Label compressionModeLabel;
        private ComboBox compressionModeComboBox;
        private TrackBar compressionTrackBar;
        private Label outputSizeLabel;
        private ComboBox outputSizeComboBox;
        private RadioButton primaryCodecRadioButton;
        private RadioButton secondaryCodecRadioButton;
        private CheckBox muteCheckBox;
        private PictureBox volumePictureBox;
        private Button actionButton;
        private Label lblPrice;
        private Label computerIdLabel;
        private LinkLabel linkLblFeedback;
        private GroupBox playerGroupBox;
        private PictureBox videoPictureBox;
        private MediaSlider.MediaSlider barVid;
        private Label lblDuration;
        private GlowButton.GlowButton btnFastBackward;
        private GlowButton.GlowButton buttonPlayPause;
        private GlowButton.GlowButton btnStop;
        private GlowButton.GlowButton btnFastForward;
        private GlowButton.GlowButton btnMute;
        private MediaSlider.MediaSlider volumeSlider;
        private NotifyIcon trayIcon;
        private Timer conversionTimer;
        private System.ComponentModel.BackgroundWorker conversionWorker;
        private OpenFileDialog openFileDialog;
        private SaveFileDialog saveFileDialog;

        /// <summary>
        /// Builds a menu item; a null handler leaves it without a click action.
        /// </summary>
        private static ToolStripMenuItem NewMenuItem(string text, System.EventHandler handler)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            if (handler != null)
                item.Click += handler;
            return item;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mainMenuStrip = new MenuStrip();
            this.toolStrip = new ToolStrip();
            this.statusStrip = new StatusStrip();
            this.splitContainer = new SplitContainer();
            this.dgVideo = new DataGridView();
            this.compressionGroupBox = new GroupBox();
            this.playerGroupBox = new GroupBox();
            this.trayIcon = new NotifyIcon(this.components);
            this.conversionTimer = new Timer(this.components);
            this.conversionWorker = new System.ComponentModel.BackgroundWorker();
            this.openFileDialog = new OpenFileDialog();
            this.saveFileDialog = new SaveFileDialog();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenuStrip
            // 
            this.fileMenu = NewMenuItem("&File", null);
            this.fileMenu.DropDownItems.AddRange(new ToolStripItem[] {
                NewMenuItem("Open list of videos (text file)...", this.OnOpenFileListClick),
                NewMenuItem("Edit list as text...", this.OnEditFileListClick),
                NewMenuItem("Import CSV...", this.OnImportCsvClick),
                NewMenuItem("Import Excel...", this.OnImportExcelClick),
                NewMenuItem("Export list of videos...", this.OnExportListClick),
                new ToolStripSeparator(),
                NewMenuItem("Exit", this.ExitApplication)});
            this.editMenu = NewMenuItem("&Edit", null);
            this.editMenu.DropDownItems.AddRange(new ToolStripItem[] {
                NewMenuItem("Select all", this.OnSelectAllClick),
                NewMenuItem("Clear selection", this.OnClearSelectionClick),
                NewMenuItem("Invert selection", this.OnInvertSelectionClick)});
            this.outputMenu = NewMenuItem("&Output", null);
            this.outputMenu.DropDownItems.AddRange(new ToolStripItem[] {
                NewMenuItem("Output folder...", this.OnOutputPathClick),
                new ToolStripSeparator(),
                NewMenuItem("Copy output path", this.CopyOutputPathToClipboard),
                NewMenuItem("Video information", this.ShowVideoInfo),
                NewMenuItem("Play output video", this.PlayOutputVideo)});
            this.ffmpeg64BitMenuItem = NewMenuItem("Use 64-bit FFmpeg", this.OnUse64BitFfmpegClick);
            this.ffmpeg32BitMenuItem = NewMenuItem("Use 32-bit FFmpeg", this.OnUse32BitFfmpegClick);
            this.preserveCreationDateMenuItem = NewMenuItem("Preserve file creation date", this.OnPreserveCreationDateClick);
            this.preserveModificationDateMenuItem = NewMenuItem("Preserve last modification date", this.OnPreserveModificationDateClick);
            this.copyExifMenuItem = NewMenuItem("Copy EXIF tags", this.OnCopyExifClick);
            this.copyExifMenuItem.CheckOnClick = true;
            this.minimizeToTrayMenuItem = NewMenuItem("Minimize to system tray", this.OnMinimizeToTrayClick);
            this.whenFinishedToolStripMenuItem = NewMenuItem("When finished", null);
            this.optionsMenu = NewMenuItem("O&ptions", null);
            this.optionsMenu.DropDownItems.AddRange(new ToolStripItem[] {
                NewMenuItem("Options...", this.OnOptionsClick),
                NewMenuItem("Preferences", this.ShowPreferences),
                new ToolStripSeparator(),
                this.ffmpeg64BitMenuItem,
                this.ffmpeg32BitMenuItem,
                new ToolStripSeparator(),
                this.preserveCreationDateMenuItem,
                this.preserveModificationDateMenuItem,
                this.copyExifMenuItem,
                this.minimizeToTrayMenuItem,
                new ToolStripSeparator(),
                this.whenFinishedToolStripMenuItem});
            this.toolsMenu = NewMenuItem("&Tools", null);
            this.toolsMenu.DropDownItems.AddRange(new ToolStripItem[] {
                NewMenuItem("History", this.ShowHistory),
                NewMenuItem("Queue", this.ShowQueue),
                NewMenuItem("Statistics", this.ShowStatistics),
                NewMenuItem("Logs", this.ShowLogs)});
            this.languages1ToolStripMenuItem = NewMenuItem("Languages", null);
            this.languages2ToolStripMenuItem = NewMenuItem("More languages", null);
            this.languageMenu = NewMenuItem("&Language", null);
            this.languageMenu.DropDownItems.AddRange(new ToolStripItem[] {
                this.languages1ToolStripMenuItem,
                this.languages2ToolStripMenuItem});
            this.helpMenu = NewMenuItem("&Help", null);
            this.helpMenu.DropDownItems.AddRange(new ToolStripItem[] {
                NewMenuItem("Manual", this.OpenManual),
                NewMenuItem("Homepage", this.OnHomepageClick),
                NewMenuItem("Website", this.OpenWebsite),
                NewMenuItem("Support", this.OpenSupportPage),
                NewMenuItem("Feedback", this.OpenFeedbackPage),
                NewMenuItem("Search online", this.OpenFeedbackWithComputerId),
                NewMenuItem("Donate", this.OpenDonationPage),
                new ToolStripSeparator(),
                NewMenuItem("Check for updates", this.OnCheckForUpdatesClick),
                NewMenuItem("Register...", this.OnRegisterClick),
                NewMenuItem("About", this.ShowAboutDialog)});
            this.mainMenuStrip.Items.AddRange(new ToolStripItem[] {
                this.fileMenu, this.editMenu, this.outputMenu, this.optionsMenu, this.toolsMenu, this.languageMenu, this.helpMenu});
            this.mainMenuStrip.Name = "mainMenuStrip";
            // 
            // toolStrip
            // 
            this.startToolButton = new ToolStripButton("Compress", global::Activation.Icons.compress2, this.tsbCompressVideos_Click);
            this.startToolButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.stopToolButton = new ToolStripButton("Stop", global::Activation.Icons.stop, this.OnStopClick);
            this.stopToolButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.toolSpacer = new ToolStripLabel("", null, false, this.OnSpacerClick);
            this.toolStrip.Items.AddRange(new ToolStripItem[] { this.startToolButton, this.stopToolButton, this.toolSpacer });
            this.toolStrip.Name = "toolStrip";
            // 
            // statusStrip
            // 
            this.conversionStatusLabel = new ToolStripStatusLabel("Compressing...");
            this.conversionStatusLabel.Visible = false;
            this.statusSpacer = new ToolStripStatusLabel("");
            this.statusSpacer.Spring = true;
            this.statusSpacer.Click += new System.EventHandler(this.OnPlaceholderClick);
            this.statusStrip.Items.AddRange(new ToolStripItem[] { this.conversionStatusLabel, this.statusSpacer });
            this.statusStrip.Name = "statusStrip";
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.FixedPanel = FixedPanel.Panel2;
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Panel1.Controls.Add(this.dgVideo);
            this.splitContainer.Panel2.Controls.Add(this.playerGroupBox);
            this.splitContainer.Panel2.Controls.Add(this.compressionGroupBox);
            this.splitContainer.Size = new System.Drawing.Size(900, 560);
            this.splitContainer.SplitterDistance = 560;
            // 
            // dgVideo
            // 
            this.dgVideo.AllowUserToAddRows = false;
            this.dgVideo.AllowUserToDeleteRows = true;
            this.dgVideo.AutoGenerateColumns = false;
            this.dgVideo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgVideo.Columns.AddRange(new DataGridViewColumn[] {
                new DataGridViewTextBoxColumn() { DataPropertyName = "File", HeaderText = "File", FillWeight = 300 },
                new DataGridViewTextBoxColumn() { DataPropertyName = "Size", HeaderText = "Size" },
                new DataGridViewTextBoxColumn() { DataPropertyName = "Duration", HeaderText = "Duration" }});
            this.dgVideo.Dock = DockStyle.Fill;
            this.dgVideo.Name = "dgVideo";
            this.dgVideo.ReadOnly = true;
            this.dgVideo.RowHeadersVisible = false;
            this.dgVideo.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // 
            // compressionGroupBox
            // 
            this.compressionModeLabel = new Label();
            this.compressionModeComboBox = new ComboBox();
            this.compressionTrackBar = new TrackBar();
            this.outputSizeLabel = new Label();
            this.outputSizeComboBox = new ComboBox();
            this.primaryCodecRadioButton = new RadioButton();
            this.secondaryCodecRadioButton = new RadioButton();
            this.muteCheckBox = new CheckBox();
            this.volumePictureBox = new PictureBox();
            this.actionButton = new Button();
            this.lblPrice = new Label();
            this.computerIdLabel = new Label();
            this.linkLblFeedback = new LinkLabel();
            this.compressionModeLabel.Text = "Compression mode:";
            this.compressionModeLabel.Location = new System.Drawing.Point(10, 20);
            this.compressionModeLabel.AutoSize = true;
            this.compressionModeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.compressionModeComboBox.Location = new System.Drawing.Point(10, 40);
            this.compressionModeComboBox.Size = new System.Drawing.Size(300, 21);
            this.compressionModeComboBox.SelectedIndexChanged += new System.EventHandler(this.OnCompressionModeChanged);
            this.compressionTrackBar.Minimum = 1;
            this.compressionTrackBar.Maximum = 12;
            this.compressionTrackBar.Value = 12;
            this.compressionTrackBar.Location = new System.Drawing.Point(10, 66);
            this.compressionTrackBar.Size = new System.Drawing.Size(300, 45);
            this.compressionTrackBar.Scroll += new System.EventHandler(this.OnCompressionTrackChanged);
            this.outputSizeLabel.Text = "Video size (WxH or N%, empty keeps the size):";
            this.outputSizeLabel.Location = new System.Drawing.Point(10, 112);
            this.outputSizeLabel.AutoSize = true;
            this.outputSizeComboBox.DropDownStyle = ComboBoxStyle.DropDown;
            this.outputSizeComboBox.Location = new System.Drawing.Point(10, 132);
            this.outputSizeComboBox.Size = new System.Drawing.Size(140, 21);
            this.primaryCodecRadioButton.Text = "x264";
            this.primaryCodecRadioButton.Location = new System.Drawing.Point(10, 162);
            this.primaryCodecRadioButton.Size = new System.Drawing.Size(70, 22);
            this.primaryCodecRadioButton.CheckedChanged += new System.EventHandler(this.OnPrimaryCodecChecked);
            this.secondaryCodecRadioButton.Text = "x265";
            this.secondaryCodecRadioButton.Location = new System.Drawing.Point(90, 162);
            this.secondaryCodecRadioButton.Size = new System.Drawing.Size(70, 22);
            this.secondaryCodecRadioButton.CheckedChanged += new System.EventHandler(this.OnSecondaryCodecChecked);
            this.volumePictureBox.Location = new System.Drawing.Point(170, 162);
            this.volumePictureBox.Size = new System.Drawing.Size(24, 24);
            this.volumePictureBox.Click += new System.EventHandler(this.OnVolumePictureClick);
            this.muteCheckBox.Text = "Mute audio";
            this.muteCheckBox.Location = new System.Drawing.Point(198, 162);
            this.muteCheckBox.Size = new System.Drawing.Size(110, 22);
            this.muteCheckBox.CheckedChanged += new System.EventHandler(this.OnMuteCheckedChanged);
            this.actionButton.Text = "Compress";
            this.actionButton.Location = new System.Drawing.Point(10, 192);
            this.actionButton.Size = new System.Drawing.Size(120, 28);
            this.actionButton.Click += new System.EventHandler(this.tsbCompressVideos_Click);
            this.lblPrice.Text = "Price";
            this.lblPrice.Location = new System.Drawing.Point(140, 198);
            this.lblPrice.AutoSize = true;
            this.computerIdLabel.Location = new System.Drawing.Point(10, 226);
            this.computerIdLabel.AutoSize = true;
            this.linkLblFeedback.Text = "Feedback";
            this.linkLblFeedback.Location = new System.Drawing.Point(240, 226);
            this.linkLblFeedback.AutoSize = true;
            this.linkLblFeedback.LinkClicked += new LinkLabelLinkClickedEventHandler(this.OpenFeedbackPage);
            this.compressionGroupBox.Controls.AddRange(new Control[] {
                this.compressionModeLabel, this.compressionModeComboBox, this.compressionTrackBar, this.outputSizeLabel,
                this.outputSizeComboBox, this.primaryCodecRadioButton, this.secondaryCodecRadioButton, this.volumePictureBox,
                this.muteCheckBox, this.actionButton, this.lblPrice, this.computerIdLabel, this.linkLblFeedback});
            this.compressionGroupBox.Dock = DockStyle.Top;
            this.compressionGroupBox.Size = new System.Drawing.Size(330, 250);
            this.compressionGroupBox.Text = "Compression";
            // 
            // playerGroupBox
            // 
            this.videoPictureBox = new PictureBox();
            this.barVid = new MediaSlider.MediaSlider();
            this.lblDuration = new Label();
            this.btnFastBackward = new GlowButton.GlowButton();
            this.buttonPlayPause = new GlowButton.GlowButton();
            this.btnStop = new GlowButton.GlowButton();
            this.btnFastForward = new GlowButton.GlowButton();
            this.btnMute = new GlowButton.GlowButton();
            this.volumeSlider = new MediaSlider.MediaSlider();
            this.videoPictureBox.BackColor = System.Drawing.Color.Black;
            this.videoPictureBox.Location = new System.Drawing.Point(10, 20);
            this.videoPictureBox.Size = new System.Drawing.Size(250, 150);
            this.barVid.Location = new System.Drawing.Point(10, 174);
            this.barVid.Size = new System.Drawing.Size(300, 30);
            this.barVid.Maximum = 0;
            this.lblDuration.Text = "00:00:00 / 00:00:00";
            this.lblDuration.Location = new System.Drawing.Point(10, 220);
            this.lblDuration.AutoSize = true;
            this.btnFastBackward.Text = "<<";
            this.btnFastBackward.Enabled = false;
            this.btnFastBackward.Location = new System.Drawing.Point(10, 242);
            this.btnFastBackward.Size = new System.Drawing.Size(40, 26);
            this.buttonPlayPause.Text = "Play";
            this.buttonPlayPause.Image = global::Activation.Icons.play;
            this.buttonPlayPause.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.buttonPlayPause.Location = new System.Drawing.Point(54, 242);
            this.buttonPlayPause.Size = new System.Drawing.Size(60, 26);
            this.btnStop.Text = "Stop";
            this.btnStop.Enabled = false;
            this.btnStop.Location = new System.Drawing.Point(118, 242);
            this.btnStop.Size = new System.Drawing.Size(50, 26);
            this.btnFastForward.Text = ">>";
            this.btnFastForward.Enabled = false;
            this.btnFastForward.Location = new System.Drawing.Point(172, 242);
            this.btnFastForward.Size = new System.Drawing.Size(40, 26);
            this.btnMute.Text = "Mute";
            this.btnMute.Location = new System.Drawing.Point(216, 242);
            this.btnMute.Size = new System.Drawing.Size(50, 26);
            this.volumeSlider.Maximum = 100;
            this.volumeSlider.Value = 100;
            this.volumeSlider.Location = new System.Drawing.Point(10, 274);
            this.volumeSlider.Size = new System.Drawing.Size(160, 30);
            this.playerGroupBox.Controls.AddRange(new Control[] {
                this.videoPictureBox, this.barVid, this.lblDuration, this.btnFastBackward, this.buttonPlayPause,
                this.btnStop, this.btnFastForward, this.btnMute, this.volumeSlider});
            this.playerGroupBox.Dock = DockStyle.Fill;
            this.playerGroupBox.Text = "Player";
            // 
            // trayIcon
            // 
            this.trayIcon.Icon = System.Drawing.SystemIcons.Application;
            this.trayIcon.Text = "Video compressor";
            this.trayIcon.Visible = false;
            this.trayIcon.MouseClick += new MouseEventHandler(this.OnTrayIconMouseClick);
            // 
            // conversionTimer
            // 
            this.conversionTimer.Interval = 1000;
            this.conversionTimer.Tick += new System.EventHandler(this.OnConversionTimerTick);
            // 
            // conversionWorker
            // 
            this.conversionWorker.WorkerReportsProgress = true;
            this.conversionWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.OnConversionWorkerDoWork);
            this.conversionWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.OnConversionWorkerProgressChanged);
            // 
            // frmMain
            // 
            this.ClientSize = new System.Drawing.Size(900, 620);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.mainMenuStrip);
            this.MainMenuStrip = this.mainMenuStrip;
            this.Name = "frmMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.HandleStartupCheckVersion);
            this.FormClosing += new FormClosingEventHandler(this.SaveSettingsOnClose);
            this.FormClosed += new FormClosedEventHandler(this.KillBackgroundProcesses);
            this.Resize += new System.EventHandler(this.OnResizeMinimizeToTray);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
