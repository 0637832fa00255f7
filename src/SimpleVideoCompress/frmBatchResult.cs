/*
 * Shows the results of a batch run in a dialog. Its public tree views, labels and progress bars
 * are filled in by the caller. Each node in the success tree carries a file path in its Text,
 * which the double-click and context-menu handlers open, reveal in Explorer, copy or inspect. The
 * remove button deletes the path in the node's Tag. The mouse handlers keep SelectedNode matched
 * to the clicked node, because every menu action and the remove button read that property.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Activation;

namespace SimpleVideoCompress
{
	public class frmBatchResult : CustomForm
	{
		private System.Windows.Forms.Button btnCloseMe;
		private NiceLine niceLine4;
		public Label lblError;
		public Label label1;
		public Label label2;
		public TreeView tvSuccess;
		public TreeView tvFailed;
		private ContextMenuStrip cmsTreeView;
		private ToolStripMenuItem cmsPlay;
		private ToolStripMenuItem cmsFolder;
		private ToolStripMenuItem cmsCopy;
		private ToolStripMenuItem cmsDetails;
		public ucTextProgressBar pbarBefore;
		public Label label3;
		public Label lblBeforeSize;
		public Label lblAfterSize;
		public ucTextProgressBar pbarAfter;
		public Label label5;
		private System.Windows.Forms.Button btnRemoveSelected;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		public frmBatchResult()
		{
			InitializeComponent();
		}

		private void btnCloseMe_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult on a modal form closes it, and ShowDialog returns OK to the
			// caller.
			DialogResult = DialogResult.OK;
		}

		private void tvSuccess_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			// The node Text is taken as a full path, and the shell opens it with its associated
			// application.
			string file = e.Node.Text;
			Process.Start(file);
		}

		private void cmsTreeView_Opening(object sender, CancelEventArgs e)
		{
			// Cancelling here stops the menu from opening with no selection, so the menu handlers
			// below can dereference SelectedNode.
			if(tvSuccess.SelectedNode == null)
			{
				e.Cancel = true;
			}
		}

		private void cmsPlay_Click(object sender, EventArgs e)
		{
			string file = tvSuccess.SelectedNode.Text;
			Process.Start(file);
		}

		private void cmsFolder_Click(object sender, EventArgs e)
		{
			string file = tvSuccess.SelectedNode.Text;
			// Explorer's /Select switch opens the containing folder with the file highlighted. The
			// quotes keep a path with spaces as one argument.
			string select = string.Format("/Select,\"{0}\"",file);

			ProcessStartInfo startInfo = new ProcessStartInfo();
			startInfo.FileName = "Explorer.exe";
			startInfo.UseShellExecute = true;
			startInfo.Arguments = select;
			Process.Start(startInfo);
		}

		private void cmsCopy_Click(object sender, EventArgs e)
		{
			string file = tvSuccess.SelectedNode.Text;
			Clipboard.Clear();
			Clipboard.SetText(file);
		}

		private void cmsDetails_Click(object sender, EventArgs e)
		{
			string file = tvSuccess.SelectedNode.Text;
			frmVideoInfo info = new frmVideoInfo(file);
			info.ShowDialog();
		}

		/// <summary>
		/// Only the left button is handled here. A click on empty space clears the selection, so a
		/// later context menu is cancelled.
		/// </summary>
		private void tvSuccess_MouseDown(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				TreeViewHitTestInfo info=tvSuccess.HitTest(e.X,e.Y);
				if(info.Node != null)
				{
					tvSuccess.SelectedNode = info.Node;
				}
				else
				{
					tvSuccess.SelectedNode = null;
				}
			}
		}

		/// <summary>
		/// A TreeView does not select a node on right-click by itself, so this handler sets the
		/// selection for any button.
		/// </summary>
		private void tvSuccess_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			if( e.Node!= null)
			{
				tvSuccess.SelectedNode = e.Node;
			}
		}

		private void btnRemoveSelected_Click(object sender, EventArgs e)
		{
			DialogResult dr = AppUtilities.ConfirmYesNoDefaultNo(ComboItems.GetMsg("Frm_Batch_TS_Msg1"),ComboItems.GetMsg("Frm_Batch_TS_Msg2"));
			if(dr == DialogResult.Yes)
			{
				string errors="";
				// Deletes the source file of the selected node only, and removes that node.
				for(int i=0;i<tvSuccess.Nodes.Count;i++)
				{
					// Only the selected node gets past this check. With no selection, no node
					// matches and nothing is deleted.
					if(tvSuccess.Nodes[i] != tvSuccess.SelectedNode) continue;
					string file=tvSuccess.Nodes[i].Tag.ToString();
					// A missing file leaves the node in place and reports no error.
					if(File.Exists(file))
					{
						try
						{
							File.Delete(file);
							tvSuccess.Nodes[i].Remove();
							break;
						}
						catch(Exception ex)
						{
							// The failure is collected and shown at the end.
							errors += ComboItems.GetMsg("Frm_Batch_TS_Msg3") +"\r\n"+ file +"\r\n"+ ex.Message + "\r\n\r\n";
						}
					}
				}
				// The error dialog appears only when File.Delete threw.
				if(errors != string.Empty)
				{
					frmError info = new frmError(ComboItems.GetMsg("Frm_Batch_TS_Msg5"),errors);
					DialogResult res = info.ShowDialog(this);
				}
			}

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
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


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBatchResult));
			this.cmsTreeView = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.cmsPlay = new System.Windows.Forms.ToolStripMenuItem();
			this.cmsFolder = new System.Windows.Forms.ToolStripMenuItem();
			this.cmsCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.cmsDetails = new System.Windows.Forms.ToolStripMenuItem();
			this.lblAfterSize = new System.Windows.Forms.Label();
			this.pbarAfter = new SimpleVideoCompress.ucTextProgressBar();
			this.label5 = new System.Windows.Forms.Label();
			this.lblBeforeSize = new System.Windows.Forms.Label();
			this.pbarBefore = new SimpleVideoCompress.ucTextProgressBar();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.lblError = new System.Windows.Forms.Label();
			this.niceLine4 = new SimpleVideoCompress.NiceLine();
			this.btnCloseMe = new System.Windows.Forms.Button();
			this.tvFailed = new System.Windows.Forms.TreeView();
			this.tvSuccess = new System.Windows.Forms.TreeView();
			this.btnRemoveSelected = new System.Windows.Forms.Button();
			this.cmsTreeView.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmsTreeView
			// 
			this.cmsTreeView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmsPlay,
            this.cmsFolder,
            this.cmsCopy,
            this.cmsDetails});
			this.cmsTreeView.Name = "cmsTreeView";
			resources.ApplyResources(this.cmsTreeView, "cmsTreeView");
			this.cmsTreeView.Opening += new System.ComponentModel.CancelEventHandler(this.cmsTreeView_Opening);
			// 
			// cmsPlay
			// 
			this.cmsPlay.Image = global::Activation.Icons.flash;
			this.cmsPlay.Name = "cmsPlay";
			resources.ApplyResources(this.cmsPlay, "cmsPlay");
			this.cmsPlay.Click += new System.EventHandler(this.cmsPlay_Click);
			// 
			// cmsFolder
			// 
			this.cmsFolder.Image = global::Activation.Icons.folder;
			this.cmsFolder.Name = "cmsFolder";
			resources.ApplyResources(this.cmsFolder, "cmsFolder");
			this.cmsFolder.Click += new System.EventHandler(this.cmsFolder_Click);
			// 
			// cmsCopy
			// 
			this.cmsCopy.Image = global::Activation.Icons.copy;
			this.cmsCopy.Name = "cmsCopy";
			resources.ApplyResources(this.cmsCopy, "cmsCopy");
			this.cmsCopy.Click += new System.EventHandler(this.cmsCopy_Click);
			// 
			// cmsDetails
			// 
			this.cmsDetails.Image = global::Activation.Icons.information;
			this.cmsDetails.Name = "cmsDetails";
			resources.ApplyResources(this.cmsDetails, "cmsDetails");
			this.cmsDetails.Click += new System.EventHandler(this.cmsDetails_Click);
			// 
			// lblAfterSize
			// 
			this.lblAfterSize.BackColor = System.Drawing.Color.Transparent;
			this.lblAfterSize.ForeColor = System.Drawing.Color.DarkBlue;
			resources.ApplyResources(this.lblAfterSize, "lblAfterSize");
			this.lblAfterSize.Name = "lblAfterSize";
			// 
			// pbarAfter
			// 
			resources.ApplyResources(this.pbarAfter, "pbarAfter");
			this.pbarAfter.Name = "pbarAfter";
			// 
			// label5
			// 
			this.label5.BackColor = System.Drawing.Color.Transparent;
			this.label5.ForeColor = System.Drawing.Color.DarkBlue;
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// lblBeforeSize
			// 
			this.lblBeforeSize.BackColor = System.Drawing.Color.Transparent;
			this.lblBeforeSize.ForeColor = System.Drawing.Color.DarkBlue;
			resources.ApplyResources(this.lblBeforeSize, "lblBeforeSize");
			this.lblBeforeSize.Name = "lblBeforeSize";
			// 
			// pbarBefore
			// 
			resources.ApplyResources(this.pbarBefore, "pbarBefore");
			this.pbarBefore.Name = "pbarBefore";
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.ForeColor = System.Drawing.Color.DarkBlue;
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.ForeColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.ForeColor = System.Drawing.Color.DarkBlue;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// lblError
			// 
			this.lblError.BackColor = System.Drawing.Color.Transparent;
			this.lblError.ForeColor = System.Drawing.Color.DarkBlue;
			resources.ApplyResources(this.lblError, "lblError");
			this.lblError.Name = "lblError";
			// 
			// niceLine4
			// 
			this.niceLine4.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.niceLine4, "niceLine4");
			this.niceLine4.Name = "niceLine4";
			// 
			// btnCloseMe
			// 
			resources.ApplyResources(this.btnCloseMe, "btnCloseMe");
			this.btnCloseMe.BackColor = System.Drawing.SystemColors.Control;
			this.btnCloseMe.Image = global::Activation.Icons.exit;
			this.btnCloseMe.Name = "btnCloseMe";
			this.btnCloseMe.UseVisualStyleBackColor = false;
			this.btnCloseMe.Click += new System.EventHandler(this.btnCloseMe_Click);
			// 
			// tvFailed
			// 
			resources.ApplyResources(this.tvFailed, "tvFailed");
			this.tvFailed.Name = "tvFailed";
			// 
			// tvSuccess
			// 
			resources.ApplyResources(this.tvSuccess, "tvSuccess");
			this.tvSuccess.ContextMenuStrip = this.cmsTreeView;
			this.tvSuccess.Name = "tvSuccess";
			this.tvSuccess.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvSuccess_NodeMouseClick);
			this.tvSuccess.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvSuccess_NodeMouseDoubleClick);
			this.tvSuccess.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvSuccess_MouseDown);
			// 
			// btnRemoveSelected
			// 
			resources.ApplyResources(this.btnRemoveSelected, "btnRemoveSelected");
			this.btnRemoveSelected.BackColor = System.Drawing.SystemColors.Control;
			this.btnRemoveSelected.Image = global::Activation.Icons.delete;
			this.btnRemoveSelected.Name = "btnRemoveSelected";
			this.btnRemoveSelected.UseVisualStyleBackColor = false;
			this.btnRemoveSelected.Click += new System.EventHandler(this.btnRemoveSelected_Click);
			// 
			// frmBatchResult
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.btnRemoveSelected);
			this.Controls.Add(this.lblAfterSize);
			this.Controls.Add(this.pbarAfter);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.lblBeforeSize);
			this.Controls.Add(this.pbarBefore);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lblError);
			this.Controls.Add(this.niceLine4);
			this.Controls.Add(this.btnCloseMe);
			this.Controls.Add(this.tvFailed);
			this.Controls.Add(this.tvSuccess);
			this.Name = "frmBatchResult";
			this.ShowInTaskbar = true;
			this.cmsTreeView.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
