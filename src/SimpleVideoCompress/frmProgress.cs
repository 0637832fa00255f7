using System;
using System.Drawing;
using System.Windows.Forms;
using Activation;

namespace SimpleVideoCompress
{
    /// <summary>
    /// The progress of a batch: file n of m, the current output, the current file's and the whole
    /// batch's bars, the elapsed time, Pause/Resume and Stop.
    /// </summary>
    public class frmProgress : CustomForm
    {
        public static frmProgress Instance = null;

        public Label lblJoinNumber;
        public Label lblOutputFile;
        public Label lblTime;
        public ucTextProgressBar progressBar1;
        public ucTextProgressBar pbarTotal;
        public Button btnPause;
        public Button btnStop;
        public Timer timTime;
        /// <summary>
        /// The total bar's value when the current file started; the current file's progress is
        /// added on top of it.
        /// </summary>
        public int PreviousTotalProgress = 0;
        private int elapsedSeconds = 0;

        /// <param name="showTotal">whether the bar of the whole batch is shown</param>
        public frmProgress(bool showTotal)
        {
            Instance = this;
            Text = ComboItems.Translate("Compressing...");
            ClientSize = new Size(420, 170);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;

            lblJoinNumber = NewLabel(10, 10, 200);
            lblTime = NewLabel(220, 10, 190);
            lblTime.TextAlign = ContentAlignment.TopRight;
            lblOutputFile = NewLabel(10, 32, 400);
            progressBar1 = new ucTextProgressBar();
            progressBar1.Location = new Point(10, 56);
            progressBar1.Size = new Size(400, 20);
            pbarTotal = new ucTextProgressBar();
            pbarTotal.Location = new Point(10, 84);
            pbarTotal.Size = new Size(400, 20);
            pbarTotal.lblText = ComboItems.Translate("Total");
            pbarTotal.Visible = showTotal;
            btnPause = NewButton("Pause".ToLang(), Icons.media_pause, 220, btnPause_Click);
            btnStop = NewButton("Stop".ToLang(), Icons.stop, 320, btnStop_Click);
            Controls.AddRange(new Control[] { progressBar1, pbarTotal });

            timTime = new Timer();
            timTime.Interval = 1000;
            timTime.Tick += new EventHandler(timTime_Tick);
            lblTime.Text = Formatter.MakeTimeString(0);
        }

        private Label NewLabel(int x, int y, int width)
        {
            Label label = new Label();
            label.Location = new Point(x, y);
            label.Size = new Size(width, 18);
            Controls.Add(label);
            return label;
        }

        private Button NewButton(string text, System.Drawing.Image image, int x, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.Image = image;
            button.TextImageRelation = TextImageRelation.ImageBeforeText;
            button.Location = new Point(x, 126);
            button.Size = new Size(90, 30);
            button.Click += click;
            Controls.Add(button);
            return button;
        }

        private void timTime_Tick(object sender, EventArgs e)
        {
            elapsedSeconds++;
            lblTime.Text = Formatter.MakeTimeString(elapsedSeconds * 1000);
        }

        /// <summary>
        /// The batch call itself toggles between pausing and resuming while a batch runs.
        /// </summary>
        private void btnPause_Click(object sender, EventArgs e)
        {
            frmMain.Instance.ExecuteBatch(frmMain.Instance.lstBatchArgs, 0, 0);
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            frmMain.Instance.StopConversion();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            timTime.Enabled = false;
            if (Instance == this)
                Instance = null;
            base.OnFormClosed(e);
        }
    }
}
