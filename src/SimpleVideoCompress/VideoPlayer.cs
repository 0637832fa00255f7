/*
 * Drives an external ffplay process as a video player inside a picture box, wiring the supplied
 * buttons and sliders to text commands written to the process's standard input. The constructor
 * attaches the handlers, starts a one-second timer and calls Init to build the shared command
 * line. playvideo then moves between the Stopped, Playing and Paused states, and openfile launches
 * the process. Position is kept locally in whole seconds on the position slider: the timer
 * advances it without reading it from the player, and seeks send that slider value. stop_Click
 * resets state and also runs when a different file is requested.
 */
using System;
using System.Web;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using SimpleVideoCompress;


using GlowButton;
using MediaSlider;

using Activation;

namespace SimpleVideoCompress
{
	public class VideoPlayer
	{	
		private GlowButton.GlowButton ff;
		private GlowButton.GlowButton fr;
		private GlowButton.GlowButton play;
		private GlowButton.GlowButton stop;
		private GlowButton.GlowButton mute;

		private MediaSlider.MediaSlider msvolume;
		private MediaSlider.MediaSlider msposition;
		
		private System.Windows.Forms.Timer timer1 = new System.Windows.Forms.Timer();
		
		private Label lblposition;
		private PictureBox picplayer;
		
		/// <summary>
		/// Cleared on mouse down over the position slider and set again on mouse up.
		/// </summary>
		bool canchangevideoposition=true;
		
		private enum PlayState
		{ 
			Playing,
			Paused,
			Stopped
		}
		
		
		/// <summary>
		/// Starts as Stopped, so the first play request takes the branch that launches the process.
		/// </summary>
		PlayState curstatus=PlayState.Stopped ;

		private string MovieFile="";
		
		
		
		/// <summary>
		/// Created once in Init and reused for every launch; openfile sets its arguments and starts
		/// it.
		/// </summary>
		public Process FfmpegProcess=null;
		/// <summary>
		/// Set only after a successful Start; until then SendCommand writes nothing.
		/// </summary>
		bool playprogramrunning=false;

		public VideoPlayer( GlowButton.GlowButton _fr, GlowButton.GlowButton _ff, GlowButton.GlowButton _play, GlowButton.GlowButton _stop, GlowButton.GlowButton _mute, MediaSlider.MediaSlider _msvolume,MediaSlider.MediaSlider _msposition,System.Windows.Forms.Label _lblposition,System.Windows.Forms.PictureBox _picplayer)
		{
			this.fr=_fr;
			this.ff=_ff;
			this.play=_play;
			this.stop=_stop;
			this.mute=_mute;	
			
			this.msvolume=_msvolume;
			this.msposition=_msposition;
			
			this.lblposition=_lblposition;
			
			this.picplayer=_picplayer;
			
			play.Click += new System.EventHandler(this.play_Click);
			
			msvolume.ValueChanged += new MediaSlider.MediaSlider.ValueChangedDelegate(this.OnValueChanged);
			
			stop.Click += new System.EventHandler(this.stop_Click);
			
			fr.Click += new System.EventHandler(this.rewind_button_Click);
			ff.Click += new System.EventHandler(this.FastForward);
			mute.Click += new System.EventHandler(this.mute_button_Click);
			
			this.msposition.MouseDown += new System.Windows.Forms.MouseEventHandler(this.mpscb_MouseDown);
			this.msposition.MouseUp += new System.Windows.Forms.MouseEventHandler(this.mpscb_MouseUp);
			
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// Ticks every 1000 ms, matching the one-second step that timer1_Tick adds to the
			// position slider.
			this.timer1.Interval=1000;
			this.timer1.Enabled=true;
			
			// Init reads picplayer.Handle, so picplayer must be assigned before this call.
			Init();
		}

		private void mpscb_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			canchangevideoposition=true;
		}

		private void mpscb_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(canchangevideoposition)
			{

				canchangevideoposition=false;
			}

			// Maps the click x coordinate to seconds, with 15 pixels taken off the width. For
			// example, Maximum 125, width 215 and a click at x 100 give 100 * 125 / 200 = 62.5,
			// which is truncated to 62 and sent as "seek 62.00".
			Decimal maxv = msposition.Maximum;
			
			Decimal dv2=e.X;
			
			Decimal dv3 = msposition.ClientSize.Width -15;
			
			Decimal realv =  (dv2 * maxv) / dv3;
			
			msposition.Value=(int) realv;
			
			SendCommand("seek "+msposition.Value.ToString()+".00");
			
		}
		
		private void Init()
		{
			FfmpegProcess = new Process();

			FfmpegProcess.StartInfo.FileName = "ffplay.exe";
			FfmpegProcess.StartInfo.CreateNoWindow= true;
			FfmpegProcess.StartInfo.UseShellExecute=false;
			// Standard input is redirected because SendCommand writes every control command to it.
			FfmpegProcess.StartInfo.RedirectStandardInput = true;
			
			 // Built once here; openfile appends the quoted file path on each launch.
			 playcommand="-x 250 -y 150 -ss 0";
			 
			 playcommand += " -sameq " ;
			 
			 playcommand += " -noborder -wid " ;
			 
			 // The picture box's window handle is appended as the value for -wid.
			 int hwnd = (int) picplayer.Handle;
			 playcommand+=hwnd.ToString(); 

		}
		
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			if(curstatus==PlayState.Playing)
			{
				// Reaching the end of the slider range stops playback instead of stepping past
				// Maximum.
				if(msposition.Value +1 >msposition.Maximum)
				{
					stop_Click(null,null);
					
				}
				else
				{
					msposition.Value = msposition.Value +1;
					
					
					// The slider value is whole seconds, so 3725 formats as 01:02:05, followed by
					// the stored total length.
					TimeSpan timesp=new TimeSpan(0,0,msposition.Value);
					
					lblposition.Text = ""+timesp.Hours.ToString("00" )+":"+timesp.Minutes.ToString("00" )+":"+timesp.Seconds.ToString("00" )+" / "+totaltimelen;
					
				}

			}
		}
		
		private void mute_button_Click(object sender, System.EventArgs e)
		{
			SendCommand("mute");
		}

		private void FastForward(object sender, System.EventArgs e)
		{
			int myValue;

			// Clamps the 10-second jump to Maximum; with value 120 and Maximum 125 the target is
			// 125.
			myValue = msposition.Value +10;
			if(msposition.Value+10 > msposition.Maximum)
			{
				myValue = msposition.Maximum;
			}
			// A paused player is sent play before the seek.
			if(this.curstatus==PlayState.Paused)
			{
				SendCommand("play");
			}
			
			SendCommand("seek "+myValue.ToString()+".00");
		
			msposition.Value=myValue;
			
			
			
		 }

		 

		 private void rewind_button_Click(object sender, System.EventArgs e)
		 {

			int myValue;

			myValue = msposition.Value - 10;
			// Clamps at 0, so from 7 the target is 0 rather than -3.
			if(msposition.Value -10 < 0)
			{
				myValue = 0;
			}

			if(this.curstatus==PlayState.Paused)
			{
				SendCommand("play");
			}
			
			
			SendCommand("seek "+myValue.ToString()+".00");
			
			msposition.Value=myValue;

		 }

		public void stop_Click(object sender, System.EventArgs e)
		{
			// quit reaches the process only if it is running; the controls are reset either way.
			SendCommand("quit");
			
			play.Image = Icons.play ;
			curstatus=PlayState.Stopped;
			ff.Enabled =false;
			fr.Enabled =false;
			stop.Enabled =false;
			

			msposition.Value=0;
			
			
			
			// Uses the duration of the grid's current row, if there is one, so the label reads
			// 00:00:00 followed by the total.
			if(frmMain.Instance.dgVideo.CurrentRow!=null)
			{
			DataRowView drv=(DataRowView) frmMain.Instance.dgVideo.CurrentRow.DataBoundItem;
							
			DataRow dr = drv.Row;
			
			FFMPEGInfo dsinfo=(FFMPEGInfo) dr["FFMPEGInfo"];
			
				TimeSpan timesp=new TimeSpan(0,0,msposition.Value );
				
				this.lblposition.Text = ""+timesp.Hours.ToString("00" )+":"+timesp.Minutes.ToString("00" )+":"+timesp.Seconds.ToString("00" )+" / "+Formatter.MakeTimeString(dsinfo.DurationMsecs);	
				
			}
			

		}

		public void playvideo(string filepath)
		{
			// A different path stops first, which leaves curstatus at Stopped so the launch branch
			// below runs for the new file.
			if(filepath!=MovieFile)
			{
			    //new file is loaded

				stop_Click(null,null);
				
			}


			// For the same file, Playing and Paused both send pause, toggling it, and swap the
			// button icon.
			if(curstatus==PlayState.Playing)
			{
				
				play.Image = Icons.play ;
				
				SendCommand("pause");
				
				curstatus = PlayState.Paused;

		
			}
			else if(curstatus==PlayState.Paused)
			{
				
				play.Image = Icons.pause;
				
				SendCommand("pause");
				
				curstatus = PlayState.Playing;
			}
			
			
			
			else if(curstatus==PlayState.Stopped) //means it is notloaded and play was selected
			{
				MovieFile = filepath;
				
				FFMPEGInfo dsinfo=new FFMPEGInfo(filepath);
				
				playfile ="\""+filepath+"\"";
				
				// openfile reads the playfile set just above; the path is quoted so spaces survive
				// in the arguments.
				openfile();
				//play it
				
				msposition.Value =0;
				// Maximum is the duration in whole seconds, the unit the timer and the seek
				// commands use; for example, 125400 ms gives 125.
				msposition.Maximum = dsinfo.DurationMsecs / 1000;
					
				
				
				curstatus=PlayState.Playing;
				
				
				
				stop.Enabled=true;
				fr.Enabled=true;
				ff.Enabled=true;
					
				
				
				
				play.Image = Icons.pause ;
				
				
				// Kept for timer1_Tick, which appends it to each position label.
				totaltimelen = Formatter.MakeTimeString(dsinfo.DurationMsecs);
			}
			
			
			
		}

		string totaltimelen="";


		public void play_Click(object sender, System.EventArgs e)
		{
			
			// Plays the file of the first selected grid row; with no selection nothing happens.
			if(frmMain.Instance.dgVideo.SelectedRows.Count>0)
			{
				
			
			DataRowView drv=(DataRowView) frmMain.Instance.dgVideo.SelectedRows[0].DataBoundItem;
						
			DataRow dr = drv.Row;
			
			FFMPEGInfo dsinfo=(FFMPEGInfo) dr["FFMPEGInfo"];
			
			string fpath=dsinfo.Filepath;
			
			
			
			playvideo(fpath);
			}
			
		}
		
		private void OnValueChanged(object sender, System.EventArgs e)
		{
			// Sent on every volume slider change; it is dropped when no process is running.
			SendCommand("volume "+msvolume.Value.ToString());
		}

		
	
		
		/// <summary>
		/// Returns true only when the text was written to a running process that has not exited;
		/// any exception while writing is reported as false.
		/// </summary>
		private bool SendCommand(string com)
		{
			try
			{
				if(playprogramrunning && FfmpegProcess!=null)
				{
					if(!FfmpegProcess.HasExited)
					{
						
						// Each command is terminated with CRLF.
						FfmpegProcess.StandardInput.Write(com+"\r\n");
						
						return true;
					}
				}
				
				return false;
				
				
			}
			catch(Exception e)
			{
				return false;
			}
		}
		
	
		
		
		 string playfile;
		
		 string playcommand = "";
		
		 private void openfile()
		 {
		 	if(playfile==null)
			{
				return;
			}
		 	
		 	// Kills an earlier playback before the same Process object is restarted; a failed kill
		 	// is ignored.
		 	if(playprogramrunning)
		 	{
			 	 	try
				 	 {
				 	 	FfmpegProcess.Kill();
				 	 }
				 	 catch
				 	 {
				 	 	
				 	 }
		 	 	
		 	}
		 	
		 	
		 	try
		 	{
			 	FfmpegProcess.StartInfo.Arguments = playcommand + " "+playfile; 
			 	
			 	
			 	FfmpegProcess.Start();
			 	
			 	playprogramrunning=true;
			 	
			 	// Pushes the current slider volume to the newly started process.
			 	SendCommand("volume "+msvolume.Value.ToString()); //just to update the vol
			 	
			}
		 	catch(Exception e2)
		 	{
		 		// Launch errors are shown to the user, and playprogramrunning keeps its previous
		 		// value.
		 		AppUtilities.ShowError(e2);	
		 	}
		 	
		 }
		
		 
	}
}
