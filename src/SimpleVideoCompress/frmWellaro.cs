/*
 * Shows a borderless registration dialog. OK sends the typed key to
 * ActivationClient.ActivateOnline and closes with DialogResult OK only when that returns true; a
 * false result leaves the form open with the key kept. Purchase reshows a live frmPurchase
 * instance and then closes. The static Instance field holds the most recently constructed form.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Activation;

namespace SimpleVideoCompress
{
	public class frmWellaro : CustomForm
	{
		private Label label1;
		private Button btnOk;
		private Label label2;
		public TextBox txtRegistrationKey;
		private Button btnPurchase;
		private Label lblCurVersion;
		private IContainer components = null;
		public frmWellaro()
		{
			InitializeComponent();
			Instance= this;
		}

		public static frmWellaro Instance = null;
		private void btnOk_Click(object sender,System.EventArgs e)
		{
			bool yup = ActivationClient.ActivateOnline(txtRegistrationKey.Text);
			if(yup)
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		private void btnPurchase_Click(object sender,System.EventArgs e)
		{
			if(frmPurchase.Instance != null && !frmPurchase.Instance.IsDisposed)
			{
				frmPurchase.Instance.Show();
			}
			Close();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			// The border style is None, so a gray frame inset by 2 pixels is drawn by hand.
			e.Graphics.DrawRectangle(Pens.Gray,new Rectangle(2,2,Width-4,Height-4));
		}

		private void frmWellaro_Load(object sender,System.EventArgs e)
		{
			lblCurVersion.Text = AppUtilities.ProductCode;
			// This centres the label horizontally: with Width 400 and a label width of 100, Left
			// becomes 150.
			lblCurVersion.Left = Width/2-lblCurVersion.Width/2;
		}

		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(frmWellaro));
			label1 = new Label();
			txtRegistrationKey = new TextBox();
			btnOk = new Button();
			label2 = new Label();
			btnPurchase = new Button();
			lblCurVersion = new Label();
			SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(label1,"label1");
			label1.BackColor = Color.Transparent;
			label1.ForeColor = Color.DarkBlue;
			label1.Name = "label1";
			// 
			// txtRegistrationKey
			// 
			resources.ApplyResources(txtRegistrationKey,"txtRegistrationKey");
			txtRegistrationKey.Name = "txtRegistrationKey";
			// 
			// btnOk
			// 
			resources.ApplyResources(btnOk,"btnOk");
			btnOk.Name = "btnOk";
			btnOk.Click += new System.EventHandler(btnOk_Click);
			// 
			// label2
			// 
			resources.ApplyResources(label2,"label2");
			label2.BackColor = Color.Transparent;
			label2.ForeColor = Color.DarkBlue;
			label2.Name = "label2";
			// 
			// btnPurchase
			// 
			resources.ApplyResources(btnPurchase,"btnPurchase");
			btnPurchase.Name = "btnPurchase";
			btnPurchase.Click += new System.EventHandler(btnPurchase_Click);
			// 
			// lblCurVersion
			// 
			resources.ApplyResources(lblCurVersion,"lblCurVersion");
			lblCurVersion.BackColor = Color.Transparent;
			lblCurVersion.ForeColor = Color.DarkBlue;
			lblCurVersion.Name = "lblCurVersion";
			// 
			// frmWellaro
			// 
			resources.ApplyResources(this,"$this");
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(lblCurVersion);
			Controls.Add(btnPurchase);
			Controls.Add(label2);
			Controls.Add(btnOk);
			Controls.Add(label1);
			Controls.Add(txtRegistrationKey);
			FormBorderStyle = FormBorderStyle.None;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "frmWellaro";
			ShowInTaskbar = true;
			Load += new System.EventHandler(frmWellaro_Load);
			ResumeLayout(false);
			PerformLayout();

		}
	}
}
